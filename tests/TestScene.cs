using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins in a scene of its own (the old scene's objects are destroyed, as Unity's LoadScene does)
/// with an empty persistent data folder, then runs frames on the stand-in's player loop.
/// </summary>
static class TestScene
{
    public static void Begin(string scene)
    {
        SceneManager.LoadScene(scene);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "dogjump-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    public static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame(deltaTime);
    }
}

using System;
using System.IO;
using System.Reflection;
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
        // A fresh Guid per call gives each test an empty folder, so no test reads data another
        // test saved.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "dogjump-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        // the saved data, the text tables and the sound switch start anew, as in a fresh install
        typeof(DataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ChartManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ChartManager.uITexts.Clear();
        AudioManager.audioStauts = true;
        Application.systemLanguage = SystemLanguage.English;
    }

    /// <summary>
    /// At the default 0.02 seconds a frame, 50 frames make one second; Frames(80) runs 1.6 seconds.
    /// </summary>
    public static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame(deltaTime);
    }
}

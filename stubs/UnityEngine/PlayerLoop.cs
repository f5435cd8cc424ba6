// Stand-in for Unity (not the engine): the player loop, time, input device, application paths, scenes and the console,
// written from the project's callers. PlayerLoop.RunFrame, Input.SetMouseButton/SetKey and the setters of
// Application's paths and language are the host's own calls; the rest has Unity's names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static int frame;

        // One frame: time, pending Start calls, 2D triggers, Update, then coroutines.
        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; MonoBehaviour.Send(b, "Start"); }
            Triggers2D.Step();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) MonoBehaviour.Send(b, "Update");
            foreach (MonoBehaviour b in Behaviours()) b.RunCoroutines();
            Input.EndFrame();
        }

        static MonoBehaviour[] Behaviours()
        {
            return GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        // The device: buttons (int) and keys (KeyCode) held now, and those held at the end of the last frame.
        static HashSet<object> held = new HashSet<object>(), last = new HashSet<object>();

        public static void SetMouseButton(int button, bool pressed) { Set(button, pressed); }
        public static void SetKey(KeyCode key, bool pressed) { Set(key, pressed); }

        static void Set(object k, bool pressed)
        {
            if (pressed) held.Add(k); else held.Remove(k);
        }

        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return held.Contains(button) && !last.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }

        internal static void EndFrame() { last = new HashSet<object>(held); }
    }

    public enum KeyCode
    {
        K = 107,
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string dataPath { get; set; } = AppContext.BaseDirectory + "Assets";
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get; set; } = Directory.CreateDirectory(AppContext.BaseDirectory + "PersistentData").FullName;
    }

    // Unity's numbers for the languages the project names.
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Ukrainian = 38,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public struct LayerMask
    {
        // Unity's built-in layers.
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }, layerName);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "SampleScene";

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        // At once (Unity waits for the end of the frame): every live object is destroyed.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.transform.parent == null) Object.Destroy(g);
            active = sceneName;
        }
    }
}

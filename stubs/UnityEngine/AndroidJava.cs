// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and for the Java classes the game calls
// through it: the game's helper com.berry.helper.UnityHelper (init, getString, getBytes, isFileExists, getPathFiles),
// which reads the APK's assets - here the files under Application.streamingAssetsPath - and
// com.unity3d.player.UnityPlayer, whose currentActivity is a plain object.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            // com.unity3d.player.UnityPlayer.currentActivity
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            string path = methodName == "init" ? null : Path.Combine(Application.streamingAssetsPath, (string)args[0]);
            switch (methodName)
            {
                case "getString":
                    return (T)(object)(File.Exists(path) ? File.ReadAllText(path) : null);
                case "getBytes":
                    return (T)(object)(File.Exists(path) ? File.ReadAllBytes(path) : null);
                case "isFileExists":
                    return (T)(object)File.Exists(path);
                case "getPathFiles":
                    return (T)(object)Array.ConvertAll(Directory.GetFileSystemEntries(path), Path.GetFileName);
            }
            return default(T); // init
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

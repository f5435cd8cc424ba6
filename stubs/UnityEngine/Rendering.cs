// Stand-in for Unity's rendering and sound (not the engine), written from the project's callers: nothing is drawn and
// nothing is heard; components hold their plain state. An AudioSource plays for its clip's length of game time;
// Resources.Load<AudioClip>(path) reads Application.dataPath/Resources/<path>.wav and takes its length from the header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetInt(string name, int value) { ints[name] = value; }
        public int GetInt(string name) { int v; ints.TryGetValue(name, out v); return v; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
        [NonSerialized] public Material material = new Material();
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                return GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // PCM WAV: the data chunk's size over the fmt chunk's bytes per second.
        internal static AudioClip FromWav(string file, string name)
        {
            byte[] d = File.ReadAllBytes(file);
            int byteRate = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= d.Length; pos += 8 + BitConverter.ToInt32(d, pos + 4))
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, pos + 16);
                if (id == "data") dataSize = BitConverter.ToInt32(d, pos + 4);
            }
            return new AudioClip { name = name, length = (float)dataSize / byteRate };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, dopplerLevel = 1, minDistance = 1, maxDistance = 500, spatialBlend;
        double playingUntil = -1;

        public bool isPlaying { get { return Time.now < playingUntil; } }

        public void Play() { playingUntil = Time.now + Length(clip); }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            playingUntil = Math.Max(playingUntil, Time.now + Length(clip));
        }

        static float Length(AudioClip clip) { return clip != null ? clip.length : 0; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Application.dataPath + "/Resources/" + path + ".wav";
            return typeof(T) == typeof(AudioClip) && File.Exists(file) ? AudioClip.FromWav(file, Path.GetFileName(path)) as T : null;
        }
    }
}

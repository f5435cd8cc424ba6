using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Data
{
    public class FileAudioTests
    {
        [Fact]
        public void FileIO_SavesAndReadsFiles_AndReadsTheAppsAssetsThroughTheAndroidHelper()
        {
            TestScene.Begin("files");
            string dir = AssetPath.filepath;
            var fio = new FileIO(dir);
            // The second save replaces the file's bytes rather than appending to them.
            fio.SaveFile("a.bin", new byte[] { 1, 2, 3 });
            fio.SaveFile("a.bin", new byte[] { 9 });
            Assert.Equal(new byte[] { 9 }, fio.ReadFile("a.bin"));
            Assert.Equal(new byte[] { 9 }, fio.ReadFile2Path(dir + "a.bin"));
            Assert.True(fio.HasFile("a.bin") && fio.HasFileFull(dir + "a.bin") && !fio.HasFile("b.bin"));

            // A FileIO made on a file path reads a missing file as empty. Text saved without a
            // final newline reads back with one, while ReadFileios returns the content without it.
            var text = new FileIO(dir + "t.txt");
            Assert.Equal(string.Empty, text.ReadFile());
            text.SaveFile("one\ntwo");
            Assert.Equal("one\ntwo\n", text.ReadFile());
            Assert.Equal("one\ntwo\n", fio.GetFileContent("t.txt"));
            Assert.Equal("one\ntwo", fio.ReadFileios("t.txt"));
            var fresh = new FileIO(dir + "n.txt");
            // The empty middle line survives the save.
            fresh.SaveFile("one\n\nthree");
            Assert.Equal("one\n\nthree\n", fresh.ReadFile());
            Assert.Equal("one\n\nthree\n", fio.GetFileContent("n.txt"));

            Directory.CreateDirectory(dir + "sub/deep");
            File.WriteAllText(dir + "sub/deep/x.txt", "");
            File.WriteAllText(dir + "sub/deep/x.txt.meta", "");
            // FindFile searches subfolders and returns the folder holding the file, or null if
            // there is none. The file name list leaves out the .meta file.
            Assert.Equal(dir + "sub/deep", FileIO.FindFile("x.txt", dir + "sub"));
            Assert.Null(FileIO.FindFile("y.txt", dir + "sub"));
            Assert.Equal(new[] { "x.txt" }, fio.GetDirectoryFileNames("sub/deep"));

            // Reads shipped assets by name as text, as bytes equal to the file's own bytes, and by
            // listing the folder.
            var assets = new FileIO(AssetPath.streamingpath);
            Assert.StartsWith("<?xml", assets.ReadFileContent("AnalytdConfig.xml"));
            Assert.Equal(File.ReadAllBytes(AssetPath.streamingpath + "Text_en_US.txt"), assets.ReadFileBytes("Text_en_US.txt"));
            Assert.True(assets.FileExists("Text_zh_CN.txt") && !assets.FileExists("Text_xx.txt"));
            Assert.Contains("Text_zh_CN.txt", assets.ReadDirectioryFileNames(""));
        }

        /// <summary>
        /// Adds the AudioSource before the AudioManager, then runs one frame so the manager's Start
        /// has run before any call.
        /// </summary>
        static AudioManager Audio()
        {
            var go = new GameObject("audio");
            go.AddComponent<AudioSource>();
            var audio = go.AddComponent<AudioManager>();
            TestScene.Frames(1);
            return audio;
        }

        static object Private(AudioManager audio, string field)
        {
            // A renamed field makes GetField return null and GetValue throw, which fails the test.
            return typeof(AudioManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio);
        }

        static float SeVolume(AudioManager audio)
        {
            return (float)Private(audio, "seVolume");
        }

        [Fact]
        public void Audio_PlaysMusicAndSounds_AndSwitchesThemOffAndOn()
        {
            TestScene.Begin("audio");
            var audio = Audio();
            audio.ChangeBackgroundM("dash_time_1");
            Assert.Equal("dash_time_1", audio.asource.clip.name);
            Assert.True(audio.asource.isPlaying);

            // Playing a sound with a volume starts a second AudioSource on the same object,
            // leaving the music's source as it was.
            audio.PlayAudioClip("dash_time_2", 0.5f);
            Assert.True(audio.GetComponents<AudioSource>()[1].isPlaying);

            var pool = (HObjectPool<AudioSource>)Private(audio, "pool");
            var clip = Resources.Load<AudioClip>("dash_time_3");
            audio.PlayAudioClip(clip, new Vector3(1, 2, 0));
            // Five frames are 0.1 s of game time, short of the clip's length, so its source is
            // still out of the pool.
            TestScene.Frames(5);
            Assert.False(pool.HasNext());
            TestScene.Frames(10); // the 0.2 s clip has ended: its source is back in the pool, switched off
            // Taken and returned at once only to inspect the idle source: it is switched off and
            // keeps the last position it played at.
            var pooled = pool.GetObject();
            pool.RecycleObject(pooled);
            Assert.False(pooled.gameObject.activeSelf);
            Assert.Equal(new Vector3(1, 2, 0), pooled.transform.position);
            // The next positioned sound reuses that same source, moves it and switches it on.
            audio.PlayAudioClip(clip, new Vector3(3, 0, 0));
            Assert.False(pool.HasNext());
            Assert.True(pooled.gameObject.activeSelf && pooled.isPlaying);
            Assert.Equal(new Vector3(3, 0, 0), pooled.transform.position);

            // The overall switch and the separate sound and music switches all set the volumes to
            // 0 when off and 1 when on.
            audio.SetAudioStatus(false);
            Assert.True(audio.asource.volume == 0 && SeVolume(audio) == 0);
            audio.SetAudioStatus(true);
            Assert.True(audio.asource.volume == 1 && SeVolume(audio) == 1);
            audio.SEClose();
            audio.BGMClose();
            Assert.True(audio.asource.volume == 0 && SeVolume(audio) == 0);
            audio.SEOpen();
            audio.BGMOpen();
            Assert.True(audio.asource.volume == 1 && SeVolume(audio) == 1);
        }

        [Fact]
        public void Audio_LoadsEachClipOnce_AndKeepsTheSwitchForTheNextScene()
        {
            TestScene.Begin("audio");
            var audio = Audio();
            // Three plays of two clip names leave only two cache entries, so each clip is loaded
            // once per name.
            audio.PlayAudioClip("dash_time_4");
            audio.PlayAudioClip("dash_time_4", 1);
            audio.PlayAudioClip("dash_time_5");
            var cache = (Dictionary<string, AudioClip>)Private(audio, "audioCache");
            Assert.Equal(new[] { "dash_time_4", "dash_time_5" }, cache.Keys);

            audio.SetAudioStatus(false);
            // The switch is the static AudioManager.audioStauts, which a scene load leaves alone,
            // so the manager made in the next scene starts with its music source at volume 0.
            // TestScene.Begin sets it back to true.
            SceneManager.LoadScene("next");
            Assert.Equal(0, Audio().asource.volume);
        }
    }
}

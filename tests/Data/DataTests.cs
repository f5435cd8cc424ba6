/*
 * Exercises DataManager, ChartManager and VersionFileManager through their public calls, then
 * usually builds a second manager with new. A passing check therefore shows that the value was
 * read back from the persistent data folder rather than held in the first object. TestScene.Begin
 * gives each test a new temporary folder and clears the DataManager and ChartManager singletons,
 * so saves from one test never reach another. Logged captures console output so the achievement
 * messages can be matched.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// Saved player values, localised text and version records, each in a fresh persistent data folder.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Swaps the process-wide Console.Out for a StringWriter while the action runs and returns
        /// what was written. The finally puts the old writer back even when the action throws, so
        /// later output still reaches the console.
        /// </summary>
        static string Logged(Action action)
        {
            var old = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); } finally { Console.SetOut(old); }
            return log.ToString();
        }

        [Fact]
        public void MateValues_AreSavedInUdata_AndReadBackByANewManager()
        {
            TestScene.Begin("data");
            Assert.False(DataManager.Insatance.HasMateValue("best"));
            DataManager.Insatance.SaveMateVale("best", "12"); // a new install's first save: udata.msd is not there yet
            DataManager.Insatance.SaveMateVale("best", "15");

            Assert.True(File.Exists(Application.persistentDataPath + "/udata.msd"));
            // A second manager reads udata.msd from disk. A single entry holding 15 shows that the
            // second save replaced the value under the same key instead of adding another entry.
            var again = new DataManager();
            Assert.True(again.HasMateValue("best"));
            Assert.Equal("15", again.GetMateValue("best"));
            Assert.Single(again.playerData.mateValues);
            // An unknown key reads as the empty string, not null.
            Assert.Equal(string.Empty, again.GetMateValue("missing"));
        }

        [Fact]
        public void ReviveAndDeadCounts_CountUp_AndReportAnAchievementFromTheSecond()
        {
            TestScene.Begin("data");
            // The first revive and the first death write no achievement text, and the counts are
            // stored as strings.
            Assert.DoesNotContain("Achievement", Logged(() => { DataManager.Insatance.AddReviveCount(); DataManager.Insatance.AddDeadCount(); }));
            Assert.Equal("1", DataManager.Insatance.GetMateValue("Revive"));

            // After a second revive and two more deaths the counts are 2 and 3, and the console
            // messages carry those counts.
            string log = Logged(() => { DataManager.Insatance.AddReviveCount(); DataManager.Insatance.AddDeadCount(); DataManager.Insatance.AddDeadCount(); });
            Assert.Contains("CheckReviveAchievement 2", log);
            Assert.Contains("CheckDeadAchievement 3", log);
            Assert.Equal("2", new DataManager().GetMateValue("Revive"));
            Assert.Equal("3", new DataManager().GetMateValue("Dead"));
        }

        [Fact]
        public void Text_ComesInTheSystemLanguage_AndSetLangTextUpdatesEveryUIText()
        {
            TestScene.Begin("text");
            // Set before the first frame, since the UIText only gets its text once a frame has
            // run. Simplified Chinese selects the zh_CN table, and that code is saved as the lang
            // value.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;
            var score = new GameObject("score").AddComponent<UIText>();
            score.textID = "score";
            TestScene.Frames(1);
            Assert.Equal("分数", score.text);
            Assert.Equal("zh_CN", DataManager.Insatance.GetMateValue("lang"));

            // SetLangText changes every registered UIText at once, with no frame in between, and
            // an unknown ID gives the empty string.
            ChartManager.Instance.SetLangText("en_US");
            Assert.Equal("Score", score.text);
            Assert.Equal("Level", ChartManager.Instance.GetTextByID("level"));
            Assert.Equal(string.Empty, ChartManager.Instance.GetTextByID("missing"));
        }

        [Fact]
        public void SavedLanguage_WinsOverTheSystemLanguage()
        {
            TestScene.Begin("text");
            // Begin leaves the system language at English, so the Chinese text here can only come
            // from the saved lang value.
            DataManager.Insatance.SaveMateVale("lang", "zh_CN");
            Assert.Equal("等级", ChartManager.Instance.GetTextByID("level"));
            Assert.Equal("点击跳跃", ChartManager.Instance.GetTextByID("guid_3"));
        }

        [Fact]
        public void VersionRecords_AreSaved_AndLoadedByANewManager()
        {
            TestScene.Begin("version");
            var manager = new VersionFileManager();
            // A fresh folder holds no version record yet.
            Assert.Null(manager.GetCurrentVersionInfo());
            manager.UpdateVersionInfo(new VersionInfo { versionCode = "1", versionName = "1.0" });
            manager.UpdateVersionInfo(new VersionInfo { versionCode = "2", versionName = "1.1" });

            // A new manager loads both records and reports the last one written as current. The
            // copy written by SaveVersionInfo2Path parses back to both codes in the order they
            // were added.
            var loaded = new VersionFileManager();
            Assert.Equal("1.1", loaded.GetCurrentVersionInfo().versionName);
            string copy = Application.persistentDataPath + "/copy.msd";
            loaded.SaveVersionInfo2Path(copy);
            Assert.Equal(new[] { "1", "2" }, loaded.ConvertVersionInfo(File.ReadAllBytes(copy)).Select(v => v.versionCode));
        }

        [Fact]
        public void VersionRecords_ComeFromTheAppsAssets_WhenNoneAreSaved()
        {
            TestScene.Begin("version");
            string dataPath = Application.dataPath;
            // Saved under AssetPath.filepath first, so the file can then be moved to look like a
            // shipped asset with no saved copy left behind.
            var shipped = new VersionFileManager();
            shipped.UpdateVersionInfo(new VersionInfo { versionCode = "7" });
            try
            {
                // Pointing dataPath into the temporary folder moves streamingAssetsPath with it.
                // The folder is created because File.Move does not create the target directory.
                Application.dataPath = Application.persistentDataPath + "/apk";
                Directory.CreateDirectory(Application.streamingAssetsPath);
                File.Move(AssetPath.filepath + AssetPath.assetloaclMD5, AssetPath.streamingpath + AssetPath.assetloaclMD5);
                Assert.Equal("7", new VersionFileManager().GetCurrentVersionInfo().versionCode);
            }
            finally
            {
                // Application.dataPath is static and Begin does not reset it, so it must be put
                // back for the tests that follow.
                Application.dataPath = dataPath;
            }
        }
    }
}

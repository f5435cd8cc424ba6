/*
 * Holds the session's score, level and counters, plus a persisted PlayerData whose key/value list
 * is read and written by name. The constructor, reached on first access to Insatance, loads
 * PlayerData from udata.msd if the file exists. Every SaveMateVale rewrites the whole file.
 * AddScore drives progression: it counts scoring landings, asks PlatformManager for the level, and
 * adds level × rate to the current mode's score. Revive and death totals are stored as decimal
 * strings and passed to achievement checks.
 */
using UnityEngine;
using System;

public class DataManager
{
    private static DataManager instance = null;
    public PlayerData playerData = new PlayerData();
    /// <summary>
    /// 玩家数据
    /// </summary>
    public int score=0;
    /// <summary>
    /// Score for every mode other than Endless; GetScore chooses between the two by gamemode.
    /// </summary>
    public int score2=0;
    /// <summary>
    /// 连击数
    /// </summary>
    int count = 0;
    /// <summary>
    /// Raised by DelayPlatform on each non-auto landing and not cleared by ResetData.
    /// </summary>
    public int deleycount = 0;
    public int rebrithCount = 0;
    /// <summary>
    /// 游戏开始时间
    /// </summary>
    public DateTime startTime;

    public static DataManager Insatance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
                // Records when the singleton was first built, not when a round restarts.
                instance.startTime = DateTime.Now;
            }
            return instance;
        }
    }

    /// <summary>
    /// 文件读写数据
    /// </summary>
    private FileIO FIO;
    private string fileName = "udata.msd";
    public int level = 1;
    private int lastLevel;

    /// <summary>
    /// 数据摄取
    /// </summary>
    public DataManager()
    {
        FIO = new FileIO(AssetPath.filepath);
        if (FIO.HasFile(fileName))
        {
            // With no save file, PlayerData keeps its defaults.
            MessageData.CreateMessage(FIO.ReadFile(fileName)).Pakcet2Object(playerData);
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void SaveMateVale(string name, string value)
    {
        // Keys match exactly; an existing entry is overwritten and a new one appended, so this
        // method never adds a duplicate key.
        var u = playerData.mateValues.Find((v1) => {
            return v1.key == name;
        });
        if (u!=null)
        {
            u.value = value;
        }
        else
        {
            u = new MateValue(name, value);
            playerData.mateValues.Add(u);
        }
        // Serialises and writes the whole PlayerData on every single change.
        SaveCache();
    }
    /// <summary>
    /// 是否存在
    /// </summary>
    public bool HasMateValue(string name)
    {
        var u = playerData.mateValues.Find((v1) => {
            return v1.key == name;
        });
        return u != null;
    }
    /// <summary>
    /// 保存到缓存
    /// </summary>
    public void SaveCache()
    {
        var mdata=new MessageData();
        mdata.AddObject(playerData);
        FIO.SaveFile(fileName, mdata.ToDataBytes());
    }
    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="name">名称</param>
    public string GetMateValue(string name)
    {
        // A missing key and a stored empty string both return empty, so callers cannot tell the
        // two apart.
        string re=string.Empty;
        var u = playerData.mateValues.Find((v1) => {
            return v1.key == name;
        });
        if (u != null)
        {
            re = u.value;
        }
        return re;
    }

    public void AddReviveCount()
    { 

        string value = DataManager.Insatance.GetMateValue("Revive");
        // The first revive stores "1" without an achievement check; later ones parse, increment,
        // check and store. int.Parse throws if the stored text is not a number.
        if (value == string.Empty)
        {
            DataManager.Insatance.SaveMateVale("Revive", "1");
        }
        else
        {
            int co = int.Parse(value);
            co++;
            SDKManager.Instance.CheckReviveAchievement(co);
            DataManager.Insatance.SaveMateVale("Revive", co + "");
        }

    }

    public void AddDeadCount()
    {

        string value = DataManager.Insatance.GetMateValue("Dead");
        if (value==string.Empty)
        {
            DataManager.Insatance.SaveMateVale("Dead", "1");
        }
        else
        {
            int co=int.Parse(value);
            co++;
            SDKManager.Instance.CheckDeadAchievement(co);
            DataManager.Insatance.SaveMateVale("Dead", co+"");
        }

    }
    /// <summary>
    /// 增加分数
    /// </summary>
    public void AddScore(int rate=1)
    {
        // For example, if CalProgress gives level 2 and rate is 2, then 4 points are added, and
        // rate == 2 is passed to SetScore as a flag.
        count++;
        SetLevel(PlatformManager.Instance.CalProgress(count));
        if (GameController.Instance.gamemode == GameMode.Endless)
        {
            score += (level * rate);
            HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>().SetScore(score, level * rate, rate==2);
        }
        else
        {
            score2 += (level * rate);
            HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>().SetScore(score2, level * rate, rate == 2);
        }

    }

    public void SetLevel(int level)
    {
        // lastLevel starts at 0, so the first call always fires the level achievement check; an
        // even new level also switches the background.
        if(lastLevel != level)
        {
            lastLevel = level;
            SDKManager.Instance.CheckLevelAchievement(level);
            if (lastLevel % 2 == 0)
            {
                GameController.Instance.ChangeBackground(5);
            }
        }
        this.level = level;
        HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>().SetLevel(level);
    }
    /// <summary>
    /// 重置数据
    /// </summary>
    public void ResetData()
    {
        score = 0;
        score2 = 0;
        // count is reset so progression restarts from the first step, but lastLevel is kept.
        level = 1;
        count = 0;
        PlatformManager.Instance.ResetData();
        HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>().RestData();
    }
    /// <summary>
    /// 获取当前已获得的分数
    /// </summary>
    public int GetScore()
    {
        return GameController.Instance.gamemode == GameMode.Endless ? score : score2;
    }

}

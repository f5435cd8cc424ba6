// Stand-in for the game-services SDK (achievements), which is not rebuilt here: each call only logs the count it is given.
using UnityEngine;

public class SDKManager
{
    private static SDKManager instance;
    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SDKManager();
            }
            return instance;
        }
    }

    public void CheckHoldAchievement(int count)
    {
        Debug.Log("SDKManager.CheckHoldAchievement " + count);
    }

    public void CheckReviveAchievement(int count)
    {
        Debug.Log("SDKManager.CheckReviveAchievement " + count);
    }

    public void CheckDeadAchievement(int count)
    {
        Debug.Log("SDKManager.CheckDeadAchievement " + count);
    }

    public void CheckLevelAchievement(int level)
    {
        Debug.Log("SDKManager.CheckLevelAchievement " + level);
    }
}

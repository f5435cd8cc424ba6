/*
 * Keeps the ordered track of platforms found under this object and the platform the dog stands on,
 * and answers neighbour queries. At Start it aims each platform at its successor, and ResetData
 * re-initializes them all.
 */
using System;
using UnityEngine;

/// <summary>
/// 平台管理器：子物体依次是赛道上的平台
/// </summary>
public class PlatformManager : MonoBehaviour
{
    public static PlatformManager Instance;
    /// <summary>
    /// 狗所在的平台
    /// </summary>
    public Platform currentPlatform;

    Platform[] platforms;

    void Awake()
    {
        Instance = this;
        // The order comes from the hierarchy, so child order is track order.
        platforms = GetComponentsInChildren<Platform>();
    }

    void Start()
    {
        foreach (Platform item in platforms)
        {
            Platform next = GetNextPlatform(item);
            // Only the sign of the x offset is kept: with the next platform at x 1.5 and this one
            // at x 0 the result is 1 (up-right). Mathf.Sign of 0 is 1, and the last platform gets
            // 0 (straight up).
            item.SetDefaultPointDirection(next == null ? 0 : (int)Mathf.Sign(next.transform.position.x - item.transform.position.x));
            item.PutValues(item);
        }
    }

    /// <summary>
    /// 下一个平台
    /// </summary>
    public Platform GetNextPlatform(Platform platform)
    {
        // IndexOf gives -1 for a platform not in the track, so index becomes 0 and the first
        // platform is returned.
        int index = Array.IndexOf(platforms, platform) + 1;
        return index < platforms.Length ? platforms[index] : null;
    }

    /// <summary>
    /// 前一个平台
    /// </summary>
    public Platform GetFrontPlatform(Platform platform)
    {
        int index = Array.IndexOf(platforms, platform) - 1;
        // The first platform, or one not in the track, gives null.
        return index >= 0 ? platforms[index] : null;
    }

    /// <summary>
    /// 下一个要移出的平台：狗所在平台的前一个
    /// </summary>
    public Platform GetNearDestroyPlatform()
    {
        return GetFrontPlatform(currentPlatform);
    }

    /// <summary>
    /// 经过count个得分平台后的等级：每十个升一级
    /// </summary>
    public int CalProgress(int count)
    {
        // Integer division: counts 0–9 give level 1, 10–19 give level 2, and 25 gives 3.
        return count / 10 + 1;
    }

    public void ResetData()
    {
        foreach (Platform item in platforms)
        {
            item.Init();
        }
    }
}

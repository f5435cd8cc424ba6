using UnityEngine;

/// <summary>
/// 资源路径
/// </summary>
public class AssetPath
{
    /// <summary>
    /// 本地可读写目录
    /// </summary>
    public static string filepath
    {
        get { return Application.persistentDataPath + "/"; }
    }
    /// <summary>
    /// 包内资源目录
    /// </summary>
    public static string streamingpath
    {
        get { return Application.streamingAssetsPath + "/"; }
    }
    /// <summary>
    /// 本地版本信息文件名
    /// </summary>
    public static string assetloaclMD5 = "version.msd";
}

using UnityEngine;

/// <summary>
/// 版本信息
/// </summary>
public class VersionInfo
{
    /// <summary>
    /// VersionFileManager treats the last stored entry as the current version.
    /// </summary>
    public string versionUUID;
    public string versionCode;//版本编码
    public string versionName;//版本名称
    public string versionDesc;//版本描述
}

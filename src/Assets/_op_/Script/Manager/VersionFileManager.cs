/*
 * Keeps the list of version records, and treats the last entry as the current version. On first
 * access, Instance loads the list from the local MD5 file under AssetPath.filepath, falling back
 * to FileIO's lookup of the same name when File.Exists finds nothing. The list stays null if
 * neither finds it. UpdateVersionInfo appends a record and rewrites the whole file, and
 * SaveVersionInfo2Path writes the same list to any path; both encode it with MessageData.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


/// <summary>
/// 文件管理器
/// </summary>
public class VersionFileManager
{
    private List<VersionInfo> versionInfo;

    private FileIO fi;

    public VersionFileManager()
    {
        fi = new FileIO(AssetPath.filepath);
    }

    #region  实例化单例
    private static VersionFileManager instance;
    public static VersionFileManager Instance
    {
        get
        {

            if (instance == null)
            {
                instance = new VersionFileManager();
                //在创建管理器调用加载版本信息函数
                instance.LoadVersionInfo();
            }
            return instance;
        }
    }
    #endregion
    /// <summary>
    /// 获取管理器内保存的版本列表信息
    /// </summary>
    public List<VersionInfo> GetVersionInfo()
    {
        return versionInfo;
    }

    public VersionInfo GetCurrentVersionInfo()
    {
        VersionInfo re = null;
        // Retries the load when nothing was found earlier; returns null while there are still no
        // records.
        if (versionInfo == null)
        {
            LoadVersionInfo();
        }
        if (versionInfo != null)
        {
            if (versionInfo.Count > 0)
            { re = versionInfo[versionInfo.Count - 1]; }
        }
        return re;
    }
    /// <summary>
    /// 从本地文件中读取数据
    /// </summary>
    private void LoadVersionInfo()
    {
        if (File.Exists(AssetPath.filepath+AssetPath.assetloaclMD5))
        {
            FileStream fs = new FileStream(AssetPath.filepath + AssetPath.assetloaclMD5, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            byte[] data = new byte[fs.Length];
            // The whole file is read into one buffer sized to the stream length before decoding.
            fs.Read(data, 0, data.Length);
            Debug.Log("正在加载" + data.Length);
            sr.Dispose();
            sr.Close();
            fs.Dispose();
            fs.Close();
            if (versionInfo == null)
            {
                // The list is created only when missing, then filled from the decoded bytes.
                versionInfo = new List<VersionInfo>();
            }
            MessageData m = new MessageData(data);
            m.Pakcet2Object(versionInfo);
        }
        else
        {
            if (fi.FileExists(AssetPath.assetloaclMD5))
            {
                byte[] data = fi.ReadFileBytes(AssetPath.assetloaclMD5);
                if (versionInfo == null)
                {
                    versionInfo = new List<VersionInfo>();
                }
                MessageData m = new MessageData(data);
                m.Pakcet2Object(versionInfo);
            }
        }
    }
    /// <summary>
    /// 继续保存资源包
    /// </summary>
    public void UpdateVersionInfo(VersionInfo vinfo)
    {
        if (versionInfo == null)
        {
            versionInfo = new List<VersionInfo>();
        }
        if (versionInfo != null)
        {
            //在内存中刷新保存，防止出现版本回溯问题
            versionInfo.Add(vinfo);
            // FileMode.Create truncates an existing file, so it ends up holding exactly the
            // serialised list.
            FileStream fs = new FileStream(AssetPath.filepath + AssetPath.assetloaclMD5,FileMode.Create, FileAccess.ReadWrite);
            MessageData m = new MessageData();
            m.AddObject(versionInfo);
            byte[] buffer = m.ToDataBytes();
            fs.Write(buffer, 0, buffer.Length);
            fs.Dispose();
            fs.Close();
        }
    }
    /// <summary>
    /// 将字节数组转换成版本列表信息
    /// </summary>
    public List<VersionInfo> ConvertVersionInfo(byte[] data)
    {
        List<VersionInfo> vilist=new List<VersionInfo>();
        // Decodes into a fresh list and leaves the stored versionInfo untouched.
        MessageData mdata= MessageData.CreateMessage(data);
        mdata.Pakcet2Object(vilist);
        return vilist;
    }
    /// <summary>
    /// 保存到指定
    /// </summary>
    public void SaveVersionInfo2Path(string url)
    {
        // Nothing is written while no list has been loaded or added.
        if(versionInfo!=null)
        {
            FileStream fs = new FileStream(url, FileMode.Create, FileAccess.ReadWrite);
            MessageData m = new MessageData();
            m.AddObject(versionInfo);
            byte[] buffer = m.ToDataBytes();
            fs.Write(buffer, 0, buffer.Length);
            fs.Dispose();
            fs.Close();
        }
    }
}

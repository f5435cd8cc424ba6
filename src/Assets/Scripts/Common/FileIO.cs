/*
 * Reads and writes files in two ways: the methods with an Android suffix, and the wrappers that
 * call them, forward to static methods of a Java helper class through Unity's Java bridge, while
 * the rest use System.IO directly. Most System.IO methods join filePath and the given name as
 * plain strings. ReadFile() and SaveFile(string) use filePath itself as the whole file path. The
 * Java helper is created and initialized on first use of Helper and then reused, so no call order
 * is needed. FindFile is a static recursive search that needs no instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class FileIO
{
    public string filePath = string.Empty;
    private AndroidJavaClass helper;

    public FileIO(string filePath)
    {
        this.filePath = filePath ;
    }
    public FileIO()
    {
    }

    /// <summary>
    /// On first access this creates the Java helper class and passes the UnityPlayer's current
    /// activity to its init method; later accesses return the cached reference, so init runs once
    /// per FileIO instance. Only the UnityPlayer class reference is disposed by the using block;
    /// the helper is kept.
    /// </summary>
    public AndroidJavaClass Helper
    {
        get
        {
            if (helper != null)
            {
                return helper;
            }
            helper = new AndroidJavaClass("com.berry.helper.UnityHelper");

            using (AndroidJavaClass player  = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

                helper.CallStatic("init", activity);
            }
            return helper;
        }
    }

	/// <summary>
	/// Reads the file content.
	/// </summary>
	/// <returns>The file content.</returns>
	/// <param name="path">Path.</param>
	public String ReadFileContent(String path)
	{
		return ReadFileContentAndroid(path);
	}

    /// <summary>
    /// Reads the directiory file names.
    /// </summary>
    /// <returns>The directiory file names.</returns>
    /// <param name="path">Path.</param>
    public String[] ReadDirectioryFileNames(String path)
    {
        return ReadFilePathAndroid(path);
    }

    /// <summary>
    /// Reads the file bytes.
    /// </summary>
    /// <returns>The file bytes.</returns>
    /// <param name="path">Path.</param>
    public byte[] ReadFileBytes(String path)
    {
        return ReadBytesAndroid(path);
    }

    /// <summary>
    /// Reads the bytes android.
    /// </summary>
    /// <returns>The bytes android.</returns>
    /// <param name="path">Path.</param>
    public byte[] ReadBytesAndroid(String path)
    {        
        return Helper.CallStatic<byte[]>("getBytes", path);
    }

    /// <summary>
    /// Files the exists.
    /// </summary>
    /// <returns>The exists.</returns>
    /// <param name="path">Path.</param>
    public bool FileExists(String path)
    {
        return FileExistsAndroid(path);
    }
    /// <summary>
    /// Existses the android.
    /// </summary>
    /// <returns><c>true</c>, if android was existsed, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    public bool FileExistsAndroid(String path)
    {
        return Helper.CallStatic<bool>("isFileExists", path);
    }

    /// <summary>
    /// Gets the directory file names.
    /// </summary>
    /// <returns>The directory file names.</returns>
    /// <param name="path">Path.</param>
    public String[] GetDirectoryFileNames(String path)
    {
        // The two strings are joined with no separator, so filePath must end with one or path must
        // start with one, e.g. "Assets/" + "Data" gives "Assets/Data".
        DirectoryInfo dir = new DirectoryInfo(filePath + path);
        FileInfo[] fs = dir.GetFiles();
        List<String> list = new List<string>();
        for (int i = 0;i < fs.Length;i++)
        {
            // Skips any name ending in "meta", such as Unity's "a.txt.meta" files.
            if (!fs[i].Name.EndsWith("meta"))
            {
                list.Add(fs[i].Name);
            }
        }
        return list.ToArray();
    }
    #region Android
 
    /// <summary>
    /// Reads the file content android.
    /// </summary>
    /// <returns>The file content android.</returns>
    /// <param name="path">Path.</param>
    public String ReadFileContentAndroid(String path)
    {
        return Helper.CallStatic<String>("getString", path);
    }

    /// <summary>
    /// Reads the file path android.
    /// </summary>
    /// <returns>The file path android.</returns>
    /// <param name="path">Path.</param>
    public String[] ReadFilePathAndroid(String path)
    {
        return Helper.CallStatic<String[]>("getPathFiles", path);
    }

    #endregion

	/// <summary>
	/// 得到文件的内容
	/// </summary>
	/// <returns>The file content.</returns>
	/// <param name="_path">路径和文件名</param>
	public string GetFileContent(string _path)
	{
		// Unlike the Android methods, this reads from the local file system at filePath plus the
		// given name.
		string path = filePath + _path;
		Debug.Log("path:" + path);        
		string line = string.Empty;
		StringBuilder result = new StringBuilder();
		if (File.Exists(path))
		{
			FileStream fs = new FileStream(path, FileMode.Open);
			StreamReader sr = new StreamReader(fs);
			while (true)
			{
				line = sr.ReadLine();
				if (line != null)
				{
					// Each line gets "\n" added back, so "\r\n" endings become "\n" and a final
					// newline is added even if the file had none; "a\r\nb" becomes "a\nb\n".
					result.Append(line + "\n");
				}
				else
				{
					sr.Close();
					fs.Close();
					break;
				}
			}
		}
		else
		{
			// A missing file is only logged, and the caller gets an empty string.
			Debug.LogError(path + "该文件不存在！");
		}

		return result.ToString();
	}

    /// <summary>
    /// 读数据到文件
    /// </summary>
    public string ReadFile()
    {
        FileStream fs = null;
        StringBuilder result = new StringBuilder();

        // A missing file is created empty, and "" is returned, so after the first call the file
        // always exists.
        if (!File.Exists(filePath))
        {
            fs = new FileStream(filePath, FileMode.Create);
            fs.Close();
        }
        else
        {
            fs = new FileStream(filePath, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            string line = string.Empty;
            while (true)
            {
                line = sr.ReadLine();
                if (line != null)
                {
                    result.Append(line + "\n");
                }
                else
                {
                    sr.Close();
                    fs.Close();
                    break;
                }
            }
        }
        return result.ToString();
    }
    /// <summary>
    /// 保存数据到本地文件
    /// </summary>
    /// <param name="data">Data.</param>
    public void SaveFile(string data)
    {
        // FileMode.Create replaces any existing content with data rather than appending to it.
        FileStream fs = new FileStream(filePath, FileMode.Create);
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(data);
        sw.Flush();
        sw.Close();
        fs.Close();
    }

    public void SaveFile(String fileName, byte[] data)
    {
        // Overwrites or creates the file at filePath plus fileName with exactly these bytes.
        FileStream fs = new FileStream(filePath + fileName, FileMode.Create, FileAccess.ReadWrite);
        fs.Write(data, 0, data.Length);
        fs.Flush();
        fs.Close();
    }
    public byte[] ReadFile(String fileName)
    {
        FileStream fs = new FileStream(filePath + fileName, FileMode.Open);
        // The buffer is sized to the file length, and a single Read call fills it; FileMode.Open
        // throws if the file does not exist, so HasFile can be checked first.
        byte[] rr = new byte[(int)fs.Length];
        fs.Read(rr, 0, rr.Length);
        fs.Dispose();
        fs.Close();

        return rr;
    }


    public string ReadFileios(String fileName)
    {
        StreamReader sr = File.OpenText(filePath + fileName);
        String str = sr.ReadToEnd();
        // Logs the whole file content on each read.
        Debug.Log("read--------------------------------：" + str);
        sr.Dispose();
        sr.Close();

        return str;
    }

    public byte[] ReadFile2Path(String path)
    {
        // Same as ReadFile(fileName), but the path is used as given, without the filePath prefix.
        FileStream fs = new FileStream(path, FileMode.Open);
        byte[] rr = new byte[(int)fs.Length];
        fs.Read(rr, 0, rr.Length);
        fs.Dispose();
        fs.Close();

        return rr;
    }

    public bool HasFile(String fileName)
    {
        // Checks filePath plus fileName, while HasFileFull checks the name as given.
        return File.Exists(filePath + fileName);
    }

    public bool HasFileFull(String fullname)
    {
        return File.Exists(fullname);
    }

    /**在指定目录及子目录下查找文件,strPath指定目录,strFilename为文件名(含扩展名)
*如果查找到多个,只返回第一个***/
    public static string FindFile(string filename, string path)
    {
        // Depth-first search that checks the current directory before its subdirectories and
        // returns the directory that holds the file, not the file path. With root/x/a.xml,
        // FindFile("a.xml", "root") returns "root/x". It returns null if path does not exist or no
        // match is found.
        if (Directory.Exists(path))
        {
            if (File.Exists(path + "/" + filename))
            {
                return path;
            }
            string[] directory = Directory.GetDirectories(path);

            foreach (string str in directory)
            {
                string temp = FindFile(filename, str);
                if (temp != null)
                {
                    return temp;
                }
            }
        }

        return null;
    }
}

/*
 * Loads a named table into typed objects. The private constructor registers one parser for each
 * configured format tag, so the first use of Instance sets up parsing before any load. LoadToBean
 * tries the formats in configuration order and parses only the first file that exists. It then
 * copies every cell into the public field of a new T that has the same name.
 */
using System;
using System.Collections.Generic;

public class TableFileReader {

    static TableFileReader instance = null;

    public static TableFileReader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TableFileReader();
            }
            return instance;
        }
    }

    /// <summary>
    /// Table files are read relative to the packaged streaming-assets folder.
    /// </summary>
    private FileIO fio = new FileIO(AssetPath.streamingpath);

    private TableFileReader()
    {
        foreach (Dictionary<string, string> dic in AnalytdConfig.Analytd)
        {
            // The Class entry must be a type name that Type.GetType can resolve, implementing
            // ITableAnalystd and having a parameterless constructor.
            AnalystdManager.Instance.RegistAnalystd(dic["Tag"], (ITableAnalystd)Activator.CreateInstance(Type.GetType(dic["Class"])));
        }
    }

    /// <summary>
    /// 读取表格 AnalytdConfig.Path + name + "." + 格式，每行按列名填入一个 T
    /// </summary>
    public List<T> LoadToBean<T>(string name) where T : new()
    {
        List<T> beans = new List<T>();
        foreach (Dictionary<string, string> dic in AnalytdConfig.Analytd)
        {
            string file = AnalytdConfig.Path + name + "." + dic["Tag"];
            // If there is no file for this format, the loop moves on to the next tag; if no file
            // exists at all, the list comes back empty.
            if (!fio.FileExists(file))
            {
                continue;
            }
            foreach (Dictionary<string, string> row in AnalystdManager.Instance.GetAnalystd(dic["Tag"]).Analystd(fio.ReadFileContent(file)))
            {
                T bean = new T();
                foreach (KeyValuePair<string, string> cell in row)
                {
                    var field = typeof(T).GetField(cell.Key);
                    // Each column must name a public field of T; Convert.ChangeType turns the text
                    // into that field's type, e.g. "3" becomes 3 for an int field.
                    field.SetValue(bean, Convert.ChangeType(cell.Value, field.FieldType));
                }
                beans.Add(bean);
            }
            // Only the first format found is read.
            break;
        }
        return beans;
    }
}

using System.Collections.Generic;

public interface ITableAnalystd
{
    /// <summary>
    /// 把表格文本解析成行，每行是 列名 -> 值
    /// </summary>
    List<Dictionary<string, string>> Analystd(string content);
}

/*
 * Parses tab-separated text into rows that map the column names in the header line to cell values,
 * for TableFileReader to copy onto objects.
 */
using System.Collections.Generic;

/// <summary>
/// 制表符分隔的表格：第一行是列名，其余每行一条数据
/// </summary>
public class TabTableAnalystd : ITableAnalystd
{
    public List<Dictionary<string, string>> Analystd(string content)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        // Carriage returns are stripped first so Windows line endings don't stay inside the last
        // column's values.
        string[] lines = content.Replace("\r", "").Split('\n');
        string[] names = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines, such as the one after a trailing newline, give no row.
            if (lines[i] == string.Empty)
            {
                continue;
            }
            string[] values = lines[i].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < names.Length; j++)
            {
                // Each data line needs at least as many cells as there are column names; extra
                // cells are ignored, and a repeated column name makes Add throw.
                row.Add(names[j], values[j]);
            }
            rows.Add(row);
        }
        return rows;
    }
}

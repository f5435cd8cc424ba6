/*
 * A singleton, created on first access, that maps a format string to an ITableAnalystd handler and
 * also keeps a separate list of names.
 */
using System.Collections.Generic;

public class AnalystdManager {

    static AnalystdManager instance = null;

    public static AnalystdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AnalystdManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// The first handler registered for a format is kept, and later ones for the same format are
    /// silently ignored.
    /// </summary>
    public void RegistAnalystd(string format, ITableAnalystd analystd)
    {
        if(map.ContainsKey(format))
        {
            return;
        }
        map.Add(format, analystd);
    }

    public ITableAnalystd GetAnalystd(string format)
    {
        // Throws KeyNotFoundException if the format has not been registered.
        return map[format];
    }

    private Dictionary<string, ITableAnalystd> map = new Dictionary<string, ITableAnalystd>();

    private List<string> analystdNames = new List<string>();

    public void RegistAnalystd(string name)
    {
        // Names are appended as given, so duplicates are allowed.
        analystdNames.Add(name);
    }
}

/*
 * Loads settings once, in the static constructor, from AnalytdConfig.xml under the streaming path,
 * read through FileIO's Android helper. Child elements of the root AnalytdConfig set the debug
 * flag, the content path and the list of table entries. Any load or parse error is thrown from the
 * static constructor, which makes the type unusable.
 */
using System.Xml;
using System.Collections.Generic;

public class AnalytdConfig
{
	private static bool debug = false;
	
	public static bool Debug
	{
		get { return AnalytdConfig.debug; }
	}
	
	private static string path = string.Empty;
	
	public static string Path
	{
		get { return AnalytdConfig.path; }
	}
	
	private static List<Dictionary<string, string>> analytd = new List<Dictionary<string, string>>();
	
	public static List<Dictionary<string, string>> Analytd
	{
		get { return AnalytdConfig.analytd; }
	}

	static AnalytdConfig()
	{
		LoadConfig();
	}
	
	private static void LoadConfig()
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(new FileIO(AssetPath.streamingpath).ReadFileContent("AnalytdConfig.xml"));
		
		XmlNodeList list = document.SelectSingleNode("AnalytdConfig").ChildNodes;
		
		foreach (XmlElement element in list)
		{
			switch (element.Name)
			{
				case "Debug":
					// bool.Parse accepts only "true" or "false" in any letter case and throws for
					// anything else, including a missing attribute.
					debug = bool.Parse(element.GetAttribute("show"));
					break;
				case "Content":
					path = element.GetAttribute("path");
					break;
				case "TableAnalytd":
					foreach (XmlElement ele in element.ChildNodes)
					{
						Dictionary<string, string> dic = new Dictionary<string, string>();
						// Each entry takes the name attribute of its first child as Class and of
						// its second child as Tag, so the order of those children matters.
						dic.Add("Class", ((XmlElement)ele.ChildNodes[0]).GetAttribute("name"));
						dic.Add("Tag", ((XmlElement)ele.ChildNodes[1]).GetAttribute("name"));
						analytd.Add(dic);
					}
					break;
			}
		}
	}
}

// Stand-in for NGUI's Localization: Get(key) looks the key up in the project's table,
// Localization.txt beside the program (a "KEY,English" header, then "key,text" lines, "\n" for a
// line break). An unknown key comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	private static Dictionary<string, string> table;

	public static string Get(string key)
	{
		if (table == null)
		{
			table = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Localization.txt");
			foreach (string line in File.ReadAllLines(path))
			{
				int comma = line.IndexOf(',');
				if (comma > 0)
				{
					table[line.Substring(0, comma)] = line.Substring(comma + 1).Replace("\\n", "\n");
				}
			}
		}
		string value;
		return table.TryGetValue(key, out value) ? value : key;
	}
}

// Stand-in for the PreviewLabs.PlayerPrefs plug-in: typed values kept in a file under
// Application.persistentDataPath, read at first use and written by Flush.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "player_prefs.txt"); } }

		static Dictionary<string, string> table
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		static string get(string key) { return table.TryGetValue(key, out string v) ? v : null; }

		public static bool GetBool(string key, bool default_value = false) { string v = get(key); return v == null ? default_value : v == "True"; }
		public static int GetInt(string key, int default_value = 0) { string v = get(key); return v == null ? default_value : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float default_value = 0) { string v = get(key); return v == null ? default_value : float.Parse(v, CultureInfo.InvariantCulture); }

		public static void SetBool(string key, bool value) { table[key] = value.ToString(); }
		public static void SetInt(string key, int value) { table[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { table[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static void DeleteAll() { table.Clear(); }

		public static void Flush()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in table) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}
}

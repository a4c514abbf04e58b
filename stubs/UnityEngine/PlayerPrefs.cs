// Stands in for UnityEngine.PlayerPrefs: as on a phone, Save() keeps the values in PlayerPrefs.txt beside the program,
// which the first read of a run loads.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string File
		{
			get { return Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		// The saved values, read once a run: one "key int|float value" a line
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null)
					return prefs;
				prefs = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
				{
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						string[] w = line.Split(' ');
						if (w[1] == "int")
							prefs[w[0]] = int.Parse(w[2], CultureInfo.InvariantCulture);
						else
							prefs[w[0]] = float.Parse(w[2], CultureInfo.InvariantCulture);
					}
				}
				return prefs;
			}
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Prefs)
				lines.Add(pair.Key + (pair.Value is int ? " int " : " float ") + ((System.IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture));
			System.IO.File.WriteAllLines(File, lines);
		}

		public static void DeleteAll()
		{
			prefs = new Dictionary<string, object>();
			System.IO.File.Delete(File);
		}

		// A new run: what was not saved is gone, the file is read again
		internal static void Unload()
		{
			prefs = null;
		}
	}
}

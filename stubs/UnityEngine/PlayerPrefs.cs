// Stand-in for the Unity 4 engine (UnityEngine): PlayerPrefs, a key/value store kept in the plain text file
// playerprefs.txt in Application.persistentDataPath. Loaded when first needed (and again when that folder
// changes); written on every change and on Save().
// File lines: "<i|f|s>\t<key>\t<value>", with \\, \t, \n and \r escaped in keys and values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps preferences in a store of its platform, such as the registry on Windows or a
		/// plist on macOS, not in a text file in persistentDataPath as this stub does.
		/// </summary>
		const string FileName = "playerprefs.txt";
		static Dictionary<string, object> store;
		static string loadedFrom;

		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Store().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Store().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Store().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Store().ContainsKey(key); }

		public static void DeleteAll()
		{
			Store().Clear();
			Write();
		}

		public static void Save()
		{
			Store();
			Write();
		}

		static void Set(string key, object value)
		{
			Store()[key] = value;
			Write();
		}

		static string FilePath(string dir) { return Path.Combine(dir, FileName); }

		static Dictionary<string, object> Store()
		{
			string dir = Application.persistentDataPath ?? string.Empty;
			if (store != null && loadedFrom == dir) return store;
			store = new Dictionary<string, object>();
			loadedFrom = dir;
			string path = FilePath(dir);
			if (dir.Length > 0 && File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), val = Unescape(p[2]);
					if (p[0] == "i")
					{
						int i;
						if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) store[key] = i;
					}
					else if (p[0] == "f")
					{
						float f;
						if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) store[key] = f;
					}
					else if (p[0] == "s") store[key] = val;
				}
			}
			return store;
		}

		static void Write()
		{
			// With a null or empty persistentDataPath nothing is ever written, so values last only
			// for the run. Each Set and DeleteAll also rewrites the whole file at once, while
			// Unity by default writes preferences to disk only on Save and when the application
			// quits.
			if (string.IsNullOrEmpty(loadedFrom)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in store)
			{
				string type, val;
				if (kv.Value is int) { type = "i"; val = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float) { type = "f"; val = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; val = (string)kv.Value; }
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			Directory.CreateDirectory(loadedFrom);
			string path = FilePath(loadedFrom), tmp = path + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, path, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}
	}
}

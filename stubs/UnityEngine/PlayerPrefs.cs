// Stand-in for the engine's PlayerPrefs, written for this port: keys kept in one file,
// playerprefs.json, in the folder named by the environment variable UNITY_PLAYERPREFS_DIR (by default
// a folder of the user's local application data). Values are written to the file on Save and when
// the application quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath
		{
			get
			{
				string __folder = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR");
				if (string.IsNullOrEmpty(__folder)) __folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
				return Path.Combine(__folder, "playerprefs.json");
			}
		}

		/// <summary>
		/// The file is a JSON object of keys; an int is stored as "i:" and its digits, a string as
		/// "s:" and its text.
		/// </summary>
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		public static bool HasKey(string p_key)
		{
			return Values.ContainsKey(p_key);
		}

		public static void SetInt(string p_key, int p_value)
		{
			Values[p_key] = "i:" + p_value;
		}

		public static int GetInt(string p_key, int p_default = 0)
		{
			string __value;
			int __result;
			if (Values.TryGetValue(p_key, out __value) && __value.StartsWith("i:") && int.TryParse(__value.Substring(2), out __result)) return __result;
			return p_default;
		}

		public static void SetString(string p_key, string p_value)
		{
			Values[p_key] = "s:" + p_value;
		}

		public static string GetString(string p_key, string p_default = "")
		{
			string __value;
			if (Values.TryGetValue(p_key, out __value) && __value.StartsWith("s:")) return __value.Substring(2);
			return p_default;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		/// <summary>
		/// Forgets what is in memory, so the next read comes from the file again.
		/// </summary>
		internal static void Reset()
		{
			s_values = null;
		}
	}
}

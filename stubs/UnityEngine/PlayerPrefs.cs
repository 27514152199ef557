// Stand-in for UnityEngine (headless): PlayerPrefs, kept in memory and written to the file Host.PrefsPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

public static class PlayerPrefs {
	internal static Dictionary<string, object> s_values = new Dictionary<string, object>();

	public static int GetInt(string key, int defaultValue = 0) { return s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
	public static float GetFloat(string key, float defaultValue = 0f) { return s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
	public static string GetString(string key, string defaultValue = "") { return s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	public static bool HasKey(string key) { return s_values.ContainsKey(key); }
	public static void SetInt(string key, int value) { Set(key, value); }
	public static void SetFloat(string key, float value) { Set(key, value); }
	public static void DeleteKey(string key) { s_values.Remove(key); Save(); }
	public static void DeleteAll() { s_values.Clear(); Save(); }
	/// <summary>
	/// Writes the whole file on every change. Unity keeps changes in memory until PlayerPrefs.Save
	/// is called or the application quits.
	/// </summary>
	static void Set(string key, object value) { s_values[key] = value; Save(); }

	static void Save() {
		if (Host.PrefsPath == null) return;
		File.WriteAllLines(Host.PrefsPath, s_values.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p =>
			p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" +
			(p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString().Replace("\\", "\\\\").Replace("\n", "\\n"))));
	}

	internal static void Load() {
		s_values.Clear();
		if (Host.PrefsPath == null || !File.Exists(Host.PrefsPath)) return;
		foreach (string line in File.ReadAllLines(Host.PrefsPath)) {
			string[] a = line.Split(new[] { '\t' }, 3);
			if (a.Length < 3) continue;
			s_values[a[0]] = a[1] == "int" ? int.Parse(a[2], CultureInfo.InvariantCulture) : a[1] == "float" ? float.Parse(a[2], CultureInfo.InvariantCulture)
				: (object)a[2].Replace("\\n", "\n").Replace("\\\\", "\\");
		}
	}
}

}

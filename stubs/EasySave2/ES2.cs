// Replacement of Easy Save 2's ES2.Save(value, "file?tag=name"): writes the tagged value into that file under
// Application.persistentDataPath, one "tag=value" line per tag, keeping the file's other tags.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T data, string identifier)
	{
		string[] parts = identifier.Split('?');
		string tag = parts.Length > 1 ? parts[1].Split('&').First(p => p.StartsWith("tag=")).Substring(4) : "";
		string file = Path.Combine(Application.persistentDataPath, parts[0]);
		var lines = File.Exists(file) ? File.ReadAllLines(file).Where(l => !l.StartsWith(tag + "=")).ToList() : new System.Collections.Generic.List<string>();
		lines.Add(tag + "=" + System.Convert.ToString(data, CultureInfo.InvariantCulture));
		File.WriteAllLines(file, lines);
	}
}

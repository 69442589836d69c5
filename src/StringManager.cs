using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by id, read on first use from Resources/Strings/English.txt: one "id=text" a
/// line, "\n" in a text for a line break, lines starting with '#' ignored. A missing id shows as
/// the id itself.
/// </summary>
public static class StringManager
{
	const string StringsPath = "Strings/English";

	static Dictionary<string, string> strings;

	/// <summary>
	/// Raised by RefreshCurrentFont; the live labels show their text again.
	/// </summary>
	public static event Action CurrentFontRefreshed;

	/// <summary>
	/// The text of id with {0}, {1}, ... filled from parameters.
	/// </summary>
	public static string Get(string id, params string[] parameters)
	{
		if (strings == null)
			strings = Load();

		string text;
		if (id == null || !strings.TryGetValue(id, out text))
			text = id ?? string.Empty;

		return parameters == null || parameters.Length == 0 ? text : string.Format(text, parameters);
	}

	/// <summary>
	/// Has every live label set its text again in the current font.
	/// </summary>
	public static void RefreshCurrentFont()
	{
		if (CurrentFontRefreshed != null)
			CurrentFontRefreshed();
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> loaded = new Dictionary<string, string>();
		foreach (string line in Resources.Load<TextAsset>(StringsPath).text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0 && !line.StartsWith("#"))
				loaded[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
		return loaded;
	}
}

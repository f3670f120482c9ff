// Stand-in for the localisation script (Language, LanguageCode): Get reads the current language's
// text from the data files that ship with the game (src/Languages/<code>.txt, "key=text" a line),
// GetAsset loads the localised picture "Languages/<code>/<name>" through Resources, and the
// choice is kept in PlayerPrefs, EN at first.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum LanguageCode { EN, ZH, ZA }

public static class Language
{
	const string PrefKey = "LANGUAGE";
	static readonly Dictionary<LanguageCode, Dictionary<string, string>> texts = new Dictionary<LanguageCode, Dictionary<string, string>>();

	public static LanguageCode CurrentLanguage()
	{
		LanguageCode code;
		return Enum.TryParse(PlayerPrefs.GetString(PrefKey, "EN"), out code) ? code : LanguageCode.EN;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		PlayerPrefs.SetString(PrefKey, code.ToString());
	}

	/// <summary>A key the file lacks gives the key itself.</summary>
	public static string Get(string key)
	{
		LanguageCode code = CurrentLanguage();
		if (!texts.ContainsKey(code))
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt")))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					table[line.Substring(0, split)] = line.Substring(split + 1);
			}
			texts[code] = table;
		}
		string text;
		return texts[code].TryGetValue(key, out text) ? text : key;
	}

	public static UnityEngine.Object GetAsset(string name)
	{
		return Resources.Load("Languages/" + CurrentLanguage() + "/" + name);
	}
}

// Stand-in for NGUI's Localization (headless): texts from Resources/Localization.csv (header KEY,<language>...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static string mLanguage;

	public static string language
	{
		get
		{
			Load();
			if (mLanguage == null)
			{
				mLanguage = PlayerPrefs.GetString("Language", mLanguages.Length > 0 ? mLanguages[0] : "English");
			}
			return mLanguage;
		}
		// Only stores and saves the choice; real NGUI also tells the UI to relocalize, so labels
		// already shown keep their old text here.
		set
		{
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static string Get(string key)
	{
		Load();
		int column = Array.IndexOf(mLanguages, language);
		string[] texts;
		if (key != null && column >= 0 && mDictionary.TryGetValue(key, out texts) && column < texts.Length && texts[column].Length > 0)
		{
			return texts[column];
		}
		return key;
	}

	public static string Format(string key, params object[] parameters)
	{
		return string.Format(Get(key), parameters);
	}

	static void Load()
	{
		if (mDictionary != null)
		{
			return;
		}
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];

		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
		{
			return;
		}
		List<List<string>> rows = ReadCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0)
		{
			return;
		}
		mLanguages = rows[0].Skip(1).ToArray();
		foreach (List<string> row in rows.Skip(1))
		{
			if (row[0].Length > 0)
			{
				mDictionary[row[0]] = row.Skip(1).Select(s => s.Replace("\\n", "\n")).ToArray();
			}
		}
	}

	// Fields may be quoted ("" is a quote inside), and quoted fields may hold commas and line breaks.
	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
				{
					field.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n')
			{
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else if (c != '\r')
			{
				field.Append(c);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}

/*
 * Looks up translated strings by key from a tab-separated text resource loaded once by the static
 * constructor. Russian system language picks one column; every other language picks the other.
 * Unknown keys come back unchanged and are collected for LogErrors, with a warning the first time
 * each is seen.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localizator
{
	public class Trans
	{
		public string code;
		/// <summary>
		/// Two entries: index 0 is the Russian text and index 1 the text for all other languages.
		/// </summary>
		public string[] val;
		public Trans( string _code, string[] _val )
		{
			code = _code;
			val = _val;
		}
	}

	public static Trans[] translations = new Trans[0];

	private static List<string> keys = new List<string>();
	static Localizator( )
	{
		ParseTranslations();
	}

	public static SystemLanguage GetLanguage( )
	{
		return Application.systemLanguage;
	}
	
	public static string s( string key )
	{
		// Linear scan; the first entry with the key wins.
		for( int i = 0; i < translations.Length; ++i )
		{
			if( translations[i].code == key )
			{
				if( GetLanguage( ) == SystemLanguage.Russian )
				{
					return translations[i].val[0];
				}
				return translations[i].val[1];
			}
		}
		// keys holds each missing key once, so the warning appears only once per key.
		if( !keys.Contains( key ) )
		{
			keys.Add( key );
			Debug.LogWarning("MISSING TRANSLATION: " + key);
		}
		return key;
	}

	public static void LogErrors( )
	{
		Debug.Log(string.Join("\n", keys.ToArray()));
	}

	public static void ParseTranslations( )
	{
		keys.Clear();
		TextAsset txt = Resources.Load<TextAsset > ("Data/translations");

		if(txt != null)
		{
			List<Trans> merged = new List<Trans>();
			
			if( translations != null )
			{
				// Parsed rows are appended after existing entries, so after a second parse the
				// older entries still win lookups.
				merged.AddRange( translations );
			}

			string[] lines = txt.text.Split('\n');
			
			foreach( string line in lines )
			{
				// Rows need at least three columns: key, text for other languages, Russian text.
				// Quotes are stripped and <br> becomes a newline.
				string[] columns = line.Trim().Split('\t');
				if(columns.Length > 2)
				{
					merged.Add( new Trans( columns[0].Trim().Replace("\"", string.Empty), new string[]{ columns[2].Trim().Replace("\"", string.Empty).Replace("<br>","\n"),
						columns[1].Trim().Replace("\"", string.Empty).Replace("<br>","\n")} ));
				}
			}
			
			translations = merged.ToArray();
		}

	}
}

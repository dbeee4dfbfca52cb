/*
 * Replaces a UI Text's content with the localized form of its key once in Awake, optionally
 * restyled. The case styles rewrite the string, while Bold, Italic and BoldAndItalic change only
 * the font style. Normal leaves both as they are.
 */
using UnityEngine;

public class LocalizeText : MonoBehaviour
{
	public enum Style
	{
		Normal,
		Uppercase,
		Bold,
		Italic,
		BoldAndItalic,
		Capitalize,
		Lowercase
	};

	public string text;

	public Style style;

	void Awake( )
	{
		string locText = Localizator.s (text);
		
		switch (style) {
		case Style.Uppercase:
			locText = locText.ToUpper ();
			break;
		case Style.Lowercase:
			locText = locText.ToLower();
			break;
		case Style.Capitalize:
			locText = FirstLetterToUpper(locText);
			break;
		case Style.Bold:
			GetComponent<UnityEngine.UI.Text> ().fontStyle = FontStyle.Bold;
			break;
		case Style.Italic:
			GetComponent<UnityEngine.UI.Text> ().fontStyle = FontStyle.Italic;
			break;
		case Style.BoldAndItalic:
			GetComponent<UnityEngine.UI.Text> ().fontStyle = FontStyle.BoldAndItalic;
			break;
		}
		GetComponent<UnityEngine.UI.Text> ().text = locText;
	}

	/// <summary>
	/// Null stays null; strings longer than one char get only the first char uppercased; shorter
	/// ones are uppercased whole, so "a" becomes "A".
	/// </summary>
	public static string FirstLetterToUpper(string str)
	{
		if (str == null)
			return null;

		if (str.Length > 1)
			return char.ToUpper(str[0]) + str.Substring(1);

		return str.ToUpper();
	}
}

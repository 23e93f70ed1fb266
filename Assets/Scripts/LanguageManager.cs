/*
 * Holds one language's texts in a static dictionary. LoadLanguage parses a Resources text file of
 * key=text lines into a new dictionary and then swaps it in; GetText gives the key itself for
 * anything absent. The coroutine has no yield before its end, so its whole body runs as soon as it
 * is started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LanguageManager
{
	public static string[] langNames = { "Arabic", "Chinese", "English", "French", "German", "Hindi", "Italian", "Japanese", "Korean", "Portuguese", "Russian", "Spanish" };
	public static int loadedLang = 0;
	public static bool allDone = false;
	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	// The loaded text for a key, else the key itself.
	public static string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	// Reads the language's file (key=text a line) from Resources/Languages.
	public static IEnumerator LoadLanguage(int language)
	{
		allDone = false;
		Dictionary<string, string> loaded = new Dictionary<string, string>();
		TextAsset file = Resources.Load("Languages/" + langNames[language]) as TextAsset;
		if (file != null)
			foreach (string line in file.text.Split('\n'))
			{
				int equals = line.IndexOf('=');
				// A line with no '=' or one starting with '=' is skipped, and a repeated key keeps
				// its last text.
				if (equals > 0)
					loaded[line.Substring(0, equals)] = line.Substring(equals + 1).TrimEnd('\r');
			}
		texts = loaded;
		loadedLang = language;
		allDone = true;
		yield break;
	}
}

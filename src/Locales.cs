using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read once from locales/en ("key=text" lines). Most keys are already the
/// English text, so a key without a line is shown as it is.
/// </summary>
public static class Locales {
	static Dictionary<string, string> _texts;

	public static string get(string key) {
		if (_texts == null) {
			_texts = new Dictionary<string, string>();
			foreach (string line in Resources.Load<TextAsset>("locales/en").text.Split('\n')) {
				int split = line.IndexOf('=');
				if (split > 0) _texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
			}
		}
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}

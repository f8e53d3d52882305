/*
 * Holds the current language's string table, loaded lazily from a Resources text asset on the
 * first Get and parsed by DarkNebulaStringParser. Missing or empty entries come back as "?"
 * followed by the ID.
 */
using UnityEngine;
using System.Collections;

public class Language {
	private static Language _current;
	public System.Collections.Hashtable table = new System.Collections.Hashtable();	
	public SystemLanguage language;	
	
	public Language(SystemLanguage pLanguage) {
		language = pLanguage;
		
		string languageFilename = "en";
		// Spanish, Italian, French and German have their own files; every other language falls
		// back to "en".
		switch (language.ToString().ToLower()) {
			case "spanish":
				languageFilename = "es";
				break;
			case "italian":
				languageFilename = "it";
				break;
			case "french":
				languageFilename = "fr";
				break;
			case "german":
				languageFilename = "de";
				break;
		}
				
		TextAsset t = (TextAsset)Resources.Load(languageFilename, typeof(TextAsset));
		
		table = DarkNebulaStringParser.Parse(t.text);
	}
	
	public static void SetLanguage(SystemLanguage language) {
		_current = new Language( language );
	}
	
	public static string Get(string id) {
		if (_current == null) {
			SetLanguage( Application.systemLanguage );
		}

		string loc = (string) _current.table[id];
		if (string.IsNullOrEmpty( loc ) ) {
			return ("?" + id);
		}
		return loc;
	}
		
	public static string Get(string id, string replacement) {
		// Replaces every "%d" in the localized text, e.g. text "LEVEL %d" with 3 becomes "LEVEL
		// 3".
		return Language.Get(id).Replace("%d", replacement);
	}
	public static string Get(string id, int replacement) {
		return Language.Get(id).Replace("%d", replacement.ToString());
	}
}

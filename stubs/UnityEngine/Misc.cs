// Stand-in for the Unity engine: renderers, animation, GUI, screen, keyboard, logging, PlayerPrefs,
// Resources, attributes and enums. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	// Nothing is drawn: Play and Stop do nothing.
	public class Animation : Behaviour
	{
		public void Play(string pName) { }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class Texture2D : Object
	{
		public Texture2D(int pWidth, int pHeight) { }
		public void SetPixel(int pX, int pY, Color pColor) { }
		public void Apply() { }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static int depth;
		public static void Label(Rect pPosition, Texture2D pImage, GUIStyle pStyle) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 pCenter, float pRadius) { }
		public static void DrawLine(Vector3 pFrom, Vector3 pTo) { }
	}

	// The host types the text and sets done.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard lastOpened;

		public string text { get; set; }
		public bool done { get; set; }

		public static TouchScreenKeyboard Open(string pText)
		{
			lastOpened = new TouchScreenKeyboard { text = pText };
			return lastOpened;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld: the device would vibrate"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 320 by 480 here, whereas Unity reports the size of the current screen or
		/// window.
		/// </summary>
		public static int width { get { return 320; } }
		public static int height { get { return 480; } }
		/// <summary>
		/// Only stored here; on a device Unity applies it, and SleepTimeout.NeverSleep keeps the
		/// screen from dimming.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object pMessage) { Console.Error.WriteLine(pMessage); }
		public static void LogWarning(object pMessage) { Console.Error.WriteLine("Warning: " + pMessage); }
		public static void LogError(object pMessage) { Console.Error.WriteLine("Error: " + pMessage); }
	}

	// Kept as JSON in ~/.unity-standin/playerprefs.json, or the file that UNITY_PLAYERPREFS names;
	// read on first use, written by Save.
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
		{
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
		};
		private static Store _store;

		private static string path
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "playerprefs.json")
					: p;
			}
		}

		private static Store store
		{
			get
			{
				if (_store == null)
				{
					_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), _options) : new Store();
				}
				return _store;
			}
		}

		public static int GetInt(string pKey, int pDefault = 0)
		{
			int value;
			return store.ints.TryGetValue(pKey, out value) ? value : pDefault;
		}

		public static float GetFloat(string pKey, float pDefault = 0)
		{
			float value;
			return store.floats.TryGetValue(pKey, out value) ? value : pDefault;
		}

		public static string GetString(string pKey, string pDefault = "")
		{
			string value;
			return store.strings.TryGetValue(pKey, out value) ? value : pDefault;
		}

		public static void SetInt(string pKey, int pValue) { DeleteKey(pKey); store.ints[pKey] = pValue; }
		public static void SetFloat(string pKey, float pValue) { DeleteKey(pKey); store.floats[pKey] = pValue; }
		public static void SetString(string pKey, string pValue) { DeleteKey(pKey); store.strings[pKey] = pValue; }

		public static bool HasKey(string pKey)
		{
			return store.ints.ContainsKey(pKey) || store.floats.ContainsKey(pKey) || store.strings.ContainsKey(pKey);
		}

		public static void DeleteKey(string pKey)
		{
			store.ints.Remove(pKey);
			store.floats.Remove(pKey);
			store.strings.Remove(pKey);
		}


		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(store, _options));
		}

		// Clears memory and forgets the loaded state, without writing.
		internal static void ResetForHost() { _store = null; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string pName, string pText)
		{
			name = pName;
			text = pText;
		}
	}

	public static class Resources
	{
		// Reads Resources/<pName>.txt beside the program; null when it is missing.
		public static Object Load(string pName, Type pType)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", pName + ".txt");
			// Only TextAsset and only .txt files load here; Unity loads any asset type under a
			// Resources folder, and text assets from other extensions such as .bytes or .json as
			// well.
			return pType == typeof(TextAsset) && File.Exists(file) ? new TextAsset(pName, File.ReadAllText(file)) : null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string pMenuName) { }
	}

	public enum KeyCode
	{
		Escape = 27,
		Menu = 319
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Spanish = 34,
		Unknown = 42
	}
}

/*
 * Typed values live in PlayerPrefs, kept apart by each unit's name prefix, with the two shared
 * units declared in Storage. Every Set passes through CanWrite before writing, because CanWrite
 * both decides whether an existing value may be replaced and records a first-time key in the
 * unit's list. Reads fall back to PlayerPrefs defaults for unset keys.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace EVDAFEN
{
	public static class Storage
	{
		/// <summary>
		/// The device's sound settings.
		/// </summary>
		public static readonly StorageUnit settings = new StorageUnit("settings");

		/// <summary>
		/// The player's progress and options.
		/// </summary>
		public static readonly StorageUnit persistent = new StorageUnit("persistent");
	}

	/// <summary>
	/// A named group of values kept in PlayerPrefs under "name.key" and saved at every change. The
	/// unit's keys are listed under "name/keys" so Delete() can remove them all.
	/// </summary>
	public class StorageUnit
	{
		private string _prefix;

		private string _keysKey;

		public StorageUnit(string pName)
		{
			// The "." and "/" separators differ, so a value key named "keys" ("name.keys") never
			// collides with the list key ("name/keys").
			_prefix = pName + ".";
			_keysKey = pName + "/keys";
		}

		public void Set(string pKey, bool pValue, bool pOverwrite)
		{
			// Stored as 1 or 0; GetBool treats any nonzero int as true.
			Set(pKey, pValue ? 1 : 0, pOverwrite);
		}

		public void Set(string pKey, int pValue, bool pOverwrite)
		{
			if (CanWrite(pKey, pOverwrite))
			{
				PlayerPrefs.SetInt(_prefix + pKey, pValue);
				PlayerPrefs.Save();
			}
		}

		public void Set(string pKey, float pValue, bool pOverwrite)
		{
			if (CanWrite(pKey, pOverwrite))
			{
				PlayerPrefs.SetFloat(_prefix + pKey, pValue);
				PlayerPrefs.Save();
			}
		}

		public void Set(string pKey, string pValue, bool pOverwrite)
		{
			if (CanWrite(pKey, pOverwrite))
			{
				// A null value is written as empty text.
				PlayerPrefs.SetString(_prefix + pKey, pValue ?? string.Empty);
				PlayerPrefs.Save();
			}
		}

		public void SetTyped(string pKey, Quaternion pValue, bool pOverwrite)
		{
			// Invariant culture keeps "." as the decimal mark, so the commas split cleanly, and
			// "R" round-trips each float exactly; the identity quaternion becomes "0,0,0,1".
			Set(pKey, string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R},{2:R},{3:R}", pValue.x, pValue.y, pValue.z, pValue.w), pOverwrite);
		}

		public bool GetBool(string pKey)
		{
			return GetInt(pKey) != 0;
		}

		public int GetInt(string pKey)
		{
			return PlayerPrefs.GetInt(_prefix + pKey);
		}

		public float GetFloat(string pKey)
		{
			return PlayerPrefs.GetFloat(_prefix + pKey);
		}

		public string GetString(string pKey)
		{
			return PlayerPrefs.GetString(_prefix + pKey);
		}

		public Quaternion GetQuaternion(string pKey)
		{
			// Expects text written by SetTyped; an unset key gives empty text, which float.Parse
			// rejects.
			string[] parts = GetString(pKey).Split(',');
			return new Quaternion(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture));
		}

		public void Delete(string pKey)
		{
			PlayerPrefs.DeleteKey(_prefix + pKey);
			List<string> keys = GetKeys();
			keys.Remove(pKey);
			// The "\n" join matches GetKeys' split; an absent pKey leaves the list unchanged.
			PlayerPrefs.SetString(_keysKey, string.Join("\n", keys.ToArray()));
			PlayerPrefs.Save();
		}

		public void Delete()
		{
			foreach (string key in GetKeys())
			{
				PlayerPrefs.DeleteKey(_prefix + key);
			}
			PlayerPrefs.DeleteKey(_keysKey);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// True when the key holds nothing yet or pOverwrite is set; a new key joins the unit's list.
		/// </summary>
		private bool CanWrite(string pKey, bool pOverwrite)
		{
			if (PlayerPrefs.HasKey(_prefix + pKey))
			{
				return pOverwrite;
			}
			List<string> keys = GetKeys();
			if (!keys.Contains(pKey))
			{
				keys.Add(pKey);
				// Not saved here: the caller's Save persists the list together with the value.
				PlayerPrefs.SetString(_keysKey, string.Join("\n", keys.ToArray()));
			}
			return true;
		}

		private List<string> GetKeys()
		{
			List<string> keys = new List<string>();
			string list = PlayerPrefs.GetString(_keysKey);
			// Splitting empty text would yield one empty key, hence the guard.
			if (!string.IsNullOrEmpty(list))
			{
				keys.AddRange(list.Split('\n'));
			}
			return keys;
		}
	}
}

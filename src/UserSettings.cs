/*
 * Lazily created singleton over the persistent EVDAFEN storage unit, holding progress and
 * preferences under string keys. Most getters first call Set with a default and false, then read
 * the same key; setters pass true. Load caches the calibration and the expert flag in fields. It
 * runs in the constructor and again after ResetToDefaults.
 */
using UnityEngine;

public class UserSettings
{
	private EVDAFEN.StorageUnit settings;

	/// <summary>
	/// Starts facing Vector3.back; Load replaces it with the stored value.
	/// </summary>
	public Quaternion centerCalibration = Quaternion.LookRotation(Vector3.back, Vector3.up);

	private static UserSettings _instance = null;

	private bool _expert;

	public static UserSettings I
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UserSettings();
			}
			return _instance;
		}
	}

	public bool expert
	{
		get
		{
			return _expert;
		}
	}

	public UserSettings()
	{
		settings = EVDAFEN.Storage.persistent;
		Load();
	}

	private void Load()
	{
		// Passes the same default as the field, with false, before the stored value is read.
		settings.SetTyped("centerCalibration", Quaternion.LookRotation(Vector3.back, Vector3.up), false);
		centerCalibration = settings.GetQuaternion("centerCalibration");
		_expert = GetExpert();
	}

	public void ResetToDefaults()
	{
		// Deletes the whole unit, then Load restores the defaults.
		settings.Delete();
		Load();
	}

	public void Calibrate()
	{
		// The device axes are remapped: x takes -y and y takes x.
		Vector3 restingTilt = new Vector3(-Input.acceleration.y, Input.acceleration.x, Input.acceleration.z);
		restingTilt.Normalize();
		// Normalize leaves a near-zero vector at zero, so a reading with no tilt falls back to
		// Vector3.back.
		if (restingTilt.sqrMagnitude == 0f)
		{
			restingTilt = new Vector3(0f, 0f, -1f);
		}
		centerCalibration = Quaternion.LookRotation(restingTilt, Vector3.up);
		settings.SetTyped("centerCalibration", centerCalibration, true);
	}

	public void SetExpert(bool value)
	{
		_expert = value;
		settings.Set("Expert", _expert, true);
	}

	public bool GetExpert()
	{
		settings.Set("Expert", false, false);
		return settings.GetBool("Expert");
	}

	public int GetLevelStar(int levelNum, bool expert)
	{
		// The key joins the level number and the bool's text; for example, level 3 in expert mode
		// is "LevelStar3-True".
		return settings.GetInt("LevelStar" + levelNum + "-" + expert);
	}

	public void SetLevelStar(int levelNum, int starValue, bool expert)
	{
		settings.Set("LevelStar" + levelNum + "-" + expert, starValue, true);
	}

	public bool GetIsAllGold(int pFirstLevel, int pLastLevel, bool pExpert)
	{
		int level = pFirstLevel;
		// An empty range (first above last) returns true; any level with fewer than 3 stars
		// returns false.
		while (level <= pLastLevel)
		{
			if (GetLevelStar(level, pExpert) != 3)
			{
				return false;
			}
			level++;
		}
		return true;
	}

	public int GetLastSelectedLevel()
	{
		settings.Set("LastSelectedLevel", 1, false);
		// Kept within 1 to VisibleLevelCount, whatever was stored.
		return Mathf.Clamp(settings.GetInt("LastSelectedLevel"), 1, Constants.VisibleLevelCount);
	}

	public void SetLastSelectedLevel(int level)
	{
		settings.Set("LastSelectedLevel", level, true);
	}

	public void SetCompletedLevel(int level, bool expert)
	{
		int maxSelectableLevel = GetMaxSelectableLevel();
		// Only raises or keeps the limit. With a limit of 5, finishing level 4 writes 5, level 6
		// writes 7, and level 2 writes nothing.
		if (level + 1 >= maxSelectableLevel)
		{
			settings.Set("MaxSelectableLevel", level + 1, true);
		}
		// The next level becomes selected even when the limit did not change.
		SetLastSelectedLevel(level + 1);
	}

	public int GetMaxSelectableLevel()
	{
		settings.Set("MaxSelectableLevel", 1, false);
		// Unlocking all levels through DarkNebulaStore overrides the stored limit.
		if (DarkNebulaStore.HasUnlockedAllLevels())
		{
			return Constants.VisibleLevelCount;
		}
		return Mathf.Clamp(settings.GetInt("MaxSelectableLevel"), 1, Constants.VisibleLevelCount);
	}

	public void SetMaxSelectableLevel(int pLevel)
	{
		settings.Set("MaxSelectableLevel", pLevel, true);
	}

	public void SetLastPlayedLevel(int level)
	{
		settings.Set("LastPlayedLevel", level, true);
	}

	public int GetLastPlayedLevel()
	{
		settings.Set("LastPlayedLevel", 1, false);
		return settings.GetInt("LastPlayedLevel");
	}

	public string GetUserName()
	{
		settings.Set("UserName", Language.Get("Player"), false);
		return settings.GetString("UserName");
	}

	public void SetUserName(string name)
	{
		settings.Set("UserName", name, true);
	}

	public float GetBestTime(int levelNum, bool expert)
	{
		return settings.GetFloat("BestTime" + levelNum + "-" + expert);
	}

	public void SetBestTime(float time, int levelNum, bool expert)
	{
		settings.Set("BestTime" + levelNum + "-" + expert, time, true);
	}

	public void RemoveBestTime(int levelNum, bool expert)
	{
		settings.Delete("BestTime" + levelNum + "-" + expert);
	}

	public bool GetPostResults()
	{
		settings.Set("PostResults", true, false);
		return settings.GetBool("PostResults");
	}

	public void SetPostResults(bool value)
	{
		settings.Set("PostResults", value, true);
	}

	public bool GetVibration()
	{
		settings.Set("Vibration", true, false);
		return settings.GetBool("Vibration");
	}

	public void SetVibration(bool value)
	{
		settings.Set("Vibration", value, true);
	}

	public bool GetFirstTimeInLevelComplete()
	{
		settings.Set("FirstTimeInLevelComplete", true, false);
		return settings.GetBool("FirstTimeInLevelComplete");
	}

	public void SetFirstTimeInLevelComplete(bool value)
	{
		settings.Set("FirstTimeInLevelComplete", value, true);
	}

	public bool GetHasAnyProgress()
	{
		// A star in either mode counts as progress.
		for (int i = 1; i <= Constants.VisibleLevelCount; i++)
		{
			if (GetLevelStar(i, false) != 0)
			{
				return true;
			}
			if (GetLevelStar(i, true) != 0)
			{
				return true;
			}
		}
		return false;
	}

	public void SetString(string pName, string value)
	{
		settings.Set(pName, value, true);
	}

	public string GetString(string pName, string pDefault = null)
	{
		settings.Set(pName, pDefault, false);
		return settings.GetString(pName);
	}

	public bool GetHasShownYouAreGood()
	{
		settings.Set("HasShownYouAreGood", false, false);
		return settings.GetBool("HasShownYouAreGood");
	}

	public void SetHasShownYouAreGood(bool value)
	{
		settings.Set("HasShownYouAreGood", value, true);
	}

	public bool GetIsPayingUser()
	{
		settings.Set("IsPayingUser", false, false);
		return settings.GetBool("IsPayingUser");
	}

	public void SetIsPayingUser(bool pIsPayingUser)
	{
		settings.Set("IsPayingUser", pIsPayingUser, true);
	}

	public int GetLevelsCompleted()
	{
		settings.Set("LevelsCompleted", 0, false);
		return settings.GetInt("LevelsCompleted");
	}

	public void IncreaseLevelsCompleted()
	{
		// Reads the count, adds one and writes it back.
		int levelsCompleted = GetLevelsCompleted();
		settings.Set("LevelsCompleted", levelsCompleted + 1, true);
	}

	public static float GetDifficultValue(float[] pValue)
	{
		if (I.expert)
		{
			// Expert mode takes 75% of the way from pValue[0] to pValue[1], so [10, 20] gives
			// 17.5. Normal play gives 10 and needs only pValue[0].
			return pValue[0] + (pValue[1] - pValue[0]) * 0.75f;
		}
		return pValue[0];
	}
}

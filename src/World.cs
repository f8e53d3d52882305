using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// Sits on the level scene's "!World" object and holds what every level script reads: the ship,
/// the HUD, the camera window, the level's state and its signals.
/// </summary>
public class World : MonoBehaviour
{
	/// <summary>
	/// Objects further than this above the window's upper edge rest; Bullet drops its bullets at
	/// the same distance.
	/// </summary>
	private const float FrozenDistance = 600.0f;

	public delegate void UpdateHandler();
	public delegate void DifficultyHandler(float pDifficulty);
	public delegate void FlagHandler(int pFlag, int pValue);

	public static event UpdateHandler SignalUpdate;
	public static event DifficultyHandler SignalDifficultyChanged;
	public static event FlagHandler SignalFlagChanged;

	public static Vessel vessel;
	public static Hud hud;
	public static CameraFollow cameraFollow;
	public static SkillMeter skillMeter;

	public static int levelNum;
	public static bool isInMatrixMode;
	public static bool isEndOfMatrix;
	public static int mapHeight;
	public static float distortion;
	public static float startTime;

	/// <summary>
	/// Set on the level scene's World; Awake copies them to the statics.
	/// </summary>
	public AudioClip Music;
	public bool MatrixMode;
	public int MapHeight;

	private static World _instance;
	private static List<IFreezable> _frozenObjects = new List<IFreezable>();
	private static int _lifeOrbCount;
	private static float _firstCheckpointZ;

	private CameraFade _fade;

	/// <summary>
	/// True on level 1 until the ship reaches the level's first checkpoint, the one with the
	/// lowest z.
	/// </summary>
	public static bool IsBeginningOfLevel1
	{
		get { return levelNum == 1 && vessel.transform.position.z < _firstCheckpointZ; }
	}

	private void Awake()
	{
		_instance = this;

		vessel = (Vessel)FindObjectOfType(typeof(Vessel));
		hud = (Hud)FindObjectOfType(typeof(Hud));
		cameraFollow = (CameraFollow)FindObjectOfType(typeof(CameraFollow));

		levelNum = LoadLevelScreen.LevelToLoad;
		isInMatrixMode = MatrixMode;
		mapHeight = MapHeight;
		isEndOfMatrix = false;
		distortion = 0;
		startTime = Time.time;

		_frozenObjects.Clear();
		_lifeOrbCount = 0;

		_firstCheckpointZ = float.MaxValue;
		foreach (Checkpoint checkpoint in FindObjectsOfType(typeof(Checkpoint)))
		{
			_firstCheckpointZ = Mathf.Min(_firstCheckpointZ, checkpoint.transform.position.z);
		}

		_fade = gameObject.AddComponent<CameraFade>();
	}

	private void Start()
	{
		// Init sets the first difficulty, after every listener has subscribed in its Awake.
		skillMeter = new SkillMeter();
		skillMeter.Init();
	}

	private void Update()
	{
		if (SignalUpdate != null)
		{
			SignalUpdate();
		}

		// Walks backwards so RemoveAt does not skip the next entry; destroyed objects are dropped.
		for (int i = _frozenObjects.Count - 1; i >= 0; --i)
		{
			var frozen = _frozenObjects[i];
			var behaviour = frozen as MonoBehaviour;
			if (behaviour == null)
			{
				_frozenObjects.RemoveAt(i);
			}
			else if (!IsFrozen(behaviour.transform.position.z))
			{
				_frozenObjects.RemoveAt(i);
				frozen.Defrost();
			}
		}
	}

	private static float WindowTop
	{
		get { return cameraFollow.windowPosZ + Constants.VirtualScreenHeight; }
	}

	public static bool IsFrozen(float pZ)
	{
		return pZ > WindowTop + FrozenDistance;
	}

	public static bool IsAboutToShowOnScreen(float pZ, float pMargin)
	{
		return pZ > WindowTop && pZ <= WindowTop + pMargin;
	}

	public static void AddToFrozenObjects(IFreezable pObject)
	{
		if (!_frozenObjects.Contains(pObject))
		{
			_frozenObjects.Add(pObject);
		}
	}

	public static void SetDifficultyTo(float pDifficulty)
	{
		if (SignalDifficultyChanged != null)
		{
			SignalDifficultyChanged(pDifficulty);
		}
	}

	public static void RegisterLifeOrb()
	{
		_lifeOrbCount++;
	}

	public static void TriggerEndOfLevel()
	{
		var result = new LevelCompleteResult();
		result.LevelNum = levelNum;
		result.CompletionTime = Time.time - startTime;
		result.Expert = UserSettings.I.expert;
		result.OrbsCollected = vessel.OrbsCollectedOnThisLevel;
		result.OrbsOnLevel = _lifeOrbCount;
		result.PlayerLivesLost = vessel.LivesLostOnThisLevel;
		result.PlayerLostShields = vessel.ShieldsLostOnThisLevel;
		LevelCompleteScreen.Result = result;

		Application.LoadLevel("LevelComplete");
	}

	/// <summary>
	/// CameraFade runs on real time, so this also works on the pause and game over screens, where
	/// timeScale is zero.
	/// </summary>
	public static void LoadLevel(string pScene, float pSeconds)
	{
		_instance._fade.FadeComplete += delegate { Application.LoadLevel(pScene); };
		_instance._fade.FadeOut(pSeconds);
	}

	public static void ResumeMusic()
	{
		EVDAFEN.Audio.ResumeMusic(Constants.MusicFadeTime);
	}

	public void StartFadeIn()
	{
		_fade.FadeIn(Constants.ScreenFadeInTime);
		startTime = Time.time;

		// Looped, so the paused music stays resumable.
		EVDAFEN.Audio.PlayMusicWithCrossFade(Music, Constants.MusicVolume, Constants.MusicFadeTime, true);
	}
}

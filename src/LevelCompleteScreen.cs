/*
 * Scores a finished level into orb, time and life stars plus an overall star, saves the best time,
 * star and completion through UserSettings, then plays four result sections one after another.
 * Awake does all scoring before anything animates. The end of the camera fade-in starts section 0,
 * each section's EventComplete starts the next, and the last one calls OnDone. A held tap skips
 * straight to OnDone, which shows the continue button or first runs the super-star fade sequence.
 */
using UnityEngine;

public class LevelCompleteScreen : MonoBehaviour {
  /// <summary>
  /// Static result shared between screens: Awake may overwrite its level fields, CalculateScore
  /// sets its Star, and OnGotoLevelCompleteLeaderboard passes it to PostCompleteScreen.
  /// </summary>
  public static LevelCompleteResult Result;
	
	public GameObject PlayerGroup;
	public GameObject TimeGroup;
	public GameObject ResultGroup;
  public GameObject NameInput;
	public GameObject OrbsGroup;
	
	public GameObject ContinueButton;
	public GameObject GfxSuperStarScreen;
	
	public GameObject CameraObject;
	
	public AudioClip SfxTick;
	public AudioClip SfxStar;
	public AudioClip SfxStarBig;

  /// <summary>
  /// The best time before this run, which the time section shows beside the new time; NaN until
  /// CalculateScore runs, and equal to this run's time when no best was stored.
  /// </summary>
  public static float PreviousBestCompletionTime = float.NaN;
	
  private CameraFade fade;
	
	private string userName;
	private TouchScreenKeyboard keyboard;
	
	private LevelCompleteSection[] sections;
	private int currentSection = -1;
	
	private StarValue StarOrb = StarValue.Unset;
	private StarValue StarTime = StarValue.Unset;
	private StarValue StarLife = StarValue.Unset;
	
	private Alert _alertScreen;
	private bool _done;
	/// <summary>
	/// Set by CalculateScore when the stored star for this level improves; OnDone checks it before
	/// showing the super-star screen.
	/// </summary>
	private bool _gotBetterStarThenLast;
	
  /// <summary>
  /// Par times per level, indexed by level number minus one; each table has ten entries, so
  /// GetLevelParTime covers levels 1 to 10.
  /// </summary>
  private static int[] parNormal = new int[] {112, 62, 109, 134, 112, 72, 140, 112, 152, 195};
  private static int[] parExpert = new int[] {90, 42, 98, 120, 95, 47, 107, 90, 120, 140};
	private void Awake() {
		Time.timeScale = 1;
		
		fade = CameraObject.AddComponent<CameraFade>();
    fade.FadeIn();
    fade.FadeComplete += OnFadeInComplete;
		userName = UserSettings.I.GetUserName();
    // A LevelNum of 0 means no result was set, so a fixed level-1 normal-mode result is used and
    // the par and settings lookups get a valid level.
    if (Result.LevelNum == 0) {
      Result.LevelNum = 1;
      Result.CompletionTime = 84.24f;
      Result.Star = StarValue.Gold;
      Result.Expert = false;
    }
		CalculateScore();
		
		Setup();
	}
	
	private void Setup() {
		sections = new LevelCompleteSection[4];
		sections[0] = OrbsGroup.GetComponent<LevelCompleteSection>();
		sections[0].StarResult = StarOrb;
		sections[1] = PlayerGroup.GetComponent<LevelCompleteSection>();
		sections[1].StarResult = StarLife;
		sections[2] = TimeGroup.GetComponent<LevelCompleteSection>();
		sections[2].StarResult = StarTime;
		sections[3] = ResultGroup.GetComponent<LevelCompleteSection>();
		sections[3].StarResult = Result.Star;
		
    sections[0].EventComplete += OnNextSection;
    sections[1].EventComplete += OnNextSection;
    sections[2].EventComplete += OnNextSection;
    sections[3].EventComplete += OnDone;
    
    sections[0].EventStar += OnPlayStarSound;
    sections[1].EventStar += OnPlayStarSound;
    sections[2].EventStar += OnPlayStarSound;
    sections[3].EventStar += OnPlayStarSound;

    sections[0].EventStartTick += OnStartTick;
    sections[2].EventStartTick += OnStartTick;
    
    NameInput.GetComponentInChildren<SimpleText>().SetText(userName);
    NameInput.GetComponent<SimpleButton>().ButtonUpEvent += OnChangeName;
    
    ContinueButton.GetComponentInChildren<SimpleText>().SetStringID("CONTINUE");
    ContinueButton.GetComponent<SimpleButton>().ButtonUpEvent +=  OnContinue;
	
    _alertScreen  = GetComponentInChildren<Alert>();
    
		SetEnabled();
	}

  private void SetEnabled() {
    ContinueButton.SetActiveRecursively(false);
    _alertScreen.gameObject.SetActiveRecursively(false);
    GfxSuperStarScreen.SetActiveRecursively(false);
  }
	
	private void OnPlayStarSound(bool big) {
		// The key is built from a random number, so each star sound is played under its own name.
		EVDAFEN.Audio.Play("star" + Random.value, big ? SfxStarBig : SfxStar);
	}

  private void OnDisable() {
    // Any exception while detaching handlers is swallowed, and sections is cleared either way.
    try {
      sections[0].EventComplete -= OnNextSection;
      sections[1].EventComplete -= OnNextSection;
      sections[2].EventComplete -= OnNextSection;
      sections[3].EventComplete -= OnDone;
      
      sections[0].EventStar -= OnPlayStarSound;
      sections[1].EventStar -= OnPlayStarSound;
      sections[2].EventStar -= OnPlayStarSound;
      sections[3].EventStar -= OnPlayStarSound;
      
      sections[0].EventStartTick -= OnStartTick;
      sections[2].EventStartTick -= OnStartTick;
    } catch (System.Exception) {
      
    }
    sections = null;
  }
  
  
	private void OnStartTick() {
		EVDAFEN.Audio.PlayLoop("Tick", SfxTick);
		Invoke("OnStopTick", 5.0f / 3.0f);
	}
	
	private void OnStopTick() {
		EVDAFEN.Audio.Stop("Tick", 0.1f);
	}

	private void OnFadeInComplete() {
		// Detached first so later FadeComplete events, such as the super-star fades, don't advance
		// the sections again.
		fade.FadeComplete -= OnFadeInComplete;
		OnNextSection();
	}
	
	private void OnNextSection() {
		currentSection++;
		sections[currentSection].StartAnimation();
	}
	
	private void OnDone() {
    _done = true;
		OnStopTick();
		if (_gotBetterStarThenLast && UserSettings.I.GetIsAllGold(1, Constants.VisibleLevelCount, Result.Expert)) {
			Invoke("ShowSuperStar", 1.0f);
		} else {
			ContinueButton.SetActiveRecursively(true);
		}
	}
	
	private void ShowSuperStar() {
    fade.FadeOut();
    fade.FadeComplete += OnFadeInSuperStar;
	}

	private void OnFadeInSuperStar() {
		gameObject.SetActiveRecursively(false);
    GfxSuperStarScreen.SetActiveRecursively(true);
    GfxSuperStarScreen.GetComponent<SuperStarScreen>().ScreenClosed += OnSuperStarClose;
		
    fade.FadeComplete -= OnFadeInSuperStar;
    fade.FadeIn();
	}
	
	private void OnSuperStarClose() {
    fade.FadeComplete += OnFadeOutSuperStar;
		fade.FadeOut();
	}

	private void OnFadeOutSuperStar() {
    fade.FadeComplete -= OnFadeOutSuperStar;
    fade.FadeIn();
    // Reactivating the whole hierarchy also turns the child alert back on, so SetEnabled hides
    // everything again before only the continue button is shown.
    gameObject.SetActiveRecursively(true);
		SetEnabled();
    ContinueButton.SetActiveRecursively(true);
	}
	
  void CalculateScore() {
    
    // With 50 orbs on the level, collecting 50 gives gold, 45 gives silver (at most five missing)
    // and 44 gives bronze.
    StarOrb = StarValue.Bronze;
    if (Result.OrbsCollected >= Result.OrbsOnLevel - 5) {
      StarOrb = StarValue.Silver;
    }
    if (Result.OrbsCollected == Result.OrbsOnLevel) {
      StarOrb = StarValue.Gold;
    }
    
    int par = GetLevelParTime(Result.LevelNum, Result.Expert);
    
    // Level 1 in normal mode has a par of 112: a time of 84.24 is gold, 125 is silver (under 132)
    // and 132 is bronze.
    StarTime = StarValue.Bronze;
    if (Result.CompletionTime < par + 20) {
      StarTime = StarValue.Silver;
    }
    if (Result.CompletionTime <= par) {
      StarTime = StarValue.Gold;
    }
    
    if (Result.PlayerLivesLost > 0) {
      StarLife = StarValue.Bronze;
    } else if (Result.PlayerLostShields > 0) {
      StarLife = StarValue.Silver;
    } else {
      StarLife = StarValue.Gold;
    }
    
    // The overall star is the lowest of the three in StarValue order.
    Result.Star = StarOrb;
    if (StarTime < Result.Star) {
      Result.Star = StarTime;
    }
    if (StarLife < Result.Star) {
      Result.Star = StarLife;
    }

    PreviousBestCompletionTime = UserSettings.I.GetBestTime(Result.LevelNum, Result.Expert);
    // A stored best of 0 counts as no best, so this run's time is used and saved below.
    if (PreviousBestCompletionTime == 0) {
      PreviousBestCompletionTime = Result.CompletionTime;
    }
    if (PreviousBestCompletionTime >= Result.CompletionTime) {
      UserSettings.I.SetBestTime(Result.CompletionTime, Result.LevelNum, Result.Expert);
    }
    
    int prevStar = UserSettings.I.GetLevelStar(Result.LevelNum, Result.Expert);
    
    // Stored stars are the StarValue number plus one, so a smaller stored value means this run
    // improved on the last.
    if (prevStar < (int)(Result.Star) + 1) {
      _gotBetterStarThenLast = true;
      UserSettings.I.SetLevelStar(Result.LevelNum, (int)(Result.Star) + 1, Result.Expert);
    }
    
    UserSettings.I.SetCompletedLevel(Result.LevelNum, Result.Expert);
  }
	
	public static int GetLevelParTime(int level, bool pExpert) {
		if (pExpert) {
			return parExpert[level - 1];
		}
		return parNormal[level - 1];
	}
  
	void Update() {
		
    
    // While the on-screen keyboard is open, its text is copied into the name field every frame;
    // when it is done, an empty name becomes the localized "Player" and the name is saved.
    if (keyboard != null) {
      userName = keyboard.text;
      if (keyboard.done) {
        if (string.IsNullOrEmpty(userName)) {
          userName = Language.Get("Player");
        }
        keyboard = null;
        UserSettings.I.SetUserName(userName);
      }
      NameInput.GetComponentInChildren<SimpleText>().SetText(userName);
    } 
    
		// Holding the mouse button or a touch before the sequence ends completes all four sections
		// at once; _done keeps this from repeating.
		if (Input.GetMouseButton(0) && !_done) {
		  sections[0].SetComplete();
		  sections[1].SetComplete();
		  sections[2].SetComplete();
		  sections[3].SetComplete();
			OnDone();
		}
	}
	
	
	private void OnChangeName(SimpleButton button) {
		keyboard = TouchScreenKeyboard.Open(userName);
	}

  private void OnContinue(SimpleButton button) {
    Invoke("OnGotoLevelCompleteLeaderboard", 0.6f);
		fade.FadeOut();
  }
 
  private void OnGotoLevelCompleteLeaderboard() {
    PostCompleteScreen.Result = Result;
    StubLoader.LevelToLoad = "PostComplete";
    Application.LoadLevel("StubLoader");
  }
}

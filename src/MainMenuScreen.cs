/*
 * Drives the main menu scene. Awake runs one-time startup of plugin managers, metrics and the
 * store, guarded by a static flag so that coming back to the menu does not repeat it. Start labels
 * and wires the menu buttons, hides the option, calibrate and alert sub-screens, clones a quit
 * button (and on ANDROID_NOOK a more-games button) below the leaderboard button, and starts the
 * music. Scene changes go through LoadLevel, which fades out before loading. Sub-screens are
 * swapped by paired handlers that fade out, wait 0.5 s via Invoke, swap visibility and fade back
 * in.
 */
using UnityEngine;
using System;
using System.Collections;


public class MainMenuScreen : MonoBehaviour {

	public GameObject btn0,btn1,btn2,btn3,btn4;
	public AudioClip Music;

	public GameObject FacebookAndroidManagerPrefab;
	public GameObject EtceteraAndroidManagerPrefab;

	OptionScreen _optionScreen;
	CalibrateScreen _calibrateScreen;
	Alert _alertScreen;
	CameraFade fade;
	
	/// <summary>
	/// Static, so it survives scene reloads: Init's body runs once per application run, not once
	/// per menu visit.
	/// </summary>
	protected static bool _initialized = false;
	void Init()
	{
		if(_initialized)
		{
			return;
		}	
		
		Instantiate(FacebookAndroidManagerPrefab);
		Instantiate(EtceteraAndroidManagerPrefab);

		DarkNebulaMetrics.StartGame();
		DarkNebulaStore.Instance.Init();

		
		_initialized = true;
	}
	
	/// <summary>
	/// Retries every 5 seconds via Invoke until the call stops throwing; on success it only logs
	/// the value. Invoke finds the method by its name string, so renaming it silently breaks the
	/// retry.
	/// </summary>
	void GetAPID() {
	
		try {
			string apid = EtceteraAndroid.urbanAirshipGetAPID();
			Debug.Log("EtceteraAndroid.urbanAirshipGetAPID: " + apid);
		}
		catch(Exception) {
			Debug.Log("Failed EtceteraAndroid.urbanAirshipGetAPID try again in 5 sec.");
			Invoke("GetAPID", 5f);
		}
	}
	
	/// <summary>
	/// Init runs in Awake so the startup services exist before any Start in this scene runs.
	/// </summary>
	void Awake()
	{
		Init();
	}
	
	
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// WaitForSeconds in LoadLevel runs on scaled time, so a timeScale left at 0 would stall
		// every scene change from this menu.
		Time.timeScale = 1;
		
		
		// This single fade component is shared by every transition handler below, so they all
		// depend on Start having run first.
		fade = gameObject.AddComponent<CameraFade>();
		fade.FadeIn();
		
		btn0.GetComponentInChildren<SimpleText>().SetStringID("NEW GAME");
		btn0.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onNewGame;
		

		btn1.GetComponentInChildren<SimpleText>().SetStringID("CONTINUE GAME");
		btn1.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onContinueGame;


		btn2.GetComponentInChildren<SimpleText>().SetStringID("OPTIONS");
		btn2.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onOptions;
						
		btn3.GetComponentInChildren<SimpleText>().SetStringID("LEADERBOARDS");
		btn3.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onLeaderboards;	
		
		btn4.GetComponentInChildren<SimpleText>().SetStringID("EPISODE TWO");
		btn4.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onEpisodeTwo;	
		// The episode-two button is labelled and wired but hidden, so its handler cannot fire
		// until something reactivates it.
		btn4.SetActiveRecursively(false);
		
		_optionScreen = GetComponentInChildren<OptionScreen>();
		// Sub-screens start hidden; their back events route to the fade-and-swap handlers further
		// down.
		_optionScreen.gameObject.SetActiveRecursively(false);
		_optionScreen.EventGoBack += onCloseOptionScreen;
		_optionScreen.EventLaunchCalibrateControls += onLaunchCalibrate;
		
		_calibrateScreen = GetComponentInChildren<CalibrateScreen>();
		_calibrateScreen.gameObject.SetActiveRecursively(false);
		_calibrateScreen.EventGoBack += onCloseCalibrateScreen;
		
		// The quit button is a clone of the leaderboard button, placed one row-spacing below it:
		// btn3's position plus the btn2-to-btn3 offset. For example, btn2 at y=0 and btn3 at y=-40
		// put the clone at y=-80.
		GameObject btn5 = Instantiate(btn3) as GameObject;
		btn5.GetComponentInChildren<SimpleText>().SetText("QUIT");
		btn5.GetComponentInChildren<SimpleButton>().ButtonUpEvent += OnQuitButton;
		btn5.transform.parent = btn3.transform.parent;
		btn5.transform.position = btn3.transform.position + (btn3.transform.position - btn2.transform.position);
		

		if(BuildSettings.Current.Platform == ProgramEdition.Platforms.ANDROID_NOOK)
		{
			DGPlugin.plugin.platformId = DGPlugin.DGPlatformType.NOOK;	
			DGPlugin.plugin.OnMoreGamesClosed += OnMoreGamesClosed;
			
			// On this platform a second clone goes one more row below the quit button. The shared
			// parent is then moved up 37 units, shifting the whole column including both clones.
			GameObject btn6 = Instantiate(btn3) as GameObject;
			btn6.GetComponentInChildren<SimpleText>().SetText("GET MORE GAMES");
			btn6.GetComponentInChildren<SimpleButton>().ButtonUpEvent += OnGetMoreGames;
			btn6.transform.parent = btn3.transform.parent;
			btn6.transform.position = btn5.transform.position + (btn3.transform.position - btn2.transform.position);
			btn3.transform.parent.Translate(0, 37, 0);
		}
		
		
		_alertScreen = GetComponentInChildren<Alert>();
		_alertScreen.gameObject.SetActiveRecursively(false);				
		
		EVDAFEN.Audio.PlayMusicWithCrossFade(Music, Constants.MusicVolume, Constants.MusicFadeTime);
	}

	void OnQuitButton(SimpleButton source)
	{
		onQuit();	
	}


	/// <summary>
	/// Toggles every SimpleButton under btn0's parent, and the flag also gates the Escape key in
	/// Update.
	/// </summary>
	void SetEnabled(bool on)
	{
		_isEnabled = on;
		foreach(SimpleButton button in btn0.transform.parent.gameObject.GetComponentsInChildren<SimpleButton>())
			button.enabled = on;
	}


	bool _isEnabled = true;
	void Update()
	{
		// While disabled, for example with an alert or sub-screen up, Escape is ignored, so a
		// second quit prompt cannot stack on top.
		if(_isEnabled)
		if(Input.GetKeyUp(KeyCode.Escape))
		{				
			PromptQuit();
		}
	}
	

	void OnGetMoreGames(SimpleButton source)
	{
		DGPlugin.plugin.ShowMoreGames();
	}
	
	void OnMoreGamesClosed()
	{
		Debug.Log("OnMoreGamesClosed");
	}	

	/// <summary>
	/// With saved progress, a confirmation is shown and only YES erases it; without progress, level
	/// 1 loads at once. Buttons are disabled in both paths.
	/// </summary>
	void onNewGame(SimpleButton source)
	{
		SetEnabled(false);
		
		if(UserSettings.I.GetHasAnyProgress())
		{
			Confirm("ARE YOU SURE?");
			// Added after Confirm. onCloseConfirmScreen detaches it again, so a later quit
			// prompt's YES does not also erase progress.
			_alertScreen.EventYES += OnEraseProgress;
			_alertScreen.SetBodyText(Language.Get("ALL PROGRESS") + "\n" + Language.Get("WILL BE LOST!"));
		}
		else
		{
			LoadLevelScreen.LevelToLoad = 1;
			StartCoroutine(LoadLevel("LoadLevel")); 
		}
	}
	
	/// <summary>
	/// Shows the shared alert and wires NO to close it; each caller then adds its own YES handler
	/// and body text.
	/// </summary>
	void Confirm(string stringID)
	{
		SetEnabled(false);
		_alertScreen.gameObject.SetActiveRecursively(true);
		_alertScreen.EventNO += onCloseConfirmScreen;
		_alertScreen.SetTitle(stringID);
	}
		
	void PromptQuit()
	{
		Confirm("QUIT?");
		_alertScreen.EventYES += onQuit;
		_alertScreen.SetBodyText("");
	}

	/// <summary>
	/// Fades music and camera out, and quits only when the fade reports completion. Buttons are
	/// disabled so nothing else can start meanwhile.
	/// </summary>
	void onQuit()
	{
		EVDAFEN.Audio.StopMusic(Constants.MusicFadeTime);
		fade.FadeOut();
		fade.FadeComplete += delegate {
			Debug.Log("Quit");
			Application.Quit();
		};
		
		SetEnabled(false);
	}

	/// <summary>
	/// Removes every handler either prompt may have added, so the next prompt starts with only its
	/// own YES. Removing a delegate that was never subscribed does nothing in C#.
	/// </summary>
	void onCloseConfirmScreen()
	{
		SetEnabled(true);		
		_alertScreen.EventNO -= onCloseConfirmScreen;
		_alertScreen.EventYES -= OnEraseProgress;
		_alertScreen.EventYES -= onQuit;
		_alertScreen.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// For levels 1 to VisibleLevelCount, clears stars and best times for both values of the
	/// boolean argument. It then resets selection to level 1 and starts it.
	/// </summary>
	void OnEraseProgress()
	{
		
		for(int i=1; i <= Constants.VisibleLevelCount; i++) 
		{
			UserSettings.I.SetLevelStar(i, 0, false);
			UserSettings.I.SetLevelStar(i, 0, true);

			UserSettings.I.RemoveBestTime(i, false);		
			UserSettings.I.RemoveBestTime(i, true);		
		}
		
		UserSettings.I.SetLastSelectedLevel(1);
		UserSettings.I.SetMaxSelectableLevel(1);
		
		LocalLeaderboard.ResetLeaderboards();
		
		LoadLevelScreen.LevelToLoad = 1;
		StartCoroutine(LoadLevel("LoadLevel")); 
	}

	void onContinueGame(SimpleButton source)
	{
		StartCoroutine(LoadLevel("LevelSelect"));
	}
	
	/// <summary>
	/// Fades out, waits half a second of scaled time, then loads the named scene. Every scene exit
	/// except quit goes through here.
	/// </summary>
	IEnumerator LoadLevel(string levelName)
	{
		fade.FadeOut();
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(levelName);
	}
	

	
	/// <summary>
	/// Options and calibrate share one pattern: fade out, then after 0.5 s an Invoke-d method swaps
	/// the active screen and fades in. The Invoke strings must match the method names exactly.
	/// </summary>
	void onOptions(SimpleButton source)
	{		
		fade.FadeOut();
		Invoke("onShowOption", 0.5f);
	}
	
	void onShowOption()
	{
		SetEnabled(false);
		fade.FadeIn();
		_optionScreen.gameObject.SetActiveRecursively(true);		
	}
	
	
	void onCloseOptionScreen()
	{
		fade.FadeOut();
		Invoke("onEnableMainMenu", 0.5f);
	}
	
	void onEnableMainMenu()
	{
		_optionScreen.gameObject.SetActiveRecursively(false);
		fade.FadeIn();
		SetEnabled(true);
	}
	
	
	void onLaunchCalibrate()
	{
		fade.FadeOut();
		Invoke("onShowCalibrate", 0.5f);
	}
	
	/// <summary>
	/// Calibrate opens over the option screen, which stays active but disabled; onHideOption
	/// re-enables it when calibrate closes.
	/// </summary>
	void onShowCalibrate()
	{	
		_optionScreen.SetEnabled(false);	
		fade.FadeIn();
		_calibrateScreen.gameObject.SetActiveRecursively(true);
	}

	void onCloseCalibrateScreen()
	{
		fade.FadeOut();
		Invoke("onHideOption", 0.5f);
	}
	void onHideOption()
	{
		_calibrateScreen.gameObject.SetActiveRecursively(false);
		fade.FadeIn();
		_optionScreen.SetEnabled(true);		
	}
	
	
	
	void onLeaderboards(SimpleButton source)
	{
		StartCoroutine(LoadLevel("Leaderboard"));
	}
	
	void onEpisodeTwo(SimpleButton source)
	{
		StartCoroutine(LoadLevel("EpisodeTwo"));
	}
}

/*
 * Runs the in-game heads-up display: lives and orb counters, pooled text and shield messages, and
 * a pause flow that stops time and opens the pause, option, calibrate and confirm screens. Start
 * caches icon positions and child screens, hides the screens and wires their events. Update
 * handles multi-touch calibration, pause taps and keys, the orb pulse and the last-life blink.
 * Pause sets timeScale to 0 and onResumeGame restores it to 1. The static confirm screen lets
 * ShowGameOverScreen run without an instance, but only after a Start has assigned it.
 */
using UnityEngine;

public class Hud : MonoBehaviour {
	public GameObject GfxTextLives;
	public GameObject GfxTextOrbs;
	public GameObject GfxIconLifeOrb;
	public GameObject GfxIconLives;
	
	private tk2dTextMesh _textLives;
	private tk2dTextMesh _textOrbs;
	private TextMessage _message;
	private ShieldMessage _shieldMessage;
	private ShieldMessageDown _shieldMessageDown;
	private PauseScreen _pauseScreen;
	private IngameOptionScreen _optionScreen;
	private CalibrateScreen _calibrateScreen;
	/// <summary>
	/// Static so ShowGameOverScreen can reach it; it holds the screen from whichever Hud ran Start
	/// last.
	/// </summary>
	private static ConfirmScreen _confirmScreen;
	/// <summary>
	/// Scale of the orb icon: AddOrb raises it to 2.2, and Update decays it back to 1.
	/// </summary>
	private float lifeOrbScale = 1f;
	
	/// <summary>
	/// Authored positions captured in Start, so FixAspect offsets are applied to the original
	/// layout each time.
	/// </summary>
	private Vector3 posGfxIconLifeOrb, posGfxTextOrbs, posGfxIconLives, posGfxTextLives;
	private float _screenShrinkPercent;
	
	/// <summary>
	/// Stays true while two or more touches are down, so the mouse-up ending that gesture does not
	/// also pause.
	/// </summary>
	private bool hasCalibratedThisTouch;
	/// <summary>
	/// Time.time of the last calibration; calibrations are spaced at least 4 seconds apart.
	/// </summary>
	private float _lastCalibration;
	
	private enum State {Playing=1, Pause=2}
	private State state = State.Playing;

	private void OnDisable() {
		_textLives = null;
		_textOrbs = null;
		GfxTextLives = null;
		GfxTextOrbs = null;
		GfxIconLifeOrb = null;
		GfxIconLives = null;
		_message = null;
	}
	
	void Start() {	
		posGfxIconLifeOrb = GfxIconLifeOrb.transform.localPosition;
		posGfxTextOrbs = GfxTextOrbs.transform.localPosition;
		posGfxIconLives = GfxIconLives.transform.localPosition;
		posGfxTextLives = GfxTextLives.transform.localPosition;
		
		_textLives = GfxTextLives.GetComponent<tk2dTextMesh>();
		_textOrbs = GfxTextOrbs.GetComponent<tk2dTextMesh>();
		
		_pauseScreen = GetComponentInChildren<PauseScreen>();
		// Each screen is looked up before it is deactivated, since GetComponentInChildren skips
		// inactive objects.
		_pauseScreen.gameObject.SetActiveRecursively(false);
		_pauseScreen.EventResumeGame += new SimpleScreen.HandlerDelegate(onResumeGame);
		_pauseScreen.EventLaunchOptions += new SimpleScreen.HandlerDelegate(onLaunchOptions);
		
		_optionScreen = GetComponentInChildren<IngameOptionScreen>();
		_optionScreen.gameObject.SetActiveRecursively(false);
		_optionScreen.EventGoBack += new IngameOptionScreen.HandlerDelegate(onCloseIngameOptions);
		_optionScreen.EventLaunchCalibrateControls += new IngameOptionScreen.HandlerDelegate(onLaunchCalibrateScreen);
		
		_calibrateScreen = GetComponentInChildren<CalibrateScreen>();
		_calibrateScreen.gameObject.SetActiveRecursively(false);
		_calibrateScreen.EventGoBack += new CalibrateScreen.HandlerDelegate(onCloseCalibrateScreen);
					
		_confirmScreen = GetComponentInChildren<ConfirmScreen>();
		_confirmScreen.gameObject.SetActiveRecursively(false);
		_pauseScreen.confirmScreen = _confirmScreen;	
		
		UpdateLives();
		UpdateOrbs();
		
		// In matrix mode the counters and icons start hidden; ShowHudIcons turns them back on.
		if (World.isInMatrixMode) {
			GfxIconLifeOrb.renderer.enabled = false;
			GfxIconLives.active = false;
			GfxTextLives.renderer.enabled = false;
			GfxTextOrbs.renderer.enabled = false;
		}
		
		FixAspect();
	}
	
	void OnApplicationPause(bool pPaused) {
		// The OS pausing the app, or a loss of focus below, pauses the game unless it is already
		// paused.
		if (pPaused) {
			if (state != State.Pause) {
				Pause();
			}
		}
	}
	void OnApplicationFocus( bool pFocus ) {
		Debug.Log("OnApplicationFocus " + pFocus);
		if (!pFocus) {
			if (state != State.Pause) {
				Pause();
			}
		}
	}
	
	private void FixAspect() {
		GameObject mainCam = GameObject.Find("Main Camera");
		float camAspect = mainCam.GetComponent<Camera>().aspect;
		
		float maxAspect = 0.5970874f;
		float minAspect = 0.666666f;
		float aspectRange = minAspect - maxAspect;
		
		// Maps camera aspect to 0 at 0.666666 and to 0.125 at 0.5970874; narrower screens give
		// larger values.
		_screenShrinkPercent = (minAspect - camAspect) / aspectRange / 8.0f;
		
		float maxInset = 40.0f;
		// E.g. aspect 0.5970874 gives shrink 0.125, a horizontal inset of 5 units and upperOffset
		// ≈ +17.4; the orb items move right and the lives items move left.
		float upperOffset = (camAspect - minAspect) * -250.0f;
		
		GfxIconLifeOrb.transform.localPosition = posGfxIconLifeOrb + new Vector3(_screenShrinkPercent * maxInset, upperOffset, 0.0f);
		GfxTextOrbs.transform.localPosition = posGfxTextOrbs + new Vector3(_screenShrinkPercent * maxInset, upperOffset, 0.0f);
		GfxIconLives.transform.localPosition = posGfxIconLives + new Vector3(_screenShrinkPercent * -maxInset, upperOffset, 0.0f);
		GfxTextLives.transform.localPosition = posGfxTextLives + new Vector3(_screenShrinkPercent * -maxInset, upperOffset, 0.0f);
	}
	
	public void ShowHudIcons() {
		GfxIconLifeOrb.renderer.enabled = true;
		GfxIconLives.active = true;
		GfxTextLives.renderer.enabled = true;
		GfxTextOrbs.renderer.enabled = true;
	}
	
	private void onLaunchCalibrateScreen() {
		_optionScreen.SetEnabled(false);
		_calibrateScreen.gameObject.SetActiveRecursively(true);
	}
	private void onCloseCalibrateScreen() {
		_calibrateScreen.gameObject.SetActiveRecursively(false);
		_optionScreen.SetEnabled(true);
	}
	
	private void onLaunchOptions() {		
		_optionScreen.gameObject.SetActiveRecursively(true);
	}
	
	private void onCloseIngameOptions() {		
		_optionScreen.gameObject.SetActiveRecursively(false);
		_pauseScreen.SetEnabled(true);
	}
	
	void Update() {
		if (state == State.Playing) {
			
			// Two or more fingers recalibrate, at most once every 4 seconds, with the message
			// shown through the static World.hud.
			if (Input.touchCount > 1) {
				if (_lastCalibration + 4.0f < Time.time) {
					_lastCalibration = Time.time;
					World.hud.ShowMessage(Language.Get("CALIBRATED!"));
					UserSettings.I.Calibrate();
				}
				hasCalibratedThisTouch = true;
			}
			else if (Input.GetMouseButtonUp(0)) {
				// A release pauses only if it lands at least 40 virtual units from every edge and
				// doesn't end a multi-touch gesture.
				if (!hasCalibratedThisTouch && IsMouseWithinMargin(40.0f)) {
					Pause();
				}
			}
			else {
				hasCalibratedThisTouch = false;
			}
			
			if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.Escape)) {
				Pause();
			}		

			// Decays by 0.075 per 1/30 s, so going from 2.2 to 1 takes 16 such steps, about 0.53
			// seconds.
			if (lifeOrbScale > 1.0f) {
				lifeOrbScale -= 0.075f * Time.deltaTime * 30.0f;
			}
			else {
				lifeOrbScale = 1.0f;
			}
			GfxIconLifeOrb.transform.localScale = Vector3.one * lifeOrbScale;

		}				
		
		//blink
		if (Vessel.Lives > 1) {
			GfxIconLives.renderer.enabled = true;
		}
		else {		
			// With one life left, the icon toggles every half second of real time, so it also
			// blinks while paused.
			if (Mathf.FloorToInt(Time.realtimeSinceStartup * 2) % 2 == 0) {
				GfxIconLives.renderer.enabled = true;
			}
			else {
				GfxIconLives.renderer.enabled = false;
			}
		}		
	}
	
	bool IsMouseWithinMargin(float margin) {
		// Converts pixels to virtual screen units so the margin means the same on every
		// resolution.
		float x = Input.mousePosition.x / Screen.width * Constants.VirtualScreenWidth;
		float y = Input.mousePosition.y / Screen.height * Constants.VirtualScreenHeight;
		
		//left
		if (x < margin) {
			return false;
		}
		//bottom
		if (y < margin) {
			return false;
		}
		//top
		if (y > (Constants.VirtualScreenHeight - margin)) {
			return false;
		}
		//right
		if (x > (Constants.VirtualScreenWidth - margin)) {
			return false;
		}
		
		return true;
	}
	
	private void Pause() {
		Time.timeScale = 0.0f;
		state = State.Pause;
		
		// Time and state change first; the screen and music steps are skipped while _pauseScreen
		// is still unset.
		if (_pauseScreen == null) {return;}
			
		_pauseScreen.gameObject.SetActiveRecursively(true);
		EVDAFEN.Audio.PauseMusic(Constants.MusicFadeTime);	
	}
	private void onResumeGame() {
		_pauseScreen.gameObject.SetActiveRecursively(false);
		state = State.Playing;
		Time.timeScale = 1.0f;
		World.ResumeMusic();
	}
	
	
	public void AddOrb() {	
		lifeOrbScale = 2.2f;
		UpdateOrbs();
	}
	
	public void UpdateLives() {
		// Null before Start and after OnDisable, so calls made then do nothing.
		if (_textLives == null) {return;}
		// Shows lives minus one, e.g. 3 lives reads "X2".
		_textLives.text = "X" + (Vessel.Lives - 1);
		_textLives.Commit();
	}
	
	public void UpdateOrbs() {
		if (_textOrbs == null) {return;}
		_textOrbs.text = Vessel.Orbs + "/100";
		_textOrbs.Commit();
	}
	
	public void ShowMessage(string message, bool red = false) {
		destroyMessage();
		// Only one message exists at a time, since the previous one is pooled first; shrink 0.125
		// gives scale 1 - 0.0375 = 0.9625.
		_message = ObjectPool.instance.GetObjectForType<TextMessage>();
		_message.transform.parent = transform;
		_message.transform.localScale = Vector3.one * (1 - _screenShrinkPercent * 0.3f);
		_message.SetMessage(message.ToUpper(), red);
	}
	
	public void Reset() {
		destroyShieldMessage();
	}
	
	private void destroyMessage() {
		if (_message == null) {return;}
		ObjectPool.instance.PoolObject<TextMessage>(_message);		
		_message = null;
	}
	
	/// <summary>
	/// Both shield messages share one slot, so showing either kind returns any current one to the
	/// pool.
	/// </summary>
	private void destroyShieldMessage() {
		if (_shieldMessageDown != null) {
			ObjectPool.instance.PoolObject<ShieldMessageDown>(_shieldMessageDown);
			_shieldMessageDown = null;
		}
		if (_shieldMessage != null) {
			ObjectPool.instance.PoolObject<ShieldMessage>(_shieldMessage);
			_shieldMessage = null;
		}
	}
	
	public void ShowShieldDownMessage() {
		destroyShieldMessage();
		_shieldMessageDown = ObjectPool.instance.GetObjectForType<ShieldMessageDown>();
		_shieldMessageDown.transform.parent = transform;
		_shieldMessageDown.transform.localPosition = new Vector3(0.0f, -140.0f, 0.0f);
		_shieldMessageDown.SetStringID("SHIELD DOWN");
	}	
	
	public void ShowShieldRestored() {
		ShowShieldUpMessage("SHIELD RESTORED");
	}
	public void ShowShieldFound() {
		ShowShieldUpMessage("SHIELD FOUND");
	}
	private void ShowShieldUpMessage(string stringID) {
		destroyShieldMessage();
		_shieldMessage = ObjectPool.instance.GetObjectForType<ShieldMessage>();
		_shieldMessage.transform.parent = transform;
		_shieldMessage.transform.localPosition = new Vector3(0.0f, -140.0f, 0.0f);
		_shieldMessage.SetStringID(stringID);
		_shieldMessage.Play();
	}
	
	public static void ShowGameOverScreen() {
		Time.timeScale = 0.0f;
		
		_confirmScreen.gameObject.SetActiveRecursively(true);
		_confirmScreen.SetTitle("GAME OVER");
		_confirmScreen.SetNo("MAIN MENU");
		_confirmScreen.EventNO += () => {
			World.LoadLevel("MainMenu", 0.5f);
		};
		_confirmScreen.SetYes("CONTINUE");
		_confirmScreen.EventYES += () => {
			LoadLevelScreen.LevelToLoad = World.levelNum;
			World.LoadLevel("LoadLevel", 0.5f);
		};
	}
}

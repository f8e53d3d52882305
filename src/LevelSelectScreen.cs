/*
 * Runs the level select screen: it fades in, labels and wires the buttons, and reopens on the last
 * selected level. Touches are raycast onto level colliders whose names hold the level number, and
 * only unlocked levels can be picked. Start and back begin a fade-out and load a scene half a
 * second later. Unlock all disables the buttons and listens to the store for one purchase result,
 * then either plays the unlock effect and refreshes the circle or turns input back on.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectScreen : MonoBehaviour {
  public GameObject btnStart;
	public GameObject btnBack;
  public GameObject btnCheat;
	public GameObject btnUnlockAll;
  
  public GameObject title;
  public UnlockAllEffect UnlockEffect;
  
	public Camera viewCamera;
  
	private CameraFade fade;
	private LevelCircle _levelCircle;
	private int _maxSelectableLevelAtStart;
	private bool _isUnlockVisible = true;
	private bool _isEnabled = true;
	
  private void OnDisable() {
    fade = null;
  }
  
	private void Start() {
    Time.timeScale = 1;
    fade = gameObject.AddComponent<CameraFade>();
    fade.FadeIn();
    
    title.GetComponentInChildren<SimpleText>().SetStringID("SELECT LEVEL");
		btnStart.GetComponentInChildren<SimpleText>().SetStringID("START LEVEL");

		string txt = Language.Get("UNLOCK ALL LEVELS");
		btnUnlockAll.GetComponentInChildren<SimpleText>().SetText(txt);
    // Longer localized labels get tighter spacing: 22 to 26 characters use -9, and more than 26
    // use -9.5.
    if (txt.Length > 21) {
      if (txt.Length > 26) {
        btnUnlockAll.GetComponentInChildren<SimpleText>().Spacing = -9.5f;
      } else {
        btnUnlockAll.GetComponentInChildren<SimpleText>().Spacing = -9.0f;
      }
    } 
    
    
		btnStart.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onStartLevel;
		btnBack.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onMainMenu;
    btnUnlockAll.GetComponentInChildren<SimpleButton>().ButtonUpEvent += onUnlockAll;
    
    Object.Destroy(btnCheat);
		
		_maxSelectableLevelAtStart = UserSettings.I.GetMaxSelectableLevel();
    Debug.Log("MaxLevel: " + _maxSelectableLevelAtStart + " lastLevel: " + UserSettings.I.GetLastSelectedLevel());
		// The unlock button is hidden when every visible level is already selectable or the store
		// is disabled.
		if (_maxSelectableLevelAtStart >= Constants.VisibleLevelCount || !DarkNebulaStore.Enabled) {
			HideUnlock();
		}
		
    _levelCircle = GetComponentInChildren<LevelCircle>();
		_levelCircle.SelectLevel(UserSettings.I.GetLastSelectedLevel());
    
	}
	
	private void HideUnlock() {
		if (!_isUnlockVisible) { return; }
		_isUnlockVisible = false;
		btnUnlockAll.SetActiveRecursively(false);
	}
	
  private void Update() {
    if (_isEnabled) {
      // The Menu and Escape keys go back only while input is enabled.
      if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.Escape)) {
        MainMenu();
      }
    }
    
    if (!Input.GetMouseButton(0)) { return; }
    
  	Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
  	RaycastHit hit;
  	
    if (Physics.Raycast(ray, out hit, 100000000.0f)) {
      // For example, "Collider7" becomes "7" and selects level 7; names that don't parse as
      // numbers are ignored.
      string name = hit.collider.gameObject.name.Replace("Collider", string.Empty);
      
      int level;
      if (int.TryParse(name, out level)) {
				if (level > UserSettings.I.GetMaxSelectableLevel()) {
					return;
				}
        if (_levelCircle.selectedLevel != level) {
          _levelCircle.SelectLevel(level);
        }
      }
    }
  }

	private void SetEnabled(bool on) {
		_isEnabled = on;
		btnStart.GetComponentInChildren<SimpleButton>().enabled = on;
    btnBack.GetComponentInChildren<SimpleButton>().enabled = on;
		btnUnlockAll.GetComponentInChildren<SimpleButton>().enabled = on;
	}
  private IEnumerator LoadLevel(string levelName) {
		fade.FadeOut();
    yield return new WaitForSeconds(0.5f);
    Application.LoadLevel(levelName);
  }

  private void onStartLevel(SimpleButton source) {
    // The chosen level is handed to the loading screen through a static field.
    LoadLevelScreen.LevelToLoad = _levelCircle.selectedLevel;
    StartCoroutine(LoadLevel("LoadLevel"));
  }

  private void onMainMenu(SimpleButton source) {
    MainMenu();
  }
	
	private void MainMenu() {
    StartCoroutine(LoadLevel("MainMenu"));
	}

	private void onCheat(SimpleButton source) {
    LoadLevelScreen.LevelToLoad = 11;
    StartCoroutine(LoadLevel("LoadLevel"));
  }

	private void onUnlockAll(SimpleButton source) {
		if (DarkNebulaStore.HasUnlockedAllLevels()) {
			Debug.Log("Already have HasUnlockedAllLevels");
			return;
		}
		// The buttons stay disabled until a purchase result arrives and CleanupTryPurchase runs.
		SetEnabled(false);
		DarkNebulaStore.Instance.onPurchaseFailed += HandleDarkNebulaStoreInstanceonPurchaseFailed;
		DarkNebulaStore.Instance.onPurchaseFinished += HandleDarkNebulaStoreInstanceonPurchaseFinished;
		DarkNebulaStore.Instance.TryPurchaseUnlockAllLevels();
	}

	private void HandleDarkNebulaStoreInstanceonPurchaseFinished (string pId)
	{
    DarkNebulaMetrics.BuyUnlockAllLevels(_maxSelectableLevelAtStart);
		CleanupTryPurchase();
    Debug.Log("HandleDarkNebulaStoreInstanceonPurchaseFinished " + pId);
	}

	private void HandleDarkNebulaStoreInstanceonPurchaseFailed (bool pCanceled, string pId, string pMessage)
	{
    CleanupTryPurchase();
    Debug.Log("HandleDarkNebulaStoreInstanceonPurchaseFailed " + pCanceled + ", " + pId + ", " + pMessage);
	}

	private void CleanupTryPurchase() {
		// Both handlers are removed so that the next unlock attempt doesn't add a second copy of
		// each.
		DarkNebulaStore.Instance.onPurchaseFailed -= HandleDarkNebulaStoreInstanceonPurchaseFailed;
		DarkNebulaStore.Instance.onPurchaseFinished -= HandleDarkNebulaStoreInstanceonPurchaseFinished;
		// A successful unlock shows the effect after 0.1 s; otherwise input is restored at once.
		if (DarkNebulaStore.HasUnlockedAllLevels()) {
      Invoke("ShowUnlockEffect", 0.1f);
		} else {
			SetEnabled(true);
		}
	}
  
  private void ShowUnlockEffect() {
    UnlockAllEffect effect = (UnlockAllEffect) Instantiate(UnlockEffect);
    effect.transform.position = transform.position;
    // The circle refresh waits for the effect's UnlockDelay.
    Invoke("UpdateLevelCircle", effect.UnlockDelay);
  }
  
  private void UpdateLevelCircle() {
    _levelCircle.SelectLevel(_levelCircle.selectedLevel);
    SetEnabled(true);
    btnUnlockAll.SetActiveRecursively(false);
  }
}

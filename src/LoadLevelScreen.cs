/*
 * Shows a loading screen for LoadLevelScreen.LevelToLoad and loads the scene "level1-N"
 * asynchronously. Start keeps this object alive across the scene change, saves the level as last
 * selected, shows instructions for level 1 and the level circle otherwise, fades in, and starts
 * loading after 0.6 s. When loading ends, the screen fades out and hands over to the "!World"
 * object, destroying itself only once that object exists. Meanwhile Update animates five loading
 * bars.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelScreen : MonoBehaviour {
  public GameObject title;
  public GameObject levelName;
  public GameObject background;
  public GameObject backgroundLevel1;
  
	public GameObject helpGroup;
	public GameObject levelCircle;
	public GameObject instruction0;
	public GameObject instruction1;
	public GameObject instruction2;
	public GameObject instruction3;
	
	public GameObject bar0;
	public GameObject bar1;
	public GameObject bar2;
	public GameObject bar3;
	public GameObject bar4;
  
	private int highlightedIndex;
	private tk2dSprite[] bars = new tk2dSprite[5];
	
  public static int LevelToLoad = 1;
  private CameraFade fade;

	private void Start() {
    Debug.Log("LoadLevelScreen.Start() LevelToLoad:" + LevelToLoad);
		bars[0] = bar0.GetComponent<tk2dSprite>();
		bars[1] = bar1.GetComponent<tk2dSprite>();
		bars[2] = bar2.GetComponent<tk2dSprite>();
		bars[3] = bar3.GetComponent<tk2dSprite>();
		bars[4] = bar4.GetComponent<tk2dSprite>();
		// The object is kept alive across the load so that OnLoadComplete can run in the new
		// scene.
		DontDestroyOnLoad(gameObject);
    Time.timeScale = 1;
    Debug.Log("Before System.GC.Collect()");
    System.GC.Collect();
    Debug.Log("After System.GC.Collect()");
    
    // Saved so that the level select screen reopens on this level.
    UserSettings.I.SetLastSelectedLevel(LevelToLoad);
    
    title.GetComponentInChildren<SimpleText>().SetStringID("LOADING");
    levelName.GetComponentInChildren<SimpleText>().SetText(GetLevelName(LevelToLoad));
    if (LevelToLoad == 1) {
      helpGroup.SetActiveRecursively(true);
      levelCircle.SetActiveRecursively(false);
      instruction0.GetComponent<SimpleText>().SetStringID("INSTRUCTIONS");
      instruction1.GetComponent<SimpleText>().SetStringID("TILT FORWARD");
      instruction2.GetComponent<SimpleText>().SetStringID("TO MOVE");
			instruction3.GetComponent<SimpleText>().SetStringID("FOR EXTRA LIFE");
      background.SetActiveRecursively(false);
			
    } else {
      backgroundLevel1.SetActiveRecursively(false);
      levelCircle.GetComponent<LevelCircle>().SelectLevel(LevelToLoad);
      helpGroup.SetActiveRecursively(false);
    }
    fade = gameObject.AddComponent<CameraFade>();
    fade.FadeIn();
    Invoke("BeginLoad", 0.6f);
	}
  
  private void BeginLoad() {
    StartCoroutine("Load");
  }

	private void Update() {

		// Real time since startup moves the highlight two bars per second; for example, 3.2 s
		// gives floor(6.4) = 6, and 6 % 5 = 1.
		int index = Mathf.FloorToInt(Time.realtimeSinceStartup * 30.0f / 15.0f) % 5;
		if (index == highlightedIndex) {
			return;
		}
		
		bars[highlightedIndex].spriteId = bars[highlightedIndex].GetSpriteIdByName("ui_loading_bar/0");
		highlightedIndex = index;
		bars[highlightedIndex].spriteId = bars[highlightedIndex].GetSpriteIdByName("ui_loading_bar/1");
	}
	
  public static string GetLevelName(int level)
  {
    string[] names = new string[] {"ASCENSION", "SPEED ZONE A", "LEAP OF FAITH", "THE GRINDHOUSE", "KINETICS", "SPEED ZONE B", "CROSSFIRE", "THE ABYSS", "NEMESIS", "THE MAINFRAME", "THE CORE"};
    // The level is 1-based and printed with two digits, so 3 gives "03 " plus the localized "LEAP
    // OF FAITH".
    return level.ToString("D2") + " " + Language.Get(names[level - 1]);
  }

  private IEnumerator Load() {
    Debug.Log("LoadLevelAsync 'level1-" + LevelToLoad + "'");
    AsyncOperation async = Application.LoadLevelAsync("level1-" + LevelToLoad);
    // Waits until the async load has finished before fading out.
    yield return
    async;
    fade.FadeOut();
    fade.FadeComplete += OnLoadComplete;
  }
  
  void OnLoadComplete() {
    GameObject obj = GameObject.Find("!World");
    if (obj != null) {
      Object.Destroy(gameObject);
      obj.GetComponent<World>().StartFadeIn();
    }  else {
      // If the world object isn't found yet, the lookup retries every second; this object is
      // destroyed only once it is found.
      Debug.LogError("No '!World' found. Try again in 1 sec.");
      Invoke("OnLoadComplete", 1.0f);
    }
  }
}

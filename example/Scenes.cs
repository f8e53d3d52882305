using UnityEngine;

/// <summary>
/// A builder for each scene the scripts load. Engine scenes are not files here and the art is
/// missing: each scene holds just the objects its scripts look up or are handed, with blank sprites,
/// texts and clips in place of the art. Menu scenes are laid out around the origin, where their
/// camera looks, in the 320 x 480 virtual screen.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("LevelSelect", LevelSelect);
		Host.RegisterScene("LoadLevel", LoadLevel);
		for (int i = 1; i <= 11; i++)
		{
			int level = i;
			Host.RegisterScene("level1-" + level, delegate { Levels.Build(level); });
		}
		Host.RegisterScene("LevelComplete", LevelComplete);
		Host.RegisterScene("StubLoader", delegate { MainCamera(0, 0, -100); Obj("StubLoader", null, 0, 0).AddComponent<StubLoader>(); });
		Host.RegisterScene("PostComplete", PostComplete);
		Host.RegisterScene("EndOfGame", EndOfGame);
		// Their content is not in src/: only the camera.
		Host.RegisterScene("Leaderboard", delegate { MainCamera(0, 0, -100); });
		Host.RegisterScene("EpisodeTwo", delegate { MainCamera(0, 0, -100); });
	}

	// ---- helpers

	internal static GameObject Obj(string pName, GameObject pParent, float pX, float pY, float pZ = 0)
	{
		GameObject g = new GameObject(pName);
		if (pParent != null)
		{
			g.transform.parent = pParent.transform;
			g.transform.localRotation = Quaternion.identity;
		}
		g.transform.localPosition = new Vector3(pX, pY, pZ);
		return g;
	}

	/// <summary>The camera named "Main Camera", tagged MainCamera, showing the 320 x 480 screen.</summary>
	internal static GameObject MainCamera(float pX, float pY, float pZ)
	{
		GameObject g = Obj("Main Camera", null, pX, pY, pZ);
		g.tag = "MainCamera";
		Camera camera = g.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 240;
		camera.near = 1;
		camera.far = 1000;
		return g;
	}

	/// <summary>A text mesh; the real one needs its renderer.</summary>
	internal static GameObject Mesh(string pName, GameObject pParent, float pX, float pY, string pText)
	{
		GameObject g = Obj(pName, pParent, pX, pY);
		g.AddComponent<Renderer>();
		g.AddComponent<tk2dTextMesh>().text = pText;
		return g;
	}

	internal static GameObject Text(string pName, GameObject pParent, float pX, float pY, string pText)
	{
		GameObject g = Mesh(pName, pParent, pX, pY, pText);
		g.AddComponent<SimpleText>();
		return g;
	}

	/// <summary>Text, SimpleButton and collider on one object; no text: a blank sprite (an arrow).</summary>
	internal static GameObject Button(string pName, GameObject pParent, float pX, float pY, string pText = null)
	{
		GameObject g = pText == null ? Sprite(pName, pParent, pX, pY) : Text(pName, pParent, pX, pY, pText);
		g.AddComponent<SimpleButton>();
		g.AddComponent<BoxCollider>().size = pText == null ? new Vector3(30, 30, 10) : new Vector3(200, 30, 10);
		return g;
	}

	internal static GameObject Sprite(string pName, GameObject pParent, float pX, float pY, float pZ = 0)
	{
		GameObject g = Obj(pName, pParent, pX, pY, pZ);
		g.AddComponent<Renderer>();
		g.AddComponent<tk2dSprite>();
		return g;
	}

	internal static GameObject Anim(string pName, GameObject pParent, float pX = 0, float pY = 0, float pZ = 0)
	{
		GameObject g = Obj(pName, pParent, pX, pY, pZ);
		g.AddComponent<Renderer>();
		g.AddComponent<tk2dAnimatedSprite>();
		return g;
	}

	internal static AudioClip Clip(string pName, float pLength = 1)
	{
		return Host.MakeClip(pName, pLength);
	}

	internal static GameObject Prefab(GameObject pRoot)
	{
		Host.MakePrefab(pRoot);
		return pRoot;
	}

	/// <summary>A toggle row: title, value, arrows named pName + Left/Right, and its overlay.</summary>
	internal static GameObject Flipper(string pName, GameObject pParent, float pY)
	{
		GameObject g = Obj("Flipper" + pName, pParent, 0, pY);
		FlipperButton flipper = g.AddComponent<FlipperButton>();
		flipper.Title = Text("Title", g, 0, 15, "");
		flipper.Value = Text("Value", g, 0, -12, "");
		flipper.ButtonLeft = Button(pName + "Left", g, -110, -12);
		flipper.ButtonRight = Button(pName + "Right", g, 110, -12);
		flipper.Overlay = Sprite("Overlay", g, 0, 0);
		return g;
	}

	/// <summary>YES, NO and a title; an Alert also has a body text.</summary>
	internal static T Confirm<T>(GameObject pParent, float pZ) where T : ConfirmScreen
	{
		GameObject g = Obj(typeof(T).Name, pParent, 0, 0, pZ);
		T screen = g.AddComponent<T>();
		screen.lblTitle = Text("Title", g, 0, 80, "");
		screen.btn0 = Button("Yes", g, -60, -40, "YES");
		screen.btn1 = Button("No", g, 60, -40, "NO");
		Alert alert = screen as Alert;
		if (alert != null)
		{
			alert.lblBody = Text("Body", g, 0, 30, "");
		}
		return screen;
	}

	/// <summary>Music, sound effects, vibration, calibrate and back (the main menu's adds two rows).</summary>
	internal static T Options<T>(GameObject pParent, float pZ) where T : IngameOptionScreen
	{
		GameObject g = Obj("OptionScreen", pParent, 0, 0, pZ);
		T screen = g.AddComponent<T>();
		screen.FlipperMusic = Flipper("Music", g, 110);
		screen.FlipperSoundEffects = Flipper("Sound", g, 50);
		screen.FlipperVibration = Flipper("Vibration", g, -10);
		screen.BtnCalibrate = Button("Calibrate", g, 0, -120, "CALIBRATE CONTROLS");
		screen.BtnGoBack = Button("Back", g, 0, -190, "BACK");
		return screen;
	}

	/// <summary>The texts are string IDs, which the screen reads.</summary>
	internal static CalibrateScreen Calibrate(GameObject pParent, float pZ)
	{
		GameObject g = Obj("CalibrateScreen", pParent, 0, 0, pZ);
		CalibrateScreen screen = g.AddComponent<CalibrateScreen>();
		screen.Title = Text("Title", g, 0, 150, "CALIBRATE");
		screen.ButtonCalibrate = Button("Calibrate", g, 0, 0, "CALIBRATE");
		screen.ButtonGoBack = Button("Back", g, 0, -190, "BACK");
		return screen;
	}

	/// <summary>The ten marks Selected1 to Selected10 on a ring.</summary>
	internal static GameObject LevelCircle(GameObject pParent, float pY)
	{
		GameObject g = Obj("LevelCircle", pParent, 0, pY);
		g.AddComponent<LevelCircle>();
		for (int i = 1; i <= 10; i++)
		{
			Vector3 p = RingPoint(i);
			Sprite("Selected" + i, g, p.x, p.y).AddComponent<LevelSelectGfx>();
		}
		return g;
	}

	private static Vector3 RingPoint(int pLevel)
	{
		float angle = (90 - 36 * (pLevel - 1)) * Mathf.Deg2Rad;
		return new Vector3(100 * Mathf.Cos(angle), 100 * Mathf.Sin(angle), 0);
	}

	// ---- menu scenes

	private static void MainMenu()
	{
		MainCamera(0, 0, -100);
		GameObject root = Obj("MainMenu", null, 0, 0);
		MainMenuScreen screen = root.AddComponent<MainMenuScreen>();
		GameObject buttons = Obj("Buttons", root, 0, 0);
		string[] ids = { "NEW GAME", "CONTINUE GAME", "OPTIONS", "LEADERBOARDS", "EPISODE TWO" };
		GameObject[] b = new GameObject[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			b[i] = Button(ids[i], buttons, 0, 90 - 40 * i, ids[i]);
		}
		// Each screen shown over another lies nearer the camera.
		OptionScreen options = Options<OptionScreen>(root, -10);
		options.FlipperDifficulty = Flipper("Difficulty", options.gameObject, 170);
		options.BtnFacebookConnect = Button("Facebook", options.gameObject, 0, -70, "CONNECT TO FACEBOOK");
		Calibrate(root, -20);
		Confirm<Alert>(root, -30);
		screen.btn0 = b[0];
		screen.btn1 = b[1];
		screen.btn2 = b[2];
		screen.btn3 = b[3];
		screen.btn4 = b[4];
		screen.Music = Clip("MenuMusic", 120);
		screen.FacebookAndroidManagerPrefab = Prefab(new GameObject("FacebookAndroidManager"));
		screen.EtceteraAndroidManagerPrefab = Prefab(new GameObject("EtceteraAndroidManager"));
	}

	private static void LevelSelect()
	{
		GameObject camera = MainCamera(0, 0, -100);
		GameObject root = Obj("LevelSelect", null, 0, 0);
		LevelCircle(root, 40);
		// The screen's raycast finds these, named by level number.
		GameObject colliders = Obj("Colliders", root, 0, 40);
		for (int i = 1; i <= 10; i++)
		{
			Vector3 p = RingPoint(i);
			Obj(i + "Collider", colliders, p.x, p.y).AddComponent<BoxCollider>().size = new Vector3(40, 40, 10);
		}

		GameObject effect = Obj("UnlockAllEffect", null, 0, 0);
		UnlockAllEffect unlock = effect.AddComponent<UnlockAllEffect>();
		unlock.GlowSprite = Sprite("Glow", effect, 0, 0);
		unlock.Spinner = Sprite("Spinner", effect, 0, 0);
		unlock.UnlockParticle = Obj("UnlockParticle", effect, 0, 0);
		unlock.UnlockParticle.AddComponent<ParticleSystem>();
		unlock.UnlockSound = Clip("Unlock");
		Prefab(effect);

		LevelSelectScreen screen = root.AddComponent<LevelSelectScreen>();
		screen.title = Text("Title", root, 0, 200, "");
		screen.btnStart = Button("StartLevel", root, 0, -110, "");
		screen.btnUnlockAll = Button("UnlockAll", root, 0, -160, "");
		screen.btnBack = Button("LevelSelectBack", root, -130, -210);
		screen.btnCheat = Button("Cheat", root, 130, -210);
		screen.UnlockEffect = unlock;
		screen.viewCamera = camera.GetComponent<Camera>();
	}

	/// <summary>
	/// The screen keeps itself through the level's load, so it lies beside the level's view; its
	/// camera does not stay.
	/// </summary>
	private static void LoadLevel()
	{
		MainCamera(-1000, 0, -100);
		GameObject root = Obj("LoadLevel", null, -1000, 0);
		LoadLevelScreen screen = root.AddComponent<LoadLevelScreen>();
		screen.title = Text("Title", root, 0, 180, "");
		screen.levelName = Text("LevelName", root, 0, 140, "");
		screen.background = Sprite("Background", root, 0, 0, 10);
		screen.backgroundLevel1 = Sprite("BackgroundLevel1", root, 0, 0, 10);
		screen.helpGroup = Obj("Help", root, 0, 0);
		screen.instruction0 = Text("Instruction0", screen.helpGroup, 0, 60, "");
		screen.instruction1 = Text("Instruction1", screen.helpGroup, 0, 20, "");
		screen.instruction2 = Text("Instruction2", screen.helpGroup, 0, -10, "");
		screen.instruction3 = Text("Instruction3", screen.helpGroup, 0, -40, "");
		screen.levelCircle = LevelCircle(root, 0);
		GameObject[] bars = new GameObject[5];
		for (int i = 0; i < bars.Length; i++)
		{
			bars[i] = Sprite("Bar" + i, root, -80 + 40 * i, -180);
		}
		screen.bar0 = bars[0];
		screen.bar1 = bars[1];
		screen.bar2 = bars[2];
		screen.bar3 = bars[3];
		screen.bar4 = bars[4];
	}

	/// <summary>Orbs, lives, time and the overall result; the time section also shows the best time.</summary>
	private static void LevelComplete()
	{
		GameObject camera = MainCamera(0, 0, -100);
		GameObject root = Obj("LevelComplete", null, 0, 0);
		LevelCompleteScreen screen = root.AddComponent<LevelCompleteScreen>();
		GameObject orbs = Section<LevelCompleteSection>(root, 170, "ORBS");
		GameObject lives = Section<LevelCompleteSection>(root, 125, "LIVES");
		GameObject time = Section<LevelCompleteTimeSection>(root, 80, "YOUR TIME");
		LevelCompleteTimeSection timeSection = time.GetComponent<LevelCompleteTimeSection>();
		timeSection.Value = Text("Value", time, 40, 0, "");
		timeSection.TitleBest = Text("TitleBest", time, -60, -22, "");
		timeSection.TitleBestValue = Text("TitleBestValue", time, 40, -22, "");
		GameObject result = Section<LevelCompleteSection>(root, 20, "RESULT");
		result.GetComponent<LevelCompleteSection>().BigStar = true;

		GameObject super = Obj("SuperStarScreen", null, 0, 0);
		SuperStarScreen superStar = super.AddComponent<SuperStarScreen>();
		superStar.star = Sprite("Star", super, 0, 150);
		superStar.txt0 = Text("Text0", super, 0, 80, "");
		superStar.txt1 = Text("Text1", super, 0, 55, "");
		superStar.txt2 = Text("Text2", super, 0, 30, "");
		superStar.txt3 = Text("Text3", super, 0, 5, "");
		superStar.btn0 = Button("PostSuperStar", super, 0, -120, "POST TO FACEBOOK");
		superStar.btn1 = Button("ContinueSuperStar", super, 0, -170, "CONTINUE");

		Confirm<Alert>(root, -10);
		screen.OrbsGroup = orbs;
		screen.PlayerGroup = lives;
		screen.TimeGroup = time;
		screen.ResultGroup = result;
		screen.NameInput = Button("NameInput", root, 0, -60, "");
		screen.ContinueButton = Button("Continue", root, 0, -180, "");
		screen.GfxSuperStarScreen = super;
		screen.CameraObject = camera;
		screen.SfxTick = Clip("Tick");
		screen.SfxStar = Clip("Star");
		screen.SfxStarBig = Clip("StarBig");
	}

	/// <summary>A title (a string ID), a blank value and the star; T sets up its own value text.</summary>
	private static GameObject Section<T>(GameObject pParent, float pY, string pTitle) where T : LevelCompleteSection
	{
		GameObject g = Obj(typeof(T).Name + pTitle, pParent, 0, pY);
		T section = g.AddComponent<T>();
		section.Title = Text("Title", g, -60, 0, pTitle);
		section.Value = typeof(T) == typeof(LevelCompleteSection) ? Sprite("Value", g, 40, 0) : null;
		section.Star = Sprite("Star", g, 120, 0);
		return g;
	}

	private static void PostComplete()
	{
		MainCamera(0, 0, -100);
		GameObject root = Obj("PostComplete", null, 0, 0);
		// Beside the screen, which takes every text below it as a string ID.
		GameObject board = Obj("LeaderboardView", null, 0, 0);
		LeaderboardView view = board.AddComponent<LeaderboardView>();
		view.Flipper = Flipper("Leaderboard", board, 155);
		view.PositionTexts = new GameObject[10];
		view.NameTexts = new GameObject[10];
		view.TimeTexts = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			float y = 110 - 20 * i;
			view.PositionTexts[i] = Text("Position" + i, board, -130, y, "");
			view.NameTexts[i] = Text("Name" + i, board, -40, y, "");
			view.TimeTexts[i] = Text("Time" + i, board, 100, y, "");
		}

		PostCompleteScreen screen = root.AddComponent<PostCompleteScreen>();
		screen.Flipper = Flipper("Board", root, 205);
		screen.ButtonNextLevel = Button("NextLevel", root, 0, -115, "NEXT LEVEL");
		screen.ButtonTryAgain = Button("TryAgain", root, 0, -150, "TRY AGAIN");
		screen.ButtonMainMenu = Button("MainMenu", root, 0, -185, "MAIN MENU");
		screen.ButtonFacebook = Button("Facebook", root, 0, -220, "POST TO FACEBOOK");
		screen.GfxLeaderboardView = board;
		Confirm<ConfirmScreen>(root, -10);
	}

	/// <summary>The congratulation: the screen writes its text into its one SimpleText.</summary>
	private static void EndOfGame()
	{
		MainCamera(0, 0, -100);
		GameObject root = Obj("YouAreGood", null, 0, 0);
		Text("Text", root, 0, 40, "");
		root.AddComponent<YouAreGoodScreen>();
	}
}

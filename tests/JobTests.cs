/*
 * Plays each job from start to end through the game's scenes using GameTest's script commands. The
 * tests check the text on screen, the scene that is loaded, stored settings and log output. Fly
 * opens a level through the loading screen, Watch samples the screen over time, and Logged
 * captures what is written to standard error. Tests that change process-wide state, such as build
 * settings or the UI culture, put it back in finally blocks so that later tests see the usual
 * values. Restart followed by Load starts a new run over the same stored data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of JOBS.md, each played from its start as a player runs it.</summary>
public class JobTests : GameTest
{
	/// <summary>Opens level pLevel through the loading screen, as START LEVEL does; returns its ship, ready to steer.</summary>
	private Vessel Fly(int pLevel)
	{
		// Setting LevelToLoad before loading the LoadLevel scene makes that screen open the chosen
		// level. The flat tilt leaves the ship unsteered during the three seconds the loading
		// screen runs.
		LoadLevelScreen.LevelToLoad = pLevel;
		Load("LoadLevel");
		Play("tilt 0 0 -1", "wait 3");
		return World.vessel;
	}

	/// <summary>Plays pSeconds, looking every quarter second; returns all it saw.</summary>
	private string Watch(double pSeconds)
	{
		string seen = string.Empty;
		// Each pass waits a quarter second and then looks, and every snapshot is appended, so a
		// message that is on screen only briefly still appears. The loop runs pSeconds times four,
		// rounded up; for example, 5.5 s gives 22 looks.
		for (int i = 0; i < pSeconds * 4; i++)
		{
			seen += Play("wait 0.25", "look");
		}
		return seen;
	}

	/// <summary>Runs pAction; returns what the game logged meanwhile.</summary>
	private static string Logged(Action pAction)
	{
		// The game's log is read from standard error. The finally block puts the previous writer
		// back even when the action throws, so a failed assertion does not leave later tests
		// writing into this buffer.
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			pAction();
		}
		finally
		{
			Console.SetError(error);
		}
		return log.ToString();
	}

	/// <summary>Flies level 1 to its end; the level complete screen has just loaded.</summary>
	private void FinishLevel1()
	{
		Fly(1);
		// A 0.2 forward tilt held for ten seconds carries the ship through level 1. The assertion
		// fails at this point if the run never reached the complete screen.
		Play("tilt 0.2 0 -1", "wait 10");
		Assert.Equal("LevelComplete", Host.loadedScene);
	}

	// ---- menus and screens

	[Fact]
	public void Job01_StartShowsMainMenu()
	{
		// Only the first main-menu load in a run logs the purchase restore; the last line shows
		// that a second load does not repeat it.
		Assert.Contains("RestorePurchases Completed", Logged(delegate { Load("MainMenu"); }));
		Assert.Equal("MenuMusic", EVDAFEN.Audio.GetAudioUnit("_music_").AudioSource.clip.name);
		Assert.Equal("scene MainMenu\n  NEW GAME\n  CONTINUE GAME\n  OPTIONS\n  LEADERBOARDS\n  QUIT\n", Play("wait 2", "look"));
		Assert.DoesNotContain("RestorePurchases", Logged(delegate { Load("MainMenu"); }));
	}

	[Fact]
	public void Job02_NewGameErasesProgressAfterAConfirm()
	{
		Load("MainMenu");
		// With no progress stored, NEW GAME goes straight to loading without asking for
		// confirmation.
		Assert.Contains("LOADING", Play("tap NEW GAME", "wait 1", "look"));
		// Seeds progress in every store the confirmation must erase, including an expert
		// leaderboard, and then restarts so the menu opens over that data.
		UserSettings.I.SetLevelStar(3, 2, true);
		UserSettings.I.SetBestTime(50, 3, true);
		UserSettings.I.SetMaxSelectableLevel(4);
		new LocalLeaderboard().AddEntry(new LeaderboardEntryVO { time = 50, name = "ACE" }, true, 3);
		Restart();
		Load("MainMenu");
		// The warning appears only now that progress exists. NO dismisses it and leaves the data
		// as it was.
		Assert.Contains("  ARE YOU SURE?\n  ALL PROGRESS\n  WILL BE LOST!\n", Play("tap NEW GAME", "look"));
		Assert.DoesNotContain("ARE YOU SURE?", Play("tap NO", "look"));
		// YES loads the first level and erases stars, best times, unlocked levels and the
		// leaderboard.
		Play("tap NEW GAME", "tap YES", "wait 1");
		Assert.Equal("LoadLevel", Host.loadedScene);
		Assert.False(UserSettings.I.GetHasAnyProgress());
		Assert.Equal(0f, UserSettings.I.GetBestTime(3, true));
		Assert.Equal(1, UserSettings.I.GetMaxSelectableLevel());
		Assert.Empty(new LocalLeaderboard().GetList(true, 3));
	}

	[Fact]
	public void Job03_ContinueGameOpensLevelSelect()
	{
		Load("MainMenu");
		Assert.StartsWith("scene LevelSelect\n  SELECT LEVEL\n", Play("tap CONTINUE GAME", "wait 1", "look"));
	}

	[Fact]
	public void Job04_OptionsAreSaved()
	{
		Load("MainMenu");
		// Each Right arrow moves its option one step from the default, giving expert, music off,
		// sound off and vibration off. Tapping the connect button switches it to its logout label.
		Play("tap OPTIONS", "wait 1", "tap DifficultyRight", "tap MusicRight", "tap SoundRight", "tap VibrationRight", "tap CONNECT TO FACEBOOK", "wait 0.1");
		Assert.Contains("  EXPERT\n  MUSIC\n  OFF\n  SOUND EFFECTS\n  OFF\n  VIBRATION\n  OFF\n  LOGOUT FACEBOOK\n", Look());
		// Difficulty and vibration are kept in UserSettings, while the two mutes are kept in
		// Storage.settings under the keys Audio reads.
		Assert.True(UserSettings.I.GetExpert());
		Assert.False(UserSettings.I.GetVibration());
		Assert.True(EVDAFEN.Storage.settings.GetBool("_muteMusic"));
		Assert.True(EVDAFEN.Storage.settings.GetBool("_muteSound"));
		Assert.DoesNotContain("MUSIC", Play("tap BACK", "wait 1", "look"));
	}

	[Fact]
	public void Job05_CalibrateStoresTheRestingTilt()
	{
		Load("MainMenu");
		// The tilt held when CALIBRATE is tapped becomes the rotation that UserSettings applies to
		// later readings.
		Play("tap OPTIONS", "wait 1", "tap CALIBRATE CONTROLS", "wait 1", "tilt 0.3 0 -0.9", "tap CALIBRATE");
		Assert.Contains("CALIBRATED!", Look());
		// The resting tilt, as the ship reads it, is now the centre.
		Vector3 rest = UserSettings.I.centerCalibration * new Vector3(0, 0.315f, -0.9f);
		Assert.InRange(rest.y, -0.05f, 0.05f);
		// The calibration is also persisted under "centerCalibration", so it outlives the session.
		Assert.Equal(UserSettings.I.centerCalibration.y, EVDAFEN.Storage.persistent.GetQuaternion("centerCalibration").y);
		// The calibrate panel closes by itself after 2.6 s. "CALIBRATE CONTROLS" is removed from
		// the text first because the options menu behind the panel still shows it.
		Assert.DoesNotContain("CALIBRATE", Play("wait 2.6", "look").Replace("CALIBRATE CONTROLS", ""));
		Assert.Contains("  CALIBRATE\n  CALIBRATE\n  BACK\n", Play("tap CALIBRATE CONTROLS", "wait 1", "look"));
		// When the panel is reopened, Escape closes it as well.
		Play("key Escape", "wait 0.6");
		Assert.DoesNotContain("CALIBRATE", Look().Replace("CALIBRATE CONTROLS", ""));
	}

	[Fact]
	public void Job06_QuitEndsTheProgram()
	{
		Load("MainMenu");
		// Escape on the main menu asks before quitting. NO keeps the program running, and YES sets
		// Host.quitRequested.
		Assert.Contains("QUIT?", Play("key Escape", "wait 0.1", "look"));
		Assert.DoesNotContain("QUIT?", Play("tap NO", "look"));
		Play("key Escape", "tap YES", "wait 2");
		Assert.True(Host.quitRequested);
		// Starts a new run so that the QUIT button is checked on its own.
		Restart();
		Load("MainMenu");
		Play("tap QUIT", "wait 2");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void Job07_LeaderboardsLoadsItsScene()
	{
		Load("MainMenu");
		Play("tap LEADERBOARDS", "wait 1");
		Assert.Equal("Leaderboard", Host.loadedScene);
	}

	[Fact]
	public void Job08_NookEditionGetsMoreGames()
	{
		BuildSettings settings = BuildSettings.Current;
		ProgramEdition.Platforms platform = settings.Platform;
		InAppPurchaseProvider provider = settings.InAppProvider;
		try
		{
			// With this platform value, no in-app provider and the store disabled, the menu adds
			// an extra entry after QUIT, and tapping that entry only writes to the log.
			settings.Platform = ProgramEdition.Platforms.ANDROID_NOOK;
			settings.InAppProvider = InAppPurchaseProvider.None;
			DarkNebulaStore.Enabled = false;
			Load("MainMenu");
			Assert.EndsWith("  QUIT\n  GET MORE GAMES\n", Look());
			Assert.Contains("DGPlugin: would show the more-games page for NOOK", Logged(delegate { Play("tap GET MORE GAMES"); }));
		}
		finally
		{
			settings.Platform = platform;
			settings.InAppProvider = provider;
		}
	}

	[Fact]
	public void Job09_LevelSelectSelectsUnlockedLevels()
	{
		// Level 2 is both unlocked and last selected, so the level circle should open on it.
		UserSettings.I.SetMaxSelectableLevel(2);
		UserSettings.I.SetLastSelectedLevel(2);
		// All three exits, the on-screen back button, Menu and Escape, return to the main menu.
		foreach (string back in new[] { "tap LevelSelectBack", "key Menu", "key Escape" })
		{
			Load("LevelSelect");
			Play(back, "wait 1");
			Assert.Equal("MainMenu", Host.loadedScene);
		}
		Load("LevelSelect");
		LevelCircle circle = (LevelCircle)UnityEngine.Object.FindObjectOfType(typeof(LevelCircle));
		Assert.Equal(2, circle.selectedLevel);
		// Level 3 is above the unlocked maximum of 2, so its tap is ignored and the selection
		// stays at 1.
		Play("tap 1Collider", "tap 3Collider");
		Assert.Equal(1, circle.selectedLevel);
		Assert.Contains("01 ASCENSION", Play("tap START LEVEL", "wait 0.7", "look"));
	}

	[Fact]
	public void Job10_UnlockAllLevelsOnlyWhenBought()
	{
		Load("LevelSelect");
		// Before the purchase, tapping the offer leaves it on screen, START LEVEL stays enabled
		// and the maximum level stays at 1.
		Assert.Contains("UNLOCK ALL LEVELS", Play("tap UNLOCK ALL LEVELS", "wait 1", "look"));
		Assert.True(GameObject.Find("StartLevel").GetComponent<SimpleButton>().enabled);
		Assert.Equal(1, UserSettings.I.GetMaxSelectableLevel());
		// Once the purchase is recorded, the same tap plays UnlockAllEffect, the offer is gone
		// within two seconds and level 10 can be selected.
		Beltalix.PurchaseManager.RecordPurchaseForTest(UnlockAll);
		Play("tap UNLOCK ALL LEVELS", "wait 0.5");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(UnlockAllEffect)));
		Assert.DoesNotContain("UNLOCK ALL LEVELS", Play("wait 2", "look"));
		Play("tap 10Collider");
		Assert.Equal(10, ((LevelCircle)UnityEngine.Object.FindObjectOfType(typeof(LevelCircle))).selectedLevel);
	}

	[Fact]
	public void Job11_LoadingScreenStartsTheLevel()
	{
		Load("MainMenu");
		Assert.Contains("  LOADING\n  01 ASCENSION\n  INSTRUCTIONS\n  TILT FORWARD\n  TO MOVE\n  FOR EXTRA LIFE\n", Play("tap NEW GAME", "wait 0.7", "look"));
		// Joins the sprite ids of Bar0 to Bar4 into one string. A different string half a second
		// later shows that the bar is animating.
		Func<string> bar = () => string.Join(",", Enumerable.Range(0, 5).Select(i => GameObject.Find("Bar" + i).GetComponent<tk2dSprite>().spriteId));
		string lit = bar();
		Play("wait 0.5");
		Assert.NotEqual(lit, bar());
		Play("wait 2");
		// By about 3.2 s after the tap, the level scene has replaced the loading screen and the
		// level music has replaced the menu music.
		Assert.Equal("level1-1", Host.loadedScene);
		Assert.Null(GameObject.Find("LoadLevel"));
		Assert.Equal("LevelMusic", EVDAFEN.Audio.GetAudioUnit("_music_").AudioSource.clip.name);
		// A world found only on the retry still starts.
		Restart();
		Load("LoadLevel");
		Play("wait 0.7");
		// Renames "!World" for 0.6 s so the loading screen's first search misses it. The level
		// still starts once the name is back, which the playing music shows.
		GameObject world = GameObject.Find("!World");
		world.name = "Elsewhere";
		Play("wait 0.6");
		world.name = "!World";
		Play("wait 1.2");
		Assert.True(EVDAFEN.Audio.IsSoundPlaying("_music_"));
		// A fade that never started never completes.
		bool faded = false;
		// A CameraFade that was added but never started must not raise FadeComplete.
		new GameObject("Fade").AddComponent<CameraFade>().FadeComplete += delegate { faded = true; };
		Play("wait 0.1");
		Assert.False(faded);
	}

	// ---- playing a level

	[Fact]
	public void Job12_TiltSteersAroundTheCentreAndSpeedZonesScroll()
	{
		Vessel ship = Fly(2);
		// A 0.02 tilt falls inside the dead zone, so the filtered reading stays at exactly 0.
		Play("tilt 0.02 0 -1", "wait 0.5");
		Assert.Equal(0f, ship.lastFilteredAccelerometerPosition.y);
		Play("tilt 0.2 0 -1", "wait 1");
		Assert.InRange(ship.transform.position.z, 550f, 700f);
		Assert.True(World.cameraFollow.windowPosZ > 200);
		// Turning cameraFollow off and on again must not stop the window from advancing.
		World.cameraFollow.enabled = false;
		World.cameraFollow.enabled = true;
		float window = World.cameraFollow.windowPosZ;
		Play("wait 0.2");
		Assert.True(World.cameraFollow.windowPosZ > window);
		// A sideways tilt moves the ship above x 200, and 0.2 s of opposite tilt brings it to 160.
		Play("tilt 0 -0.9 -1", "wait 0.2");
		Assert.True(ship.transform.position.x > 200);
		Play("tilt 0 0.5 -1", "wait 0.2");
		Assert.Equal(160f, ship.transform.position.x, 0);
		// Calibrated at this tilt (as two fingers do), the same tilt holds the ship.
		Play("tilt 0.2 0 -1");
		// Calibrating at the current 0.2 tilt makes that tilt the new rest, so the ship moves less
		// than 20 units in half a second.
		UserSettings.I.Calibrate();
		float z = ship.transform.position.z;
		Play("wait 0.5");
		Assert.InRange(ship.transform.position.z - z, 0f, 20f);
		Play("tilt 0 0 -1");
		// Calibrating flat again makes the 0.2 tilt drive forward, so the speed zone is reached
		// within four seconds and the camera then scrolls on its own.
		UserSettings.I.Calibrate();
		Play("tilt 0.2 0 -1");
		Assert.Contains("SPEED ZONE!", Watch(4));
		Assert.True(World.cameraFollow.scrollSpeed > 0);
	}

	[Fact]
	public void Job13_LifeOrbsCountUpAndGiveLives()
	{
		Vessel ship = Fly(1);
		Play("tilt 0.2 0 -1");
		// Six seconds of snapshots catch the counter at 1 and 2, the running "2/100" total and the
		// extra-life message. That extra life takes Lives to 4.
		string seen = Watch(6);
		Assert.Contains("  1\n", seen);
		Assert.Contains("  2\n", seen);
		Assert.Contains("  2/100\n", seen);
		Assert.Contains("  EXTRA LIFE!\n  1UP\n", seen);
		Assert.Equal(4, Vessel.Lives);
		ship = Fly(1);
		// Three lives are granted directly before flying. After the run, the SuperLifeOrb is gone
		// and Lives stands at 7.
		ship.TriggerExtraLife();
		ship.TriggerExtraLife();
		ship.TriggerExtraLife();
		Play("tilt 0.2 0 -1", "wait 6");
		Assert.Null(GameObject.Find("SuperLifeOrb"));
		Assert.Equal(7, Vessel.Lives);
	}

	[Fact]
	public void Job14_HitsCostShieldAndCheckpointsRestoreIt()
	{
		Vessel ship = Fly(1);
		// Level 1 opens with a shield of 10, and its pickup raises it to 40.
		Assert.Equal(10, ship.shield);
		Play("tilt 0.2 0 -1");
		Assert.Contains("SHIELD FOUND", Watch(2));
		Assert.Equal(40, ship.shield);
		ship = Fly(2);
		// On level 2 one hit takes the shield down to 10, and the next checkpoint raises it back
		// to 40.
		Assert.True(ship.TriggerBulletCollision());
		Assert.Contains("SHIELD DOWN", Play("wait 0.1", "look"));
		Assert.Equal(10, ship.shield);
		Play("tilt 0.2 0 -1");
		Assert.Contains("SHIELD RESTORED", Watch(2));
		Assert.Equal(40, ship.shield);
	}

	[Fact]
	public void Job15_DeathsCostLivesUntilGameOver()
	{
		Vessel ship = Fly(1);
		// A tilt of 0.07 is too slow for the level, so the ship keeps dying. The first message
		// comes while it is between z 700 and 940, and the run continues until GAME OVER.
		Play("tilt 0.07 0 -1");
		Assert.Contains("1 LIVES LEFT", Watch(8));
		Assert.InRange(ship.transform.position.z, 700f, 940f);
		Assert.Contains("0 LIVES LEFT", Watch(7));
		Assert.Contains("  GAME OVER\n  CONTINUE\n  MAIN MENU\n", Look());
		Assert.Equal(0, Vessel.Lives);
		// CONTINUE reloads the level with a fresh three lives.
		Play("tap CONTINUE", "wait 1.5");
		Assert.Equal("level1-1", Host.loadedScene);
		Assert.Equal(3, Vessel.Lives);
	}

	[Fact]
	public void Job16_BumpsJumpOverPits()
	{
		Vessel ship = Fly(2);
		// At 2.2 s the ship is in the air over the pit. By 3.4 s it has landed beyond z 1150
		// without falling or losing a life.
		Play("tilt 0.2 0 -1", "wait 2.2");
		Assert.True(ship.IsInAir);
		Play("wait 1.2");
		Assert.True(ship.transform.position.z > 1150);
		Assert.False(ship.IsFalling);
		Assert.Equal(0, ship.LivesLostOnThisLevel);
	}

	[Fact]
	public void Job17_EnergyOpensItsLaserDoor()
	{
		Vessel ship = Fly(2);
		// The red energy has been collected by 3 s, while the laser door still has its collider.
		// 0.7 s later the energy is spent and the ship is past the door.
		Play("tilt 0.2 0 -1", "wait 3");
		Assert.Equal(Vessel.ENERGY_COLOR_RED, ship.currentEnergy);
		Assert.NotNull(GameObject.Find("LaserDoor").collider);
		Play("wait 0.7");
		Assert.Equal(0, ship.currentEnergy);
		Assert.True(ship.transform.position.z > 1320);
	}

	[Fact]
	public void Job18_HazardsHurtAndTheSkillMeterTunesThem()
	{
		float difficulty = 0;
		// The handler keeps the last difficulty World reports, so the test can check that the
		// skill meter raised it above 1 early in each run.
		World.SignalDifficultyChanged += delegate(float pDifficulty) { difficulty = pDifficulty; };
		string[] hazards = { "Turret", "Wall", "Windmill", "MovingObstacle" };
		string[][] paths =
		{
			new[] { "wait 1.4", "tilt 0 -0.1 -1", "wait 0.9", "tilt 0 0 -1" },
			new[] { "wait 1.4", "tilt -0.2 0 -1", "wait 0.4", "tilt 0 0.3 -1" },
			new[] { "wait 2.6", "tilt 0 0.1 -1", "wait 0.6", "tilt 0 0 -1" },
			new[] { "wait 2.6", "tilt 0 -0.1 -1", "wait 0.8", "tilt 0.2 0 -1" },
		};
		for (int i = 0; i < hazards.Length; i++)
		{
			Fly(2);
			// Only this hazard stays, so the hit is its own.
			foreach (string other in hazards.Where(h => h != hazards[i]))
			{
				UnityEngine.Object.Destroy(GameObject.Find(other));
			}
			Play("tilt 0.2 0 -1", "wait 1.5");
			Assert.True(difficulty > 1);
			// Each path steers into the position where its own hazard hits the ship.
			Play(paths[i]);
			Assert.Contains("SHIELD DOWN", Watch(2));
		}
	}

	[Fact]
	public void Job19_DoorsOpenOnTheirFlag()
	{
		Vessel ship = Fly(2);
		// The door's collider is already off when the level opens, so the ship passes it without
		// stopping.
		Assert.False(GameObject.Find("Door").collider.enabled);
		Play("tilt 0.2 0 -1", "wait 4");
		Assert.True(ship.transform.position.z > 1460);
	}

	[Fact]
	public void Job20_MessagesShowThroughTheLevel()
	{
		Vessel ship = Fly(1);
		// The HUD opens showing 0 of 100 orbs and the X2 marker.
		Assert.Contains("  0/100\n  X2\n", Look());
		Play("tilt 0.2 0 -1");
		string seen = Watch(7);
		// The intro shuttle has been parked at y 1000 by the end of the level. At the finish the
		// ship rides the outro shuttle, and the complete screen follows three seconds later.
		Assert.Equal(1000f, GameObject.Find("IntroShuttle").transform.position.y);
		Assert.Matches("EXCELLENT!|PERFECT!|SUPERB!|OUTSTANDING!", seen);
		Assert.Contains("LEVEL COMPLETE", seen);
		Assert.Equal("OutroShuttle", ship.transform.parent.name);
		Play("wait 3");
		Assert.Equal("LevelComplete", Host.loadedScene);
	}

	[Fact]
	public void Job21_MatrixLevelEndsTheGame()
	{
		Vessel ship = Fly(11);
		// Idling on level 11 logs a death to metrics, yet Lives stays at 3.
		Assert.Contains("Metrics: Died level=11", Logged(delegate { Play("wait 8"); }));
		Assert.Equal(3, Vessel.Lives);
		Play("tilt 0.2 0 -1");
		// Steering forward breaks the first firewall, which also raises World.distortion. About
		// seven seconds later the end of the matrix is reached, and the game ends in the EndOfGame
		// scene.
		Assert.Contains("FIREWALL 1 DOWN!", Watch(5.5));
		Assert.True(World.distortion > 0);
		Play("wait 7");
		Assert.True(World.isEndOfMatrix);
		Assert.True(ship.transform.position.z > 2400);
		Play("wait 5");
		Assert.Equal("EndOfGame", Host.loadedScene);
	}

	[Fact]
	public void Job22_MainframeCapturesTheShipAndEndsTheLevel()
	{
		Vessel ship = Fly(10);
		// After 9.8 s the mainframe has taken control of the ship. Its ENTERING and THE CORE
		// messages come before the level completes.
		Play("tilt 0.2 0 -1", "wait 9.8");
		Assert.False(ship.allowedToMove);
		Assert.Contains("ENTERING", Look());
		Assert.Contains("THE CORE", Play("wait 1", "look"));
		Play("wait 5.5");
		Assert.Equal("LevelComplete", Host.loadedScene);
	}

	[Fact]
	public void Job23_PauseScreenAndItsConfirms()
	{
		Fly(2);
		// A two-finger touch calibrates during play without pausing; the time scale stays at 1.
		Assert.Contains("CALIBRATED!", Play("wait 1", "fingers 2", "wait 0.1", "fingers 0", "look"));
		Assert.Equal(1f, Time.timeScale);
		// Each of the four triggers pauses the game with timeScale 0, and RESUME GAME sets it back
		// to 1.
		foreach (string pause in new[] { "tap", "key Menu", "key Escape", "away" })
		{
			Assert.Contains("GAME PAUSED", Play(pause, "wait 0.1", "look"));
			Assert.Equal(0f, Time.timeScale);
			Assert.DoesNotContain("GAME PAUSED", Play("tap RESUME GAME", "look"));
			Assert.Equal(1f, Time.timeScale);
		}
		// Options can be opened from the pause screen. Calibrating there works as it does on the
		// main menu, and RESTART LEVEL and MAIN MENU each ask for confirmation first.
		Play("tap", "tap OPTIONS", "wait 0.1");
		Assert.Contains("CALIBRATED!", Play("tap CALIBRATE CONTROLS", "tap CALIBRATE", "look"));
		Assert.Contains("RESTART LEVEL?", Play("wait 2.5", "tap BACK", "tap RESTART LEVEL", "look"));
		Assert.Contains("EXIT TO MAIN MENU?", Play("tap NO", "tap MAIN MENU", "look"));
		Play("tap YES", "wait 1");
		Assert.Equal("MainMenu", Host.loadedScene);
	}

	// ---- after a level

	[Fact]
	public void Job24_LevelCompleteScoresAndSaves()
	{
		// Every other normal level is already at 3 stars, so a gold run on level 1 brings up YOU
		// ARE THE TRUE MASTER.
		for (int i = 2; i <= 10; i++)
		{
			UserSettings.I.SetLevelStar(i, 3, false);
		}
		UserSettings.I.SetUserName("ACE");
		FinishLevel1();
		// The results appear only after a tap, even with a second's wait.
		Assert.DoesNotContain("RESULT", Play("wait 1", "look"));
		Assert.Contains("RESULT", Play("tap", "look"));
		Assert.Equal(3, UserSettings.I.GetLevelStar(1, false));
		Assert.InRange(UserSettings.I.GetBestTime(1, false), 5f, 15f);
		Assert.Equal(2, UserSettings.I.GetMaxSelectableLevel());
		Assert.Contains("YOU ARE THE TRUE MASTER", Play("wait 2", "look"));
		// Confirming an empty name entry stores "PLAYER", replacing the "ACE" set earlier.
		Play("tap CONTINUE", "wait 1", "tap NameInput", "type");
		Assert.Equal("PLAYER", UserSettings.I.GetUserName());
		Play("tap CONTINUE", "wait 1");
		Assert.Equal("PostComplete", Host.loadedScene);
	}

	[Fact]
	public void Job25_PostCompleteShowsTheRunOnTheBoard()
	{
		FinishLevel1();
		// The run appears on the normal board at rank 1 under the typed name, as the only entry.
		// LeaderboardRight switches to a board that does not include it.
		Play("tap", "tap NameInput", "type ACE", "tap CONTINUE", "wait 1");
		Assert.Matches("  NORMAL\n  1\n  ACE\n  00:[0-9.]+\n", Look());
		Assert.Single(new LocalLeaderboard().GetList(false, 1));
		Assert.DoesNotContain("  ACE\n", Play("tap LeaderboardRight", "look"));
		// TRY AGAIN and MAIN MENU both ask first, and the post button only writes to the log.
		Assert.Contains("RESTART LEVEL?", Play("tap TRY AGAIN", "look"));
		Assert.Contains("EXIT TO MAIN MENU?", Play("tap NO", "tap MAIN MENU", "look"));
		Assert.Contains("Facebook: would post", Logged(delegate { Play("tap NO", "tap POST TO FACEBOOK"); }));
		// NEXT LEVEL opens the loading screen for level 2.
		Assert.Contains("02 SPEED ZONE A", Play("wait 1.1", "tap NEXT LEVEL", "wait 1", "look"));
	}

	[Fact]
	public void Job26_EndOfGameReturnsToTheMenu()
	{
		Load("EndOfGame");
		Assert.Contains("YOU ARE REALLY GOOD!", Play("wait 1", "look"));
		Play("tap", "wait 1");
		Assert.Equal("MainMenu", Host.loadedScene);
	}

	// ---- underneath

	[Fact]
	public void Job27_TextsComeInTheSystemsLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			// German culture gives the German table for both menu text and formatted strings.
			// Japanese has no table, so after a restart the English text shows.
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			Load("MainMenu");
			Assert.Contains("NEUES SPIEL", Look());
			Assert.Equal("NOCH 2 LEBEN", Language.Get("%d LIVES LEFT", 2));
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			Restart();
			Load("MainMenu");
			Assert.Contains("NEW GAME", Look());
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void Job28_AudioCrossFadesPausesAndRegistersOnce()
	{
		// Moving to level 3 creates a new music source. The old one is faded to 0 and the new one
		// plays at 0.6.
		Fly(2);
		AudioSource first = EVDAFEN.Audio.GetAudioUnit("_music_").AudioSource;
		Fly(3);
		AudioSource level = EVDAFEN.Audio.GetAudioUnit("_music_").AudioSource;
		Assert.NotSame(first, level);
		Assert.Equal(0f, first.volume);
		Assert.Equal(0.6f, level.volume);
		// Pausing stops the level music, and resuming starts it again.
		Play("tap", "wait 2");
		Assert.False(level.isPlaying);
		Play("tap RESUME GAME", "wait 1");
		Assert.True(level.isPlaying);
		AudioClip clip = Host.MakeClip("Beep", 1);
		// Registering the same id twice leaves exactly one source object for it.
		LowLatencyAudio.Register("beep", clip);
		LowLatencyAudio.Register("beep", clip);
		Assert.Single(Host.SceneObjects, g => g.name == "_AudioSourceGO_beep");
		// Playing the id again half a second later restarts it from time 0.
		LowLatencyAudio.Play("beep");
		Play("wait 0.5");
		LowLatencyAudio.Play("beep");
		AudioSource beep = GameObject.Find("_AudioSourceGO_beep").GetComponent<AudioSource>();
		Assert.True(beep.isPlaying);
		Assert.Equal(0f, beep.time);
		// Eight effect ids get eight separate units, and none of them takes the music unit.
		string[] ids = { "a", "b", "c", "d", "e", "f", "g", "h" };
		foreach (string id in ids)
		{
			EVDAFEN.Audio.Play(id, clip, Vector3.zero);
		}
		Assert.Equal(ids.Length, ids.Select(EVDAFEN.Audio.GetAudioUnit).Distinct().Count());
		Assert.Same(level, EVDAFEN.Audio.GetAudioUnit("_music_").AudioSource);
		// A sound, loud or silent, pauses where it is and resumes.
		EVDAFEN.Audio.Play("song", Host.MakeClip("Song", 10), Vector3.zero);
		AudioSource song = EVDAFEN.Audio.GetAudioUnit("song").AudioSource;
		// At full volume and at zero volume alike, the song stops while paused and plays again
		// after Resume.
		foreach (float volume in new[] { 1f, 0f })
		{
			EVDAFEN.Audio.SetVolume("song", volume);
			EVDAFEN.Audio.Pause("song", 0.5f);
			Play("wait 1");
			Assert.False(song.isPlaying);
			Assert.True(EVDAFEN.Audio.Resume("song"));
			Assert.True(song.isPlaying);
		}
	}

	[Fact]
	public void Job29_SettingsAndProgressSurviveARestart()
	{
		Load("MainMenu");
		// One step right sets expert and music off; together with a level star, these must survive
		// the restart.
		Play("tap OPTIONS", "wait 1", "tap DifficultyRight", "tap MusicRight");
		UserSettings.I.SetLevelStar(1, 3, false);
		Restart();
		Load("MainMenu");
		Assert.Contains("  EXPERT\n  MUSIC\n  OFF\n", Play("tap OPTIONS", "wait 1", "look"));
		Assert.Equal(3, UserSettings.I.GetLevelStar(1, false));
	}

	[Fact]
	public void Job30_PooledObjectsAreReused()
	{
		Fly(2);
		Type[] types = { typeof(TextMessage), typeof(TextEntity), typeof(Particle), typeof(Shockwave), typeof(Bullet) };
		// Counts scene objects per pooled type, matching the exact type. Equal counts after the
		// run mean that objects were reused rather than created.
		Func<int[]> pooled = () => types.Select(t => Host.SceneObjects.Count(g => g.GetComponent<Entity>() != null && g.GetComponent<Entity>().GetType() == t)).ToArray();
		int[] before = pooled();
		Play("tilt 0.2 0 -1", "wait 2.9", "tilt 0 -0.1 -1", "wait 0.9", "tilt 0.2 0 -1", "wait 4");
		Assert.Equal(before, pooled());
		// Asking for one more TextEntity than the scene holds still yields only distinct objects.
		TextEntity[] popups = Enumerable.Range(0, before[1] + 1).Select(i => ObjectPool.instance.GetObjectForType<TextEntity>()).ToArray();
		Assert.Equal(popups.Length, popups.Distinct().Count());
	}
}

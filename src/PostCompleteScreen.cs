/*
 * Shows the level-complete results from the static Result. Start saves a valid completion time to
 * the local leaderboard, shows that leaderboard for the result's difficulty, and wires next-level,
 * try-again, main-menu and Facebook buttons. Try-again and main menu go through a confirm dialog
 * that hides the leaderboard while open. Confirmed actions store a target scene, fade out, and
 * after 0.6 s load it through the StubLoader scene. The view's difficulty toggle refills the list
 * from the local leaderboard.
 */
using System;
using UnityEngine;

public class PostCompleteScreen : MonoBehaviour {
	/// <summary>
	/// Static: it is read throughout this scene but filled in from outside it.
	/// </summary>
	public static LevelCompleteResult Result;
		
	public GameObject Flipper,
						ButtonFacebook,
						ButtonMainMenu,
						ButtonTryAgain,
						ButtonNextLevel,
						GfxLeaderboardView;
	
	CameraFade fade;
	string sceneToGoTo;
	ConfirmScreen _confirmScreen;
	LeaderboardView _leaderboardView;
	bool _isEnabled = true;
	

	void Start () {
		// A NaN or zero time marks a result with no valid time. In that case Expert comes from the
		// current user setting, and SaveToLocalLeaderboard skips saving.
		if(float.IsNaN(Result.CompletionTime) || Result.CompletionTime==0)
		{
			Result.Expert = UserSettings.I.expert;
		}

		Time.timeScale = 1;
		
		fade = gameObject.AddComponent<CameraFade>();
		fade.FadeIn();
		
		_confirmScreen = GetComponentInChildren<ConfirmScreen>();
		_confirmScreen.gameObject.SetActiveRecursively(false);

		SimpleText[] texts = GetComponentsInChildren<SimpleText>();
		foreach(SimpleText st in texts)
			st.UseCurrentTextAsStringID();
		
		Flipper.GetComponent<FlipperButton>().Init(true, "LOCAL", "GLOBAL", "LEADERBOARD");
		Flipper.GetComponent<FlipperButton>().UseTitleOnly();
		 	   
		ButtonNextLevel.GetComponent<SimpleButton>().ButtonUpEvent += delegate
		{
			DoNextLevel();
		};
		
		ButtonTryAgain.GetComponent<SimpleButton>().ButtonUpEvent += delegate
		{
			Confirm("RESTART LEVEL?", DoTryAgain, CloseConfirm);
		};
		
		ButtonMainMenu.GetComponent<SimpleButton>().ButtonUpEvent += delegate
		{
			ConfirmMainMenu();
		};

		ButtonFacebook.GetComponent<SimpleButton>().ButtonUpEvent += delegate
		{
			SetEnabled(false);
			// Locks the buttons for one second after posting. Invoke can only call argument-less
			// methods, hence the parameterless SetEnabled overload.
			Invoke("SetEnabled", 1f);
			
			DarkNebulaFacebook.PostLevelComplete(1, Result.LevelNum, Result.CompletionTime, Result.Expert, Result.Star);
		};
		
		SaveToLocalLeaderboard();
		_leaderboardView = GfxLeaderboardView.GetComponent<LeaderboardView>();
		_leaderboardView.EventDifficultyChanged += FeedLeaderboardView;
		FeedLeaderboardView(Result.Expert);
	}
	
	void ConfirmMainMenu()
	{
		Confirm("EXIT TO MAIN MENU?", DoMainMenu, CloseConfirm);
	}
	
	void SaveToLocalLeaderboard()
	{
		if(float.IsNaN(Result.CompletionTime) || Result.CompletionTime==0)
		{
			return;
		}

		LeaderboardEntryVO entry = new LeaderboardEntryVO 
		{
			date = DateTime.Now,
			time = Result.CompletionTime,
			name = UserSettings.I.GetUserName(),
			expert = Result.Expert,
			star = (int)Result.Star
		};
		
		// The entry goes into the list for the result's difficulty and level number.
		new LocalLeaderboard().AddEntry(entry, Result.Expert, Result.LevelNum);		
	}

	void FeedLeaderboardView(bool pExpert)
	{
		_leaderboardView.SetList(new LocalLeaderboard().GetList(pExpert, Result.LevelNum), pExpert);		
	}

	void Update()
	{
		if(_isEnabled)
		if(Input.GetKeyUp(KeyCode.Menu))
		{
			ConfirmMainMenu();
		}		
	}
	
	void SetEnabled()
	{
		SetEnabled(true);
	}
	
	void SetEnabled(bool on)
	{
		_isEnabled = on;

		ButtonFacebook.GetComponent<SimpleButton>().enabled = on;
		ButtonMainMenu.GetComponent<SimpleButton>().enabled = on;
		ButtonTryAgain.GetComponent<SimpleButton>().enabled = on;
		ButtonNextLevel.GetComponent<SimpleButton>().enabled = on;
	}
	
	/// <summary>
	/// Handlers currently attached to the confirm dialog, kept so the next Confirm can detach them
	/// first and each dialog fires only its own YES and NO.
	/// </summary>
	SimpleScreen.HandlerDelegate lastYes=null, lastNo=null;
	/// <summary>
	/// Unsubscribes from the leaderboard view so its difficulty event no longer calls back into
	/// this screen.
	/// </summary>
	void OnDisable()
	{
		lastYes = null;
		lastNo = null;
		_confirmScreen = null;
		_leaderboardView.EventDifficultyChanged -= FeedLeaderboardView;
		_leaderboardView = null;
	}
	
	void Confirm(string titleId, SimpleScreen.HandlerDelegate yes, SimpleScreen.HandlerDelegate no)
	{
		SetEnabled(false);
		_confirmScreen.gameObject.SetActiveRecursively(true);
		_leaderboardView.gameObject.SetActiveRecursively(false);
		
		if(lastYes != null) _confirmScreen.EventYES -= lastYes;
		if(lastNo != null) _confirmScreen.EventNO -= lastNo;
		
		_confirmScreen.EventYES += yes;
		_confirmScreen.EventNO += no;
		lastYes = yes;
		lastNo = no;
		
		_confirmScreen.SetTitle(titleId);
	}
	
	void CloseConfirm()
	{
		_confirmScreen.gameObject.SetActiveRecursively(false);
		_leaderboardView.gameObject.SetActiveRecursively(true);
		SetEnabled(true);
	}
	
	void DoNextLevel()
	{
		// Loads the level after the one in LevelCompleteScreen.Result through the LoadLevel scene,
		// e.g. 4 after finishing 3.
		LoadLevelScreen.LevelToLoad = LevelCompleteScreen.Result.LevelNum+1;
		sceneToGoTo = "LoadLevel";
		fade.FadeOut();
		Invoke("OnGotoScene", 0.6f);
	}	
	
	void DoTryAgain()
	{
		LoadLevelScreen.LevelToLoad = LevelCompleteScreen.Result.LevelNum;
		sceneToGoTo = "LoadLevel";
		fade.FadeOut();
		Invoke("OnGotoScene", 0.6f);
	}
	
	void DoMainMenu()
	{
		sceneToGoTo = "MainMenu";
		fade.FadeOut();
		Invoke("OnGotoScene", 0.6f);
	}

	
	/// <summary>
	/// sceneToGoTo is set only by the three Do methods. If it is still null, an error is logged and
	/// nothing loads; otherwise the target is handed to StubLoader and that scene loads.
	/// </summary>
	void OnGotoScene()
	{
		if(sceneToGoTo == null)
		{
			Debug.LogError("OnGotoScene NULL");
			return;
		}
		
		Debug.Log("OnGotoScene "+sceneToGoTo);
		StubLoader.LevelToLoad = sceneToGoTo;
		Application.LoadLevel("StubLoader");
	}	
}

/*
 * Pause menu with resume, options, restart-level and main-menu buttons; the last two are guarded
 * by a shared ConfirmScreen. Resume and options are reported to the owner through events, while
 * restart and main menu load scenes through World.LoadLevel after YES. Escape resumes and the Menu
 * key opens the exit prompt, both only while the buttons are enabled. Confirm and the options
 * button switch them off.
 */
using UnityEngine;

public class PauseScreen : SimpleScreen 
{
	public GameObject ConfirmScreenPrefab;
	public ConfirmScreen confirmScreen;
	bool _isEnabled = true;

	public event HandlerDelegate EventResumeGame;
	public event HandlerDelegate EventLaunchOptions;
		
	/// <summary>
	/// Besides the four buttons, the flag gates the Escape and Menu keys in Update.
	/// </summary>
	public void SetEnabled(bool on)
	{
		_isEnabled = on;
		btn0.GetComponentInChildren<SimpleButton>().enabled = on;
		btn1.GetComponentInChildren<SimpleButton>().enabled = on;
		btn2.GetComponentInChildren<SimpleButton>().enabled = on;
		btn3.GetComponentInChildren<SimpleButton>().enabled = on;
	}
	
	void Start () {
			
		lblTitle.GetComponentInChildren<SimpleText>().SetStringID("GAME PAUSED");
		
		btn0.GetComponentInChildren<SimpleText>().SetStringID("RESUME GAME");		
		btn0.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate {
			EventResumeGame();
		};
		
		btn1.GetComponentInChildren<SimpleText>().SetStringID("OPTIONS");		
		// After launching options the buttons stay disabled until SetEnabled(true) is called.
		// Within this class, only closing a confirm dialog does that.
		btn1.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate {if(EventLaunchOptions != null) EventLaunchOptions();
			SetEnabled(false);
		};

		btn2.GetComponentInChildren<SimpleText>().SetStringID("RESTART LEVEL");		
		btn2.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate {
			// YES is added after Confirm. onCloseConfirmScreen strips both YES handlers, so a
			// cancelled restart prompt does not also fire on a later main-menu prompt.
			Confirm("RESTART LEVEL?");
			confirmScreen.EventYES += onRestartGame;
		};

		btn3.GetComponentInChildren<SimpleText>().SetStringID("MAIN MENU");
		btn3.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate {
			ShowMainMenuPrompt();
		};
	}
	
	void ShowMainMenuPrompt()
	{
		Confirm("EXIT TO MAIN MENU?");
		confirmScreen.EventYES += onMainMenu;
	}
	
	void Update()
	{
		if(_isEnabled)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				EventResumeGame();
			}
			if(Input.GetKeyUp(KeyCode.Menu))
			{
				ShowMainMenuPrompt();
			}
		}
	}
	
	void Confirm(string stringID)
	{
		SetEnabled(false);
		confirmScreen.gameObject.SetActiveRecursively(true);
		confirmScreen.EventNO += onCloseConfirmScreen;
		confirmScreen.SetTitle(stringID);
	}
	
	void onCloseConfirmScreen()
	{
		SetEnabled(true);		
		confirmScreen.EventNO -= onCloseConfirmScreen;
		confirmScreen.EventYES -= onMainMenu;
		confirmScreen.EventYES -= onRestartGame;
		confirmScreen.gameObject.SetActiveRecursively(false);
	}
			
	void onRestartGame()
	{
		Debug.Log("onRestartGame Level"+World.levelNum);
		// Reloads the current level number through the LoadLevel scene, passing a 0.5 s delay.
		LoadLevelScreen.LevelToLoad = World.levelNum;					
		World.LoadLevel("LoadLevel", 0.5f);			
	}
	
	void onMainMenu()
	{
		Debug.Log("onMainMenu");		
		World.LoadLevel("MainMenu", 0.5f);
	}
}

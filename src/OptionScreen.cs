/*
 * Extends the in-game option screen with a difficulty flipper and a Facebook login toggle button.
 * The flipper starts from the saved expert setting and writes each change straight back. The
 * connect button's click handler is attached in OnEnable and detached in OnDisable. Update polls
 * the login state each frame and relabels the button only when that state changes.
 */
using UnityEngine;

public class OptionScreen : IngameOptionScreen 
{

	public GameObject FlipperDifficulty,
						BtnFacebookConnect;

	private SimpleButton _facebookConnectButton;
	/// <summary>
	/// Last login state seen by Update, compared each frame so the label is rewritten only on a
	/// change.
	/// </summary>
	private bool _lastLoggedInStatus;
	
	protected override void Start () {
		base.Start();

		FlipperDifficulty.GetComponent<FlipperButton>().Init(UserSettings.I.expert, "EXPERT", "NORMAL", "DIFFICULTY");
		FlipperDifficulty.GetComponent<FlipperButton>().EventValueChanged += OnDifficultyValueChanged;
		UpdateFacebookButton();
	}

	/// <summary>
	/// Lazily caches the SimpleButton component; stays null when BtnFacebookConnect has none, and
	/// callers check for that.
	/// </summary>
	private SimpleButton FacebookConnectButton
	{
		get
		{
			if(_facebookConnectButton == null)
			{
				_facebookConnectButton = BtnFacebookConnect.GetComponent<SimpleButton>();
			}
			
			return _facebookConnectButton;
		}
	}	

	private void OnEnable()
	{
		if(FacebookConnectButton == null)
		{
			return;
		}

		_facebookConnectButton.ButtonUpEvent += HandleClickFacebookConnectButton;
	}
	
	private void OnDisable()
	{
		if(_facebookConnectButton == null)
		{
			return;
		}

		_facebookConnectButton.ButtonUpEvent -= HandleClickFacebookConnectButton;
		// Clearing the cache makes the next OnEnable fetch the component again through the
		// property.
		_facebookConnectButton = null;
	}
	
	void HandleClickFacebookConnectButton(SimpleButton source)
	{
		// Acts as a toggle: when logged in it logs out, otherwise it starts the login path.
		if(DarkNebulaFacebook.IsLoggedIn)
		{
			DarkNebulaFacebook.Logout();
		} 
		else
		{
			DarkNebulaFacebook.AssertLoggedIn();			
		}
	}
	
	public override void Update ()
	{
		base.Update();

		if(FacebookConnectButton == null)
		{
			return;
		}
		
		if(_lastLoggedInStatus != DarkNebulaFacebook.IsLoggedIn)
		{
			_lastLoggedInStatus = DarkNebulaFacebook.IsLoggedIn;
			UpdateFacebookButton();
		}
	}	
		
	void UpdateFacebookButton()
	{
		if(DarkNebulaFacebook.IsLoggedIn)
		{
			BtnFacebookConnect.GetComponentInChildren<SimpleText>().SetStringID("LOGOUT FACEBOOK");				
		}
		else
		{
			BtnFacebookConnect.GetComponentInChildren<SimpleText>().SetStringID("CONNECT TO FACEBOOK");				
		}	
	}

	static void OnDifficultyValueChanged(bool value)
	{
		UserSettings.I.SetExpert(value);
	}
}

using UnityEngine;

/// <summary>
/// Options reachable in game: music, sound effects and vibration on/off, calibrate controls and back.
/// OptionScreen adds the main menu's options.
/// </summary>
public class IngameOptionScreen : MonoBehaviour
{
	public delegate void HandlerDelegate();
	public event HandlerDelegate EventGoBack;
	public event HandlerDelegate EventLaunchCalibrateControls;
	
	public GameObject FlipperMusic,
						FlipperSoundEffects,
						FlipperVibration,
						BtnCalibrate,
						BtnGoBack;
	
	private bool _isEnabled = true;
	
	protected virtual void Start()
	{
		// The flippers show "on" for a sound that is not muted.
		FlipperMusic.GetComponent<FlipperButton>().Init(!EVDAFEN.Audio.IsMusicMuted, "ON", "OFF", "MUSIC");
		FlipperMusic.GetComponent<FlipperButton>().EventValueChanged += OnMusicValueChanged;
		
		FlipperSoundEffects.GetComponent<FlipperButton>().Init(!EVDAFEN.Audio.IsSoundEffectsMuted, "ON", "OFF", "SOUND EFFECTS");
		FlipperSoundEffects.GetComponent<FlipperButton>().EventValueChanged += OnSoundEffectsValueChanged;
		
		FlipperVibration.GetComponent<FlipperButton>().Init(UserSettings.I.GetVibration(), "ON", "OFF", "VIBRATION");
		FlipperVibration.GetComponent<FlipperButton>().EventValueChanged += OnVibrationValueChanged;
		
		BtnCalibrate.GetComponentInChildren<SimpleText>().SetStringID("CALIBRATE CONTROLS");
		BtnCalibrate.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate
		{
			if(EventLaunchCalibrateControls != null)
			{
				EventLaunchCalibrateControls();
			}
		};
		
		BtnGoBack.GetComponentInChildren<SimpleText>().SetStringID("BACK");
		BtnGoBack.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate
		{
			OnGoBack();
		};
	}
	
	/// <summary>
	/// Switches every button below the screen, the derived screen's too, and the Escape key.
	/// </summary>
	public void SetEnabled(bool pOn)
	{
		_isEnabled = pOn;
		foreach(SimpleButton button in GetComponentsInChildren<SimpleButton>())
		{
			button.enabled = pOn;
		}
	}
	
	private void OnGoBack()
	{
		if(EventGoBack != null)
		{
			EventGoBack();
		}
	}
	
	public virtual void Update()
	{
		if(_isEnabled && Input.GetKeyUp(KeyCode.Escape))
		{
			OnGoBack();
		}
	}
	
	static void OnMusicValueChanged(bool value)
	{
		EVDAFEN.Audio.IsMusicMuted = !value;
	}
	
	static void OnSoundEffectsValueChanged(bool value)
	{
		EVDAFEN.Audio.IsSoundEffectsMuted = !value;
	}
	
	static void OnVibrationValueChanged(bool value)
	{
		UserSettings.I.SetVibration(value);
	}
}

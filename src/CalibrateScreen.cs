/*
 * Runs the calibration screen. The calibrate button calls UserSettings.I.Calibrate, hides every
 * child text, then shows only the title with a confirmation, disables both buttons and schedules a
 * return two seconds later. The back button, the Escape key and that scheduled time all raise
 * EventGoBack through OnGoBack. OnEnable restores the screen for its next showing.
 */
using UnityEngine;

public class CalibrateScreen : MonoBehaviour
{
	public delegate void	HandlerDelegate();
	public event 			HandlerDelegate EventGoBack;
	
	public	GameObject		ButtonCalibrate;
	public	GameObject		ButtonGoBack;
	
	public	GameObject		Title;

	private SimpleText		_titleText;
	
	private float			_triggerGoBackAtTime;
	
// Monobehaviours
	private void Start()
	{
		var texts = GetComponentsInChildren<SimpleText>();
		foreach (var text in texts)
		{
			text.UseCurrentTextAsStringID();
		}
		
		ButtonCalibrate.GetComponent<SimpleButton>().ButtonUpEvent +=
			delegate
			{
				UserSettings.I.Calibrate();
				
				foreach(var text in GetComponentsInChildren<SimpleText>())
				{
					text.renderer.enabled = false;
				}
				
				Title.GetComponent<SimpleText>().SetStringID("CALIBRATED!");
				Title.renderer.enabled = true;
				
				ButtonGoBack.SetActiveRecursively(false);
				ButtonCalibrate.SetActiveRecursively(false);
				
				// Real time keeps the delay running even when Time.timeScale is zero; Update
				// treats a value of zero as no pending return.
				_triggerGoBackAtTime = Time.realtimeSinceStartup + 2.0f;
			};

		ButtonGoBack.GetComponent<SimpleButton>().ButtonUpEvent +=
			delegate
			{
				OnGoBack();
			};

		_titleText = Title.GetComponent<SimpleText>();

	}
	
	private void OnEnable()
	{
		_triggerGoBackAtTime = 0;
		
		foreach(var text in GetComponentsInChildren<SimpleText>())
		{
			text.renderer.enabled = true;
		}
		
		// Null on first activation, because OnEnable runs before the first Start assigns it.
		if(_titleText != null)
		{
			_titleText.SetStringID("CALIBRATE");
		}
		
		ButtonGoBack.SetActiveRecursively(true);
		ButtonCalibrate.SetActiveRecursively(true);
	}
	
	private void OnGoBack()
	{
		if (EventGoBack != null)
		{
			EventGoBack();
		}
	}
	
	virtual public void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnGoBack();
		}
		
		// Fires once when the time has passed.
		if(_triggerGoBackAtTime == 0 || _triggerGoBackAtTime > Time.realtimeSinceStartup)
		{
			return;
		}
		
		_triggerGoBackAtTime = 0;
		OnGoBack();
	}
}

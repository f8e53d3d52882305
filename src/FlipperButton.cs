/*
 * Provides an ON/OFF toggle control. Either of its two buttons flips a stored bool, swaps the
 * value label's string ID, raises EventValueChanged with the new value and replays a short
 * letter-spacing animation. Init sets the starting value and the on, off and title string IDs.
 * Enabled gates both buttons and shows the overlay while the control is disabled.
 */
using UnityEngine;
using System.Collections;

public class FlipperButton : MonoBehaviour {
	public delegate void HandlerDelegate(bool value);
	public event HandlerDelegate EventValueChanged;
	
	/// <summary>
	/// After each toggle, spacing animates from zeroSpacing up to originalSpacing over 0.2 seconds.
	/// </summary>
	private const float originalSpacing = -7.0f;
	private const float zeroSpacing = -19.0f;

	public GameObject Title;
	public GameObject Value;
	public GameObject ButtonLeft;	
	public GameObject ButtonRight;
	public GameObject Overlay;
	
	private bool _value;	
	private string _on = "ON";
	private string _off = "OFF";
	private bool _enabled = true;
	
	void Start () {
		ButtonLeft.GetComponent<SimpleButton>().ButtonUpEvent += OnToggle;
		ButtonRight.GetComponent<SimpleButton>().ButtonUpEvent += OnToggle;	
		
		foreach(tk2dSprite s in GetComponentsInChildren<tk2dSprite>()){
			Align(s.gameObject);
		}	
		
		// Pushes the current _enabled value to both buttons and the overlay at startup.
		Enabled = _enabled;
	}
	void Align(GameObject go) {
		Vector3 v = go.transform.position;
		// Snaps each coordinate to the nearest half unit, e.g. x = 3.3 becomes round(6.6) / 2 =
		// 3.5.
		v.x = Mathf.Round(v.x * 2.0f) / 2.0f;
		v.y = Mathf.Round(v.y * 2.0f) / 2.0f;
		go.transform.position = v;
	}
	
	public void UseTitleOnly() {		
		ButtonLeft.SetActiveRecursively(false);
		ButtonRight.SetActiveRecursively(false);
		foreach(tk2dSprite s in GetComponentsInChildren<tk2dSprite>()){
			s.gameObject.renderer.enabled = false;
		}		
		Value.SetActiveRecursively(false);
		
		Title.renderer.enabled = true;
		Title.transform.Translate(Vector3.down * 20.0f);
	}
	
	public bool Enabled {
		get { return _enabled; }
		set {
			_enabled = value;
			ButtonLeft.GetComponent<SimpleButton>().enabled = value;
            ButtonRight.GetComponent<SimpleButton>().enabled = value;
			Overlay.renderer.enabled = !value;
		}
    }
	
    public void Init(bool value, string onStringID, string offStringID, string titleStringID) {
		_value = value;
		_on = onStringID;
		_off = offStringID;
		
		Title.GetComponent<SimpleText>().SetStringID(titleStringID);
		if (_value) {Value.GetComponent<SimpleText>().SetStringID(_on);}
		else {      Value.GetComponent<SimpleText>().SetStringID(_off);}
	}
	
	
	private void OnToggle(SimpleButton source) {
		_value = !_value;
		if (_value) {Value.GetComponent<SimpleText>().SetStringID(_on);}
		else {      Value.GetComponent<SimpleText>().SetStringID(_off);}
		
		if (EventValueChanged != null) {
			EventValueChanged(_value);
		}
		
		// Restarting by name stops any running animation first, so rapid toggles start again from
		// zeroSpacing.
		StopCoroutine("AnimateSpacing");
		StartCoroutine("AnimateSpacing");
	}
		
	private IEnumerator AnimateSpacing() {
		float begin, end, elapsed, duration, percent;
		duration = 0.2f;
		begin = Time.realtimeSinceStartup;
		end = begin + duration;
		
		// Uses real time, so it still runs while timeScale is 0; e.g. 0.1 s in gives -19 + 12 *
		// 0.5 = -13.
		while (end > Time.realtimeSinceStartup) {
			elapsed = Time.realtimeSinceStartup - begin;
			percent = elapsed / duration;
			
			Value.GetComponent<SimpleText>().Spacing = zeroSpacing + ((originalSpacing - zeroSpacing) * percent);
			yield return null;
		}
		
		// Sets the exact final value because the loop can exit with percent just below 1.
		Value.GetComponent<SimpleText>().Spacing = originalSpacing;
	}
}

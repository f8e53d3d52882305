/*
 * Flashes all child renderers by toggling them every interval seconds through a self-rescheduling
 * Invoke.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
	public float interval = 0.5F;
	public bool startVisible;
	Renderer[] _renderers;
	bool _visible = true;

	void Awake() {
		_renderers = GetComponentsInChildren<Renderer>();
	}
	
	void Start() {
		if (startVisible){
			Invoke("Toggle",interval);
		}else{
			// _visible starts true, so this first Toggle hides them at once.
			Toggle();
		}
	}
	
	void Toggle() {
		_visible = !_visible;
		foreach(Renderer r in _renderers){
			r.enabled = _visible;
		}
		Invoke("Toggle", interval);
	}
}

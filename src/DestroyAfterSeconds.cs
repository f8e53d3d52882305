/*
 * Destroys its GameObject once secondsToLive of scaled game time have passed since Start.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour {
	public float secondsToLive = 1.0f;
	float _started;
	
	void Start() {
		_started = Time.time;
	}
	
	void Update() {
		if (_started + secondsToLive < Time.time) {
			Destroy(gameObject);
		}
	}	
}

using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One GameObject per registered name. Its source stays loaded and paused, and Play rewinds it
/// instead of creating a new one.
/// </summary>
public class LowLatencyAudio : MonoBehaviour {
	
	/// <summary>
	/// Quick access list 
	/// </summary>
	private static Dictionary<string, LowLatencyAudio> _audioList = new Dictionary<string, LowLatencyAudio>();
	
	/// <summary>
	/// The audio source
	/// </summary>
	private AudioSource _audioSource;
	
	/// <summary>
	/// The audio name.
	/// </summary>
	private string _name;
	
	/// <summary>
	/// Init
	/// </summary>
	public void Init(string pName, AudioClip pClip) {
		_name = pName;
		
		_audioSource = gameObject.AddComponent<AudioSource>();
		_audioSource.clip = pClip;
		// Looping while Off pauses 0.1 s before the end, so playback stops before the loop wraps.
		_audioSource.loop = true;
		_audioSource.playOnAwake = true;
		_audioSource.priority = 64;
		_audioSource.bypassEffects = true;
		_audioSource.Pause();
		
		// Dictionary.Add throws on a duplicate name; Register checks for one first.
		_audioList.Add(_name, this);
	}
	
	public void Play() {	
		_audioSource.time = 0;
		_audioSource.Play();
		
		CancelInvoke("Off");
		// Replaying restarts the sound from zero and resets the stop timer.
		Invoke("Off", _audioSource.clip.length - 0.1f);
	}
		
	private void Off() {
		_audioSource.time = 0;
		_audioSource.Pause();
	}
	
	/// <summary>
	/// Clean up
	/// </summary>
	private void OnDisable() {
		// Once disabled, the name is free again, so Register creates a new object for it.
		_audioList.Remove(_name);
	}
	
	/// <summary>
	/// Registers the audio.
	/// </summary>
	/// <param name="pName">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="pClip">
	/// A <see cref="AudioClip"/>
	/// </param>
	public static void Register(string pName, AudioClip pClip) {
		if (_audioList.ContainsKey(pName)) {
			return;
		}
		
		GameObject go = new GameObject("_AudioSourceGO_" + pName);
		LowLatencyAudio lla = go.AddComponent<LowLatencyAudio>();
		lla.Init(pName, pClip); 
	}
	
	public static void Play(string pName) {
		if (!_audioList.ContainsKey(pName)) {
			Debug.Log("Sound not found " + pName);
			return;
		}
		_audioList[pName].Play();
	}
}

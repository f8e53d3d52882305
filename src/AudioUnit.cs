/*
 * Wraps one AudioSource and runs its fades, pauses and end of playback from Update, timed by real
 * time. Stop and Pause only record a fade. Update then lowers the volume each frame and, when the
 * fade ends, pauses, rewinds or removes the unit. Removed fires once per play, and Play must
 * re-arm it when a unit is reused.
 */
using System;
using UnityEngine;

public class AudioUnit : MonoBehaviour
{
	public enum AudioType
	{
		SoundEffect,
		Music
	}

	public string Id = string.Empty;

	public AudioSource AudioSource;

	public AudioType Type;

	/// <summary>
	/// Target level that fades run toward or from, and that unmuting restores.
	/// </summary>
	private float _volume = 1f;

	private bool _isRemoved;

	private bool _isMute;

	/// <summary>
	/// Set by Pause so the pending fade-out ends in a pause rather than a removal; _paused marks a
	/// source that is actually paused.
	/// </summary>
	private bool _pause;

	private bool _paused;

	private bool _stop;

	private float _fadeOutCompleteTime;

	private float _fadeOutDuration;

	private float _fadeOutFromVolume;

	private bool _fadeIn;

	private float _fadeInCompleteTime;

	private float _fadeInDuration;

	private float _pausedAt;

	public float Volume
	{
		set
		{
			_volume = value;
			if (!_isMute)
			{
				AudioSource.volume = _volume;
			}
		}
	}

	/// <summary>
	/// Writes only the source, leaving _volume intact so a later fade-in returns to it.
	/// </summary>
	public float FadeVolume
	{
		set
		{
			if (!_isMute)
			{
				AudioSource.volume = value;
			}
		}
	}

	public bool IsMute
	{
		get
		{
			return _isMute;
		}
		set
		{
			if (value)
			{
				_isMute = true;
				if (AudioSource != null)
				{
					AudioSource.volume = 0f;
				}
			}
			else
			{
				_isMute = false;
				if (AudioSource != null)
				{
					AudioSource.volume = _volume;
				}
			}
		}
	}

	public event Action<AudioUnit> Removed;

	public void Play()
	{
		_isRemoved = false;
		_paused = false;
	}

	public void Pause(float pFadeTime = 0f)
	{
		// Set before Stop so a silent unit is kept rather than removed.
		_pause = true;
		_pausedAt = AudioSource.time;
		Stop(pFadeTime);
	}

	public void Resume(float pFadeTime = 0f)
	{
		_stop = false;
		_paused = false;
		if (pFadeTime <= 0f)
		{
			_fadeIn = false;
			FadeVolume = _volume;
		}
		else
		{
			_fadeInDuration = pFadeTime;
			_fadeInCompleteTime = Time.realtimeSinceStartup + _fadeInDuration;
			_fadeIn = true;
			FadeVolume = 0f;
		}
		AudioSource.Play();
		// The time is set after Play so playback restarts from the position saved when the pause
		// fade ended.
		AudioSource.time = _pausedAt;
	}

	private void Update()
	{
		if (_stop)
		{
			float fadeOutTimeLeft = Mathf.Max(0f, _fadeOutCompleteTime - Time.realtimeSinceStartup);
			// Volume falls linearly from where the fade started; a zero duration gives NaN volume
			// only for that frame before the time left is 0.
			FadeVolume = _fadeOutFromVolume * (fadeOutTimeLeft / _fadeOutDuration);
			// Tracked on every fade frame, so a pause resumes where the fade finished.
			_pausedAt = AudioSource.time;
			if (fadeOutTimeLeft <= 0f)
			{
				if (_pause)
				{
					_pause = false;
					_paused = true;
					AudioSource.Pause();
				}
				else if (AudioSource.loop)
				{
					AudioSource.time = 0f;
				}
				else
				{
					Remove();
				}
				_stop = false;
			}
		}
		else if (_fadeIn)
		{
			float fadeInTimeLeft = Mathf.Max(0f, _fadeInCompleteTime - Time.realtimeSinceStartup);
			// Example: with _volume 0.8 and a 2 s fade that has 0.5 s left, the volume is 0.8 * (1
			// - 0.25) = 0.6.
			FadeVolume = _volume * (1f - fadeInTimeLeft / _fadeInDuration);
			if (fadeInTimeLeft <= 0f)
			{
				_fadeIn = false;
			}
		}
		// A paused source reports that it is not playing, so the _paused check below keeps it from
		// being removed.
		if (AudioSource == null || AudioSource.clip == null)
		{
			Remove();
		}
		else if (!_paused && (AudioSource.time >= AudioSource.clip.length || !AudioSource.isPlaying))
		{
			if (AudioSource.loop)
			{
				AudioSource.time = 0f;
			}
			else
			{
				Remove();
			}
		}
	}

	public void Stop(float pFadeTime)
	{
		_stop = true;
		_fadeOutDuration = pFadeTime;
		_fadeOutCompleteTime = Time.realtimeSinceStartup + _fadeOutDuration;
		_fadeOutFromVolume = AudioSource.volume;
		// A silent or muted unit has nothing to fade, so it is removed at once, unless it is being
		// paused.
		if (_fadeOutFromVolume == 0f && !_pause)
		{
			Remove();
		}
	}

	internal void Remove()
	{
		if (!_isRemoved)
		{
			if (Removed != null)
			{
				Removed(this);
			}
			_isRemoved = true;
		}
	}
}

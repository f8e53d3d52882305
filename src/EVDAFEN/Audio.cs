/*
 * Keeps a static registry of AudioUnits keyed by string ID. Units come from a pool and go back to
 * it when they raise Removed. Play starts a clip only when its type is not muted and the ID is not
 * already registered, so a second Play with a live ID does nothing. Music uses the fixed ID
 * "_music_". A cross-fade renames the old unit so the new track can take that ID while the old one
 * fades out. Mute flags are read lazily from Storage.settings and saved whenever they change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	public static class Audio
	{
		/// <summary>
		/// Created on the first Play, with a factory that subscribes each new unit's Removed event
		/// to OnAudioRemoved.
		/// </summary>
		private static IPool<AudioUnit> _availableAudioUnits;

		private static GameObject _audioContainer;

		/// <summary>
		/// A unit stays here while it is paused or fading out, so IsSoundPlaying means that the ID
		/// is registered, not that it can be heard.
		/// </summary>
		private static Dictionary<string, AudioUnit> _activeAudioUnits = new Dictionary<string, AudioUnit>();

		private static bool _hasLoaded;

		private static bool _muteSound;

		private static bool _muteMusic;

		/// <summary>
		/// Found by name or created, then kept across scene loads, so pooled units parented to it
		/// survive scene changes.
		/// </summary>
		private static GameObject AudioContainer
		{
			get
			{
				if (_audioContainer == null)
				{
					_audioContainer = GameObject.Find("_Audio_");
					if (_audioContainer == null)
					{
						_audioContainer = new GameObject("_Audio_");
						UnityEngine.Object.DontDestroyOnLoad(_audioContainer);
					}
				}
				return _audioContainer;
			}
		}

		public static bool IsSoundEffectsMuted
		{
			get
			{
				Load();
				return _muteSound;
			}
			set
			{
				_muteSound = value;
				Storage.settings.Set("_muteSound", _muteSound, true);
				// Muting only sets the volume of matching units to zero; they keep playing.
				foreach (KeyValuePair<string, AudioUnit> item in _activeAudioUnits)
				{
					if (item.Value.Type == AudioUnit.AudioType.SoundEffect)
					{
						item.Value.IsMute = _muteSound;
					}
				}
			}
		}

		public static bool IsMusicMuted
		{
			get
			{
				Load();
				return _muteMusic;
			}
			set
			{
				_muteMusic = value;
				Storage.settings.Set("_muteMusic", _muteMusic, true);
				foreach (KeyValuePair<string, AudioUnit> item in _activeAudioUnits)
				{
					if (item.Value.Type == AudioUnit.AudioType.Music)
					{
						item.Value.IsMute = _muteMusic;
					}
				}
			}
		}

		private static void Load()
		{
			if (!_hasLoaded)
			{
				_muteSound = Storage.settings.GetBool("_muteSound");
				_muteMusic = Storage.settings.GetBool("_muteMusic");
				_hasLoaded = true;
			}
		}

		public static void PlayMusicWithCrossFade(AudioClip pClip, float pVolume, float pCrossFadeTime = 1f, bool pLoop = false)
		{
			if (!IsMusicMuted)
			{
				// With the same clip, only a volume that differs from pVolume triggers a resume
				// with a fade-in. A different clip cross-fades. When no music is playing, the
				// track starts and fades in.
				if (IsSameSoundPlaying("_music_", pClip))
				{
					if (GetAudioUnit("_music_").audio.volume != pVolume)
					{
						ResumeMusic(pCrossFadeTime);
					}
				}
				else if (IsSoundPlaying("_music_"))
				{
					CrossFadeMusic(pCrossFadeTime, pClip, pVolume, pLoop);
				}
				else
				{
					PlayMusic(pClip, pVolume, pLoop);
					ResumeMusic(pCrossFadeTime);
				}
			}
		}

		public static void PlayMusic(AudioClip pClip, float pVolume, bool pLoop = false)
		{
			if (!IsMusicMuted)
			{
				AudioUnit audioUnit = GetAudioUnit("_music_");
				if (audioUnit != null)
				{
					// The old track is dropped at once, without a fade.
					audioUnit.Remove();
				}
				Play("_music_", pClip, Vector3.zero, null, AudioUnit.AudioType.Music, pLoop);
				SetMusicVolume(pVolume);
				audioUnit = GetAudioUnit("_music_");
				if (audioUnit != null && audioUnit.AudioSource != null)
				{
					// Priority 0 is the highest AudioSource priority, above the 128 that Play
					// gives every unit.
					audioUnit.AudioSource.priority = 0;
				}
			}
		}

		public static void StopMusic(float pFadeTime = 0f)
		{
			Stop("_music_", pFadeTime);
		}

		public static void SetMusicVolume(float pVolume)
		{
			SetVolume("_music_", pVolume);
		}

		public static void PauseMusic(float pFadeTime = 0f)
		{
			Pause("_music_", pFadeTime);
		}

		public static bool ResumeMusic(float pFadeTime = 0f)
		{
			if (!IsMusicMuted && Resume("_music_", pFadeTime))
			{
				return true;
			}
			return false;
		}

		public static void CrossFadeMusic(float pFadeTime, AudioClip pMusic, float pVolume, bool pLoop = false)
		{
			AudioUnit audioUnit = GetAudioUnit("_music_");
			if (audioUnit != null)
			{
				// The key must match Id because OnAudioRemoved removes by Id. Without the rename,
				// the old unit's removal would drop the new "_music_" entry.
				_activeAudioUnits.Remove(audioUnit.Id);
				audioUnit.Id = "_music_crossfade_" + UnityEngine.Random.value;
				audioUnit.gameObject.name = audioUnit.Id;
				_activeAudioUnits.Add(audioUnit.Id, audioUnit);
				audioUnit.Stop(pFadeTime);
			}
			PlayMusic(pMusic, pVolume, pLoop);
			ResumeMusic(pFadeTime);
		}

		public static void Pause(string pID, float pFadeTime = 0f)
		{
			if (IsSoundPlaying(pID))
			{
				GetAudioUnit(pID).Pause(pFadeTime);
			}
		}

		public static bool Resume(string pID, float pFadeTime = 0f)
		{
			AudioUnit audioUnit = GetAudioUnit(pID);
			if (audioUnit == null)
			{
				return false;
			}
			audioUnit.Resume(pFadeTime);
			return true;
		}

		public static void PlayRandom(string pID, AudioClip[] pClips)
		{
			Play(pID, GetRandomClip(pClips));
		}

		public static void PlayRandom(string pID, AudioClip[] pClips, Vector3 pPosition)
		{
			Play(pID, GetRandomClip(pClips), pPosition);
		}

		public static void PlayRandom(string pID, AudioClip[] pClips, Transform pTransform)
		{
			Play(pID, GetRandomClip(pClips), pTransform);
		}

		public static void Play(string pID, AudioClip pClip)
		{
			// Needs Camera.main; the sound is placed 10 units in front of the camera.
			Play(pID, pClip, Camera.main.transform.position + Camera.main.transform.forward * 10f);
		}

		public static void Play(string pID, AudioClip pClip, Vector3 pPosition)
		{
			Play(pID, pClip, pPosition, null);
		}

		public static void Play(string pID, AudioClip pClip, Transform pTransform)
		{
			Play(pID, pClip, Vector3.zero, pTransform);
		}

		private static void Play(string pID, AudioClip pClip, Vector3 pPosition, Transform pTransform, AudioUnit.AudioType pType = AudioUnit.AudioType.SoundEffect, bool pLoop = false)
		{
			bool isMuted = (pType == AudioUnit.AudioType.Music) ? IsMusicMuted : IsSoundEffectsMuted;
			if (!isMuted && !IsSoundPlaying(pID))
			{
				if (_availableAudioUnits == null)
				{
					_availableAudioUnits = new Pool<AudioUnit>(CreateAudioUnit, 8, true);
				}
				AudioUnit audioUnit = _availableAudioUnits.Take();
				audioUnit.gameObject.name = pID;
				audioUnit.Id = pID;
				audioUnit.Type = pType;
				audioUnit.Volume = 1f;
				// Always false here, because a muted type has already returned above. It clears
				// any mute left on a recycled unit.
				audioUnit.IsMute = ((pType == AudioUnit.AudioType.Music) ? _muteMusic : _muteSound);
				audioUnit.AudioSource.clip = pClip;
				audioUnit.AudioSource.loop = pLoop;
				audioUnit.AudioSource.playOnAwake = false;
				audioUnit.AudioSource.priority = 128;
				audioUnit.AudioSource.Play();
				// Re-arms Remove on a recycled unit; without it, Removed would not fire and the ID
				// would stay registered.
				audioUnit.Play();
				if (pTransform == null)
				{
					audioUnit.transform.parent = AudioContainer.transform;
				}
				else
				{
					audioUnit.transform.parent = pTransform;
				}
				// The position is local: relative to pTransform when one is given, otherwise to
				// the container.
				audioUnit.transform.localPosition = pPosition;
				// The IsSoundPlaying check above keeps Add from meeting a duplicate key.
				_activeAudioUnits.Add(pID, audioUnit);
			}
		}

		private static AudioUnit CreateAudioUnit()
		{
			GameObject gameObject = new GameObject();
			gameObject.transform.parent = AudioContainer.transform;
			gameObject.transform.localPosition = Vector3.zero;
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			AudioUnit audioUnit = gameObject.AddComponent<AudioUnit>();
			audioUnit.AudioSource = audioSource;
			audioUnit.Removed += OnAudioRemoved;
			return audioUnit;
		}

		public static void PlayLoop(string pID, AudioClip pClip)
		{
			Play(pID, pClip, Camera.main.transform.position + Camera.main.transform.forward * 10f, null, AudioUnit.AudioType.SoundEffect, true);
		}

		public static void Stop(string pID)
		{
			Stop(pID, 0f);
		}

		public static void Stop(string pID, float pFadeTime)
		{
			if (IsSoundPlaying(pID))
			{
				GetAudioUnit(pID).Stop(pFadeTime);
			}
		}

		public static void SetVolume(string pID, float pVolume)
		{
			if (IsSoundPlaying(pID))
			{
				GetAudioUnit(pID).Volume = pVolume;
			}
		}

		private static void OnAudioRemoved(AudioUnit pUnit)
		{
			_activeAudioUnits.Remove(pUnit.Id);
			_availableAudioUnits.Recycle(pUnit);
			// Moves the pooled unit off the object it followed, so it is not destroyed along with
			// that object.
			pUnit.transform.parent = AudioContainer.transform;
		}

		public static bool IsSoundPlaying(string pID)
		{
			return _activeAudioUnits.ContainsKey(pID);
		}

		public static bool IsSameSoundPlaying(string pID, AudioClip sound)
		{
			AudioUnit audioUnit;
			if (_activeAudioUnits.TryGetValue(pID, out audioUnit))
			{
				return audioUnit.AudioSource.clip.Equals(sound);
			}
			return false;
		}

		public static AudioUnit GetAudioUnit(string pID)
		{
			AudioUnit audioUnit;
			if (_activeAudioUnits.TryGetValue(pID, out audioUnit))
			{
				return audioUnit;
			}
			return null;
		}

		private static AudioClip GetRandomClip(AudioClip[] pClips)
		{
			// Random.Range with ints excludes the upper bound, so every index is valid; pClips
			// must not be empty.
			return pClips[UnityEngine.Random.Range(0, pClips.Length)];
		}
	}
}

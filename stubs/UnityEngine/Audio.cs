// Stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard; a playing source's
// time runs in real time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Blank clips, made by the host as the game's sounds are missing.
		internal AudioClip(string pName, float pLength)
		{
			name = pName;
			length = pLength;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		public bool bypassEffects;

		private bool _playing;
		private float _time;
		// Real time at which _time was taken.
		private float _since;

		public bool isPlaying { get { Advance(); return _playing; } }

		public float time
		{
			get { Advance(); return _time; }
			set { Advance(); _time = value; }
		}

		// Starts the clip from its beginning.
		public void Play()
		{
			_time = 0;
			_since = Time.realtimeSinceStartup;
			_playing = clip != null;
		}

		public void Pause()
		{
			Advance();
			_playing = false;
		}

		// Brings _time up to now: a clip that reaches its end wraps if it loops, else stops at 0.
		private void Advance()
		{
			float now = Time.realtimeSinceStartup;
			if (_playing)
			{
				float length = clip != null ? clip.length : 0;
				_time += now - _since;
				if (_time >= length)
				{
					if (loop && length > 0)
					{
						_time %= length;
					}
					else
					{
						_time = 0;
						_playing = false;
					}
				}
			}
			_since = now;
		}
	}
}

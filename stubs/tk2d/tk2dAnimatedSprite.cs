// Stand-in for the 2D Toolkit animated sprite: the art's animation library is missing, so each clip name
// gets a blank placeholder clip (a few frames at 30 fps, played once), shared by all sprites as the real
// library asset is. Clips advance on game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	// Placeholder frames carry no event, so animationEventDelegate is never raised.
	public string eventInfo = "";
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames;
}

public class tk2dAnimatedSprite : tk2dSprite
{
	private const int PlaceholderFrames = 5;
	private static List<tk2dSpriteAnimationClip> _placeholderLibrary = new List<tk2dSpriteAnimationClip>();

	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);
	[NonSerialized] public AnimationCompleteDelegate animationCompleteDelegate;
	[NonSerialized] public AnimationEventDelegate animationEventDelegate;

	[SerializeField] private int _clipId = -1;
	[SerializeField] private float _clipTime;
	[SerializeField] private bool _playing;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return _clipId < 0 ? null : _placeholderLibrary[_clipId]; }
	}

	public void Play(string pName)
	{
		_clipId = _placeholderLibrary.FindIndex(c => c.name == pName);
		if (_clipId < 0)
		{
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = pName, frames = new tk2dSpriteAnimationFrame[PlaceholderFrames] };
			for (int i = 0; i < PlaceholderFrames; i++)
			{
				clip.frames[i] = new tk2dSpriteAnimationFrame();
			}
			_placeholderLibrary.Add(clip);
			_clipId = _placeholderLibrary.Count - 1;
		}
		_clipTime = 0f;
		_playing = true;
	}

	public void Stop()
	{
		_playing = false;
	}

	void Update()
	{
		if (!_playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = CurrentClip;
		_clipTime += Time.deltaTime * clip.fps;
		if (_clipTime >= clip.frames.Length)
		{
			_playing = false;
			if (animationCompleteDelegate != null)
			{
				animationCompleteDelegate(this, _clipId);
			}
		}
	}
}

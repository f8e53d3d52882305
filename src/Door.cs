/*
 * Door that opens once, either when the world signal flag it watches reaches its threshold or at
 * start when its flag is 0; opening plays an animation, plays a sound on its frame event, and
 * turns off the collider 0.667 s later so the player can pass.
 */
using UnityEngine;

public class Door : Entity
{
	public int threshold = 1;

	public AudioClip Sfx;
	public int flag = 0;

	private bool _isOpen = false;
	
	private tk2dAnimatedSprite _sprite;

	private static int audioIndex = 0;

	private void Awake()
	{
		_sprite = GetComponentInChildren<tk2dAnimatedSprite>();
	}

	private void OnEnable()
	{
		// Subscribed only while enabled, so a disabled door ignores any flag changes that happen
		// in the meantime.
		World.SignalFlagChanged += HandleWorldSignalFlagChanged;
	}
	
	private void OnDisable()
	{
		World.SignalFlagChanged -= HandleWorldSignalFlagChanged;
	}
	
	private void Start()
	{
		if (flag == 0)
		{
			Open();
		}
	}
	
	private void HandleWorldSignalFlagChanged (int pFlag, int newValue)
	{
		if (flag != pFlag)
		{
			return;
		}
		
		if (_isOpen)
		{
			return;
		}

		// For example, with threshold 2, a change to 1 is ignored and a change to 2 or more opens
		// the door.
		if (newValue >= threshold)
		{
			Open();
		}
	}
	
	private void Open()
	{
		_isOpen = true;
		
		_sprite.Play("DoorOpen");
		_sprite.animationEventDelegate = OnAnimationEvent;
		Invoke("DisableCollider", 0.667f);
	}
	
	private void DisableCollider()
	{
		collider.enabled = false;
	}
	
    public void OnAnimationEvent( tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip,
                                        tk2dSpriteAnimationFrame frame, int frameNum )
	{
        switch(clip.frames[frameNum].eventInfo)
        {
            case "collider" :
            {
                break;
            }
            
            case "sound"    :    
            {
                EVDAFEN.Audio.Play("door" + audioIndex, Sfx, transform.position);
                audioIndex = (audioIndex + 1) % 5;
                break;
            }
        }
        
	}	
}

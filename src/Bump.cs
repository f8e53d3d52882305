/*
 * Bounce pad: while the player stays in its trigger, it makes the vessel jump, plays a sound and
 * two shockwaves, and runs the jump animation before going back to the idle one.
 */
using UnityEngine;

public class Bump : Entity
{
	private const float JUMP_INTERVAL = 0.66f;

	public AudioClip Sfx;

	private float _lastJump = 0;

	private tk2dAnimatedSprite _sprite;

	private static int _audioIndex = 0;

	private void Awake()
	{
		_sprite = GetComponentInChildren<tk2dAnimatedSprite>();
	}

	private void OnTriggerStay(Collider other)
	{
		if (!other.gameObject.CompareTag("Player"))
		{
			return;
		}
		
		// stops multiple collisions from restarting animation
		if (_lastJump + JUMP_INTERVAL > Time.time)
		{
			return;
		}
		
		_lastJump = Time.time;
		
		World.vessel.TriggerJump();
		
		EVDAFEN.Audio.Play("bump" + _audioIndex, Sfx, World.vessel.transform.position);
		// Cycles channel names bump0 to bump4, and every pad shares the counter because it is
		// static.
		_audioIndex = (_audioIndex + 1) % 5;
		
		ObjectPool.instance.GetObjectForType<Shockwave>().Play(string.Empty, transform.position, 0.4f, 10);
		ObjectPool.instance.GetObjectForType<Shockwave>().Play(string.Empty, transform.position, 0.3f, 10);
		
		_sprite.Play("BumpJump");
		Invoke("PlayNormalAnimation", JUMP_INTERVAL);
	}

	private void PlayNormalAnimation()
	{
		_sprite.Play("Bump");
	}
}

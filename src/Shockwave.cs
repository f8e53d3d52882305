/*
 * Shows one pooled shockwave effect: Awake caches and stops the child sprite, Play places, scales
 * and starts the animation for pType, and the delayed Remove stops it and hands it back to
 * ObjectPool.
 */
using UnityEngine;

public class Shockwave : Entity
{
	tk2dAnimatedSprite _sprite;
	Transform _transform;

	void Awake()
	{
		_sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		_transform = transform;
		_sprite.Stop();
	}

	public void Play(string pType, Vector3 pPosition, float pScale, int pTicks)
	{
		_transform.position = pPosition;
		_transform.localScale = new Vector3(pScale, pScale, 1f);

		_sprite.Play("Shockwave" + pType);

		// Ticks are thirtieths of a second of game time.
		Invoke("Remove", pTicks / 30f);
	}

	void Remove()
	{
		_sprite.Stop();
		ObjectPool.instance.PoolObject<Shockwave>(this);
	}
}

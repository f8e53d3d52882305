/*
 * A pooled animated effect. Play positions, scales and randomly rotates it, then starts a clip
 * named from the type. When the clip completes, the effect stops and returns itself to the object
 * pool.
 */
using UnityEngine;

public class Particle : Entity
{
	tk2dAnimatedSprite _sprite;
	Transform _transform;

	void Awake()
	{
		_sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		_transform = transform;
		_sprite.Stop();
	}
	
	public void Play(string type, Vector3 pos, float scale = 1.5f)
	{
		var newScale = scale * 2f;

		_transform.position = pos + new Vector3(0.0f, 40f, 0);

		_sprite.Play("Particle" + type);
		_sprite.CurrentClip.fps = 30;

		// This pairs with the removal in OnAnimationCompleted: each Play adds one subscription,
		// and the finished clip removes it.
		_sprite.animationCompleteDelegate += OnAnimationCompleted;

		_transform.localScale = new Vector3(newScale, newScale, 1f);

		_transform.RotateAround(Vector3.up, Random.value * 360);
	}

	void OnAnimationCompleted(tk2dAnimatedSprite sprite, int clipId)
	{
		sprite.animationCompleteDelegate -= OnAnimationCompleted;
		_sprite.Stop();
		ObjectPool.instance.PoolObject<Particle>(this);
	}
}

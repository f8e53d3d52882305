/*
 * Shows a short pooled blast sprite that shrinks from its starting scale and returns itself to the
 * object pool 0.1 seconds after Play.
 */
using UnityEngine;

public class Blast : Entity
{
	private const float ScaleSpeed = -.3f;
	
	private bool _isPlaying;
	private float _scale = 1;
	
	private Transform _transform;
	private tk2dSprite _sprite;

	private Vector3 scaleVector = Vector3.one;

	private void Update()
	{
		if (!_isPlaying)
		{
			return;
		}
		
		// The shrink rate is per frame at 30 fps, so starting from scale 1, 0.1 s gives 1 -
		// 0.3*30*0.1 = 0.1 just before removal.
		_scale += ScaleSpeed * Time.deltaTime * Constants.TargetFPS;
		scaleVector.x = _scale;
		scaleVector.y = _scale;
		_transform.localScale = scaleVector;
	}
	
	private void Awake()
	{
		_transform = transform;
		_sprite = GetComponentInChildren<tk2dSprite>();
	}
	
	public void Play(Vector3 pos, float scale = 1, int type = 3)
	{
		_scale = scale;
		
		scaleVector.x = _scale;
		scaleVector.y = _scale;
		
		gameObject.transform.localScale = scaleVector;
		_isPlaying = true;
		_transform.position = pos + new Vector3(0, 80, 0);
		_sprite.spriteId = _sprite.GetSpriteIdByName("blast/" + type);
		
		Invoke("Remove", 0.1f);
	}
	
	private void OnDisable()
	{
		Remove();
	}
	
	private void Remove()
	{
		// The _isPlaying guard means the timer and OnDisable together return the blast to the pool
		// only once.
		CancelInvoke("Remove");
		
		if (!_isPlaying)
		{
			return;
		}
		
		_isPlaying = false;
		ObjectPool.instance.PoolObject(this);
	}
}

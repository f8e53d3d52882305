/*
 * Shows pooled text that, once StartText is called, follows World.vessel at a fixed offset. It
 * shrinks after _timeToScale seconds and returns itself to ObjectPool after _timeToLive.
 */
using UnityEngine;

public class TextAttachedEntity : SimpleText
{
	private float _timeToLive = 3.6666667f;

	private float _timeToScale = 3f;

	private float _startTime;

	private Vector3 offset = new Vector3(0f, 80f, 50f);

	private bool _initialized;

	private Vector3 _originalCharScale = Vector3.one;

	private bool _play;

	private void Init()
	{
		if (!_initialized)
		{
			_initialized = true;
			// Captured once, so each restart from the pool begins at the prefab's scale.
			_originalCharScale = textMesh.charScale;
		}
	}

	private void Start()
	{
		Init();
	}

	public void StartText()
	{
		Init();
		_startTime = Time.time;
		textMesh.charScale = _originalCharScale;
		textMesh.Commit();
		_play = true;
	}

	private void Update()
	{
		if (_play)
		{
			transform.position = World.vessel.transform.position + offset;
			if (_startTime + _timeToScale < Time.time)
			{
				// Shrinks by 1.5 per second on each axis, about 1.0 over the last 0.67 s of life.
				textMesh.charScale -= Vector3.one * 0.05f * Time.deltaTime * 30f;
				textMesh.Commit();
			}
			if (_startTime + _timeToLive < Time.time)
			{
				ObjectPool.instance.PoolObject<TextAttachedEntity>(this);
				_play = false;
			}
		}
	}
}

/*
 * Pooled floating text that restarts its timing whenever text or a string ID is set. It drifts
 * along z while tracking the camera, shrinks near the end, and returns to ObjectPool after
 * _timeToLive seconds.
 */
using UnityEngine;

public class TextEntity : SimpleText
{
	private float _timeToLive = 1.5f;

	private float _timeToScale = 1.3f;

	private float _startTime;

	private Vector3 _screenPos;

	private Vector3 _originalCharScale = Vector3.one;

	private bool _inited;

	private void Init()
	{
		if (_inited)
		{
			return;
		}
		_inited = true;
	}

	private void StartText()
	{
		Init();
		_startTime = Time.time;
		// Offset from the text to the camera; only its z is used below.
		_screenPos = World.cameraFollow.camera.transform.position - gameObject.transform.position;
		textMesh.text = textMesh.text;
		textMesh.charScale = _originalCharScale;
		textMesh.Commit();
	}

	public override void SetText(string text)
	{
		base.SetText(text);
		StartText();
	}

	public override void SetStringID(string stringID)
	{
		base.SetStringID(stringID);
		StartText();
	}

	private void LateUpdate()
	{
		if (_startTime + _timeToLive < Time.time)
		{
			ObjectPool.instance.PoolObject<TextEntity>(this);
			return;
		}
		// The z value drops by 25.5 per second, so the text moves 25.5 per second along +z
		// relative to the camera.
		_screenPos += new Vector3(0f, 0f, -0.85f * Time.deltaTime * 30f);
		transform.position = new Vector3(transform.position.x, transform.position.y, -_screenPos.z + World.cameraFollow.camera.transform.position.z);
		if (_startTime + _timeToScale < Time.time)
		{
			// Shrinks by 3 per second on each axis; the 0.2 s between 1.3 s and 1.5 s removes 0.6.
			textMesh.charScale -= new Vector3(0.1f, 0.1f, 0.1f) * Time.deltaTime * 30f;
			textMesh.Commit();
		}
	}
}

/*
 * Animates a message banner for three seconds after SetMessage. A flare and a glow sweep across it
 * in opposite directions and the letter spacing widens. The text collapses in the last half
 * second, then the object returns to ObjectPool. Update does nothing until SetMessage has run
 * Init.
 */
using UnityEngine;

public class TextMessage : Entity
{
	private const float ANIMATION_TIME = 1f;

	public tk2dAnimatedSprite GfxFlare;

	public tk2dAnimatedSprite GfxGlow;

	private tk2dTextMesh _textMesh;

	private float animationTimer;

	private float _originalSpacing;

	private Vector3 _originalCharScale;

	private bool _inited;

	private float glowEffectScale = 0.75f;

	private void Init()
	{
		if (!_inited)
		{
			_inited = true;
			_textMesh = GetComponent<tk2dTextMesh>();
			_originalSpacing = _textMesh.spacing;
			_originalCharScale = _textMesh.charScale;
		}
	}

	public void SetMessage(string message, bool red = false)
	{
		Init();
		animationTimer = 0f;
		transform.localPosition = new Vector3(0f, 120f, 0f);
		_textMesh.text = message;
		_textMesh.spacing = _originalSpacing;
		_textMesh.charScale = _originalCharScale;
		_textMesh.Commit();
		if (red)
		{
			GfxFlare.Play("TextFlareRed");
			GfxGlow.Play("TextGlowRed");
		}
	}

	private void Update()
	{
		if (_inited)
		{
			animationTimer += Time.deltaTime;
			// Dividing by ANIMATION_TIME keeps progress in seconds, so the thresholds below are in
			// seconds.
			float progress = animationTimer / ANIMATION_TIME;
			// Flare sweeps left to right: at progress 0 it sits at -310, at progress 1 at 310.
			float offset = progress * 620f - 150f;
			GfxFlare.transform.localPosition = new Vector3(offset - 160f, 0f, 0f);
			GfxFlare.transform.localScale = Vector3.one * 10f * glowEffectScale;
			offset = progress * 920f - 300f;
			// The glow runs the other way: x is 460 at progress 0 and -460 at progress 1.
			GfxGlow.transform.localPosition = new Vector3(160f - offset, 0f, 0f);
			GfxGlow.transform.localScale = Vector3.one * 5f * glowEffectScale;
			// Spacing is the elapsed time times 1.6, for example 3.2 at 2 s.
			_textMesh.spacing = animationTimer * 1.6f;
			if (progress > 2.5f)
			{
				// The scale falls from 0.9 at progress 2.5 to 0 at progress 3.
				_textMesh.charScale = Vector3.one * (3f - progress) * 1.8f;
			}
			_textMesh.text = _textMesh.text;
			_textMesh.Commit();
			if (animationTimer > 3f)
			{
				animationTimer = 0f;
				ObjectPool.instance.PoolObject<TextMessage>(this);
			}
		}
	}
}

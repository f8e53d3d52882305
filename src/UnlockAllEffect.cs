/*
 * Plays a one-shot unlock animation and then destroys its own GameObject. The Animate coroutine
 * runs the timeline: sound at 1 s, then at 1.25 s the glow scales up and fades in, with the
 * spinner fading in 0.33 s later. Particles start at 1.58 s and the object is destroyed at 3.58 s.
 * Fade-outs are scheduled by Invoke, and iTween drives alpha through SetGlowAlpha and
 * SetSpinnerAlpha, called by name.
 */
using UnityEngine;
using System.Collections;

public class UnlockAllEffect : MonoBehaviour {
	
	public GameObject GlowSprite,	Spinner,		UnlockParticle;
	
	public AudioClip UnlockSound;

	tk2dSprite _glowSprite, _spinner;
	ParticleSystem _unlockParticle;
	
	void Start ()
	{
		_glowSprite = GlowSprite.GetComponent<tk2dSprite>();
		_spinner = Spinner.GetComponent<tk2dSprite>();
		_unlockParticle = UnlockParticle.GetComponent<ParticleSystem>();	
		
		StartCoroutine("Animate");
	}
	
	public float UnlockDelay {
		get
		{
			return 1.6600001f;
		}
	}

	
	
	IEnumerator Animate()
	{
		_glowSprite.transform.localScale = Vector3.one * 1;
		
		// Both sprites start fully transparent, so nothing is visible during the first second.
		SetGlowAlpha(0);
		SetSpinnerAlpha(0);
		
		yield return new WaitForSeconds(1);
		
		EVDAFEN.Audio.Play("Unlock", UnlockSound);
		
		yield return new WaitForSeconds(0.25f);
		
		iTween.ScaleTo(_glowSprite.gameObject, iTween.Hash("scale", Vector3.one*1.3f, "time", 0.65f, "easetype", iTween.EaseType.easeOutSine));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.8f, "easetype", iTween.EaseType.easeOutSine, "onupdate", "SetGlowAlpha"));
		
		// Starts 0.66 s after the glow fade-in began, i.e. at 1.91 s from Start.
		Invoke("FadeOutGlow", 0.66f);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", 0.33f, "time", 0.8f, "easetype", iTween.EaseType.easeOutSine, "onupdate", "SetSpinnerAlpha"));
		
		// The spinner fade-out starts at 2.38 s: its fade-in began 0.33 s after the glow's and
		// lasts 0.8 s, totalling 1.13.
		Invoke("FadeOutSpinner", 1.13f);
		
		yield return new WaitForSeconds(0.33f);
		_unlockParticle.Play();
		
		
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
	
	void FadeOutGlow()
	{
		iTween.ScaleTo(_glowSprite.gameObject, iTween.Hash("scale", Vector3.one*1, "time", 0.8f, "easetype", iTween.EaseType.easeInSine));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.8f, "easetype", iTween.EaseType.easeInSine, "onupdate", "SetGlowAlpha"));
	}
	
	void FadeOutSpinner()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.8f, "easetype", iTween.EaseType.easeInSine, "onupdate", "SetSpinnerAlpha"));
	}
	
	void Update()
	{
		// Spins at 10 degrees per second about the z axis for the object's whole life, independent
		// of frame rate.
		_spinner.transform.Rotate(Vector3.forward*10*Time.deltaTime);
	}
	
	void SetGlowAlpha(float pAlpha)
	{
		// Rebuilds the colour, keeping RGB and replacing only alpha, because Color is a struct.
		_glowSprite.color = new Color(_glowSprite.color.r, _glowSprite.color.g, _glowSprite.color.b, pAlpha);
	}
	
	void SetSpinnerAlpha(float pAlpha)
	{
		_spinner.color = new Color(_spinner.color.r, _spinner.color.g, _spinner.color.b, pAlpha);
	}
	
	
}

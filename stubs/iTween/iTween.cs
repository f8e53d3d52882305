// Stand-in for the iTween tweening library: ScaleTo and ValueTo with sine easing on game time. Each tween
// is an iTween behaviour on its target that runs the tween and removes itself at the target value.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInSine, easeOutSine }

	private bool _isScale, _started;
	private Vector3 _scaleFrom, _scaleTo;
	private float _from, _to, _time, _delay, _elapsed;
	private EaseType _ease;
	private string _onUpdate;

	public static Hashtable Hash(params object[] pArgs)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < pArgs.Length; i += 2)
		{
			hash[pArgs[i]] = pArgs[i + 1];
		}
		return hash;
	}

	// Tweens transform.localScale from its value when the tween starts to "scale".
	public static void ScaleTo(GameObject pTarget, Hashtable pArgs)
	{
		iTween tween = Launch(pTarget, pArgs);
		tween._isScale = true;
		tween._scaleTo = (Vector3)pArgs["scale"];
	}

	// Sends "onupdate" to the target each frame with the value going from "from" to "to".
	public static void ValueTo(GameObject pTarget, Hashtable pArgs)
	{
		iTween tween = Launch(pTarget, pArgs);
		tween._from = Convert.ToSingle(pArgs["from"]);
		tween._to = Convert.ToSingle(pArgs["to"]);
		tween._onUpdate = pArgs["onupdate"] as string;
	}

	private static iTween Launch(GameObject pTarget, Hashtable pArgs)
	{
		iTween tween = pTarget.AddComponent<iTween>();
		tween._time = Convert.ToSingle(pArgs["time"]);
		tween._delay = pArgs.ContainsKey("delay") ? Convert.ToSingle(pArgs["delay"]) : 0f;
		tween._ease = (EaseType)pArgs["easetype"];
		return tween;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay)
		{
			return;
		}
		if (!_started)
		{
			_started = true;
			_scaleFrom = transform.localScale;
		}
		float t = Math.Min((_elapsed - _delay) / _time, 1f);
		float eased = (float)(_ease == EaseType.easeInSine ? 1.0 - Math.Cos(t * Math.PI / 2) : Math.Sin(t * Math.PI / 2));
		if (_isScale)
		{
			transform.localScale = t >= 1f ? _scaleTo : _scaleFrom + (_scaleTo - _scaleFrom) * eased;
		}
		else if (_onUpdate != null)
		{
			SendMessage(_onUpdate, t >= 1f ? _to : _from + (_to - _from) * eased);
		}
		if (t >= 1f)
		{
			Destroy(this);
		}
	}
}

/*
 * A pickup that gives the player's vessel a shield on contact and hides itself by moving its
 * renderer 1000 units aside. Show restores it only if it is hidden and has not been taken.
 */
using UnityEngine;

public class Shield : Entity {
	
	public AudioClip sfx;

    bool _isActive = true;
    bool _isTaken = false;
	Renderer _renderer;
	Vector3 _orgRendererPosition;

	void Awake() 
	{
		_renderer = GetComponentInChildren<Renderer>();
		_orgRendererPosition = _renderer.transform.localPosition;
	}

    void OnTriggerEnter(Collider other) 
    {
        if (!_isActive)
        {
            return;
        }

        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        // The sound plays only when TriggerGiveShield returns true, but the pickup is hidden and
        // marked taken either way.
        if (World.vessel.TriggerGiveShield())
        {
        	EVDAFEN.Audio.Play("shieldup", sfx, World.vessel.transform);
        }
        
        Hide();

        _isTaken = true;
    }

    public void Show()
    {
        if (!_isActive && !_isTaken)
        {
            _isActive = true;
			_renderer.transform.localPosition = _orgRendererPosition;
        }
    }

    public void Hide()
    {
        if (_isActive)
        {
            _isActive = false;
			_renderer.transform.localPosition = Vector3.right * 1000;
        }
    }
}

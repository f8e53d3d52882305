/*
 * An extra-life pickup: touching it switches it off, grants a life, and plays particle "2" at the
 * vessel. While it is on, it destroys itself just before coming on screen if the vessel does not
 * want it for the max-lives value chosen by the expert setting.
 */
using UnityEngine;

public class SuperLifeOrb : Entity {
    
    public int[] maxlivesSetting = new int[2];
    int maxlives;

	tk2dAnimatedSprite _animatedSprite;

    bool _isOn = true;

	void Awake()
    {
		_animatedSprite = GetComponentInChildren<tk2dAnimatedSprite>();
		maxlives = maxlivesSetting[UserSettings.I.expert ? 1 : 0];
    }

    void Update()
    {
        if (!_isOn)
        {
            return;
        }

        // The check repeats every frame, and the orb is destroyed only once
        // World.IsAboutToShowOnScreen reports it within the 30-unit margin.
        if (!World.vessel.WantsSuperLifeOrbWithMaxLives(maxlives))
        {
            if (World.IsAboutToShowOnScreen(transform.position.z, 30f))
            {
                Destroy(gameObject);
                return;
            }
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        if (!_isOn)
        {
            return;
        }

        if (!other.CompareTag("Player"))
        {
            return;
        }

        turnOff();
        World.vessel.TriggerExtraLife();
		SpawnParticle();
    }

	void SpawnParticle() 
	{
		ObjectPool
			.instance
			.GetObjectForType<Particle>()
			.Play("2", World.vessel.transform.position, 2);
	}

    public void turnOff()
    {
        _isOn = false;
		_animatedSprite.Play("SuperLifeOrbOff");
    }
}

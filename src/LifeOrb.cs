/*
 * Collectable orb that registers with World on Start. On first player contact it asks the vessel
 * to take it and plays a sound only if TriggerLifeOrb returns true. The shockwave, particle and
 * hiding happen either way, and _isTaken makes later contacts do nothing.
 */
using UnityEngine;

public class LifeOrb : Entity
{
    public AudioClip Sfx;

    Transform _transform;

    bool _isTaken;

    tk2dAnimatedSprite _sprite;

    /// <summary>
    /// Shared by all orbs and cycled 0..14, so successive pickups use keys lifeorb0 to lifeorb14.
    /// </summary>
    static int _audioIndex = 0;

    void Start()
    {
        _transform = transform;
        World.RegisterLifeOrb();

        _sprite = GetComponentInChildren<tk2dAnimatedSprite>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (_isTaken)
        {
            return;
        }


        if (!other.CompareTag("Player"))
        {
            return;
        }


        if (World.vessel.TriggerLifeOrb(_transform.position))
        {
            EVDAFEN.Audio.Play("lifeorb" + _audioIndex, Sfx, World.vessel.transform.position);
            _audioIndex = (_audioIndex + 1) % 15;
        }

        SpawnShockwave();
        SpawnParticle();
        DisableRenderer();

        _isTaken = true;

    }


    void DisableRenderer()
    {
        // Only hides the sprite; the object and its collider remain.
        _sprite.renderer.enabled = false;
        _sprite.enabled = false;
    }

    public void SpawnParticle()
    {
        ObjectPool.instance.GetObjectForType<Particle>().Play(string.Empty, _transform.position, 1.5f);
    }

    public void SpawnShockwave()
    {
        ObjectPool.instance.GetObjectForType<Shockwave>().Play(string.Empty, _transform.position, 0.3f, 10);
    }

}

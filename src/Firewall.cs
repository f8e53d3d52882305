/*
 * Firewall that only the player carrying red energy can break. A hit uses up the energy, disables
 * the trigger, plays effects and raises World.distortion to 30 above the value seen at the first
 * hit. Update then eases distortion toward that value plus 5, spawning red particles about every
 * 0.033 s. Once close enough, it shows the numbered message and destroys itself.
 */
using UnityEngine;

public class Firewall : Entity
{

    public int num = -1;

    public AudioClip SfxVesselExplode;
    public AudioClip SfxLaserDoorExplosion;

    Transform _transform;
    float _nextParticleTime;

    float _targetDistortion = -1;
    float _startDistortion = -1;

    void Awake()
    {
        _transform = transform;
    }

    void OnTriggerEnter(Collider pCollider)
    {
        if (!pCollider.gameObject.CompareTag("Player"))
        {
            return;
        }

        if (World.vessel.currentEnergy != Vessel.ENERGY_COLOR_RED)
        {
            return;
        }

        World.vessel.TriggerEnergy(0);

        collider.enabled = false;

        ObjectPool.instance.GetObjectForType<Particle>().Play("-red", _transform.position, 1.5f);

        EVDAFEN.Audio.Play("firewall_a", SfxLaserDoorExplosion, _transform.position);
        EVDAFEN.Audio.Play("firewall_b", SfxVesselExplode, _transform.position);

        // -1 means not yet hit, so the base distortion is captured only once.
        if (_startDistortion == -1)
        {
            _startDistortion = World.distortion;
            _targetDistortion = _startDistortion + 5;
        }

        World.distortion = _startDistortion + 30;
    }

    void Update()
    {
        var timeDelta = Time.deltaTime * 30;

        if (_targetDistortion != -1)
        {

            // Eases 10% of the gap per 1/30 s tick: from base 0 it jumps to 30, target 5, then the
            // first step gives 27.5.
            if (World.distortion > _targetDistortion + (0.1f * timeDelta))
            {
                World.distortion += (_targetDistortion - World.distortion) * 0.1f * timeDelta;
            }
            else
            {
                World.distortion = _targetDistortion;

                World.hud.ShowMessage(Language.Get("FIREWALL %d DOWN!", num), false);

                Destroy(gameObject);
                return;
            }

            if (Time.time < _nextParticleTime)
            {
                return;
            }

            _nextParticleTime = Time.time + 0.033f;

            var p = ObjectPool.instance.GetObjectForType<Particle>();
            if (p != null)
            {
                // Random.Range with ints gives an x offset from 0 to 359.
                p.Play("-red", _transform.position + new Vector3(Random.Range(0, 360), 0, 0), 1.5f);
            }
        }





    }

}

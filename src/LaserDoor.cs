/*
 * Door that opens when the player touches it while carrying energy that matches its color. Awake
 * picks the closed sprite from color and orientation. Open plays the open animation and uses up
 * the vessel's energy. It spawns colored particles and a shockwave along the door's axis, plays a
 * sound from a rotating set and destroys its collider.
 */
using UnityEngine;

public class LaserDoor : Entity
{
    public bool isVertical;
    public AudioClip Sfx;

    /// <summary>
    /// Guards Open, so energy use and effects happen at most once per door.
    /// </summary>
    bool _isOpen;

    tk2dAnimatedSprite _sprite;

    public int color = Vessel.ENERGY_COLOR_RED;

    /// <summary>
    /// Shared by all doors and cycled 0..4, giving sound keys laserdoor0 to laserdoor4.
    /// </summary>
    static int _audioIndex = 0;


    void Awake()
    {
        _sprite = GetComponentInChildren<tk2dAnimatedSprite>();
        UpdateGfx();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.CompareTag("Player"))
        {
            return;
        }

        if (World.vessel.currentEnergy != color)
        {
            return;
        }

        Open();
    }

    void Open()
    {

        if (_isOpen)
        {
            return;
        }
        _isOpen = true;


        // A vertical door plays "LaserDoorOpenVertical", a horizontal one "LaserDoorOpen".
        var isVert = (isVertical) ? "Vertical" : string.Empty;
        _sprite.Play("LaserDoorOpen" + isVert);



        World.vessel.TriggerEnergy(0);

        // Any color other than blue or green gets red particles.
        var particleType = "-red";

        switch (color)
        {
            case Vessel.ENERGY_COLOR_BLUE:
                particleType = "-blue";
                break;

            case Vessel.ENERGY_COLOR_GREEN:
                particleType = "-green";
                break;
        }

        ObjectPool.instance.GetObjectForType<Particle>().Play(particleType, transform.position, 1.5f);

        // Vertical doors spread effects along z, horizontal ones along x.
        if (isVertical)
        {
            ObjectPool.instance.GetObjectForType<Particle>().Play(particleType, transform.position + new Vector3(0, 0, 25), 1.5f);
            ObjectPool.instance.GetObjectForType<Particle>().Play(particleType, transform.position + new Vector3(0, 0, -25), 1.5f);
            ObjectPool.instance.GetObjectForType<Shockwave>().Play("Big", transform.position + new Vector3(0, 0, -32), 0.7f, 8);
        }
        else
        {
            ObjectPool.instance.GetObjectForType<Particle>().Play(particleType, transform.position + new Vector3(25, 0, 0), 1.5f);
            ObjectPool.instance.GetObjectForType<Particle>().Play(particleType, transform.position + new Vector3(50, 0, 0), 1.5f);
            ObjectPool.instance.GetObjectForType<Shockwave>().Play("Big", transform.position + new Vector3(32, 0, 0), 0.7f, 8);
        }

        EVDAFEN.Audio.Play("laserdoor" + _audioIndex, Sfx, transform);
        _audioIndex = (_audioIndex + 1) % 5;

        Destroy(collider);
    }

    void UpdateGfx()
    {
        // Does nothing after opening or without a sprite; a color outside the three cases leaves
        // the current animation.
        if (_isOpen || _sprite == null)
        {
            return;
        }

        string isVert = (isVertical) ? "Vertical" : string.Empty;

        switch (color)
        {
            case Vessel.ENERGY_COLOR_RED:
                _sprite.Play("LaserDoorRed" + isVert);
                break;
            case Vessel.ENERGY_COLOR_GREEN:
                _sprite.Play("LaserDoorGreen" + isVert);
                break;
            case Vessel.ENERGY_COLOR_BLUE:
                _sprite.Play("LaserDoorBlue" + isVert);
                break;
        }
    }

}

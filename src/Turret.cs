/*
 * Fires pooled bullets in one of eight fixed directions on a repeating timer. A shared static
 * table of direction angles and unit vectors is filled by Init. Each enabled turret reads its
 * difficulty-based bullet speed, reload time and start delay, and rescales them when the world
 * signals a difficulty change. Each time the timer slot changes, an unfrozen turret places a
 * bullet 40 units out and a blast 30 units out, then plays a sound keyed by position and frame.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

public class Turret : Entity
{
    static bool _inited = false;
    static float[] directionAngle = new float[8];
    static float[] directionX = new float[8];
    static float[] directionZ = new float[8];
    /// <summary>
    /// Maps the direction index to the sprite frame number used by UpdateGfx.
    /// </summary>
    static int[] frames = new int[8] { 0, 1, 3, 5, 4, 7, 2, 6 };

    public AudioClip Sfx;

    public int direction;
    public float[] bulletSpeedSetting = new float[] { 5, 5 };
    public float[] reloadtimeSetting = new float[] { 30, 30 };
    public float[] startdelaySetting = new float[2];
    public float bulletSize = 20;
    private float bulletSpeed = 5;
    private float originalBulletSpeed = 5;
    private float reloadtime = 30;
    private float originalReloadtime = 30;
    private float startdelay;
    private float originalStartdelay;

    Vector3 v = Vector3.zero;
    Vector3 bulletPosition;
    Transform _transform;

    float _z;

    int _lastTimeFrame;

    static void Init() 
    {
        if (_inited)
        {
            return;
        }

        for (var i = 0; i < 8; i++)
        {
            // Direction 0 is -90°, and each step adds 45°. For i = 0, x = 0 and z = 1; for i = 2,
            // a = 0, so x = 1 and z = 0.
            var a = (Mathf.PI * -0.5f) + (Mathf.PI * 0.25f * i);
            directionAngle[i] = a;
            directionX[i] = Mathf.Cos(a);
            directionZ[i] = -Mathf.Sin(a);
        }
    }

    void OnEnable()
    {
        Init();
        UpdateGfx();

		_transform = transform;
        // _z is read once here, so the frozen check uses the z the turret had when enabled.
        _z = _transform.position.z;
        bulletSpeed = originalBulletSpeed = UserSettings.GetDifficultValue(bulletSpeedSetting);
        reloadtime = originalReloadtime = UserSettings.GetDifficultValue(reloadtimeSetting);
        startdelay = originalStartdelay = UserSettings.GetDifficultValue(startdelaySetting);

        World.SignalDifficultyChanged += SetDifficultyTo;
    }

    void OnDisable()
    {
        World.SignalDifficultyChanged -= SetDifficultyTo;
    }

    void SetDifficultyTo(float delta)
    {
        bulletSpeed = originalBulletSpeed * delta;
        // A higher delta means faster bullets and a shorter reload and delay. For example, delta 2
        // turns a reload of 30 into 15.
        reloadtime = originalReloadtime / delta;
        startdelay = originalStartdelay / delta;
    }

    void Update()
    {
        // This is the timer slot index. With startdelay 0 and reloadtime 30, Time.time 59 gives 1
        // and 61 gives 2, so a shot fires each time (Time.time + startdelay) crosses a multiple of
        // reloadtime.
        var thisTimeFrame = Mathf.FloorToInt((Time.time + startdelay) / reloadtime);

        if (thisTimeFrame == _lastTimeFrame)
        {
            return;
        }

        // The slot is recorded before the frozen check, so a slot that passes while frozen is
        // skipped rather than fired later.
        _lastTimeFrame = thisTimeFrame;

        if (World.IsFrozen(_z))
        {
            return;
        }

        v.x = directionX[direction];
        v.z = directionZ[direction];

        bulletPosition = _transform.position;
        bulletPosition.x += v.x * 40f;
        bulletPosition.z += v.z * 40f;

        var bullet = ObjectPool.instance.GetObjectForType<Bullet>();
        bullet.transform.position = bulletPosition;
        bullet.transform.rotation = Quaternion.AngleAxis(directionAngle[direction] * Mathf.Rad2Deg, Vector3.up);
        bullet.Init(v * bulletSpeed, bulletSize, bulletPosition, Time.time);

        var blast = ObjectPool.instance.GetObjectForType<Blast>();
        bulletPosition = _transform.position;

        bulletPosition.x += v.x * 30f;
        bulletPosition.z += v.z * 30f;
		blast.Play(bulletPosition, 1, 3);

        // The sound key combines a 64-unit x bucket with Time.frameCount / 3. Shots from the same
        // bucket within the same three-frame window produce identical key strings.
        var audioIndex = (int)(bulletPosition.x / 64);
        var audioSpam = (int)(Time.frameCount / 3);

        EVDAFEN.Audio.Play("bullet" + audioIndex + " " + audioSpam, Sfx, _transform.position);
    }

    void UpdateGfx()
    {
        // If the sprite lookup throws, the exception is swallowed and the sprite keeps its current
        // frame.
        try
        {
            var sprite = GetComponentInChildren<tk2dSprite>();
            if (sprite != null)
            {
                sprite.spriteId = sprite.GetSpriteIdByName("turret/" + frames[direction]);
            }
        }
        catch (Exception)
        {
            // ignore it.
        }
    }
}

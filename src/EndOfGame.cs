/*
 * Runs the end-of-game sequence once the player enters its trigger. Entry locks vessel input,
 * zeroes energy, disables chaser colliders, fades out, and schedules SetEndOfMatrix and Kill at
 * 200 and 250 ticks of 1/30 s. Until then, FixedUpdate pulls the vessel toward a point 128 units
 * right of this object. Update plays random explosion sounds and particles in tick windows.
 * SetEndOfMatrix moves the vessel beside the broken mainframe found in Start, resets it, removes
 * chasers and fades back in.
 */
using UnityEngine;
public class EndOfGame : Entity
{

    public AudioClip Sfx;

    bool _isActivated;

    float _startTime;

    int _soundCounter;

    CameraFade _fade;


    void Start()
    {
        // Precondition: a BrokenMainframeEntity must exist in the scene, or the cast result is
        // null.
        var b = FindObjectOfType(typeof(BrokenMainframeEntity));
        _brokenMainframePos = (b as BrokenMainframeEntity).gameObject.transform.position;
    }



    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        _startTime = Time.time;
        _isActivated = true;
        // Disabling the trigger keeps a second entry from restarting the sequence.
        collider.enabled = false;

        World.vessel.allowedToMove = false;
        World.vessel.TriggerEnergy(0);
        var chasers = FindObjectsOfType(typeof(MatrixChaser));
        foreach (var c in chasers)
        {
            (c as MatrixChaser).gameObject.collider.enabled = false;
        }

        _fade = gameObject.AddComponent<CameraFade>();
        _fade.FadeOut(100 / 30f);
        Invoke("SetEndOfMatrix", 200 / 30f);
        Invoke("Kill", 250 / 30f);


    }

    void Kill()
    {
        Object.Destroy(gameObject);
    }

    Vector3 _brokenMainframePos;
    void SetEndOfMatrix()
    {
        World.isEndOfMatrix = true;
        World.distortion = 0;

        var vessel = World.vessel;

        // Places the vessel at x 158, 54 units past the mainframe in z, keeping its height; the
        // camera window jumps to that same z.
        var p = new Vector3(158, vessel.transform.position.y, _brokenMainframePos.z + 54);

        World.cameraFollow.windowPosZ = p.z;

        /// put vessel in the right position
        vessel.transform.position = p;

        vessel.allowedToMove = true;
        vessel.rigidbody.velocity = Vector3.zero;
        vessel.ResetDrag();
        vessel.ResetShield();

        var chasers = FindObjectsOfType(typeof(MatrixChaser));
        foreach (var chaser in chasers)
        {
            Object.Destroy((chaser as MatrixChaser).gameObject);
        }

        var meshDistortions = vessel.gameObject.GetComponentsInChildren<MeshDistortion>();
        foreach (var m in meshDistortions)
        {
            m.Release();
        }

        vessel.UpdateVesselGfx();

        World.hud.ShowHudIcons();

        _fade.FadeIn(50 / 30f);

    }

    void FixedUpdate()
    {
        if (!_isActivated)
        {
            return;
        }

        // Time in 1/30 s ticks, e.g. 2 s after entry t is 60.
        float t = ((Time.time - _startTime) * 30);

        if (t < 200)
        {

            var p = World.vessel.transform.position;
            // Each tick closes 20% of the x gap and 8% of the z gap.
            p.x += ((transform.position.x + 128) - p.x) * 0.2f * Time.deltaTime * 30;
            p.z += ((transform.position.z) - p.z) * 0.08f * Time.deltaTime * 30;

            World.vessel.transform.position = p;




            if (t < 100)
            {
                // Drag drops by 0.05 per tick during the first 100 ticks, clamped at 0.
                var drag = World.vessel.rigidbody.drag - (0.05f * Time.deltaTime * 30);
                if (drag < 0)
                {
                    drag = 0;
                }
                World.vessel.rigidbody.drag = drag;
            }



        }

    }

    int lastCounterActedUpon = -1;
    void Update()
    {
        if (!_isActivated)
        {
            return;
        }

        // Acts at most once per whole tick, since Update can run several times within one tick.
        var counter = Mathf.FloorToInt((Time.time - _startTime) * 30);

        if (lastCounterActedUpon == counter)
        {
            return;
        }
        lastCounterActedUpon = counter;




        if (counter > 100 && counter < 200 && GetRandom())
        {
            PlayExplosionSfx();
        }


        if (counter > 20 && counter < 100 && GetRandom())
        {
            PlayExplosionSfx();

            var p = transform.position;
            p.x = 160;
            p.x += Random.value * 100 - 50;
            p.z += Random.value * 100 - 50;

            ObjectPool.instance.GetObjectForType<Particle>().Play("-red", p, 2f);
        }

        // Runs after SetEndOfMatrix at tick 200, scattering particles around the mainframe.
        if (counter >= 202 && counter <= 250 && GetRandom())
        {
            PlayExplosionSfx();

            var p = _brokenMainframePos;
            p.x = 160;
            p.x += Random.value * 200 - 100;
            p.z += Random.value * 200 - 100;

            ObjectPool.instance.GetObjectForType<Particle>().Play(string.Empty, p, 2f);
        }


    }

    bool GetRandom()
    {
        // Random.Range with ints excludes 3, so this is true one time in three.
        return Random.Range(0, 3) == 0;
    }

    void PlayExplosionSfx()
    {
        // Plays on every second call with keys explode0, explode2, explode4, explode6, then cycles
        // 2, 4, 6, because 6 wraps to 0 before the increment.
        if (_soundCounter % 2 == 0)
        {
            EVDAFEN.Audio.Play("explode" + _soundCounter, Sfx);
            _soundCounter %= 6;
        }
        _soundCounter++;
    }
}

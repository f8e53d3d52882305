/*
 * Pooled projectile whose position is computed from start position, velocity and fire time each
 * Update, not integrated. Until Init runs, Update and collisions do nothing. It returns to the
 * pool when it leaves x -20..340 or moves 600 units past the camera window edge it travels toward.
 * On a collision it spawns effects, pushes other rigidbodies or notifies the vessel, then plays a
 * sound and returns to the pool.
 */
using UnityEngine;

public class Bullet : Entity
{
    public AudioClip Sfx;
    public GameObject Gfx;

    Vector3 _velocity;
    bool _inited;
    Transform _transform;
    Transform _gfxTransform;
    CameraFollow _cameraFollow;

    Vector3 _startPosition;
    float _timeOfFire;

    float _scale = 1;

    Vector3 scaleVector = Vector3.one;

    public void Init(Vector3 pVelocity, float bulletSize, Vector3 pStartPosition, float pTimeOfFire)
    {
        _timeOfFire = pTimeOfFire;
        _startPosition = pStartPosition;

        _inited = true;

        _cameraFollow = World.cameraFollow;


        _transform = transform;

        _velocity = pVelocity;


        // A bulletSize of 20 gives scale 1.
        _scale = bulletSize / 20;

        _gfxTransform = Gfx.transform;

        // Stretches the sprite along y with speed: a speed of 10 gives 0.5 + 1 = 1.5, so y scale
        // is 1.5 times x scale.
        var vel = 0.5f + (_velocity.magnitude * 0.1f);
        scaleVector.x = _scale;
        scaleVector.y = _scale * vel;
        _gfxTransform.localScale = scaleVector;
    }


    void Update()
    {
        if (!_inited)
        {
            return;
        }

        var t = Time.time - _timeOfFire;

        // Moves at velocity times 30 per second: velocity (0,0,2) after 0.5 s is 30 units along z.
        _transform.position = _startPosition + (_velocity * t * 30);

        /// left
        if (_transform.position.x < -20)
        {
            ReturnToPool();
            return;
        }
        /// right
        if (_transform.position.x > 340)
        {
            ReturnToPool();
            return;
        }


        // Only the window edge in the direction of travel is tested, so a bullet with zero z
        // velocity leaves only through the sides.
        if (_velocity.z > 0)
        {
            /// top
            if (_transform.position.z > _cameraFollow.windowPosZ + Constants.VirtualScreenHeight + 600)
            {
                ReturnToPool();
                return;
            }
        }
        if (_velocity.z < 0)
        {
            /// bottom
            if (_transform.position.z < _cameraFollow.windowPosZ - 600)
            {
                ReturnToPool();
                return;
            }
        }

    }


    void ReturnToPool()
    {
        rigidbody.velocity = Vector3.zero;
        ObjectPool.instance.PoolObject<Bullet>(this);
        // Cleared so Update and OnCollisionEnter ignore this bullet until the next Init.
        _inited = false;
    }


    void Die()
    {
        // Builds the sound key from the 64-unit column and frameCount/3, e.g. x 130 at frame 10
        // gives "bulletdie2 3".
        int i = (int)(transform.position.x / 64);

        int j = (int)(Time.frameCount / 3f);
        EVDAFEN.Audio.Play("bulletdie" + i + " " + j, Sfx, transform.position);


        ReturnToPool();
    }

    void OnCollisionEnter(Collision collision)
    {
        /// in case it is returned to the pool in the fixedupdate before the collision resolves.

        if (!_inited)
        {
            return;
        }

        // Turret contacts are ignored and the bullet keeps flying.
        if (collision.gameObject.CompareTag("Turret"))
        {
            return;
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            World.vessel.TriggerBulletCollision();
        }
        else if (collision.rigidbody != null)
        {
            // Adds the body's own velocity plus 16 times the bullet velocity as an instant
            // velocity change.
            collision.rigidbody.AddForce(collision.rigidbody.velocity + _velocity * 16, ForceMode.VelocityChange);
        }



        ObjectPool.instance.GetObjectForType<Particle>().Play("2", transform.position, 1.3f);
        ObjectPool.instance.GetObjectForType<Particle>().Play("2", transform.position, 1f);
        ObjectPool.instance.GetObjectForType<Blast>().Play(transform.position, 1.7f, 3);
        Die();
    }
}

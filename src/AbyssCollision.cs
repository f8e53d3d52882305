/*
 * Ends the run with a fall when the player is fully over an abyss. While the player stays in this
 * trigger, it casts five downward rays from height 100: one at the player's x and z and four 15
 * units left, right, ahead and behind. It calls TriggerFall only if every ray hits an object
 * tagged Abyss. A static flag limits this to one check between World.SignalUpdate events across
 * all instances.
 */
using UnityEngine;
using AssemblyCSharp;

public class AbyssCollision : MonoBehaviour, IFreezable
{
    /// <summary>
    /// Shared by all instances, so overlapping abyss triggers run the raycast check only once until
    /// onClearFrame resets it.
    /// </summary>
    static bool _hasRunAbyssFallCheckThisFrame;

    float z;


    Vector3 p = Vector3.zero;
    Ray r = new Ray(Vector3.zero, Vector3.down);

    static bool _isInitialized = false;

    static void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;
        World.SignalUpdate += onClearFrame;
    }

    static void onClearFrame()
    {
        _hasRunAbyssFallCheckThisFrame = false;
    }

    void Start()
    {
        z = transform.position.z;

        Initialize();
    }


    void OnTriggerStay(Collider other)
    {
        // While this z is frozen, the collider stays off until Defrost turns it back on.
        if (World.IsFrozen(z))
        {
            collider.enabled = false;
            World.AddToFrozenObjects(this);
            return;
        }

        if (_hasRunAbyssFallCheckThisFrame)
        {
            return;
        }

        var otherObj = other.gameObject;

        if (!otherObj.CompareTag("Player"))
        {
            return;
        }

        // Set before the raycasts, so a check that fails early still counts as this period's
        // check.
        _hasRunAbyssFallCheckThisFrame = true;


        p = otherObj.transform.position;
        p.y = 100;

        var m = 15f;

        if (!findEntityAt(p, "Abyss"))
        {
            return;
        }


        // Starting from player x, the offsets go x+15, then x-15 (83), then back to x with z+15
        // (91), then z-15 (100).
        p.x += m;

        if (!findEntityAt(p, "Abyss"))
        {
            return;
        }

        p.x -= m * 2;

        if (!findEntityAt(p, "Abyss"))
        {
            return;
        }


        p.x += m;
        p.z += m;

        if (!findEntityAt(p, "Abyss"))
        {
            return;
        }


        p.z -= m * 2;

        if (!findEntityAt(p, "Abyss"))
        {
            return;
        }



        World.vessel.TriggerFall();



    }

    bool findEntityAt(Vector3 p, string tag)
    {
        r.origin = p;

        // A ray from y 100 pointing down with length 100 reaches down to y 0.
        var hits = Physics.RaycastAll(r, 100);

        foreach (var hit in hits)
        {
            if (hit.collider.CompareTag(tag))
            {
                return true;
            }
        }


        return false;
    }


    public void Defrost()
    {
        collider.enabled = true;
    }
}

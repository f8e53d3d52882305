/*
 * Spins this pickup around the world up axis at a frame-rate-scaled rate.
 */
using UnityEngine;

public class Energy : Entity
{


    void Update()
    {
        transform.RotateAround(Vector3.up, 0.25f * Time.deltaTime * 30);
    }
}

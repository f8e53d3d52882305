/*
 * Reports a death collision to the vessel on every physics step the player stays in contact.
 */
using UnityEngine;

public class DeathCollision : MonoBehaviour
{

    void OnCollisionStay(Collision collisionInfo)
    {
        if (!collisionInfo.gameObject.CompareTag("Player"))
        {
            return;
        }

        World.vessel.TriggerDeathCollision();

    }
}

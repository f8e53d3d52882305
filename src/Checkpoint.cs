/*
 * Just before it comes on screen, shows its child shield if the vessel's shield is below its start
 * value and expert mode is off, otherwise hides it. Player contact reports this z to the vessel.
 */
using UnityEngine;
public class Checkpoint : Entity
{

    Shield shield;
    float _z;

    void Start()
    {
        shield = GetComponentInChildren<Shield>();
        _z = transform.position.z;
    }

    void Update()
    {
        // Without a Shield child the display logic is skipped, but the trigger still works.
        if (shield == null)
        {
            return;
        }

        if (World.IsAboutToShowOnScreen(_z, 30))
        {

            if (World.vessel.shield < World.vessel.startShield && !UserSettings.I.expert)
            {
                AddShield();
            }
            else
            {
                RemoveShield();
            }
        }

    }


    void AddShield()
    {
        shield.Show();
    }

    void RemoveShield()
    {
        shield.Hide();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        World.vessel.TriggerCheckpoint(transform.position.z);
    }

}

/*
 * On player contact, records the level end, plays the end sound, locks the vessel 128 units right
 * of and 32 behind this object, and loads EndOfGame while pausing music, each given 100/30 s.
 */
using UnityEngine;

public class EndShip : Entity
{
    public AudioClip Sfx;

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        DarkNebulaMetrics.EndLevel(World.levelNum, UserSettings.I.expert);

        EVDAFEN.Audio.Play("endlevel", Sfx);
        World.vessel.allowedToMove = false;

        World.vessel.transform.position = transform.position + new Vector3(128, 0, -32);

        World.LoadLevel("EndOfGame", 100 / 30f);

        EVDAFEN.Audio.PauseMusic(100 / 30f);
    }
}

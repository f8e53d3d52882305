/*
 * While the player stays in its trigger, locks vessel input and eases the vessel toward a point
 * 164 units behind this object in z, never letting it pass that z. Within 5 units it plays a stop
 * sound once and schedules two HUD messages and the end of the level.
 */
using UnityEngine;
public class Mainframe : Entity
{
    public AudioClip Sfx;

    bool _cought;

    void OnTriggerStay(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        World.vessel.allowedToMove = false;

        var target = transform.position + new Vector3(0, 0, -164);
        var p = World.vessel.transform.position;
        // Each 1/30 s tick closes 20% of the x gap and 8% of the z gap.
        p += new Vector3((target.x - p.x) * 0.2f, 0, (target.z - p.z) * 0.08f) * Time.deltaTime * 30;

        World.vessel.transform.position = p;
        if (p.z > target.z)
        {
            World.vessel.transform.position = new Vector3(p.x, p.y, target.z);
        }

        if ((World.vessel.transform.position - target).magnitude < 5 && !_cought)
        {
            _cought = true;
            EVDAFEN.Audio.Play("vesselstop", Sfx);
            Invoke("ShowMessage1", 3.3333333f);
            Invoke("ShowMessage2", 4.5f);
            Invoke("CompleteLevel", 10f);
        }

    }

    void ShowMessage1()
    {
        World.hud.ShowMessage(Language.Get("ENTERING"), false);
    }

    void ShowMessage2()
    {
        World.hud.ShowMessage(Language.Get("THE CORE"), false);
    }

    void CompleteLevel()
    {
        World.TriggerEndOfLevel();
    }
}

/*
 * A trigger that sets the camera's target scroll speed from the normal or expert setting when a
 * non-falling player enters. It announces the zone only when scrolling starts from a standstill.
 */
using AssemblyCSharp;
using UnityEngine;

public class SpeedZone : Entity
{
	float speed;
	public float[] speedSetting = new float[2];
	public AudioClip Sfx;

	void Awake()
	{
		speed = speedSetting[UserSettings.I.expert ? 1 : 0];
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		if (World.vessel.IsFalling)
		{
			return;
		}

		if (float.IsInfinity(speed))
		{
			return;
		}

		if (float.IsNaN(speed))
		{
			return;
		}
		
		// The sound and message play only when going from zero to a nonzero speed. A zero speed
		// stops scrolling silently.
		if (speed != 0 && World.cameraFollow.targetScrollSpeed == 0)
		{
			EVDAFEN.Audio.Play("speedzone", Sfx);
			World.hud.ShowMessage(Language.Get("SPEED ZONE!"), false);
		}
		World.cameraFollow.targetScrollSpeed = speed;
	}
}

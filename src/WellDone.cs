/*
 * Shows a random praise message with the extra-life sound when the non-falling player enters this
 * trigger, once per trigger placed further along z than the last one reached.
 */
using UnityEngine;

public class WellDone : Entity
{
	/// <summary>
	/// Static and shared by all instances, and any instance's Awake resets it, which re-arms every
	/// trigger.
	/// </summary>
	private static float lastWellDone = -1;
	
	private void Awake()
	{
		lastWellDone = -1;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player")) return;
		
		if (World.vessel.IsFalling)
		{
			return;
		}
		
		if (lastWellDone != -1)
		{
			if (lastWellDone >= transform.position.z) return;
		}
		
		lastWellDone = transform.position.z;

		string welldone = string.Empty;
		// Range(0, 4) returns 0 to 3; 3 takes the default case.
		switch (Random.Range(0, 4))
		{
		case 0: welldone = Language.Get("Excellent!"); break;
		case 1: welldone = Language.Get("Perfect!"); break;
		case 2: welldone = Language.Get("Superb!"); break;			
		default: welldone = Language.Get("Outstanding!"); break;
		}

		World.hud.ShowMessage(welldone, false);
		EVDAFEN.Audio.Play("extralife", World.vessel.SfxExtraLife, World.vessel.transform);
	}
}

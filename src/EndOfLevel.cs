/*
 * Finishes the level when a player that is not falling enters: on the first valid entry only, it
 * plays a sound, shows the completion message, and three seconds later tells World.
 */
using UnityEngine;

public class EndOfLevel : Entity
{
	public AudioClip Sfx;

	private bool hasTriggered = false;
	
	private void OnTriggerEnter(Collider other)
	{
		if(!other.gameObject.CompareTag(Constants.TagPlayer))
		{
			return;
		}
		
		if (World.vessel.IsFalling)
		{
			return;
		}
		
		if (hasTriggered)
		{
			return;
		}
		
		hasTriggered = true;
		
		EVDAFEN.Audio.Play("endoflevel", Sfx);

		World.hud.ShowMessage(Language.Get("Level complete"), false);

		Invoke("TriggerEnd", 3);    
	}	
	
	private void TriggerEnd()
	{
		World.TriggerEndOfLevel();
	}
}

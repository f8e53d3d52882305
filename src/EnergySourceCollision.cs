/*
 * Energy pickup trigger: when the vessel accepts its color, it plays a sound and a colored
 * shockwave that follows the vessel.
 */
using UnityEngine;

public class EnergySourceCollision : MonoBehaviour
{
	public const int NONE = 0;
	public const int RED = 1;
	public const int BLUE = 2;
	public const int GREEN = 3;

	public int color = NONE;
	
	public AudioClip Sfx;

	private void OnTriggerEnter(Collider other)
	{
		if(!other.gameObject.CompareTag(Constants.TagPlayer))
		{
			return;
		}
		
		if (World.vessel.TriggerEnergy(color))
		{
			EVDAFEN.Audio.Play("energy", Sfx, World.vessel.transform); 
			
			// Any color other than BLUE or GREEN, including NONE, shows the Red shockwave.
			string type = "Red";
			switch (color)
			{
				case BLUE: type = "Blue"; break;
				case GREEN: type = "Green"; break;
			}
			
			Shockwave shockwave = ObjectPool.instance.GetObjectForType<Shockwave>();
			shockwave.Play(type, World.vessel.Gfx.transform.position, 0.3f, 8);
			// Parented to the vessel so it moves with it.
			shockwave.transform.parent = World.vessel.transform;
		}
	}	
}

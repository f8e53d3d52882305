/*
 * Hazard whose rotating arms carry rods that damage the player. While the player stays in the
 * trigger, a sphere cast along each rod looks for the vessel layer and applies a bullet hit.
 * Rotation speed follows the difficulty setting and World.SignalDifficultyChanged, and updates
 * stop once World reports this z as frozen, until Defrost.
 */
using UnityEngine;
using AssemblyCSharp;

public class Windmill : Entity, IFreezable
{	
	public GameObject Arms;
	
	public float[] rotationSpeedSetting = new float[] {1.0f, 1.0f};
	public float rotationOffset;
	
	public AudioClip Sfx;

	public int numberOfRods = 3;
	public int numberOfBullets = 7;
	public float bulletSpacing = 20;
	
	private Transform _armsTransform;
	float rotationSpeed = 1.0f;
	float originalRotationSpeed = 1.0f;
	
	private Transform _transform;
	
	private void Awake()
	{
		rotationSpeed = originalRotationSpeed = UserSettings.GetDifficultValue(rotationSpeedSetting);
		
		_transform = transform;
		_armsTransform = Arms.transform;

		// Read once, so the frozen check assumes the windmill does not move along z.
		_z = transform.position.z;
	}
	
	private void OnEnable()
	{
		World.SignalDifficultyChanged += SetDifficultyTo;
	}
	
	private void OnDisable()
	{
		World.SignalDifficultyChanged -= SetDifficultyTo;
	}
	
	float _z;
	bool _isActive = true;
	
	private void Update()
	{
		if (!_isActive)
		{
			return;
		}	
		
		// The angle comes from absolute Time.time, so at speed 1 the arms turn 98.25 degrees per
		// second and, after Defrost, jump to the angle for the current time.
		_armsTransform.localRotation = Quaternion.AngleAxis(((rotationSpeed * Time.time * 30) * -3.275f), Vector3.forward);
		
		if (World.IsFrozen(_z))
		{
			World.AddToFrozenObjects(this);
			_isActive = false;
		}
	}
	
	private void SetDifficultyTo(float pDifficulty)
	{
		rotationSpeed = originalRotationSpeed * pDifficulty;
	}
	
	private void OnTriggerStay(Collider other)
	{
		if (!other.CompareTag("Player") || World.vessel.IsFalling)
		{
			return;
		}
		
		// Radiation rod
		var radstart		= 48.0f;
		// With the defaults, 20 * 6 - 8 = 112, so each cast of radius 16 runs from 48 to 160 units
		// out from the centre.
		var radstop			= (bulletSpacing * (numberOfBullets-1)) - 8.0f;
		
		var ray = new Ray(Vector3.zero, Vector3.right);
	
		int mask			= 1 << Constants.LayerVessel;
		
		Vector3 pos			= _transform.position;
		
		for(int i = 0; i < numberOfRods; ++i)
		{
			// Arms must have at least numberOfRods children.
			Transform child = _armsTransform.GetChild(i);

			ray.direction	= child.right;
			ray.origin 		= pos + (ray.direction * radstart);
		
			if(Physics.SphereCast(ray, 16.0f, radstop, mask))
			{
				if (World.vessel.TriggerBulletCollision())
				{
					EVDAFEN.Audio.Play("windmill", Sfx, pos);
				}
				
				// At most one hit per call; repeated damage is limited by the vessel's
				// invincibility timer.
				return;
			}
		}
		
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		var radstart		= 48.0f;
		var radstop			= 40.0f + (bulletSpacing * (numberOfBullets-1)) - 8.0f;
		
		for(var i = 0; i < numberOfRods; ++i)
		{
			Transform child = Arms.transform.GetChild(i);
			
			Vector3 pos	= gameObject.transform.position;
			Gizmos.DrawWireSphere(pos + (child.right * radstart), 16.0f);
			Gizmos.DrawWireSphere(pos + (child.right * radstop), 16.0f);
	       	Gizmos.DrawLine(pos + (child.right * radstart), pos + (child.right * radstop));
		}
		
	}

	public void Defrost()
	{
		_isActive = true;
	}
}

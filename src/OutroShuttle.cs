/*
 * Runs the end-of-level capture. When the player touches the trigger, the vessel is locked and
 * eased toward the shuttle each frame. Once the vessel is close, a frame-rate-scaled counter
 * drives the claw sound, parents the vessel to the shuttle, closes the two clamp graphics, and
 * finally starts the fly-away animation.
 */
using UnityEngine;

public class OutroShuttle : Entity
{
	public GameObject GfxShuttle;
	public GameObject GfxShuttleLeft;
	public GameObject GfxShuttleRight;

	public AudioClip SfxClaws;
	public AudioClip SfxFlyAway;
	public AudioClip SfxVesselStop;

	static string ANIMATION_NAME = "animation";

	float clamps = 0;
	/// <summary>
	/// The value -1000 means the catch has not started. MoveVesselTowardsShuttle sets it to 0 once
	/// the vessel is within 5 units.
	/// </summary>
	float catchCounter = -1000;

	bool _hasPlayedEndLevelFlyAway = false;
	bool _hasPlayedEndLevelClaws = false;

	Transform _transform;
	Transform _vesselTransform;
	bool _hasTouchedShuttle;

	void OnEnable() 
	{
		_transform = transform;
	}

	void OnDisable()
	{
		GfxShuttle = null;
		GfxShuttleLeft = null;
		GfxShuttleRight = null;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		if (_vesselTransform == null)
		{
			_vesselTransform = World.vessel.transform;

			World.vessel.allowedToMove = false;
			World.vessel.rigidbody.isKinematic = true;
		}

		_hasTouchedShuttle = true;
	}

	void MoveVesselTowardsShuttle()
	{
		Vector3 currentShuttlePos = _vesselTransform.position;

		// Each step closes 20% of the x gap and 8% of the z gap per 1/30 second. At 60 fps,
		// Time.deltaTime * 30 is 0.5, giving 10% and 4% per frame.
		currentShuttlePos += new Vector3((_transform.position.x - currentShuttlePos.x) * 0.2f, 0, (_transform.position.z - currentShuttlePos.z) * 0.08f) * Time.deltaTime * 30;
		
		_vesselTransform.position = currentShuttlePos;

		// Stops the vessel from passing the shuttle on z and sets its y to 0.
		if (currentShuttlePos.z > _transform.position.z)
		{
			_vesselTransform.position = new Vector3(currentShuttlePos.x, 0, _transform.position.z);
		}

		if ((_vesselTransform.position - _transform.position).magnitude < 5 && catchCounter == -1000)
		{
			catchCounter = 0;
			EVDAFEN.Audio.Play("vesselstop", SfxVesselStop);
		}
	}

	void Update()
	{
		// Does nothing while time is paused (zero delta) or before the player has entered the
		// trigger.
		if (Time.deltaTime == 0 || !_hasTouchedShuttle)
		{
			return;
		}

		if (catchCounter == -1000)
		{
			MoveVesselTowardsShuttle();
		} 
		else
		{
			// At 30 counts per second, the counter reaches 4 after about 0.13 s and 40 after about
			// 1.33 s.
			if (catchCounter >= 4 && !_hasPlayedEndLevelClaws)
			{
				_hasPlayedEndLevelClaws = true;
				EVDAFEN.Audio.Play("claws", SfxClaws);
				_vesselTransform.parent = _transform;
				_vesselTransform.localPosition = new Vector3(0, 0, 0);
			}

			if (catchCounter >= 0)
			{
				// clamps grows by 150 per second and is capped at 97, so the left part ends at x
				// -71 and the right part at x 3.
				clamps += 5.0f * Time.deltaTime * 30;
				if (clamps >= 97)
				{
					clamps = 97;
				}
			}
			
			if (catchCounter > 40 && !_hasPlayedEndLevelFlyAway)
			{
				_hasPlayedEndLevelFlyAway = true;
				EVDAFEN.Audio.Play("flyaway", SfxFlyAway);
				animation.Play(ANIMATION_NAME);
			}

			catchCounter += Time.deltaTime * 30;
			
			GfxShuttleLeft.transform.localPosition = new Vector3(-168 + clamps, 64, 0);
			GfxShuttleRight.transform.localPosition = new Vector3(100 - clamps, 64, 0);
		}
	}
}

/*
 * Player puck driven by device tilt. Each physics step turns calibrated, clamped tilt into a
 * velocity, while a simulated height _z with gravity and bounces drives scale and collision with
 * other layers. Shield loss below zero, spikes and falling lead to Die, which after 0.75 s calls
 * DieComplete to respawn at the last checkpoint or show game over. Lives and orb totals are
 * static, so they carry over between Vessel instances.
 */
using UnityEngine;

public class Vessel : Entity
{
	private const int LIVES				= 3;
	/// <summary>
	/// Local z offsets given to Gfx for the jump, normal and fallen states.
	/// </summary>
	private const float Z_Jump			= -128.0f;
	private const float Z_Normal		= -90.0f;
	private const float Z_Below			= 80.0f;
	/// <summary>
	/// Codes accepted by TriggerEnergy; any other value hides the energy sprite.
	/// </summary>
	public const int ENERGY_COLOR_RED	= 1;
	public const int ENERGY_COLOR_BLUE	= 2;
	public const int ENERGY_COLOR_GREEN	= 3;
	
	public GameObject Gfx;
	public GameObject GfxShield;
	public GameObject GfxPuck;
	public GameObject GfxEnergy;
	
	public float Acceleration = 75.0f;
	
	public Vector2 lastFilteredAccelerometerPosition = Vector2.zero;
	
	public AudioClip SfxExtraLife;
	public AudioClip SfxExplode;

	public int shield;
	public int startShield;
	public int currentEnergy;
	
	public bool allowedToMove = true;
	
	private tk2dAnimatedSprite _anim;
	private tk2dAnimatedSprite _animShield;
	private tk2dAnimatedSprite _animEnergy;

	private float _lastCheckpoint = -1.0f;
	
	private int _shieldsLostOnThisLevel;
	private int _livesLostOnThisLevel;
	private int _lifeOrbsCollectedOnThisLevel;
	
	private float _invincibleTimer;
	
	private bool _isDead;
	
	private float _z;
	private float _dz;
	
	private bool _isPlayingJumpAnimation;
	
	private Vector3 _startPosition;
	
	private bool _isFalling;
	
	private Rigidbody _rigidbody;
	private Transform _transform;
	
	private Transform _gfxTransform;
	
	private Renderer _gfxPuckRenderer;
	private Renderer _gfxShieldRenderer;
	
	private Transform _cameraTransform;
	private CameraFollow _cameraFollow;

	private float _scale = 1.0f;
	
	private void OnDisable()
	{
		_anim = null;
		_animShield = null;
		_animEnergy = null;
	
		Gfx = null;
		GfxPuck = null;
		GfxShield = null;
		GfxEnergy = null;
		
		SfxExtraLife = null;
	}
// Properties

	private static int _lives = LIVES;
	/// <summary>
	/// _lives is static and survives across levels; Start refills it to LIVES, and clears the orb
	/// total, only once it has reached zero.
	/// </summary>
	public static int Lives
	{
		get{ return _lives; }
	}

	private static int _lifeOrbsCollected;
	public static int Orbs
	{
		get{ return _lifeOrbsCollected; }
	}
	
	public int OrbsCollectedOnThisLevel
	{
		get{ return _lifeOrbsCollectedOnThisLevel; }
	}

	public int LivesLostOnThisLevel
	{
		get{ return _livesLostOnThisLevel; }
	}

	public int ShieldsLostOnThisLevel
	{
		get{ return _shieldsLostOnThisLevel; }
	}

	public bool IsFalling
	{
		get{ return _isFalling; }
	}

	public bool IsInAir
	{
		// 45 is the same height below which a descending vessel becomes solid again in
		// FixedUpdate.
		get{ return _z > 45.0f || _isFalling; }
	}

// Monobehaviours
	private void Awake ()
	{
		_rigidbody = rigidbody;
		_transform = transform;
		
		_gfxTransform = Gfx.transform;
		
		_gfxPuckRenderer = GfxPuck.renderer;
		_gfxShieldRenderer = GfxShield.renderer;
	}
	
	private void Start ()
	{
		_cameraFollow = World.cameraFollow;
		_cameraTransform = _cameraFollow.camera.transform;

		_startPosition = _transform.position;
		
		_anim = GfxPuck.GetComponentInChildren<tk2dAnimatedSprite>();
		_animShield = GfxShield.GetComponentInChildren<tk2dAnimatedSprite>();
		_animEnergy = GfxEnergy.GetComponentInChildren<tk2dAnimatedSprite>();

		_anim.animationCompleteDelegate = OnAnimationComplete;
		

		// Shield trace: non-expert starts at 40, and Reset takes 30 off at the beginning of level
		// 1, leaving 10; in matrix mode both Reset and Start take 30, leaving -20 for non-expert
		// and -50 for expert.
		if (UserSettings.I.expert)
		{
			startShield = 10;
		}
		else
		{
			startShield = 40;
		}
		
		// The spawn point counts as the first checkpoint, so DieComplete always has a z to return
		// to.
		_lastCheckpoint = _transform.position.z;
		
		if (_lives <= 0)
		{
			_lives = LIVES;
			_lifeOrbsCollected = 0;
		}
		
		Reset();
		
		if (World.isInMatrixMode)
		{
			shield -= 30;
		}
		
		World.hud.UpdateLives();
		World.hud.UpdateOrbs();
	}
	
	private void Reset()
	{
		_scale = 1;
		if (World.isInMatrixMode)
		{
			_animEnergy.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
		}
		else
		{
			_animEnergy.transform.localScale = Vector3.one;
		}
		TriggerEnergy(0);
		shield = startShield;
		_invincibleTimer 		= 0.0f;
		_isFalling		 		= false;
		_z = _dz				= 0.0f;
		
		// Called with no sprite to set the Gfx depth from _isFalling and start the base clip for
		// the current mode.
		OnAnimationComplete(null, 0);
		_isDead = false;
	
		Gfx.active = true;
	
		_gfxTransform.localPosition	= new Vector3(_gfxTransform.localPosition.x, _gfxTransform.localPosition.y, Z_Normal);
	
		if(World.IsBeginningOfLevel1 || World.isInMatrixMode)
		{
			shield -= 30;
		}

		// Forced because the collision flags are global layer settings that the cached _isSolid
		// may not match.
		SetSolid(true, true);
		
		SetGfxActive(true);
		
		World.hud.Reset();
	}
	
	private void Update ()
	{
		_gfxTransform.localScale	= new Vector3(_scale, _scale, 1.0f);
	
		if(_invincibleTimer > 0.0f)
		{
			// Time.time * 15, floored, flips parity every 1/15 s, so the puck and shield blink
			// while invincible.
			if(Mathf.FloorToInt(Time.time * 30.0f / 2.0f) % 2 == 0)	
			{
				_gfxPuckRenderer.enabled = true;
				// The shield sprite shows only above 15 shield points.
				_gfxShieldRenderer.enabled = shield > 15;					
			}
			else
			{
				_gfxPuckRenderer.enabled = false;			
				_gfxShieldRenderer.enabled = false;			
			}
		}
		else
		{
			_gfxPuckRenderer.enabled = true;			
			_gfxShieldRenderer.enabled = shield > 15;			
		}
			
		// Keeps decrementing below zero; every check only asks whether it is above zero.
		_invincibleTimer -= Time.deltaTime;
	}

	private float deltaTime;
	
	private Vector3 tmp = Vector3.zero;
	private Vector2 tmp2 = Vector2.zero;
	
	private void FixedUpdate()
	{		
		// Scales the per-step constants below; with a 0.02 s physics step this is 0.56.
		deltaTime 					= Time.deltaTime * 28.0f;
		
		if (_isFalling)
		{
			if (_z > 10)
			{
				// Shrinks faster while still high; at 0.08 * 0.56 per step from scale 1, it takes
				// 22 steps to drop under 0.05 and die.
				_scale -= 0.22f * deltaTime;
			}
			else
			{
				_scale -= 0.08f * deltaTime;
			}			
			
			if (_scale < 0.05f)
			{
				Die();
			}
		}
		else
		{		
			_z += _dz * deltaTime;
			
			if (_z < 0)
			{
				// Landing reverses the vertical speed at 40 percent, so a jump ends in shrinking
				// hops.
				_dz 					= _dz * -0.40f;
				_z						= 0;
				SetSolid(true);
			}
		
			if (_z > 0)
			{
				_dz -= 1.5f * deltaTime;	
			}
		
			if (_z < 45 && _dz < 0)
			{
				SetSolid(true);
			}
		
			// Visual size grows with height: at _z 45 the scale is about 1.61.
			_scale 					= 1.0f + (_z * 0.0135f);
		}
		
		if (!allowedToMove)
		{
			// A VelocityChange of minus the current velocity stops the body dead; the same happens
			// when the vessel is more than 240 units ahead of or behind the camera.
			_rigidbody.AddForce(-_rigidbody.velocity, ForceMode.VelocityChange);
			return;
		}
		
		if (_transform.position.z < _cameraTransform.position.z - 240.0f || _transform.position.z > _cameraTransform.position.z + 240.0f)
		{
			_rigidbody.AddForce(-_rigidbody.velocity, ForceMode.VelocityChange);
			return;
		}

		// Move
		float y = 0;
		float x = 0;
		
		// Axes are swapped, device y driving sideways x and device x driving forward y, before
		// UserSettings.I.centerCalibration is applied.
		x += Input.acceleration.y * 1.0f;
		y += Input.acceleration.x * 1.05f;	

		tmp.x = x;
		tmp.y = y;
		tmp.z = Input.acceleration.z;

		
		Vector3 acc = UserSettings.I.centerCalibration * tmp;
	
		x = acc.x;
		y = acc.y;
	
		float limit			= 0.35f;
		float sideWaysLimit	= limit;
		float backupLimit	= -limit;
		
		// Above scroll speed 5 the limits widen: at speed 10 the factor is 2, limit and
		// backupLimit both become 0.7 so y is pinned at 0.7, and sideways becomes 0.35 * 1.6 =
		// 0.56.
		if(_cameraFollow.scrollSpeed > 5.0f)
		{
			float factor	= _cameraFollow.scrollSpeed / 5.0f;
			limit 			*= factor;
			backupLimit 	= limit;
			sideWaysLimit	*= 1.0f + factor * 0.3f;
		}

		if (x < -sideWaysLimit)
		{
			x = -sideWaysLimit;
		}
		else if (x >  sideWaysLimit)
		{
			x = sideWaysLimit;			
		}
		
		if (y > limit)
		{
			y = limit;
		}
		else if (y < backupLimit)
		{
			y = backupLimit;
		}
		
		tmp2.x = x * 10;
		tmp2.y = y * 10;	
		
		// Magnitudes of 0.5 or less report zero in the public filtered value, while the force
		// below still uses tmp2.
		if (tmp2.sqrMagnitude > 0.25f)
		{
			lastFilteredAccelerometerPosition = tmp2;
		}
		else
		{
			lastFilteredAccelerometerPosition = Vector2.zero;
		}
		
		tmp.x = tmp2.x * Acceleration * 100.0f * Time.deltaTime;
		tmp.y = 0;
		tmp.z = tmp2.y * Acceleration * 100.0f * Time.deltaTime;	
		// Subtracting the current velocity makes the new velocity exactly the target; with
		// Acceleration 75 and a 0.02 s step, each tmp2 unit gives 150 units of speed.
		_rigidbody.AddForce(tmp - _rigidbody.velocity, ForceMode.VelocityChange);
	}
	
	private bool _isSolid = true;
	private void SetSolid(bool on, bool pForceSet = false)
	{
		if (_isSolid == on && !pForceSet)
		{
			return;
		}

		_isSolid = on;
	
		// Non-solid means the vessel layer ignores the default and bullet layers; SetSolid returns
		// early when the state is unchanged and not forced.
		Physics.IgnoreLayerCollision(Constants.LayerVessel, Constants.LayerDefault, !on);
		Physics.IgnoreLayerCollision(Constants.LayerVessel, Constants.LayerBullets, !on);
	}

// Extras
	
	public bool WantsSuperLifeOrbWithMaxLives(int maxlives)
	{
	    // True while lives are at most one above maxlives.
	    return (_lives <= maxlives + 1);
	}
	
	public void TriggerExtraLife()
	{
		_lives++;
		
		TextAttachedEntity t = ObjectPool.instance.GetObjectForType<TextAttachedEntity>();
		t.SetText("1UP");
		t.gameObject.transform.position = gameObject.transform.position + new Vector3(0, Z_Below, 0);
		t.StartText();
		
		World.hud.UpdateLives();
		
		World.hud.ShowMessage(Language.Get("EXTRA LIFE!"), false);

		EVDAFEN.Audio.Play("extralife", SfxExtraLife, _transform);
	}
	
	public bool TriggerLifeOrb(Vector3 position)
	{
		_lifeOrbsCollected++;
		_lifeOrbsCollectedOnThisLevel++;
		
		// At 100 orbs the count wraps to zero and grants a life instead of spawning the number
		// text, returning false; other pickups return true.
		if (_lifeOrbsCollected >= 100)
		{
			_lifeOrbsCollected = 0;
			
			World.hud.AddOrb();
			
			TriggerExtraLife();
			
			return false;
		}
		
		
		TextEntity t = ObjectPool.instance.GetObjectForType<TextEntity>();
		t.gameObject.transform.position = position + new Vector3(0, Z_Below, 0);
		t.SetText(_lifeOrbsCollected.ToString());
		
		World.hud.AddOrb();
		return true;
	}
	
	public void TriggerJump()
	{
		// Upward speed for the bounce simulation; the vessel stays non-solid until it descends
		// below height 45.
		_dz 					= 25;
		
		SetSolid(false);
		
		_gfxTransform.localPosition = 
			new Vector3(_gfxTransform.localPosition.x, _gfxTransform.localPosition.y, Z_Jump);
			
		_isPlayingJumpAnimation	= true;
		
		_anim.Play("VesselJump");
		_anim.CurrentClip.fps	= 22.5f;
		
		_anim.gameObject.transform.localScale = Vector3.one * 0.65f;
	}
	
	private void OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
	{		
		// Runs at every clip end, including the jump clip, to reset Gfx depth and scale and return
		// to the base clip.
		if(_isFalling)
		{
			_gfxTransform.localPosition = 
				new Vector3(_gfxTransform.localPosition.x, _gfxTransform.localPosition.y, Z_Below);			
		}
		else
		{
			_gfxTransform.localPosition = 
				new Vector3(_gfxTransform.localPosition.x, _gfxTransform.localPosition.y, Z_Normal);
		}
		
		
		if(_isPlayingJumpAnimation)
		{
			_isPlayingJumpAnimation	= false;		
			
			_anim.gameObject.transform.localScale = Vector3.one;
		}

		UpdateVesselGfx();
	}
	
	public void UpdateVesselGfx()
	{
		if (World.isInMatrixMode && !World.isEndOfMatrix)
		{
			_anim.Play("VesselMatrix");
		}
		else if (UserSettings.I.expert)
		{
			_anim.Play("VesselExpert");
		}
		else
		{
			_anim.Play("VesselNormal");
		}		
	}
	
	public void TriggerCheckpoint(float z)
	{
		if (_isFalling)
		{
			return ;
		}
		// -1 means no checkpoint yet; after that, only a larger z replaces it, so the checkpoint
		// never moves backward.
		if(_lastCheckpoint == -1.0f || _lastCheckpoint < z)
		{
			_lastCheckpoint = z;
			World.skillMeter.NotifyOfCheckpoint();
		}
	}
	
	public bool TriggerGiveShield()
	{
		// Returns false when the shield is already full, so the caller can tell the pickup had no
		// effect.
		if (shield >= startShield)
		{
			return false;
		}
		shield = startShield;
		if (!World.isInMatrixMode && !World.isEndOfMatrix)
		{
			if (World.IsBeginningOfLevel1)
			{
				World.hud.ShowShieldFound();
			}
			else
			{
				World.hud.ShowShieldRestored();
			}
		}
		return true;
	}
	
	public bool TriggerEnergy(int energy)
	{
		bool restored = false;
		// True only for a nonzero energy that differs from the current one; zero just hides the
		// sprite.
		if (currentEnergy != energy && energy != 0)
		{
			restored = true;
		}
		currentEnergy = energy;
		_animEnergy.renderer.enabled = true;
		switch(currentEnergy)
		{
		case ENERGY_COLOR_RED:
			_animEnergy.Play("EnergyRed");
			break;
		case ENERGY_COLOR_BLUE:
			_animEnergy.Play("EnergyBlue");
			break;
		case ENERGY_COLOR_GREEN:
			_animEnergy.Play("EnergyGreen");
			break;
		default:
			_animEnergy.renderer.enabled = false;
			break;
		}
		return restored;
	}
	
	public void TriggerFall()
	{
		_gfxTransform.localPosition =
			new Vector3(_gfxTransform.localPosition.x, _gfxTransform.localPosition.y, Z_Below);
		
		_isFalling	= true;
		
		SetSolid(false);		
	}
	
	public void TriggerDeathCollision()
	{
		// Hurts only above a speed of 3, since 9 is 3 squared.
		if (_rigidbody.velocity.sqrMagnitude > 9)
		{
			ReduceShieldWith(30);
		}
	}
	
	public void TriggerSpike()
	{
		if(_invincibleTimer > 0.0f)
			return;
			
		Die();
	}
	
	private bool ReduceShieldWith(int hitPower)
	{
		// Hits during invincibility do nothing and return false; a shield of exactly zero
		// survives, and only below zero dies, so 10 shield hit for 30 gives -20 and Die.
		if(_invincibleTimer > 0.0f)
			return false;
			
		shield 					-= hitPower;
		
		if(shield < 0)
		{
			Die();
		}
		else
		{
			_shieldsLostOnThisLevel++;
			
			if(!World.IsBeginningOfLevel1 && !World.isInMatrixMode && !UserSettings.I.expert)
				World.hud.ShowShieldDownMessage();
		}
			
		// Invincibility of 10/3 s is granted even when the hit was fatal.
		_invincibleTimer		= 10.0f / 3.0f;
	
		ObjectPool.instance.GetObjectForType<Shockwave>().Play("Big", _transform.position, 0.5f, 20);		

		EVDAFEN.Audio.Play("explode", SfxExplode, _transform);	
		
		Vibrate();
		
		return true;
	}
	
	private void Vibrate()
	{
		if (!UserSettings.I.GetVibration())
		{
			return;
		}
		
		Handheld.Vibrate();
	}
	
	private void Die()
	{
		// Stops several hits within the 0.75 s before DieComplete from running the death twice.
		if (_isDead)
		{
			return;
		}
		
		_isDead = true;
		SetSolid(false);
		
		DarkNebulaMetrics.Died(World.levelNum, _transform.position, UserSettings.I.expert);

		World.skillMeter.NotifyOfDeath();
		
		if(World.isInMatrixMode)
		{
			ObjectPool.instance.GetObjectForType<Shockwave>().Play("Blue", _gfxTransform.position, 0.5f, 20);
			ObjectPool.instance.GetObjectForType<Particle>().Play("-blue", _gfxTransform.position, 1.0f);
			
			World.distortion = 0;
		}
		else
		{ 
			Vibrate();
			
			_livesLostOnThisLevel++;
			ObjectPool.instance.GetObjectForType<Shockwave>().Play("Big", _gfxTransform.position, 0.5f, 20);
			ObjectPool.instance.GetObjectForType<Particle>().Play("-deathexplosion", _gfxTransform.position, 1.0f);
		}
		
		SetGfxActive(false);
		
		// Stops scrolling so the camera waits at the death point until respawn.
		_cameraFollow.targetScrollSpeed	= 0;
		_cameraFollow.scrollSpeed 	= 0;
		
		EVDAFEN.Audio.Play("explode", SfxExplode, _transform);	

		// Invoked by name, so the method name must stay DieComplete for respawns to happen.
		Invoke("DieComplete", 0.75f);
	}
	
	private void DieComplete()
	{
		// Matrix-mode deaths cost no life and respawn with fresh invincibility.
		if(World.isInMatrixMode)
		{
			_transform.position = new Vector3(_startPosition.x, _transform.position.y, _lastCheckpoint);
	
			Reset();
	
			_invincibleTimer	= 10.0f / 3.0f;
		}
		else
		{
			_lives--;
			
			if ( _lives > 0 )
			{
				World.hud.UpdateLives();
				// The message counts lives beyond the one now in play: going from 3 to 2 shows 1.
				World.hud.ShowMessage(Language.Get("%d LIVES LEFT", _lives - 1), false);
				_transform.position = new Vector3(_startPosition.x, _transform.position.y, _lastCheckpoint);
			
				Reset();
			}
			else
			{
				// _lives stays at zero here, which makes the next Vessel.Start refill it.
				Hud.ShowGameOverScreen();
			}	
		}
	}
	
	private void SetGfxActive(bool on)
	{
		_animEnergy.gameObject.active = on;
		_animShield.gameObject.active = on;
		_anim.gameObject.active = on;
	
	}
	
	public bool TriggerBulletCollision()
	{
		// Bullets and windmill rods both arrive here, each as a 30-point hit.
		return ReduceShieldWith(30);
	}
	
	public void ResetDrag()
	{
		_rigidbody.drag = 1.0f;
	}
	
	public void ResetShield()
	{
		shield = startShield;
	}
}

/*
 * Moves a rigidbody back and forth along x or z on a sine wave around its starting coordinate. Its
 * speed comes from the difficulty settings and is rescaled whenever the world signals a difficulty
 * change. Once its z lies in a frozen region, it registers itself with the world and stops moving
 * until Defrost is called.
 */
using AssemblyCSharp;
using UnityEngine;

public class MovingObstacle : Entity, IFreezable
{
	public float phase = 0;
	public float[] speedSetting = new float[] {3f, 3f};
	public float amplitude = 2;
	public bool isVertical = false;

	private float speed;
	private float originalSpeed;

	private Transform _transform;
	private Rigidbody _rigidbody;
	private bool _isFrozen = false;
	private float startpos;
	private Vector3 tmp = Vector3.zero;

	void Awake() 
	{
		speed = originalSpeed = UserSettings.GetDifficultValue(speedSetting);

		_transform = transform;
		_rigidbody = rigidbody;
	}

	void SetDifficultyTo(float delta)
	{
		speed = delta * originalSpeed;
	}

	void OnEnable() 
	{
		World.SignalDifficultyChanged += SetDifficultyTo;
	}

	void OnDisable() 
	{
		World.SignalDifficultyChanged -= SetDifficultyTo;
	}

    void Start()
    {
		if (isVertical)
		{
			startpos = _transform.position.z;
		}
		else
		{
			startpos = _transform.position.x;
		}
		// tmp starts as the full start position, so each physics step changes only the moving
		// axis.
		tmp = _transform.position;
    }

    void Update()
    {
		if (_isFrozen)
		{
			return;
		}

		if (World.IsFrozen(_transform.position.z))
		{
			World.AddToFrozenObjects(this);
			_isFrozen = true;
		}
    }

	void FixedUpdate() 
	{
		if (_isFrozen)
		{
			return; 
		}

		// With speed 3, pace is 3 * 2π / 10 ≈ 1.885 rad/s, giving one full swing about every 3.33
		// seconds. phase is measured in whole cycles.
		var pace = speed * 2 * Mathf.PI / 10;
		var displacement = startpos + amplitude * Mathf.Sin(Time.time * pace + phase * Mathf.PI * 2);
		if (isVertical)
		{
			tmp.z = displacement;
		}
		else
		{
			tmp.x = displacement;
		}
		_rigidbody.MovePosition(tmp);
	}

	public void Defrost()
	{
		_isFrozen = false;
	}
}

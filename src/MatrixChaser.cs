/*
 * Chaser body that moves along z at 120 units per second in physics steps and spikes the player on
 * contact; freezing it stops both.
 */
using UnityEngine;

public class MatrixChaser : Entity
{
	private bool _isFrozen;
	
	private Transform _transform;
	private Rigidbody _rigidbody;

	public bool IsFrozen
	{
		get { return _isFrozen; }
		set { _isFrozen = value; }
	}
	
	private void Start()
	{
		_transform = transform;
		_rigidbody = rigidbody;
	}
	
	private void FixedUpdate()
	{
		if (_isFrozen)
		{
			return;
		}
		
		// Inside FixedUpdate, deltaTime is the fixed step, so the speed does not depend on frame
		// rate.
		_rigidbody.MovePosition(_transform.position + new Vector3(0,0,120) * Time.deltaTime);
	}
	
	private void OnTriggerEnter(Collider pCollider)
	{
		if (_isFrozen)
		{
			return;
		}
		
		if (!pCollider.CompareTag(Constants.TagPlayer))
		{
			return;
		}
		
		World.vessel.TriggerSpike();
		
	}
}

using UnityEngine;

/// <summary>
/// The matrix glitch: shifts its object sideways by a new random offset of up to World.distortion
/// units each frame.
/// </summary>
public class MeshDistortion : MonoBehaviour
{
	Transform _transform;
	float _offset;

	void Awake()
	{
		_transform = transform;
	}

	void Update()
	{
		// The last offset is taken back first, so moves made by others in between are kept.
		var p = _transform.localPosition;
		p.x -= _offset;
		_offset = Random.Range(-World.distortion, World.distortion);
		p.x += _offset;
		_transform.localPosition = p;
	}

	public void Release()
	{
		var p = _transform.localPosition;
		p.x -= _offset;
		_transform.localPosition = p;
		_offset = 0;
		enabled = false;
	}
}

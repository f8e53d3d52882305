/*
 * Each LateUpdate sets the layer's z from the camera's windowPosZ, weighted by scrollValue, so
 * layers scroll at different rates.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
	public float scrollValue = 1.0f;
	
	private CameraFollow cameraFollow;
	
	private static float VirtualScreenHeight = Constants.VirtualScreenHeight;
	private static float VirtualScreenHeightHalf = Constants.VirtualScreenHeightHalf;
	
	private float _height;
	
	private Vector3 pos;
	private float winZ;
	private float z;
	
	private Transform _transform;
	
	private void Awake()
	{
		_transform = transform;
	}
	
	private void Start()
	{	
		_height = 64000.0f - World.mapHeight * 64.0f - VirtualScreenHeight;		
		
		cameraFollow = World.cameraFollow;			
		
		pos = _transform.position;
	}
	
	private void OnDisable()
	{
		cameraFollow = null;
	}
	
	private void LateUpdate ()
	{		
		winZ = cameraFollow.windowPosZ;	
		z = (_height - winZ) * scrollValue;
		z = _height - z;
		// Worked cases: with scrollValue 1, z equals winZ and pos.z is 0, a fixed layer; with
		// scrollValue 0, pos.z is winZ minus _height minus VirtualScreenHeight, which moves
		// one-to-one with the camera.
		pos.z =  winZ - z - VirtualScreenHeightHalf - (0.5f - scrollValue) * VirtualScreenHeight;
		_transform.position = pos;
	}
}

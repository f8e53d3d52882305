/*
 * Keeps one pool of pre-instantiated entities per concrete entity type, built in Start from
 * Entries, and exposes itself through the static instance while enabled. New and returned objects
 * become children of this object and are parked at an offscreen point. A short-lived orthographic
 * camera is placed at that same point and destroyed after two end-of-frame waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

 [AddComponentMenu("Gameplay/ObjectPool")]
public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance
	{ get; private set; }
	
	public Dictionary<System.Type, EVDAFEN.Pool<Entity>> _pools;
	
	public ObjectPoolEntry[] Entries;
	
	[System.Serializable]
	public class ObjectPoolEntry
	{
		[SerializeField]
		public Entity Prefab;
		
		[SerializeField]
		public int Count;
	}
	
	protected GameObject ContainerObject;	
	
	private Transform _transform;
	
	private void OnEnable ()
	{
		instance		= this;
		_transform		= transform;
	}
	
	private void OnDisable()
	{
		instance = null;
	}
	
	private static Vector3 offscreen = new Vector3(0, 1000, 0);
	
	private void Start()
	{
		_pools = new Dictionary<System.Type, EVDAFEN.Pool<Entity>>();
		
		foreach (ObjectPoolEntry entry in Entries)
		{
			// Copied to a local so each factory closure keeps its own prefab.
			var prefab = entry.Prefab;
			
			// The key is the prefab's runtime type, so lookups succeed only when T is exactly that
			// type, not a base class; two entries of the same type make Add throw.
			_pools.Add(entry.Prefab.GetType(), new EVDAFEN.Pool<Entity>(() => { 
					Entity  entity = (Entity)Object.Instantiate(prefab);
					entity.transform.parent = _transform;
					entity.transform.position = offscreen;
					
					return entity;
						}, 
					entry.Count, true));	
		}
		
		// HACK: Temporary camera to make generated mesh work
		var cameraObject = new GameObject("TmpCamera");		
		var cam = cameraObject.AddComponent<Camera>();
		cam.orthographic = true;
		cam.near = -100.0f;
		cam.far = 100;
		cam.depth = -100.0f;
		cam.transform.position = offscreen;
		cam.transform.rotation = Quaternion.Euler(45, 0, 0);

		StartCoroutine("RemoveTemporaryCamera", cameraObject);
	}
	
	private IEnumerator RemoveTemporaryCamera(GameObject pCameraObject)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Destroy(pCameraObject);
	}
		
	public T GetObjectForType<T>() where T : Entity
	{
		EVDAFEN.Pool<Entity> poolOfType;
		
		bool typeExists = _pools.TryGetValue(typeof(T), out poolOfType);
		
		if (typeExists)
		{
			// Null comes back both when no pool matches and, through as, when the taken object is
			// not a T.
			return poolOfType.Take() as T;
		}
		
		Debug.Log("No pool of that type! " + typeof(T).ToString());
		return null;
	}
	
	public void PoolObject<T>(T pEntity) where T : Entity
	{
		EVDAFEN.Pool<Entity> poolOfType;
		
		bool typeExists = _pools.TryGetValue(typeof(T), out poolOfType);
		if (typeExists)
			poolOfType.Recycle(pEntity);
		else
		{
			Debug.Log("No pool of that type! " + typeof(T).ToString());
		}
		
		// Reparenting and parking happen even when no pool matched the type.
		pEntity.transform.parent = _transform;
		pEntity.transform.position = offscreen;
	}
}

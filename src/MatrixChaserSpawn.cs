/*
 * Spawns chaser objects from a shared static pool on a fixed beat. The first spawner whose Start
 * runs in a given frame becomes the control spawner: it builds the static lists, pre-fills six
 * frozen, offscreen chasers, and on each beat returns chasers sitting in frozen world regions to
 * the pool. After the first seven seconds, every spawner checks on each beat whether any active
 * chaser is within 380 units of it on z. If none is, it adds a chaser 128 units to its right.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatrixChaserSpawn : Entity
{
	static List<MatrixChaser> _chasers;
	static List<MatrixChaser> _pool;
	
	public GameObject MatrixChaserPrefab;

	static int lastLevelLoad = -1;

	int lastSpawnTime;
	bool _isControlSpawner = false;
	static Vector3 offscreen = new Vector3(0, 1000, 0);

	void Start()
	{
		// Only the first spawner to start in a frame gets past this check. The others in that
		// frame keep _isControlSpawner false and share the lists it creates.
		if (lastLevelLoad == Time.frameCount)
		{
			return;
		}

		_isControlSpawner = true;

		lastLevelLoad = Time.frameCount;
		_chasers = new List<MatrixChaser>();
		_pool = new List<MatrixChaser>();
		
		for (int i = 0; i < 6; ++i)
		{
			_pool.Add(CreateChaser());
		}
	}

	void OnDisable()
	{
		_chasers = new List<MatrixChaser>();
		_pool = new List<MatrixChaser>();
	}

	MatrixChaser GetChaserFromPool()
	{
		var index = _pool.Count - 1;
		MatrixChaser chaser;
		if (index >= 0)
		{
			chaser = _pool[index];
			_pool.RemoveAt(index);
		} 
		else
		{
			chaser = CreateChaser();
		}

		// A reused chaser is placed next to this spawner and unfrozen, whether it came from the
		// pool or was freshly created.
		chaser.transform.position = transform.position + new Vector3(128, 0, 0);
		chaser.IsFrozen = false;
		return chaser;
	}

	void ReturnToPool(MatrixChaser pObject)
	{
		pObject.IsFrozen = true;
		pObject.transform.position = offscreen;
		_pool.Add(pObject);
	}

	MatrixChaser CreateChaser()
	{
		GameObject newGameObject = Instantiate(MatrixChaserPrefab) as GameObject;
		
		// Add this script to it, so we can distort it:
		newGameObject.AddComponent<MeshDistortionParent>();

		MatrixChaser matrixChaser = newGameObject.GetComponent<MatrixChaser>();
		matrixChaser.transform.position = offscreen;
		matrixChaser.IsFrozen = true;

		return matrixChaser;
	}


	void Update()
	{
		if (World.IsFrozen(transform.position.z))
		{
			return;
		}

		if (World.startTime + 7f > Time.time)
		{
			return;
		}

		// This is the beat index. For example, at Time.time 10 it is (10 + 0.66 - 1) / 4.266667 ≈
		// 2.26, floored to 2, so the index changes about every 4.27 seconds.
		var currentSpawnTime = Mathf.FloorToInt((Time.time + 0.66f - 1) / 4.266667f);

		if (currentSpawnTime == lastSpawnTime)
		{
			return;
		}

		lastSpawnTime = currentSpawnTime;

		if (_isControlSpawner)
		{
			// Iterating backwards means RemoveAt does not shift unvisited entries and skip one.
			for (int i = _chasers.Count - 1; i >= 0; --i)
			{
				if (World.IsFrozen(_chasers[i].transform.position.z))
				{
					ReturnToPool(_chasers[i]);
					_chasers.RemoveAt(i);
				}
			}
		}

		// A single chaser within 380 units on z is enough to cancel this beat's spawn.
		foreach (var chaser in _chasers)
		{
			if (Mathf.Abs(chaser.transform.position.z - transform.position.z) < 380f)
			{
				return;
			}
		}
		
		_chasers.Add(GetChaserFromPool());
	}
}

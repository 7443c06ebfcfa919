/*
 * Spawns pooled copies of spawnObject at spawnTransform plus an offset, either on an OnTrigger
 * message or through a direct Spawn call. When count is above 1, the first spawn schedules the
 * rest, one every interval, and Update counts the wait down. Options parent the copy, copy the
 * rigidbody's velocity, or stop the copy colliding with the spawner.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour
{
	public GameObject spawnObject;
	public float delay;
	
	public Transform spawnTransform;
	
	public bool parentToSpawnNode;
	
	public Vector3 spawnOffset = Vector3.zero;
	public Vector3 spawnAngularOffset = Vector3.zero;
	public bool useRotation = true;
	
	public Rigidbody rigidbodyNode;
	
	public bool preserveMomentium;
	
	public int count = 1;
	public float interval = 1f;
	
	public bool spawnOnce = false;
	private bool spawnedOnce;
	
	public bool dontCollideWithSpawner = false;
	
	public bool useRealtimeDelta = false;
	
	protected int spawnedCount;
	private float spawnNext;

	public void Awake()
	{
		// Without explicit nodes, the component's own transform and rigidbody are used.
		if ( spawnTransform == null )
		{
			spawnTransform = transform;
		}
		
		if ( rigidbodyNode == null )
		{
			rigidbodyNode = rigidbody;
		}
	}
	
	void Start()
	{
		spawnNext = 0;
		spawnedCount = 0;
	}

	public virtual GameObject Spawn()
	{
		// Dont spawn if spawnOnce is true and this has been spawn
		if ( !enabled || ( spawnOnce && spawnedOnce ) )
		{
			return null;
		}

		// spawnedCount is reset only in Start, so once count has been reached, each later Spawn
		// call makes one instance and schedules no more.
		spawnedCount++;
		spawnedOnce = true;
		
		Quaternion spawnRotation = Quaternion.identity;
		
		if ( useRotation )
		{
			spawnRotation = spawnTransform.rotation;
		}
		
		// spawnOffset is added in world space, while spawnAngularOffset is applied after the spawn
		// rotation, in its local frame.
		GameObject instance = ObjectPoolManager.InstantiatePooled(  
			spawnObject,
			spawnTransform.position + spawnOffset,
			spawnRotation * Quaternion.Euler( spawnAngularOffset )
	    );

		if ( parentToSpawnNode )
		{
			instance.transform.parent = spawnTransform;
			// After parenting, the scale is reset so the copy does not keep a scale that differs
			// from one.
			instance.transform.localScale = Vector3.one;
		}
		
		if ( preserveMomentium )
		{
			Rigidbody instanceRigidbody = instance.GetComponent<Rigidbody>();

			if ( rigidbodyNode && instanceRigidbody )
			{
				instanceRigidbody.velocity = rigidbodyNode.velocity;
				instanceRigidbody.angularVelocity = rigidbodyNode.angularVelocity;
			}
		}
		
		if ( dontCollideWithSpawner && instance.collider != null && spawnTransform.collider != null )
		{
			Physics.IgnoreCollision( instance.collider, spawnTransform.collider );
		}
		
		// For example, count 3 and interval 0.5 spawn at once, again after 0.5 s, and again after
		// 1 s. An interval of zero or less recurses and spawns all of them immediately, leaving
		// Update nothing to do.
		if ( count > spawnedCount )
		{
			if(interval<=0)
			{
				Spawn();
			}
			spawnNext = interval;
		}
		
		return instance;
	}
	
	public virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		
		if ( useRealtimeDelta )
		{
			// Uses the capped real-time delta instead of game time when requested.
			deltaTime = DeltaRealtime.deltaRealtimeCapped;
		}

		if( spawnNext > 0 ) {
			spawnNext -= deltaTime;
			// Spawning once the countdown passes zero; Spawn then sets a new interval if more
			// copies are due.
			if( spawnNext <= 0 ) {
				Spawn();
			}
		}
	}

	void OnTrigger()
	{
		Spawn();
	}
}

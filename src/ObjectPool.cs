using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of one prefab's instances, behind ObjectPoolManager. Instances waiting for reuse are
/// inactive children of the pool; instances handed out are the caller's until recycled.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public GameObject Prefab;
	/// <summary>
	/// Whether ObjectPoolManager.EndOfLevelAutoPool takes this pool's live instances back.
	/// </summary>
	public bool reclaimOnPoolDisable = true;

	private List<GameObject> available = new List<GameObject>(8);

	/// <summary>
	/// A pool placed in ObjectPoolManager's objectPoolPrefabs adds itself to the manager; a pool the
	/// manager creates is added by the manager.
	/// </summary>
	void Awake()
	{
		if (Prefab != null)
		{
			ObjectPoolManager.AddPool(this, Prefab);
		}
	}

	public void PreAllocate(GameObject prefab, int count)
	{
		Prefab = prefab;
		for (int i = 0; i < count; ++i)
		{
			GameObject instance = Instantiate(Prefab, transform.position, transform.rotation) as GameObject;
			Recycle(instance);
		}
	}

	/// <summary>
	/// Hands out a recycled instance when there is one, or a new one; either comes back active,
	/// at the given place and under the given parent.
	/// </summary>
	public GameObject Instanciate(Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject instance = null;
		// Instances destroyed while waiting (with a destroyed parent, say) are dropped.
		while (instance == null && available.Count > 0)
		{
			instance = available[available.Count - 1];
			available.RemoveAt(available.Count - 1);
		}

		if (instance == null)
		{
			instance = Instantiate(Prefab, position, rotation) as GameObject;
			instance.transform.parent = parent;
			return instance;
		}

		instance.transform.parent = parent;
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		instance.SetActive(true);

		// Each hand-out schedules the instance's RecycleObject again.
		RecycleObject recycleObject = instance.GetComponent<RecycleObject>();
		if (recycleObject != null && recycleObject.recycleWhen != RecycleObject.RecycleWhen.Custom)
		{
			recycleObject.RecycleInSeconds(recycleObject.GetDelay());
		}
		return instance;
	}

	/// <summary>
	/// Deactivates the instance and keeps it under the pool, out of the DynamicBin, which destroys
	/// inactive children after loading.
	/// </summary>
	public void Recycle(GameObject instance)
	{
		instance.SetActive(false);
		instance.transform.parent = transform;
		available.Add(instance);
	}
}

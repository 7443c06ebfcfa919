using UnityEngine;

/// <summary>
/// The pool of one prefab's instances, behind ObjectPoolManager.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject Prefab;
    public bool reclaimOnPoolDisable;

    public void PreAllocate(GameObject prefab, int count)
    {
        // TODO(skeleton)
    }

    public GameObject Instanciate(Vector3 position, Quaternion rotation, Transform parent)
    {
        return null; // TODO(skeleton)
    }

    public void Recycle(GameObject obj)
    {
        // TODO(skeleton)
    }
}

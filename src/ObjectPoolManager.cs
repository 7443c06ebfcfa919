using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Manages many ObjectPools.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Objects to be loaded at start that will register themselves as pools.
    /// </summary>
    public GameObject[] objectPoolPrefabs;

    /// <summary>
    /// When false, InstantiatePooled falls back to plain Instantiate, PreAllocatePool does nothing
    /// and InternalDestroy destroys objects outright instead of recycling them.
    /// </summary>
    public static bool enablePooling = true;

    /// <summary>
    /// Set once in OnApplicationQuit and never reset, so EndOfLevelAutoPool skips its work for the
    /// rest of the run while the application shuts down.
    /// </summary>
    private static bool applicationClosing = false;

    /// <summary>
    /// Only the first manager to reach Awake is kept here; later ones destroy their own GameObject.
    /// </summary>
    private static ObjectPoolManager internalInstance;

    /// <summary>
    /// Allows toggling specific debug statements on and off.
    /// </summary>
    public bool debugPoolManager = false;

    private Transform dynamicBin;

    /// <summary>
    /// We need a way to look up the object pool that instanced a GameObject so we
    /// can find the pool it belongs to. We use a dictionary to find the pool
    /// for each instanced object.
    /// </summary>
    private Dictionary<GameObject, ObjectPool> prefab2pool;
    /// <summary>
    /// Maps each live instance handed out by InternalCreate to the pool that made it; entries are
    /// removed in InternalDestroy before the object is recycled.
    /// </summary>
    private Dictionary<GameObject, ObjectPool> instance2pool;

    /// <summary>
    /// Always true in this class, so an unknown prefab gets a new pool and the plain Instantiate
    /// branch in InternalCreate is never taken.
    /// </summary>
    private bool createNewPoolsAtRunTime = true;
    
    /// <summary>
    /// This member determines whether the system generates a warning when
    /// we're asked to create something but can't find any associate pool.
    /// </summary>
    private bool warnOnNoPool = true;
    #endregion

    #region Public Static
    public static ObjectPoolManager instance
    {
        get
        {
            return internalInstance;
        }
    }

    public static bool InstanceExists()
    {
        return (internalInstance != null);
    }

    #endregion

    #region Monobehaviour Overrides
    void OnApplicationQuit()
    {
        internalInstance = null;
        // Set alongside clearing the instance so end-of-level pooling cannot touch objects that
        // are being torn down.
        applicationClosing = true;
    }

    #endregion

    #region Public Interface API

    /// <summary>
    /// Pre allocates a number of pooled instances of the prefab.
    /// </summary>
    public static void PreAllocatePool(GameObject prefab, int count)
    {
        if (!enablePooling)
        {
            return;
        }

        ObjectPoolManager poolManager = instance;
        if (poolManager != null)
        {
            poolManager.InternalPreAllocatePool(prefab, count);
        }
        else
        {
            // PreAllocatePool does nothing without a manager, while InstantiatePooled still falls
            // back to Instantiate.
            Debug.LogError(typeof(ObjectPoolManager).Name + ".PreAllocatePool(): Could not pre allocate because " + typeof(ObjectPoolManager).Name + " is null.");
        }
    }

    /// <summary>
    /// Creating pooled objects are akin to a call to Object.Instantiate()
    /// </summary>
    public static GameObject InstantiatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!enablePooling)
        {
            // With pooling disabled the clone is not tracked, so a later DestroyPooled finds no
            // pool entry for it.
            return Instantiate(prefab, position, rotation) as GameObject;
        }

        ObjectPoolManager poolManager = instance;
        if (poolManager != null)
        {
            return poolManager.InternalCreate(prefab, position, rotation);
        }
        else
        {
            // Without a manager the object is a plain clone; DestroyPooled will then Destroy it
            // rather than recycle it.
            return Instantiate(prefab, position, rotation) as GameObject;
        }
    }

    /// <summary>
    /// Recycles an object into its pool. If no ObjectPoolManager exists the
    /// object is destroyed instead.
    /// </summary>
    public static void DestroyPooled(GameObject obj)
    {
        ObjectPoolManager poolManager = instance;
        if (poolManager != null)
        {
            poolManager.InternalDestroy(obj);
        }
        else if (obj != null)
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// Recycles an object into its pool after the specified delay.
    /// </summary>
    public static void DestroyPooled(GameObject obj, float delay)
    {
        ObjectPoolManager poolManager = instance;
        if (poolManager != null)
        {
            // A delay of zero or less recycles immediately instead of waiting a frame inside a
            // coroutine.
            if( delay > 0.0f )
            {
                // The coroutine runs on the manager, so the delay keeps going even if the object
                // itself is deactivated first.
                poolManager.StartCoroutine(poolManager.InternalDestroy(obj,delay));
            }
            else
            {
                poolManager.InternalDestroy(obj);
            }
        }
        else if (obj != null)
        {
            Destroy(obj, delay);
        }
    }
    #endregion

    #region Public Pool Management Routines

    /// <summary>
    /// Allows a pool to add itself as a managed pool.
    /// </summary>
    public static void AddPool(ObjectPool pool, GameObject prefab)
    {
        ObjectPoolManager poolManager = instance;
        if (poolManager != null)
        {
            // A later pool for the same prefab replaces the earlier entry instead of adding a
            // second one.
            poolManager.prefab2pool[prefab] = pool;
        }
    }    
    #endregion

    #region Protected and Internal Methods
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    void Awake()
    {
        // ------------------------------------------------------------------
        // Prevent a new ObjectPoolManager instance from overriding an
        // existing connection...
        // 
        // Specifically, if the user loads a new level while content is still
        // being pooled the existing ObjectPoolManager instance will maintain
        // connections to ObjectPools attached to GameObjects in the old level
        // while the new ObjectPoolManager uses the latest loaded ObjectPools.
        // two different groups pools writing to the same group of objects.
        // ------------------------------------------------------------------
        if (internalInstance != null)
        {
            // Destroys the whole GameObject carrying the duplicate, not just this component, and
            // returns before any dictionaries are built.
            DestroyImmediate(gameObject);
            return;
        }
        internalInstance = this;

        // We need to establish a connection between the objects that are pooled
        // and the ObjectPool that is holding them. This is accomplished by associating
        // the GameObjects that are to be pooled with the ObjectPools 
        // that will be holding them. We create a dictionary here to do this.

        prefab2pool = new Dictionary<GameObject, ObjectPool>();
        instance2pool = new Dictionary<GameObject, ObjectPool>();

        // If no object has the DynamicBin tag, dynamicBin stays null and is passed on to the pool
        // as it is.
        GameObject dynamicBinObj = CachedUniqueTagObjectMap.GetObject("DynamicBin");
        if (dynamicBinObj)
        {
            dynamicBin = dynamicBinObj.transform;
        }

        // first we instance anything we're supposed to preallocate into a pool
        // Object pools add themselves to our managed ObjectPools list when they are 
        // loaded.
        InstantiateObjectPools();
    }

    /// <summary>
    /// Instantiate all objects in the objectPoolPrefabs array.
    /// We may want to move objects back and forth in between our pool and other parts of the
    /// scene and allow the owner of this component to dump an array of prefabs to be pre allocated
    /// into our pool.
    /// </summary>
    public void InstantiateObjectPools()
    {
        // Throws if objectPoolPrefabs was never assigned; each entry is expected to register
        // itself through AddPool when it loads.
        for (int i = 0; i < objectPoolPrefabs.Length; ++i)
        {
           
            // instantiate the prefab.
            // The ObjectPool script should handle the process of
            // adding itself to this component's pool dictionary on initialization.
            GameObject objectClone = Instantiate(objectPoolPrefabs[i], transform.position, transform.rotation) as GameObject;

            if (objectClone != null)
            {
                // add these objects to the object pool manager so its easy to
                // see them organized in the inspector.
                objectClone.transform.parent = transform;

            }
        }
    }


    private ObjectPool CreatePool(GameObject prefab)
    {

        // Only a warning is logged; reading prefab.name below still throws on a null prefab.
        if (prefab == null)
        {
            // For some reason we're trying to pool an invalid object. Notify the console.
            Debug.LogWarning(GetType().Name + ".CreatePool(): Trying to instantiate a null prefab.");
        }
        Debug.Log("CreatePool");
        // Create the name for the pool so its easy to identify in the inspector if you
        // are trying inspect it.
        string poolName = prefab.name + " Pool";
        GameObject poolObject = new GameObject(poolName);

        ObjectPool pool = poolObject.AddComponent<ObjectPool>();
        // The pool is not added to prefab2pool here; every caller must register it so later
        // lookups find it.
        pool.Prefab = prefab;

        // don't add ourselves to the prefab dictionary here, the caller registers the pool.
        return pool;
    }

    private void InternalPreAllocatePool(GameObject prefab, int count)
    {    
        ObjectPool pool;
        // Reuses an existing pool for the prefab so repeated pre-allocation calls add to one pool
        // instead of creating duplicates.
        if( !prefab2pool.ContainsKey(prefab))
        {
            pool = CreatePool (prefab);
            pool.gameObject.transform.parent = this.gameObject.transform;
            // Only pre-allocated pools are reset to the manager's origin; pools created in
            // InternalCreate keep their world position.
            pool.transform.localPosition = Vector3.zero;
            prefab2pool[prefab] = pool;
        }
        else
        {
            pool = prefab2pool[prefab];
        }
            
        pool.PreAllocate(prefab,count);
    }

    private GameObject InternalCreate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectPool pool;
        if (!prefab2pool.ContainsKey(prefab))
        {
            if (createNewPoolsAtRunTime)
            {
                pool = CreatePool(prefab);
                pool.gameObject.transform.parent = this.gameObject.transform;
                prefab2pool[prefab] = pool;
            }
            else
            {
                // this might be part of some bad design. No pool associated with this dude, so we'll just instantiate it
                // and print a warning.
                if (warnOnNoPool)
                {
                    Debug.LogWarning(GetType().Name + "InternalCreate(): Creating non pooled object. prefab: " + prefab.name);
                }

                return Instantiate(prefab, position, rotation) as GameObject;
            }
        }
        else
        {
            pool = prefab2pool[prefab];
        }
        // New instances are parented to dynamicBin rather than to the pool object.
        GameObject instance = pool.Instanciate(position, rotation, dynamicBin);

        // Add throws if the pool hands back an instance that is still registered, so an object
        // must be released before it can be handed out again.
        instance2pool.Add(instance, pool);

        return instance;
    }

    /// <summary>
    /// This method uses the object to retrieve the ObjectPool associated with it.
    /// This is done a lot to find the correct ObjectPool
    /// to recycle a GameObject into when the user is done with it.
    /// </summary>
    void InternalDestroy(GameObject obj)
    {
        if( obj == null)
        {
            return;
        }

        // Checked at destroy time, so objects that were pooled before pooling was turned off get
        // destroyed instead of returned.
        if (!enablePooling)
        {
            Destroy(obj);
            return;
        }
        // When we instantiate objects they can no longer be looked up in the prefab dictionary.
        // We use the instance dictionary instead.

        if (instance2pool.ContainsKey(obj))
        {
            if(debugPoolManager)
            {
                Debug.Log("Recyling object " +  obj.name);
            }

            ObjectPool foundPool = instance2pool[obj];
            // remove the pool from this dictionary before recycled the object. We need to do this
            // because recycling of particle systems etc could trigger freeing of the object before it
            // is completely done. if the objects gets freed it will be removed automatically and the following
            // remove command will fail.
            instance2pool.Remove(obj);
            foundPool.Recycle(obj);
        }
        else
        {
            // For some reason we're trying to destroy an unmanaged object. Its preferred 
            // if people dont call destroy on these because we want them to always go to the pool,
            // but we will catch this here and print the error message.

            if(debugPoolManager)
            {
                Debug.LogError(GetType().Name + ".InternalDestroy(): Destroying non-pooled object " + obj.name + ".");
            }
            // An unmanaged object is only detached and deactivated here, never destroyed, so it
            // stays in memory.
            obj.transform.parent = null;

            // we should never leave this function without knowing for sure it was recycled
            obj.SetActiveRecursivelyNoAlloc(false);
        }
    }

    IEnumerator InternalDestroy(GameObject obj, float delay)
    {
        // The object may be destroyed during the wait; InternalDestroy then returns early on the
        // null check.
        yield return new WaitForSeconds(delay);
        InternalDestroy(obj);
    }
    #endregion

    #region Static Methods

    /// <summary>
    /// AutoPooling
    /// </summary>
    public static void EndOfLevelAutoPool()
    {
        ObjectPoolManager poolManager = instance;
        if (poolManager == null)
        {
            return;
        }

        // Application.isPlaying keeps this from running outside play mode, for example in the
        // editor.
        if (poolManager.instance2pool != null && !applicationClosing && Application.isPlaying)
        {          
            // iterate all of the pooled objects. if we find any which have auto pooling enabled then
            // recycle them. important that these objects do not call recycle themselves because we're
            // already executing an iteration through the pool.
            GameObject[] poolKeys = new GameObject[poolManager.instance2pool.Keys.Count];
            poolManager.instance2pool.Keys.CopyTo(poolKeys, 0);       
            for (int i = 0; i < poolKeys.Length; i++)
            {
                GameObject obj = poolKeys[i];
                if (obj != null)
                {
                    // An earlier recycle in this same loop may already have removed this entry, so
                    // it is checked again.
                    if (poolManager.instance2pool.ContainsKey(obj) && poolManager.instance2pool[obj]!=null)
                    {
                        if (poolManager.instance2pool[obj].reclaimOnPoolDisable)
                        {
                            // weird task - need to activate the object temporarly so it can process the OnEndOfLevel function.
                            bool activeState = obj.activeSelf;
                            // SendMessage does not reach inactive objects, so the object is
                            // switched on for the call.
                            obj.SetActive(true);
                            obj.SendMessage("OnEndOfLevelAutoPool", SendMessageOptions.DontRequireReceiver);
                            // if they were active, make it active again, otherwise leave it in its original state
                            // it must be active if it has not yet been reclaimed.
                            obj.SetActive(obj.activeSelf && activeState);

                            // if the object has been destroy then its no problem because the destroy routine just exits.
                            if (obj.activeSelf)
                            {
                                // Inactive objects are taken as already reclaimed and stay
                                // registered in instance2pool.
                                poolManager.InternalDestroy(obj);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}

/*
 * Keeps one persistent controller that spawns configured prefabs, keeps them across scene loads
 * and announces a post-load moment to subscribers. The first instance to wake becomes the static
 * instance and spawns its own list. Each later instance hands its list to that first instance and
 * defers its Start to it. Tags of spawned, uniquely tagged objects go to CachedUniqueTagObjectMap,
 * and Start raises onPostLoad and then onPostLoad2.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitialisationController : MonoBehaviour
{
	#region Serializable class
	// Needed since we cannot use engine derived types.
    [System.Serializable]
	public class InitialiseParameters
	{
        GameObject instance;
		public GameObject prefab;
		public bool uniquelyTagged = true;
		public bool dontDestroyOnLoad = true;
		public bool activated = true;

	    public GameObject Instance
	    {
	        get
	        {
                // The lookup by the prefab's tag runs only while no instance is held, so prefab
                // must be set for uniquely tagged entries.
                if (this.instance == null && this.uniquelyTagged)
                {
                    this.instance = CachedUniqueTagObjectMap.GetObject(this.prefab.tag);
                }
                return instance;
	        }
	    }

	    public void Instantiate()
	    {
	        this.instance = UnityEngine.Object.Instantiate(this.prefab, Vector3.zero, Quaternion.identity) as GameObject;
	    }
	}
	#endregion
	
	public static event System.Action onPostLoad;
	#region Unity Editor Set
	public bool spawnScene;
	public InitialisationParameters[] initialisationOrder;
	public string[] cacheTags;
	private bool testSpawnScene;
	#endregion
	
	#region Public
	#endregion
	
	#region Protected
	#endregion
	
	#region private

    public bool noSpawnSceneDefined = true;
    private List<string> cacheTagsList = new List<string>();


	private static bool postLoadingCalled;
	private static InitialisationController instance;
	#endregion

    private static bool spawnSceneActive = false;

	public static void RegisterPostLoadMessageObject(System.Action postLoad)
	{
        InitialisationController.onPostLoad += postLoad;
		// A subscriber added after post-load has already fired is called at once, so late
		// registrants still run; this does not happen while a spawn scene is active.
		if (postLoadingCalled == true && InitialisationController.spawnSceneActive == false)
		{
			postLoad.Invoke();
		}
	}

    public static event System.Action onPostLoad2;

    public static void RegisterPostLoadMessageObject2(System.Action postLoad)
    {
        InitialisationController.onPostLoad2 += postLoad;
        if (postLoadingCalled == true && InitialisationController.spawnSceneActive == false)
        {
            postLoad.Invoke();
        }
    }
	
	public static void UnregisterPostLoadMessageObject(System.Action postLoad)
	{
        // Removes the callback from both events, so it undoes either registration method.
        InitialisationController.onPostLoad -= postLoad;
        InitialisationController.onPostLoad2 -= postLoad;
	}

    private void SpawnPrefabs(InitialisationParameters[] parameters, bool gamePlaying)
	{
        // Spawning runs in any of these cases: a spawn scene under test, a spawn scene during
        // BuildProcess (gamePlaying false), play in the editor without spawn-scene testing, or no
        // spawn scene defined, which is true by default.
        if ((this.spawnScene && this.testSpawnScene)
            || (this.spawnScene && gamePlaying == false)
            || (gamePlaying && Application.isEditor && this.testSpawnScene == false)
            || (this.noSpawnSceneDefined))
        {
            for (int index = 0; index < parameters.Length; ++index)
            {
                // Check to see if we have aquired the instance through the RTS editor.
                if (parameters[index].Instance == null && parameters[index].uniquelyTagged)
                {
                    parameters[index].Instance = CachedUniqueTagObjectMap.GetObject(parameters[index].prefab.tag);
                }

                // A new instance is created only when none exists and the entry is activated. An
                // entry left without an instance is skipped.
                if (parameters[index].Instance == null && parameters[index].activated)
                {
                    parameters[index].Instantiate();
                }

                if (parameters[index].Instance == null)
                {
                    continue;
                }

                if (parameters[index].dontDestroyOnLoad)
                {
                    // Parented under the persistent controller so it survives scene loads with it.
                    parameters[index].Instance.gameObject.transform.parent = this.transform;
                    UnityEngine.Object.DontDestroyOnLoad(parameters[index].Instance.gameObject);
                }

                if (parameters[index].uniquelyTagged)
                {
                    // Tags collected here are passed to AquireCachedObjects after spawning.
                    this.cacheTagsList.Add(parameters[index].Instance.tag);
                }
            }
        }
	}
	
	public void BuildProcess()
	{
        this.SpawnPrefabs(this.initialisationOrder, false);
	}
	
	public void Awake()
	{		
		if (InitialisationController.instance != null 
				&& InitialisationController.instance != this)
		{
            // A later controller resets postLoadingCalled so that registrations during this load
            // wait for Start, then lets the first instance spawn this list and refresh the tag
            // cache.
            InitialisationController.postLoadingCalled = false;
            InitialisationController.instance.SpawnPrefabs(this.initialisationOrder, true);
            CachedUniqueTagObjectMap.AquireCachedObjects (InitialisationController.instance.cacheTagsList.ToArray());
			return;
		}
		InitialisationController.instance = this;
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		InitialisationController.postLoadingCalled = false;
		
		if (this.cacheTags != null && this.cacheTags.Length > 0)
		{
			this.cacheTagsList.AddRange (this.cacheTags);
		}

        // Stored statically so that registration can hold back immediate post-load calls in a
        // spawn scene.
        InitialisationController.spawnSceneActive = this.spawnScene;   
        
        this.SpawnPrefabs(this.initialisationOrder, true);
		CachedUniqueTagObjectMap.AquireCachedObjects (this.cacheTagsList.ToArray());
	}
	
	private void Start()
	{
		if (InitialisationController.instance != null 
				&& InitialisationController.instance != this)
		{
			// Forwards to the first instance, which raises post-load again for the newly loaded
			// scene.
			InitialisationController.instance.Start();
			return;
		}
		
        // A spawn scene never marks post-load as done and never raises either event.
        if (spawnScene)
        {
            return;
        }
		InitialisationController.postLoadingCalled = true;
		
		if (InitialisationController.onPostLoad != null)
		{
			InitialisationController.onPostLoad();
		}
        if (InitialisationController.onPostLoad2 != null)
        {
            InitialisationController.onPostLoad2();
        }
	}
}

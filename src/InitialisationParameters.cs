/*
 * Describes one prefab entry in a controller's initialisation order and holds the spawned or found
 * instance; it runs in edit mode so that Update can rename the object after its prefab.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InitialisationParameters : MonoBehaviour
{
    GameObject instance;
    public GameObject prefab;

    public GameObject Instance
    {
        get
        {
            // Falls back to a lookup by the prefab's tag only while no instance is held.
            if (this.instance == null && this.uniquelyTagged)
            {
                this.instance = CachedUniqueTagObjectMap.GetObject(this.prefab.tag);
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void Instantiate()
    {
        this.instance = UnityEngine.Object.Instantiate(this.prefab, Vector3.zero, Quaternion.identity) as GameObject;
    }

    public bool uniquelyTagged = true;
    public bool dontDestroyOnLoad = true;
    public bool activated = true;

    void Update()
    {
        if (!Application.isPlaying && prefab != null)
        {
            name = "InitialiseParameters_" + prefab.name;
        }
    }
}

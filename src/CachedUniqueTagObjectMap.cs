using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Static map from tag to the single scene object carrying it. A null entry is looked up again on
/// the next request rather than trusted.
/// </summary>
public class CachedUniqueTagObjectMap
{
	// Each scene must load an instance of a InitialisationController that has a copy of each
	// of the uniquely tagged objects, otherwise they will not be found.
	private static Dictionary<string, GameObject> cachedObjects = new Dictionary<string, GameObject>(50);
	private static bool preCached = false;
	
	public static void AquireCachedObjects(string[] preCacheTags)
	{
		// First refresh any null objects in the cache.
		string[] keys = new string[CachedUniqueTagObjectMap.cachedObjects.Keys.Count];
		CachedUniqueTagObjectMap.cachedObjects.Keys.CopyTo(keys, 0);
		// Keys are copied to an array first because assigning through the indexer while
		// enumerating Keys would invalidate the enumerator.
		for (int keyIndex = 0; keyIndex < keys.Length; ++keyIndex)
		{
			if (CachedUniqueTagObjectMap.cachedObjects[keys[keyIndex]] == null)
			{
				CachedUniqueTagObjectMap.cachedObjects[keys[keyIndex]] = GameObject.FindWithTag(keys[keyIndex]);
			}
		}
		
		// Secondly, aquire pre-cache tags.
		if (!CachedUniqueTagObjectMap.preCached)
		{
			// Pre-cache tags are taken only once per run; later calls only refill entries that
			// have become null.
			CachedUniqueTagObjectMap.preCached = true;
			for (int index = 0; index < preCacheTags.Length; ++index)
			{
				string tag = preCacheTags[index];
				if (CachedUniqueTagObjectMap.cachedObjects.ContainsKey(tag) == false)
				{
					CachedUniqueTagObjectMap.cachedObjects[tag] = GameObject.FindWithTag(tag);
				}
			}
		}
	}

	public static GameObject GetObject(string tag)
	{
		// An empty or null tag returns null without touching the cache or FindWithTag.
		if (tag == null || tag == "") { return null; }
		
		if (CachedUniqueTagObjectMap.cachedObjects.ContainsKey(tag)
						&& CachedUniqueTagObjectMap.cachedObjects[tag] != null)
		{
			return CachedUniqueTagObjectMap.cachedObjects[tag];
		}
		
		GameObject returnObject = GameObject.FindWithTag(tag);
		// A failed lookup still stores null, so the key exists and is searched again on the next
		// call.
		CachedUniqueTagObjectMap.cachedObjects[tag] = returnObject;
		return returnObject;
	}
}

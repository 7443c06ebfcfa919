/*
 * Extension helpers that walk a GameObject's transform hierarchy, either up through parents to
 * find components or down through children to set the layer or active state.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Returns the T on this object, or else the one on the nearest ancestor that has one; returns
	/// null once the root is passed.
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component != null)
		{
			return component;
		}
		
		if (gameObject.transform.parent != null)
		{
			return gameObject.transform.parent.gameObject.GetComponentInParents<T>();
		}
		return null;
	}
	
	/// <summary>
	/// Collects at most one T per level, ordered from this object up to the root, and returns an
	/// empty array when none is found.
	/// </summary>
	public static T[] GetComponentsInParents<T>(this GameObject gameObject) where T : Component
	{
        List<T> returnList = new List<T>();
		T component = gameObject.GetComponent<T>();
		if (component != null)
		{
			returnList.Add(component);
		}
		
		if (gameObject.transform.parent != null)
		{
			T[] components = gameObject.transform.parent.gameObject.GetComponentsInParents<T>();
            if (components != null && components.Length > 0)
            {
                returnList.AddRange(components);
            }
		}
		return returnList.ToArray();
	}
	
	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		SetLayerRecursively(gameObject.transform, layer);
	}
	
	public static void SetLayerRecursively (Transform transform, int layer)
	{
		transform.gameObject.layer = layer;
		for(int index = 0; index < transform.childCount; ++index)
		{
			SetLayerRecursively(transform.GetChild(index), layer);
		}
	}
	
	public static void SetActiveRecursivelyNoAlloc (this GameObject gameObject, bool active)
	{
		SetActiveRecursivelyNoAlloc (gameObject.transform, active);
	}
	
	public static void SetActiveRecursivelyNoAlloc (Transform transform, bool active)
	{
		// Only this object's flag changes, but its children become inactive in the hierarchy along
		// with it.
		transform.gameObject.SetActive(active);
	}
}

using UnityEngine;
using System;

/// <summary>
/// Holder whose inactive children are destroyed after each post-load callback.
/// </summary>
public class DynamicBin : MonoBehaviour {
	
	#region Unity Editor Set
	#endregion
	
#region Public
#endregion
	
#region Protected
#endregion

#region private
	
	static private DynamicBin dynamicBinInstance;
#endregion
	public static DynamicBin GetInstance()
	{
		return dynamicBinInstance;
	}	
	
	public static bool InstanceExists()
	{
		return (dynamicBinInstance != null);
	}


	private void Awake()
	{
		// The newest instance replaces any earlier one as the static instance.
		dynamicBinInstance = this;
		InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
	}
	
	private void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}	
	
	public void OnPostLoad()
	{
		PurgeDisabledChildren ();
	}
	
	// Destroy any disabled child components on a post load.
	// No need for this function to be called OnEnable as we will never re-activate the components, and therefore
	// this object.
	private void PurgeDisabledChildren()
	{
		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// during this loop.
		for ( int index = 0; index < transform.childCount; index ++)
		{
			Transform childTransform = transform.GetChild(index);
			if (childTransform.gameObject.activeSelf == false)
			{
				UnityEngine.Object.Destroy (childTransform.gameObject);
			}
		}
	}
	
	void OnEnable () {
	
	}
}

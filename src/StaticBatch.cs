/*
 * Once post-load initialisation runs, combines this object's child meshes for static batching when
 * activated is set.
 */
using UnityEngine;

public class StaticBatch : MonoBehaviour
{
	public bool activated = true;
	
	void Awake()
	{
		InitialisationController.RegisterPostLoadMessageObject2( OnPostLoad );
	}
	
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject( OnPostLoad );
	}
	
	public void OnPostLoad()
	{
		if( activated == true ) {
			StaticBatchingUtility.Combine( gameObject );
		}
	}
}

/*
 * Destroys its own GameObject when the post-load callback it registered in Awake fires; OnDestroy
 * unregisters it.
 */
using UnityEngine;

public class DisableOnPostLoad : MonoBehaviour
{
	public void OnPostLoad()
	{
		Destroy(gameObject);
	}
	
	void Awake()
	{
		InitialisationController.RegisterPostLoadMessageObject2(OnPostLoad);
	}
	
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}
}

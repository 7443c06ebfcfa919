using UnityEngine;

/// <summary>
/// Spawns a pooled help prompt under parentTransform and removes it again, either on Start, after a
/// timeout, or through OnTrigger. It can also repeat the show timer after each hide.
/// </summary>
public class HelpTapMe : MonoBehaviour
{
	// events for displaying
	public enum DisplayEvents
	{
		Start,
		Timeout,
		CustomEvent,
		OnTrigger
	}
	
	public Transform 	parentTransform;			// object that will be where the instantiated help will be
	public GameObject 	helpAssetPrefab;			// prefab for help to be instantiated
	public DisplayEvents showWhen;					// event when to automatically show
	public DisplayEvents hideWhen;					// event when to automatically hide
	public float		showTimeout;				// timer for automatically showing help when start or disable is true
	public float		hideTimeout;				// timer for automatically hiding help when hideWhen as DisplayEvents.Timeout is specified
	public bool 		restartTimerOnHide = true;	// start showTimer again when automatically hide occurs
	public bool 		activated = true;			// toggle
	public bool 		hideOnDestroy;				// hide on script disable
	public bool 		forceNotPooled;				// destroy asset instead of returning to pool
	public Vector3		offset = Vector3.zero;		// isntance position offset from parent
	
	GameObject helpInstance;

	// when using as a Invoke Component	
	void OnTrigger()
	{
		if( showWhen == DisplayEvents.OnTrigger ) {
			ShowHelp();
		}
		if( hideWhen == DisplayEvents.OnTrigger ) {
			HideHelp();
		}
	}

	void OnDisable()
	{
		if( hideOnDestroy ) {
			HideHelp();
		}
	}
		
	void Start ()
	{
		// ensure something is here
		if( parentTransform == null ) {
			parentTransform = transform;
		}

		// show
		if( showWhen == DisplayEvents.Start ) {
			ShowHelp();
		}
		
		if( showWhen == DisplayEvents.Timeout ) {
			// Invoke uses scaled time, so the timeout stops while timeScale is 0.
			Invoke( "ShowHelp", showTimeout );
		}
		
		// hide
		if( hideWhen == DisplayEvents.Start ) {
			HideHelp();
		}
		
		if( hideWhen == DisplayEvents.Timeout ) {
			Invoke( "HideHelp", hideTimeout );
		}
	}
	
	// create instance
	public void ShowHelp()
	{
		// Only one instance exists at a time. Repeated show calls do nothing while one is
		// displayed.
		if( helpInstance != null ) {
			return;
		}
		
		if( !activated ) {
			return;
		}
		// kill any other pending show timer
		CancelInvoke( "ShowHelp" );
		
		helpInstance = ObjectPoolManager.InstantiatePooled( helpAssetPrefab, parentTransform.position, parentTransform.rotation );
		helpInstance.transform.parent = parentTransform;
		helpInstance.transform.localPosition = offset;
		
		if( hideWhen == DisplayEvents.Timeout ) {
			// hide on timeout
			Invoke( "HideHelp", hideTimeout );
		}
	}
	
	public void HideHelp()
	{
		// kill any timers
		CancelInvoke();
		
		// destroy instance
		if( helpInstance != null ) {
			// The instance is unparented first so that the pool or Destroy does not leave it
			// attached under parentTransform.
			helpInstance.transform.parent = null;
			if( forceNotPooled ) {
				Destroy( helpInstance );
			}else {
				ObjectPoolManager.DestroyPooled( helpInstance );
			}
		}
		
		// begin showing process again
		if( restartTimerOnHide ) {
			// This makes show and hide cycle endlessly while restartTimerOnHide is set. ShowHelp
			// still refuses to show when activated is false.
			Invoke( "ShowHelp", showTimeout );
		}
		
		helpInstance = null;
	}	
}

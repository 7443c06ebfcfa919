/*
 * Cycles a GameObject through a list of toggle states, each shown by restoring its object's
 * original layer and hidden by moving it and its children to a layer taken from a mask. An input
 * release, delivered as the OnInputUp message, advances to the next state with wrap-around and
 * plays a click sound. Activate and Deactivate also fire the state's invoker events, and Activate
 * plays the state's own sound, while the Quiet variants only switch layers. Awake hides every
 * state and then quietly shows the one at currentToggleStateIndex.
 */
using System;
using UnityEngine;

public class UIToggle : MonoBehaviour {

	public bool debugEvents;

	public AudioSource audioNode;
	public AudioClip onUpSound;

	public bool resetOnEnable;
	public int resetState;

	[Serializable]
	public class ToggleState
	{
		public string name="newState";
		public GameObject toggleStateObject;
		public LayerMask deactivatedLayerMask;
		public AudioClip toggleStateActiveSound;

		/// <summary>
		/// Private, so Unity does not serialise it; it is set by the first Initialise call from
		/// UIToggle.Awake.
		/// </summary>
		AudioSource audioNode;

		int deactivatedLayer;
		int originalLayer;

		public InvokerComponent onActivatedEvent;
		public InvokerComponent onDeactivatedEvent;

		bool initialisedLayers=false;

		public void Initialise (AudioSource audioNode)
		{
			if (this.audioNode == null) {
				this.audioNode = audioNode;
			}

			// Layers are captured before the object is moved, otherwise originalLayer would record
			// the hidden layer.
			SetLayerVariables ();
			toggleStateObject.SetLayerRecursively (deactivatedLayer);
		}
		
		/// <summary>
		/// Runs once per state: the original layer is whatever the object had on the first call,
		/// and the hidden layer is the first index MaskToIndcies returns.
		/// </summary>
		void SetLayerVariables ()
		{
			if (initialisedLayers) {
				return;
			}
			initialisedLayers = true;
			deactivatedLayer = deactivatedLayerMask.MaskToIndcies () [0];
			originalLayer = toggleStateObject.layer;
		}

		public void QuietActivate ()
		{
			if (!initialisedLayers) {
				SetLayerVariables ();
			}

			if (toggleStateObject != null) {
				toggleStateObject.SetLayerRecursively (originalLayer);
			} else {
				Debug.LogError ("UIToggle.QuietActivate(): toggleStateObject == null gameObject: "+name);
			}

		}


		public void Activate ()
		{
			if (!initialisedLayers) {
				SetLayerVariables ();
			}


			// The event fires before the layer change, while the object is still on its hidden
			// layer.
			if (onActivatedEvent != null) {
				onActivatedEvent.Fire ();
			}

			toggleStateObject.SetLayerRecursively (originalLayer);

			if (audioNode != null && toggleStateActiveSound != null) {
				audioNode.PlayOneShot (toggleStateActiveSound, AudioListener.volume);
			}
		}

		public void QuietDeactivate ()
		{
			if (!initialisedLayers) {
				SetLayerVariables ();
			}

			if (toggleStateObject != null) {
				toggleStateObject.SetLayerRecursively (deactivatedLayer);
			} else {
				Debug.LogError ("UIToggle.QuietDeactivate(): toggleStateObject == null gameObject: "+name);
			}
		}

		public void Deactivate ()
		{
			if (!initialisedLayers) {
				SetLayerVariables ();
			}
			
			if (onDeactivatedEvent != null) {
				onDeactivatedEvent.Fire ();
			}
			
			toggleStateObject.SetLayerRecursively (deactivatedLayer);
		}
	}

	public int CurrentToggleStateIndex {
		get {
			return currentToggleStateIndex;
		}
	}

	public ToggleState[] toggleStates;
	public int currentToggleStateIndex;

	/// <summary>
	/// Prefers an AudioSource on this object, then one among its parents; every state gets the same
	/// source.
	/// </summary>
	void Awake ()
	{
		
		if (audioNode == null) {
			audioNode = audio;
		}
		if (audioNode == null) {
			audioNode=gameObject.GetComponentInParents<AudioSource>();
		}

		foreach (ToggleState toggleState in toggleStates) {
			toggleState.Initialise(audioNode);
		}
		//clamp within range just for debugging, i suppose it's a bit early for InitialisationControl's worth
		currentToggleStateIndex = currentToggleStateIndex % toggleStates.Length;
		// E.g. index 4 with three states wraps to 1, which is shown without events or sound.
		toggleStates[currentToggleStateIndex].QuietActivate();
	}
	
	/// <summary>
	/// Uses the quiet path, so re-enabling restores resetState without events or sounds.
	/// </summary>
	void OnEnable ()
	{
		if (resetOnEnable) {
			QuietlySetToggleState(resetState);
		}
	}
	
	void FireEvent (Invoker unityEvent)
	{
		//debug logging required to easily track unity events within the scene because the 
		//these events are basically relationships within an object model that don't appear in source code
		if (debugEvents) {
			Debug.Log (GetType ().ToString () + " " + gameObject.name + ": Triggering UnityEvent " + unityEvent.name + ".");
		}

		//fire sendMessage or static callbacks
		//even if the UnityEvent is not bound this script will log an error to ensure the event is eventually connected
		//	when it's tested 
		//however events with no listening callbacks are very valid and don't log errors
		unityEvent.Fire (debugEvents);
	}

	/// <summary>
	/// Advances by one with wrap-around, e.g. from index 2 of three states to 0; the old state's
	/// deactivate event fires before the new state's activate event.
	/// </summary>
	public void ChangeToggleState ()
	{
		if (toggleStates == null) {
			Debug.LogError(GetType().Name+".ChangeToggleState(): There are no states defined on GameObject "+gameObject.name+".");
		}

		//toggle through the states specified
		toggleStates [currentToggleStateIndex].Deactivate ();
		currentToggleStateIndex++;
		currentToggleStateIndex = currentToggleStateIndex % toggleStates.Length;
		toggleStates [currentToggleStateIndex].Activate ();
	}

	public void OnInputUp (InputData inputData)
	{
		ChangeToggleState ();

		// The new state's own sound may already have played from Activate, so both sounds can play
		// on one release.
		if (audioNode != null && onUpSound != null) {
			audioNode.PlayOneShot (onUpSound, AudioListener.volume);
		}
	}

	/// <summary>
	/// If the current index is out of range or its state is null, nothing is deactivated and an
	/// error is logged, but the target is still shown.
	/// </summary>
	public void QuietlySetToggleState (int stateIndex)
	{
		if (stateIndex<0 || stateIndex>=toggleStates.Length){
			Debug.LogWarning(gameObject.name+" "+GetType().Name+".SetToggleState(): state index our of range. stateIndex = "+stateIndex+".");
			return;
		}
		if (currentToggleStateIndex >=0 && currentToggleStateIndex < toggleStates.Length && toggleStates [currentToggleStateIndex]!=null){
			toggleStates [currentToggleStateIndex].QuietDeactivate ();
		}else{
			Debug.LogError("UIToggle.QuietlySetToggleState() default state is null.");
		}
		currentToggleStateIndex = stateIndex;
		toggleStates [currentToggleStateIndex].QuietActivate ();
	}

	/// <summary>
	/// Same steps as QuietlySetToggleState but through Deactivate and Activate, so events and the
	/// state sound fire.
	/// </summary>
	void SetToggleState(int stateIndex)
	{
		if (stateIndex<0 || stateIndex>=toggleStates.Length){
			Debug.LogWarning(gameObject.name+" "+GetType().Name+".SetToggleState(): state index our of range. stateIndex = "+stateIndex+".");
			return;
		}
		toggleStates [currentToggleStateIndex].Deactivate ();
		currentToggleStateIndex = stateIndex;
		toggleStates [currentToggleStateIndex].Activate ();
	}
}

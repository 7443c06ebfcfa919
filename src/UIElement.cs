/*
 * Tracks a UI object's state among Disabled, Normal, Hover and Active, and plays the animation
 * clips set up for each step between states. Input methods copy the incoming data, change state
 * and forward the same event by SendMessage to any components on the GameObject that define those
 * handlers. ChangeState only records a pending transition, and LateUpdate then plays it as a chain
 * of adjacent-state transitions, so several changes in one frame collapse into one path.
 * Transitions stay suspended until InitialisationController calls Initialise, and disabling can
 * move the object to another layer and back.
 */
using System;
using UnityEngine;

public class UIElement : MonoBehaviour
{
	
	/// <summary>
	/// The declaration order is the path LateUpdate walks: going from Disabled to Active plays
	/// Disabled→Normal, Normal→Hover and Hover→Active, so reordering the members changes which
	/// transitions play.
	/// </summary>
	public enum UIElementState
	{
		Disabled,
		Normal, //animation state
		Hover, //animation state
		Active  //animation state
	}

	[Serializable]
	public class UIElementTransition
	{
		public UIElementState fromState;
		public UIElementState toState;
		public AnimationClip[] animations;
		public bool inspectorFoldout;
	
		public UIElementTransition (UIElementState newFromState, UIElementState newToState, AnimationClip[] newAnimations)
		{
			fromState = newFromState;
			toState = newToState;
			animations = newAnimations;
			inspectorFoldout = false;
		}
	
		/// <summary>
		/// Plays each clip in turn; null clips and clips with no state on the Animation are skipped
		/// with a warning without stopping the rest. With instantTransition each clip jumps to its
		/// end and is sampled, so the final pose shows at once.
		/// </summary>
		public void Trigger (Animation target, bool instantTransition, bool debug)
		{
			if (animations == null) {
				return;
			}
			//play the animation for this transition
			foreach (AnimationClip animation in animations) {
				if (animation==null){
					Debug.LogWarning(target.gameObject.GetType().Name+" "+target.gameObject.name+" transition from "+fromState+" to "+toState + ": an animation is null.");
					continue;
				}
				bool hasAnimationState = target[animation.name] != null;
				if (!hasAnimationState){
					Debug.LogWarning(target.gameObject.GetType().Name+" "+target.gameObject.name+" transition from "+fromState+" to "+toState + " failed to set animation "+animation.name+".");
					continue;
				}
				if (debug){
					Debug.Log(GetType().Name+".Trigger(): playing state transition animation "+animation.name+".");
				}
				target.Play (animation.name);
				if (instantTransition){
					target[animation.name].normalizedTime=1;
					target.Sample();
				}
			}
		}
	}

	[HideInInspector]
	public UIElementTransition[] transitions;
	public bool startDisabled;
	public bool debugState;
	public Animation animationComponent;

	int originalUILayer;
	bool registeredWithInitialisationController;

	/// <summary>
	/// Starts true so TriggerTransition plays nothing until Initialise runs; state still changes
	/// before then, but LateUpdate discards those requests.
	/// </summary>
	bool suspendTransitions=true;

	public bool activateChildrenWhileActive;
	
	/// <summary>
	/// Falls back to this GameObject's own Animation, and defers setup to the post-load callback.
	/// </summary>
	void Awake ()
	{
		if (animationComponent == null) {
			animationComponent = animation;
		}
		InitialisationController.RegisterPostLoadMessageObject (Initialise);
		registeredWithInitialisationController = true;
	}

	void OnEnable() 
	{
		//I wasn't aware that disabling the animation component didn't stop OnEnable/OnDisable from triggering so this gives a sense of parity between them
		if (animationComponent != null) {
			animationComponent.enabled=true;
		}
	}
	
	
	void OnDisable() 
	{
		if (animationComponent != null) {
			animationComponent.enabled=false;
		}
	}
	
	void OnDestroy ()
	{
		UnregisterWithInitialisationController ();
	}

	void UnregisterWithInitialisationController ()
	{
		if (registeredWithInitialisationController) {
			InitialisationController.UnregisterPostLoadMessageObject (Initialise);
			registeredWithInitialisationController = false;
		}
	}
	
	void Initialise ()
	{
		// An instant disable, so a start-disabled element snaps to its disabled pose without
		// playing the animation when transitions resume.
		if (startDisabled) {
			Disable (true);
		}

		suspendTransitions = false;
		// Unregisters after the first call, so Initialise runs once; the flag also keeps OnDestroy
		// from unregistering again.
		UnregisterWithInitialisationController ();
	}
	
	void TriggerTransition (UIElementState fromState, UIElementState toState, bool instantTransition)
	{
		if (suspendTransitions) {
			return;
		}			
		// Every entry with a matching from/to pair plays, so duplicate entries all fire.
		foreach (UIElementTransition transition in transitions) {
			if (transition.fromState == fromState && transition.toState == toState) {
				if (debugState) {
					Debug.Log (GetType ().Name + ".TriggerTransition(): Transitioning from state: " + fromState.ToString () + " to state " + toState.ToString () + ".");
				}
				transition.Trigger (animationComponent, instantTransition, debugState);
			}
		}
	}

	class TransitionRequest
	{
		public bool instantTransition;
		public UIElementState stateFrom=UIElementState.Normal;
		public UIElementState stateTo=UIElementState.Normal;
		public TransitionRequest (UIElementState _from, UIElementState _to, bool _instantTransition){
			stateFrom=_from;
			stateTo=_to;
			instantTransition=_instantTransition;
		}
	}

	TransitionRequest pendingTransition;
	UIElementState state = UIElementState.Normal;
	void ChangeState (UIElementState newState)
	{
		ChangeState(newState,false);
	}
	
	/// <summary>
	/// If a request is already pending this frame, its original from state is kept and only the
	/// target and instant flag change, e.g. Hover→Active then Active→Normal leaves one request
	/// Hover→Normal.
	/// </summary>
	void ChangeState (UIElementState newState, bool instantTransition)
	{
		if (state == newState) {
			return;
		}
		if (debugState) {
			Debug.Log (GetType ().ToString () + " " + gameObject.name + " state Changed to " + state.ToString ());
		}
		
		if (pendingTransition==null){
			pendingTransition=new TransitionRequest(state,newState,instantTransition);
		}else{
			pendingTransition.stateTo=newState;
			pendingTransition.instantTransition=instantTransition;
		}
		
		state = newState;
	}
	
	//Late update ensures that all proceeding normal update events aren't ignored
	//Giving a chance for the last event to be proecessed by late updates
	public void LateUpdate ()
	{
		// Steps one enum value at a time from stateFrom to stateTo, triggering each adjacent pair.
		// Example: Active(3) to Normal(1) gives increment -1, plays Active→Hover and Hover→Normal,
		// and stops at i=0 because finish-i is 1. When the request ends on its start state, the
		// condition fails at once and nothing plays.
		if (pendingTransition!=null){
			int start=(int)pendingTransition.stateFrom;
			int finish=(int)pendingTransition.stateTo;
			int increment=1;
			if (start>finish){
				increment=-1;
			}
			for (int i=start+increment; finish-i != -increment; i+=increment){
				TriggerTransition((UIElementState)start,(UIElementState)i,pendingTransition.instantTransition);
				start=i;
			}
			// Cleared even while transitions are suspended, so requests made before Initialise are
			// dropped.
			pendingTransition=null;
		}
	}
	
	/// <summary>
	/// Holds a separate copy, so later changes to the caller's object do not alter it.
	/// </summary>
	UIElementInputData lastUIElementInputData = new UIElementInputData ();
	public bool blockInput = true;
	
	public UIElementState State {
		get {
			return state;
		}
	}

	public UIElementInputData LastUIElementInputData {
		get {
			return lastUIElementInputData;
		}
	}
	
	/// <summary>
	/// Receivers reached by SendMessage already read State as Active, since ChangeState runs first;
	/// only the animation waits for LateUpdate.
	/// </summary>
	public void InputDown (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);
		
		ChangeState (UIElementState.Active);
		SendMessage ("OnInputDown", inputData, SendMessageOptions.DontRequireReceiver);
		// Set after the message: blockInput adds to what receivers marked processed.
		inputData.processed |= blockInput;
	}
	
	public void InputUp (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);

		ChangeState (UIElementState.Hover);
		SendMessage ("OnInputUp", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}
	
	public void InputCancel (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);
		
		ChangeState (UIElementState.Normal);
		SendMessage ("OnInputCanceled", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}
	
	public void InputHoverBegin (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);

		ChangeState (UIElementState.Hover);
		SendMessage ("OnInputHoverBegin", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}
	
	/// <summary>
	/// Used when a child element is hovered: there is no input data to copy, so the stored data is
	/// only marked invalid and processed is not touched.
	/// </summary>
	public void InputHoverBegin (UIElement childElement)
	{
		lastUIElementInputData.valid=false;

		ChangeState (UIElementState.Hover);
		SendMessage ("OnInputHoverBegin", childElement, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Neither copies the data nor sets processed; it invalidates the stored data and returns to
	/// Normal.
	/// </summary>
	public void InputHoverEnd (UIElementInputData inputData)
	{
		lastUIElementInputData.valid=false;

		ChangeState (UIElementState.Normal);
		SendMessage ("OnInputHoverEnd", inputData, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Moved, stationary and tapped events reach receivers without any state change.
	/// </summary>
	public void InputMoved (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);
		
		SendMessage ("OnInputMoved", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}

	public void InputStationary (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);
		
		SendMessage ("OnInputStationary", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}

	public void InputTapped (UIElementInputData inputData)
	{
		lastUIElementInputData = new UIElementInputData (inputData);
		
		SendMessage ("OnInputTapped", inputData, SendMessageOptions.DontRequireReceiver);
		inputData.processed |= blockInput;
	}
	
	public void Enable ()
	{
		Enable (false);
	}
	
	/// <summary>
	/// Only leaves Disabled: restores the layer saved by Disable(int,bool) and returns to Normal;
	/// in any other state it just logs when debugState is set.
	/// </summary>
	public void Enable (bool instantTransition)
	{
		if (state == UIElementState.Disabled) {
			gameObject.layer = originalUILayer;
			ChangeState (UIElementState.Normal,instantTransition);
		} else {
			if (debugState) {
				Debug.LogWarning ("Enabling already enabled UIElement " + gameObject.name + ".");
			}
		}
	}

	public void Disable ()
	{
		Disable (false);
	}
	public void Disable (bool instantTransition)
	{
		if (state != UIElementState.Disabled) {
			UIElementManager.DisableUIElement (this,instantTransition);
		} else {
			if (debugState) {
				Debug.LogWarning ("Disabling already disabled UIElement " + gameObject.name + ".");
			}
		}
	}

	/// <summary>
	/// Saves the current layer for Enable to restore, moves to disabledUILayer, queues the Disabled
	/// transition, then notifies UIElementManager.
	/// </summary>
	public void Disable (int disabledUILayer, bool instantTransition)
	{
		if (state != UIElementState.Disabled) {
			originalUILayer = gameObject.layer;
			gameObject.layer = disabledUILayer;
			ChangeState (UIElementState.Disabled,instantTransition);
			UIElementManager.DisableUIElement(this,instantTransition);
		} else {
			if (debugState) {
				Debug.LogWarning ("Disabling already disabled UIElement " + gameObject.name + ".");
			}
		}
	}
	
	public void IgnoreInput(UIElementInputData input)
	{
		UIElementManager.IgnoreUIElement(this,input);
	}
	
	/// <summary>
	/// Moves the object to another layer without entering Disabled, so Enable does not undo it and
	/// RecieveInput restores the layer instead. Both this and Disable(int,bool) write
	/// originalUILayer, so each overwrites the layer the other saved.
	/// </summary>
	public void IgnoreInput (int disabledUILayer)
	{
		if (state != UIElementState.Disabled) {
			if (debugState) {
				Debug.LogWarning ("Ignoring Input UIElement " + gameObject.name + ".");
			}
			originalUILayer = gameObject.layer;
			gameObject.layer = disabledUILayer;
			ChangeState (UIElementState.Normal);
		} else {
			if (debugState) {
				Debug.LogWarning ("Ignoring Input already disabled UIElement " + gameObject.name + ".");
			}
		}
	}
	
	public void RecieveInput ()
	{
		if (state != UIElementState.Disabled) {
			if (debugState) {
				Debug.LogWarning ("Reveicing Input UIElement " + gameObject.name + ".");
			}
			gameObject.layer = originalUILayer;
		} else {
			if (debugState) {
				Debug.LogWarning ("Telling a disabled object to receive input " + gameObject.name + ".");
			}
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// A menu screen that UIMenuManager shows, hides and animates on and off. The menu's components
/// are told of each transition with OnTransitionOn and OnTransitionOff.
/// </summary>
public class UIMenu : MonoBehaviour
{
	/// <summary>
	/// The animations a menu plays for one transition type in one direction.
	/// </summary>
	[Serializable]
	public class UIMenuTransition
	{
		public enum Direction
		{
			On,
			Off
		}

		public UIMenuManager.TransitionType transitionType;
		public Direction direction;
		public AnimationClip[] animations;
		public bool inspectorFoldout;

		/// <summary>
		/// Plays each clip the Animation component has a state for and returns the longest length.
		/// </summary>
		public float Trigger(Animation target)
		{
			float length = 0f;
			if (animations == null)
			{
				return length;
			}
			foreach (AnimationClip animation in animations)
			{
				if (animation == null || target[animation.name] == null)
				{
					Debug.LogWarning(target.gameObject.name + " menu transition " + transitionType + " " + direction + ": an animation is missing.");
					continue;
				}
				target.Stop(animation.name);
				target.Play(animation.name);
				length = Mathf.Max(length, target[animation.name].length);
			}
			return length;
		}
	}

	public UIMenu menuBackground;
	public bool keepCurrentBackground;
	public bool DetectInputOnTransition;
	public UIMenuTransition[] transitions;
	public Animation animationComponent;

	/// <summary>
	/// Counts down an off transition in real time, as UIMenuManager does; the menu hides itself
	/// when it runs out.
	/// </summary>
	float deactivateTimer;
	bool deactivating;

	void Awake()
	{
		if (animationComponent == null)
		{
			animationComponent = animation;
		}
	}

	/// <summary>
	/// Shows the menu's object, which UIMenuManager may have hidden at start; a pending hide from
	/// an earlier off transition is dropped.
	/// </summary>
	public void Activate(UIMenuManager manager)
	{
		deactivating = false;
		gameObject.SetActiveRecursivelyNoAlloc(true);
	}

	public void Deactivate()
	{
		deactivating = false;
		gameObject.SetActiveRecursivelyNoAlloc(false);
	}

	/// <summary>
	/// Returns how long the transition takes: the longest animation set up for this type and
	/// direction, or 0 when there is none, in which case an off transition hides the menu at once.
	/// </summary>
	public float Transition(UIMenuManager.TransitionType transitionType, UIMenuTransition.Direction direction)
	{
		float length = 0f;
		if (animationComponent != null && transitions != null)
		{
			foreach (UIMenuTransition transition in transitions)
			{
				if (transition.transitionType == transitionType && transition.direction == direction)
				{
					length = Mathf.Max(length, transition.Trigger(animationComponent));
				}
			}
		}

		if (direction == UIMenuTransition.Direction.On)
		{
			deactivating = false;
			BroadcastMessage("OnTransitionOn", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			BroadcastMessage("OnTransitionOff", SendMessageOptions.DontRequireReceiver);
			if (length > 0f)
			{
				deactivating = true;
				deactivateTimer = length;
			}
			else
			{
				Deactivate();
			}
		}
		return length;
	}

	void Update()
	{
		if (deactivating)
		{
			deactivateTimer -= DeltaRealtime.deltaRealtime;
			if (deactivateTimer <= 0f)
			{
				Deactivate();
			}
		}
	}
}

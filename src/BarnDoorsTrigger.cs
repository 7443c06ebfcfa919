/*
 * Swings barn doors outward or inward when a body with a rigidbody enters the trigger. The
 * direction depends on that body's velocity relative to this object's forward axis, and the door
 * sound plays in both cases.
 */
using UnityEngine;

public class BarnDoorsTrigger : MonoBehaviour
{
	public Animation animationNode;
	public AudioSource audioSource;
	public AnimationClip outwardsAnimation;
	public AnimationClip inwardsAnimation;
	
	string inwardsName;
	string outwardsName;
	
	void Awake()
	{
		inwardsName = inwardsAnimation.name;
		outwardsName = outwardsAnimation.name;
	}
	
	void OnTriggerEnter(Collider otherCollider)
	{
		if(otherCollider.attachedRigidbody != null)
		{
			//find direction animal is heading into trigger
			float velocityDot = Vector3.Dot(transform.forward, otherCollider.attachedRigidbody.velocity);
			
			// A negative dot product means the body moves against transform.forward. For example,
			// velocity (0,0,-3) against forward (0,0,1) gives -3, which plays the outward clip. A
			// dot product of exactly zero, from a still or sideways-moving body, plays nothing.
			if(velocityDot < 0)
			{
				animationNode.CrossFade(outwardsName);
				audioSource.Play();
			}
			else if(velocityDot > 0)
			{
				animationNode.CrossFade(inwardsName);
				audioSource.Play();
			}
		}
	}
}

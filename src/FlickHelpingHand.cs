/*
 * Resets a hand animation to its first frame and hides the hand each time it is enabled, then aims
 * it once on its first LateUpdate.
 */
using UnityEngine;

public class FlickHelpingHand : MonoBehaviour
{
	string animationName = string.Empty;
	public LookAtXYZ lookAt;
	public Animation animationNode;
	public Renderer handRenderer;
	bool firstUpdate = true;

	void Awake()
	{
		animationName = animationNode.clip.name;
	}

	void OnEnable()
	{
		animationNode[animationName].time = 0;
		animationNode.Sample();
		firstUpdate = true;
		handRenderer.enabled = false;
	}

	void LateUpdate()
	{
		if(firstUpdate)
		{
			this.lookAt.LookAt();
			firstUpdate = false;
		}
	}
}

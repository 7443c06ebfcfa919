/*
 * Flips a popup's pointer line and banner to whichever side faces up on screen when it is enabled.
 */
using UnityEngine;

public class InfoPopup : MonoBehaviour
{
	public Animation animationNode;
	public Renderer lineUpRenderer, lineDownRenderer;
	public Transform bannerPlacementNode;
	
	void OnEnable()
	{
		bool topVisible = true;
		Camera camera = Camera.main;
		// Samples the animation first so the popup's pose is current before its direction is read.
		this.animationNode.Sample();

		// A negative dot product means the popup's forward points against the camera's up, so the
		// banner moves below.
		if(Vector3.Dot(camera.transform.up, this.transform.forward) < 0)
		{
			topVisible = false;
		}

		if(topVisible)
		{
			lineUpRenderer.enabled = true;
			lineDownRenderer.enabled = false;
			Vector3 localPosition = this.bannerPlacementNode.localPosition;
			// Only the sign of the banner's y changes, so its distance from the popup stays the
			// same on either side.
			localPosition.y = Mathf.Abs(localPosition.y);
			this.bannerPlacementNode.localPosition = localPosition;
		}
		else
		{
			lineUpRenderer.enabled = false;
			lineDownRenderer.enabled = true;
			Vector3 localPosition = this.bannerPlacementNode.localPosition;
			localPosition.y = -Mathf.Abs(localPosition.y);
			this.bannerPlacementNode.localPosition = localPosition;
		}
	}
}

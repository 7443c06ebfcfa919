/*
 * Stretches a background to fit the width of centered renderers, then moves its right cap and
 * re-centers.
 */
using UnityEngine;

public class StretchyBackground : MonoBehaviour
{
		public CenterRenderers centerer;
		public Transform backgroundStretch;
		public CenterRenderers backgroundCenter;
		public Transform rightCapAnchor;
		public Transform rightCapTransform;
		public float backgroundScalar = .2f;
		public float backgroundBoarderMinX = 5f;
      	public bool alignParents = true;
		
		//with 55 stars and 1 2 digit, should stretch to the right to fit it
		public void StretchToFit()
		{
				if(GolfFlowController.SharedInstance() == null)
				{
						//please dont run when you shouldnt be running
						return;
				}
				
				if(centerer != null)
				{
						Vector3 max,min;
						centerer.Align(out min, out max);
						Vector3 scale = backgroundStretch.localScale;
						// Width beyond the border minimum, clamped at zero, scales the stretch;
						// with the defaults, a width of 12 gives (12 - 5) × 0.2 = 1.4.
						float width = max.x - min.x;
						float scalarX = Mathf.Max(0f,width - backgroundBoarderMinX);
						scale.x = scalarX * backgroundScalar;
						backgroundStretch.localScale = scale;
						rightCapTransform.position = rightCapAnchor.position;
						backgroundCenter.Align();
						if(alignParents)
						{
								// DontRequireReceiver avoids an error when no ancestor has an
								// Align method.
								SendMessageUpwards("Align", SendMessageOptions.DontRequireReceiver);
						}
				}
		}
}

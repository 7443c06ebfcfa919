// Stand-in for the Unity engine's Camera: field of view, orthographic size and the projections
// between world, viewport and screen points (pixels, origin at the bottom left). Nothing renders.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public float orthographicSize { get; set; }
		public bool orthographic { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		public Rect rect { get; set; }

		public Camera()
		{
			fieldOfView = 60f;
			orthographicSize = 5f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			cullingMask = -1;
			rect = new Rect(0f, 0f, 1f, 1f);
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Computed as a float from Screen.width times the rect's width, with no rounding; in
		/// Unity, pixelWidth and pixelHeight are ints.
		/// </summary>
		public float pixelWidth
		{
			get { return Screen.width * rect.width; }
		}

		public float pixelHeight
		{
			get { return Screen.height * rect.height; }
		}

		/// <summary>
		/// This stub only derives the aspect from the pixel size and gives 1 when the height is 0;
		/// Unity's aspect can also be set.
		/// </summary>
		public float aspect
		{
			get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
		}

		private float HalfHeightAt(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			if (halfHeight == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(0.5f + local.x / (halfHeight * aspect) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(rect.x * Screen.width + viewport.x * pixelWidth, rect.y * Screen.height + viewport.y * pixelHeight, viewport.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewportPoint(position);
			if (orthographic)
			{
				viewport.z = nearClipPlane;
				return new Ray(ViewportToWorldPoint(viewport), transform.forward);
			}
			viewport.z = 1f;
			return new Ray(transform.position, ViewportToWorldPoint(viewport) - transform.position);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes the input that InputManager reports to the UIElements under it, as the UI cameras see
/// them. A touch goes down on the element whose collider it hits first and on that element's
/// parent elements, until one marks it processed; those elements keep the touch until it ends, and
/// get InputUp (and InputTapped for a tap) if it ends over them, InputCancel otherwise. Input that
/// is already processed, or that comes while a menu transition blocks input, is not routed. Flush
/// drops the input in progress.
/// </summary>
public class UIElementManager : MonoBehaviour
{
	/// <summary>
	/// A touch and the elements that took it down. The touch is followed at the distance along the
	/// camera ray where it went down.
	/// </summary>
	class TouchedElements
	{
		public int id;
		public Camera cam;
		public float distance;
		public List<UIElement> elements = new List<UIElement>(4);
		/// <summary>
		/// Elements that ignore this touch; they take input again when it ends.
		/// </summary>
		public List<UIElement> ignored = new List<UIElement>(2);
	}

	static UIElementManager uiElementManagerInstance;

	/// <summary>
	/// The cameras that draw the UI, the one drawn on top first. Elements on a layer a camera does
	/// not draw, or on the Disabled layer, take no input from it.
	/// </summary>
	public Camera[] uiCameras;

	List<TouchedElements> touches = new List<TouchedElements>(4);
	/// <summary>
	/// The element under the mouse, then its parent elements.
	/// </summary>
	List<UIElement> hoverElements = new List<UIElement>(4);

	public static UIElementManager GetInstance()
	{
		return uiElementManagerInstance;
	}

	static int DisabledLayer
	{
		get { return LayerMask.NameToLayer("Disabled"); }
	}

	void Awake()
	{
		uiElementManagerInstance = this;
	}

	/// <summary>
	/// UIElement.Disable(bool) comes here for the disabled layer, and Disable(int, bool) comes back
	/// once the element is disabled; it then no longer holds any touch or the hover.
	/// </summary>
	public static void DisableUIElement(UIElement element, bool instantTransition)
	{
		if (element.State != UIElement.UIElementState.Disabled)
		{
			element.Disable(DisabledLayer, instantTransition);
			return;
		}
		if (uiElementManagerInstance != null)
		{
			foreach (TouchedElements touched in uiElementManagerInstance.touches)
			{
				touched.elements.Remove(element);
			}
			uiElementManagerInstance.hoverElements.Remove(element);
		}
	}

	/// <summary>
	/// The element lets go of the touch it is given: it is cancelled and moved to the Disabled
	/// layer until the touch ends, so the touch no longer reaches it, not even when it comes to
	/// rest over it.
	/// </summary>
	public static void IgnoreUIElement(UIElement element, UIElementInputData input)
	{
		if (uiElementManagerInstance == null)
		{
			return;
		}
		TouchedElements touched = uiElementManagerInstance.FindTouch(input.id);
		if (touched == null || !touched.elements.Remove(element))
		{
			return;
		}
		element.InputCancel(new UIElementInputData(input));
		element.IgnoreInput(DisabledLayer);
		touched.ignored.Add(element);
	}

	/// <summary>
	/// Cancels every touch on the elements and ends the hover, and drops InputManager's input of
	/// this frame.
	/// </summary>
	public void Flush()
	{
		foreach (TouchedElements touched in touches.ToArray())
		{
			EndTouch(touched, null, false);
		}
		SetHover(null, null, new RaycastHit());
		if (InputManager.GetInstance() != null)
		{
			InputManager.GetInstance().Flush();
		}
	}

	void Update()
	{
		if (InputManager.GetInstance() == null)
		{
			return;
		}
		bool blocked = UIMenuManager.GetInstance() != null && UIMenuManager.GetInstance().DontDetectInputBecauseOfTransition;

		InputData hoverData = InputManager.HoverData;
		Camera hoverCam = null;
		RaycastHit hoverHit = new RaycastHit();
		UIElement[] hovered = new UIElement[0];
		if (!blocked && hoverData != null && hoverData.valid)
		{
			hovered = ElementsUnder(hoverData.position, out hoverCam, out hoverHit);
		}
		if (hovered.Length == 0 || hoverElements.Count == 0 || hovered[0] != hoverElements[0])
		{
			SetHover(hovered, hoverCam, hoverHit);
		}

		List<InputData> data = InputManager.inputData;
		// A touch that is gone without ending is cancelled.
		foreach (TouchedElements touched in touches.ToArray())
		{
			if (!data.Exists((InputData input) => input.id == touched.id))
			{
				EndTouch(touched, null, false);
			}
		}

		for (int index = 0; index < data.Count; ++index)
		{
			InputData input = data[index];
			TouchedElements touched = FindTouch(input.id);
			if (input.processed || blocked)
			{
				if (touched != null)
				{
					EndTouch(touched, input, false);
				}
				continue;
			}
			switch (input.phase)
			{
			case TouchPhase.Began:
				if (touched != null)
				{
					EndTouch(touched, input, false);
				}
				BeginTouch(input);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (touched != null)
				{
					foreach (UIElement element in touched.elements.ToArray())
					{
						if (element == null)
						{
							continue;
						}
						UIElementInputData uiInput = ElementInput(touched, input);
						if (input.phase == TouchPhase.Moved)
						{
							element.InputMoved(uiInput);
						}
						else
						{
							element.InputStationary(uiInput);
						}
						input.processed = input.processed || uiInput.processed;
					}
				}
				break;
			default:
				if (touched != null)
				{
					EndTouch(touched, input, input.phase == TouchPhase.Ended);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The element whose collider the screen point hits first, through the first UI camera that
	/// hits one, then its parent elements; disabled elements are left out. After the UI cameras
	/// comes the loaded level's map camera, which pans and zooms the map's elements it draws.
	/// </summary>
	UIElement[] ElementsUnder(Vector3 screenPosition, out Camera cam, out RaycastHit hit)
	{
		hit = new RaycastHit();
		cam = null;
		List<Camera> cameras = new List<Camera>(uiCameras ?? new Camera[0]);
		GameObject mapCamera = CachedUniqueTagObjectMap.GetObject(Constants.Tags.MapCamera);
		if (mapCamera != null)
		{
			cameras.Add(mapCamera.camera);
		}
		foreach (Camera uiCamera in cameras)
		{
			if (uiCamera == null || !uiCamera.enabled || !uiCamera.gameObject.activeInHierarchy)
			{
				continue;
			}
			Ray ray = uiCamera.ScreenPointToRay(screenPosition);
			if (!Physics.Raycast(ray, out hit, uiCamera.farClipPlane, uiCamera.cullingMask & ~(1 << DisabledLayer)))
			{
				continue;
			}
			List<UIElement> elements = new List<UIElement>(hit.collider.gameObject.GetComponentsInParents<UIElement>());
			elements.RemoveAll((UIElement element) => element.State == UIElement.UIElementState.Disabled);
			if (elements.Count > 0)
			{
				cam = uiCamera;
				return elements.ToArray();
			}
		}
		return new UIElement[0];
	}

	TouchedElements FindTouch(int id)
	{
		return touches.Find((TouchedElements touched) => touched.id == id);
	}

	UIElementInputData ElementInput(TouchedElements touched, InputData input)
	{
		if (input == null)
		{
			return new UIElementInputData();
		}
		return new UIElementInputData(input, touched.cam, touched.cam.ScreenPointToRay(input.position).GetPoint(touched.distance));
	}

	void BeginTouch(InputData input)
	{
		Camera cam;
		RaycastHit hit;
		UIElement[] elements = ElementsUnder(input.position, out cam, out hit);
		if (elements.Length == 0)
		{
			return;
		}
		TouchedElements touched = new TouchedElements();
		touched.id = input.id;
		touched.cam = cam;
		touched.distance = hit.distance;
		touches.Add(touched);
		foreach (UIElement element in elements)
		{
			touched.elements.Add(element);
			UIElementInputData uiInput = ElementInput(touched, input);
			element.InputDown(uiInput);
			input.processed = input.processed || uiInput.processed;
			if (input.processed)
			{
				break;
			}
		}
	}

	/// <summary>
	/// A touch released over an element it holds is an up (and a tap, if it was one); otherwise
	/// the element is cancelled. After the up a touched element ends its hover, unless the mouse
	/// is over it.
	/// </summary>
	void EndTouch(TouchedElements touched, InputData input, bool released)
	{
		touches.Remove(touched);
		UIElement[] under = new UIElement[0];
		if (released)
		{
			Camera cam;
			RaycastHit hit;
			under = ElementsUnder(input.position, out cam, out hit);
		}
		foreach (UIElement element in touched.elements)
		{
			if (element == null)
			{
				continue;
			}
			UIElementInputData uiInput = ElementInput(touched, input);
			if (System.Array.IndexOf(under, element) >= 0)
			{
				element.InputUp(uiInput);
				if (input.wasTap)
				{
					element.InputTapped(uiInput);
				}
				if (!hoverElements.Contains(element))
				{
					element.InputHoverEnd(uiInput);
				}
			}
			else
			{
				element.InputCancel(uiInput);
			}
			if (input != null)
			{
				input.processed = input.processed || uiInput.processed;
			}
		}
		foreach (UIElement element in touched.ignored)
		{
			if (element != null)
			{
				element.RecieveInput();
			}
		}
	}

	/// <summary>
	/// The element left ends its hover with its parents; the new one begins it, and its parents
	/// hear of it as a hover of their child.
	/// </summary>
	void SetHover(UIElement[] hovered, Camera cam, RaycastHit hit)
	{
		foreach (UIElement element in hoverElements)
		{
			if (element != null)
			{
				element.InputHoverEnd(new UIElementInputData());
			}
		}
		hoverElements.Clear();
		if (hovered == null || hovered.Length == 0)
		{
			return;
		}
		hoverElements.AddRange(hovered);
		hovered[0].InputHoverBegin(new UIElementInputData(InputManager.HoverData, cam, hit.point));
		for (int index = 1; index < hovered.Length; ++index)
		{
			hovered[index].InputHoverBegin(hovered[0]);
		}
	}
}

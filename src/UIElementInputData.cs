using UnityEngine;

/// <summary>
/// Input data plus the camera that saw it and the hit point in world space.
/// </summary>
public class UIElementInputData : InputData
{
	public Camera cam;
	
	public Vector3 worldPoint;

	/// <summary>
	/// Copy constructor; the camera reference is shared, not copied.
	/// </summary>
	public UIElementInputData(UIElementInputData other):
		base(other)
	{
		//copies all inputData
		cam=other.cam;
		worldPoint=other.worldPoint;
	}
	
	public UIElementInputData(InputData inputData, Camera cam, Vector3 point):
		base(inputData)
	{
		this.cam=cam;
		this.worldPoint=point;
	}
		
	public UIElementInputData()
	{
		//for readability invalidate all the data in this class after the base constructor has called it's default constructor
		//because point and startPoint can be valid Vector3 value
		cam=null;
	}
}

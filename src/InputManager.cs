using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gets mouse or touch input and provides it in a common format.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum InputType
	{
		MouseInput,
		TouchInput
	}
	
	/// <summary>
	/// Only the first instance to run Start is kept; later ones destroy their GameObject.
	/// </summary>
	private static InputManager inputManagerInstance;		// Instance of this single instance class
	
	// Singleton implementation.
	public static InputManager GetInstance()
	{
		return inputManagerInstance;
	}

    public static InputType CurrentInputType
    {
        // Throws if read before any instance has run Start.
        get { return GetInstance().inputType; }
    }
	
	public InputType inputType;
	
	/// <summary>
	/// Distance in pixels. Touch phases are compared against its square.
	/// </summary>
	public int movedThreshold;
    public float tapTime = 0.3f;		// When a touch is released we flag is as being a
										// tap if it was held for less than t seconds.
	
	private InputData hoverData;

	public bool debugInput;
		
	private List<InputData> inputDataPool = new List<InputData>(32);
	
	private static bool debugInstance = false;
    public bool overrideSingleTapTimeout = true;
    public float multiTapTimeout = 0.3f;					// The time a tap counter will live for. If another tap
															// isn't performed in this time then the tap counter resets.
	
    public bool overrideMovedThreshold = true;
	List<InputData> oldInputDataList = new List<InputData>(16);
	public List<InputData> inputDataList = new List<InputData>(16);
    public static List<InputData> inputData
    {
        get { return GetInstance().inputDataList;   }
    }
    public static InputData HoverData
    {
        get { return GetInstance().hoverData;   }
    }

    private void ResetLastTapCount()
    {
        this.lastTapCount = 0;
    }

#region Fake Mouse Touch Variables
	
    public string fakeTouchAxis = "Shoot";
    
    InputData lastFakeMouseTouch;
	int lastTapCount = 0;

#endregion
	
	private void Start ()
	{
        this.lastFakeMouseTouch = new InputData();
		if (inputManagerInstance != null)
		{
			if (inputManagerInstance != this)
			{
				if (InputManager.debugInstance)
				{
					Debug.Log("UIManager already exists. Deleting new UIManager and keeping the old one." );
				}
				Destroy (this.gameObject);
			}
			return;
			
		}
		inputManagerInstance = this;
		this.hoverData = new InputData();
		// Pre-fills 32 entries; more are allocated only when the pool runs dry.
		for (int index = 0; index < 32; ++index)
		{
			this.inputDataPool.Add (new InputData());
		}
	}

    private void Update()
    {
        switch (inputType)
        {
            case InputType.MouseInput:
                this.HoverDataUpdate();
                this.TouchUpdate();
                break;
            case InputType.TouchInput:
                this.TouchUpdate();
                break;
        }        
    }

    private void HoverDataUpdate()
    {
        // The previous hover data is returned to the pool only after its position has been read
        // for the delta.
        InputData nextHoverData = this.GetNewInputData();
        nextHoverData.position = Input.mousePosition;
        nextHoverData.deltaTime = Time.deltaTime;
        nextHoverData.totalTime = Time.deltaTime;        
        if (this.hoverData != null)
        {
            nextHoverData.deltaPosition = nextHoverData.position - this.hoverData.position;
        }
        else
        {
            nextHoverData.deltaPosition = Vector3.zero;
        }
        nextHoverData.phase = TouchPhase.Ended;
        nextHoverData.id = 0;
        nextHoverData.type = InputData.InputDataType.Mouse;
        
        nextHoverData.frameCount = 0;
        
        nextHoverData.tapCount = 0;

        // Hover data counts as valid only in mouse mode.
        nextHoverData.valid = (this.inputType == InputType.MouseInput);
        
        if (this.hoverData != null)
        {
            this.hoverData.valid = false;
            this.inputDataPool.Add(this.hoverData);
        }
        
        this.hoverData = nextHoverData;
    }
    
    private InputData PopInputData()
    {
        InputData returnInputData;
		// Takes from the front of the pool, or allocates when the pool is empty.
		if (this.inputDataPool.Count > 0)
		{
			returnInputData = this.inputDataPool[0];
			this.inputDataPool.RemoveAt(0);
		}
		else
		{
			returnInputData = new InputData();
		}
        return returnInputData;
    }
    
    private InputData GetNewInputData()
    {
        InputData newInputData = this.PopInputData();
		newInputData.Initialise();
        return newInputData;
    }

	private InputData GetNewInputData(Touch touch)
	{
        InputData newInputData = this.PopInputData();
		newInputData.Initialise(touch);
		return newInputData;
	}

	private InputData GetNewInputData(InputData inputData)
    {
        InputData newInputData = this.PopInputData();
        newInputData.Initialise(inputData);
		return newInputData;
	}
    
    public void Flush()
	{
		this.oldInputDataList.Clear();
		this.inputDataList.Clear();
	}
    
    /// <summary>
    /// Each frame, the list from two frames back returns to the pool, last frame's becomes the
    /// history for matching ids, and a new list is built.
    /// </summary>
    private void TouchUpdate()
	{
		this.inputDataPool.AddRange(this.oldInputDataList);
		this.oldInputDataList.Clear();
		this.oldInputDataList.AddRange(this.inputDataList);
        this.inputDataList.Clear();
        
		InputData newMouseTouchInputData = this.GetNewInputData();
		
        // The held axis becomes a fake touch only when no real touches exist, so real touches take
        // priority.
        if (Input.GetAxisRaw(this.fakeTouchAxis) > 0.1f
			&& Input.touchCount <= 0)
        {
    		if (this.debugInput)
    		{
    			Debug.Log ("DebugInput: frame: " + Time.frameCount +  " Processing mouse input.");
    		}
            
            newMouseTouchInputData.position = Input.mousePosition;
            newMouseTouchInputData.deltaTime = Time.deltaTime;
            newMouseTouchInputData.totalTime = Time.deltaTime;
            newMouseTouchInputData.deltaPosition = Vector3.zero;    // Only applicable after it has been found
                                                            // from the last InputData of the same id.
            newMouseTouchInputData.phase = TouchPhase.Began;  // Only applicable after it has been found
                                                        // from the last InputData of the same id.
            newMouseTouchInputData.id = 0;
            newMouseTouchInputData.type = InputData.InputDataType.FakeMouseTouch;
            
            newMouseTouchInputData.frameCount = 1;
            
            newMouseTouchInputData.tapCount = this.lastTapCount;

            newMouseTouchInputData.valid = true;
            // A continued press carries over its start point, total time and frame count from last
            // frame.
            if (this.lastFakeMouseTouch != null && this.lastFakeMouseTouch.valid)
            {
                newMouseTouchInputData.deltaPosition = newMouseTouchInputData.position - this.lastFakeMouseTouch.position;

                newMouseTouchInputData.startPosition = this.lastFakeMouseTouch.startPosition;
                newMouseTouchInputData.totalDeltaPosition = newMouseTouchInputData.position - newMouseTouchInputData.startPosition;

                newMouseTouchInputData.deltaTime = Time.deltaTime;
                newMouseTouchInputData.totalTime = this.lastFakeMouseTouch.totalTime + Time.deltaTime;

                newMouseTouchInputData.frameCount = this.lastFakeMouseTouch.frameCount + 1;
                
                // Compared by magnitude here, while real touches use sqrMagnitude against the
                // squared threshold; both give the same result.
                if (newMouseTouchInputData.deltaPosition.magnitude > this.movedThreshold)
                {
                    newMouseTouchInputData.phase = TouchPhase.Moved;  // Only applicable after it has been found
                                                        // from the last InputData of the same id.
                }
                else
                {
                    newMouseTouchInputData.phase = TouchPhase.Stationary;  // Only applicable after it has been found
                                                        // from the last InputData of the same id.
                }
            }
        }
        else if (!newMouseTouchInputData.valid
                    && this.lastFakeMouseTouch != null && this.lastFakeMouseTouch.valid
                    && this.lastFakeMouseTouch.phase != TouchPhase.Ended
                    && this.lastFakeMouseTouch.phase != TouchPhase.Canceled)
        {
            // On release, last frame's press is copied and marked Ended, yielding one Ended frame.
            newMouseTouchInputData.Initialise(this.lastFakeMouseTouch);
            newMouseTouchInputData.processed = false;
            newMouseTouchInputData.phase = TouchPhase.Ended;

            // A press held under tapTime counts as a tap. For example, with tapTime 0.3, a 0.2 s
            // press counts and a 0.4 s press does not.
            if (newMouseTouchInputData.totalTime < this.tapTime)
            {
                ++newMouseTouchInputData.tapCount;
                newMouseTouchInputData.wasTap = true;
                this.lastTapCount = newMouseTouchInputData.tapCount;
                // The tap count reset is not restarted by later taps, so it fires multiTapTimeout
                // after the first tap of a run.
                if (!this.IsInvoking ("ResetLastTapCount"))
                {
                    this.Invoke ("ResetLastTapCount", multiTapTimeout);
                }
            }
        }
        
        // Only used for this frame to look for a raw mouse touch, and check the durations
        // or the distances, and an input processed check. So 1 frame.
        this.lastFakeMouseTouch = newMouseTouchInputData;

        if (Input.touchCount > 0)
        {
            Touch[] touches = Input.touches;
            foreach (Touch touch in touches)
            {
                InputData newInputData = this.GetNewInputData(touch);
				
                // Matches by fingerId against last frame's data. A previous record that has ended
                // does not carry its time or positions forward.
                foreach (InputData inputData in this.oldInputDataList)
                {
                    if (inputData.id == newInputData.id)
                    {
                        if (inputData.phase != TouchPhase.Ended
							&& inputData.phase != TouchPhase.Canceled)
                        {
                            newInputData.totalTime = inputData.totalTime + newInputData.deltaTime;

                            newInputData.startPosition = inputData.startPosition;
                            newInputData.totalDeltaPosition = newInputData.position - newInputData.startPosition;

                            newInputData.deltaPosition = newInputData.position - inputData.position;
                        }
                    }
                }
                
                if (newInputData.phase == TouchPhase.Ended
					&& newInputData.tapCount > 0)
                {
                    if (this.overrideSingleTapTimeout)
                    {
                        // With the override, an Ended touch that the platform reports as a tap is
                        // kept as one only if it is shorter than tapTime.
                        if (newInputData.totalTime < this.tapTime)
                        {
                            newInputData.wasTap = true;
                        }
                    }
                    else
                    {
                        newInputData.wasTap = true;
                    }
                }
                
                if (this.overrideMovedThreshold)
                {
					// The phase is reset to match movedThreshold, so small jitter reads as
					// Stationary.
					if (newInputData.phase == TouchPhase.Moved
						&& newInputData.deltaPosition.sqrMagnitude < (this.movedThreshold * this.movedThreshold))
					{
						newInputData.phase = TouchPhase.Stationary;  // Only applicable after it has been found
							// from the last InputData of the same id.
					}
					else if (newInputData.phase == TouchPhase.Stationary
						&& newInputData.deltaPosition.sqrMagnitude > (this.movedThreshold * this.movedThreshold))
					{
						newInputData.phase = TouchPhase.Moved;  // Only applicable after it has been found
							// from the last InputData of the same id.
					}
                }
				
                this.inputDataList.Add (newInputData);				
				if (debugInput)
				{
					Debug.Log ("DebugTouch: frame: " + Time.frameCount + " touches.Length: " + touches.Length );
					Debug.Log ("Id: " + touch.fingerId);
					Debug.Log ("Phase: " + touch.phase);
				}
			}
		}
        
        // Add the push the input data based on the results from the fake mouse/ keyboard controls.
        // This means if we're using mouse controls, it will override pure touch screen controls.
        // i.e. old Samsung style.
        // If we're playing on a touch screen, no mouse input should be available so shouldn't mess.
        // things up.
        // Also since it should only really enter the first if block. Kinda redundant.
        if (newMouseTouchInputData.valid)
        {
			if (this.debugInput)
			{
				Debug.Log ("DebugInput: frame: " + Time.frameCount +  " Adding mouse input.");
			}
            this.inputDataList.Add(newMouseTouchInputData);
        }
        else
        {
            // An unused fake touch goes back to the pool, and the null history means the next
            // press starts a new touch.
            this.inputDataPool.Add(newMouseTouchInputData);
            newMouseTouchInputData = null;
            this.lastFakeMouseTouch = null;
        }
		
		if (this.debugInput && this.inputDataList.Count > 0)
		{
			Debug.Log ("DebugInput: frame: " + Time.frameCount + " inputDataList.Count: " + this.inputDataList.Count );
			for (int index = 0; index < this.inputDataList.Count; ++index)
			{
				InputData inputData = this.inputDataList[index];
				Debug.Log ("Id: " + inputData.id);
				Debug.Log ("Phase: " + inputData.phase);
				Debug.Log ("WasTap: " + inputData.wasTap);				
			}
		}
	}
}

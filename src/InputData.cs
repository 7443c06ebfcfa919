/*
 * A single pointer record, whether a touch, a mouse or a simulated mouse touch, carrying per-frame
 * and cumulative position and time plus tap state. Besides the constructors, the Initialise
 * overloads overwrite every field, so InputManager can take records from its pool and reuse them
 * instead of allocating new ones. The reset overload restores the field defaults.
 */
using UnityEngine;

public class InputData
{
	public Vector3 	position = Vector3.zero;
	public Vector3 	deltaPosition = Vector3.zero;		// Since the last UpdateTick.
	public Vector3	startPosition = Vector3.zero;
	public Vector3	totalDeltaPosition = Vector3.zero;	// Since the start of the updates.
	public float 	deltaTime;
	public float	totalTime;
	public int		frameCount;
	public int		tapCount;
	public bool		wasTap;
	public int 		id;
	/// <summary>
	/// valid marks a record as in use; it is false after the default constructor or a reset.
	/// </summary>
	public bool		valid;
	/// <summary>
	/// Consumers set this to mark the record as handled, as PauseGameControl does for every record
	/// while paused.
	/// </summary>
	public bool		processed;
	
	public enum InputDataType
    {
        Mouse,
        FakeMouseTouch,
        FingerTouch,
    }
	public InputDataType	type = InputDataType.FakeMouseTouch;
	
	public TouchPhase	phase = TouchPhase.Ended;

    public InputData()
	{
		this.valid = false;
	}

    public InputData(Touch source)
	{
        // A fresh touch starts its cumulative values at this frame: the start position equals the
        // position and the total delta equals the touch's delta. InputManager later replaces these
        // from last frame's record with the same fingerId.
        this.position = this.startPosition = source.position;
        this.deltaPosition = this.totalDeltaPosition = source.deltaPosition;
        this.deltaTime = source.deltaTime;
        this.totalTime = 0;
        this.frameCount = 0;
        this.tapCount = source.tapCount;
        this.wasTap = false;
        this.id = source.fingerId;
        this.valid = true;
        this.processed = false;
        this.type = InputDataType.FingerTouch;
        this.phase = source.phase;
	}
    
    /// <summary>
    /// Copies every field into an independent record; the Vector3 fields are value types, so the
    /// two records share no state.
    /// </summary>
    public InputData(InputData other)
    {
        this.position = other.position;
        this.deltaPosition = other.deltaPosition;

        this.startPosition = other.startPosition;
        this.totalDeltaPosition = other.totalDeltaPosition;

        this.deltaTime = other.deltaTime;
        this.totalTime = other.totalTime;

        this.frameCount = other.frameCount;

        this.tapCount = other.tapCount;
        this.wasTap = other.wasTap;

        this.id = other.id;

        this.valid = other.valid;
        this.processed = other.processed;
        this.type = other.type;
        
        this.phase = other.phase;
    }
    
    /// <summary>
    /// Resets to the same values as the field initialisers and the default constructor, so a pooled
    /// record looks freshly built.
    /// </summary>
    public void Initialise()
	{
        this.position = Vector3.zero;
        this.deltaPosition = Vector3.zero;

        this.startPosition = Vector3.zero;
        this.totalDeltaPosition = Vector3.zero;

        this.deltaTime = 0;
        this.totalTime = 0;

        this.frameCount = 0;

        this.tapCount = 0;
        this.wasTap = false;

        this.id = 0;

        this.valid = false;
        this.processed = false;
        this.type = InputDataType.FakeMouseTouch;
        
        this.phase = TouchPhase.Ended;
	}
    
    public void Initialise(Touch source)
	{
        this.position = this.startPosition = source.position;
        this.deltaPosition = this.totalDeltaPosition = source.deltaPosition;
        this.deltaTime = source.deltaTime;
        this.totalTime = 0;
        this.frameCount = 0;
        this.tapCount = source.tapCount;
		this.wasTap = false;
        this.id = source.fingerId;
        this.valid = true;
        this.processed = false;
        this.type = InputDataType.FingerTouch;
        this.phase = source.phase;
	}
    
    /// <summary>
    /// InputManager uses this to carry a mouse touch forward into its Ended frame.
    /// </summary>
    public void Initialise(InputData other)
    {
        this.position = other.position;
        this.deltaPosition = other.deltaPosition;

        this.startPosition = other.startPosition;
        this.totalDeltaPosition = other.totalDeltaPosition;

        this.deltaTime = other.deltaTime;
        this.totalTime = other.totalTime;

        this.frameCount = other.frameCount;

        this.tapCount = other.tapCount;
        this.wasTap = other.wasTap;

        this.id = other.id;

        this.valid = other.valid;
        this.processed = other.processed;
        this.type = other.type;
        
        this.phase = other.phase;
    }
}

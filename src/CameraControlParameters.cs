using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game camera's zoom and focus: the current states, the zoom level, the points the camera
/// frames and the conversion between orthographic size and field of view. The states are shared,
/// so the flow can set them without the camera at hand.
/// </summary>
public class CameraControlParameters : MonoBehaviour
{
    public enum ZoomState
    {
        ZoomedIn,
        ZoomedOut
    }

    public enum FocusState
    {
        Ball,
        OutOfBounds,
        Placement
    }

    public static event Action<ZoomState> onZoomStateChanged;

    public Camera gameCamera;
    public float ZoomLevel;
    public float ZoomLevelTarget;
    public float desiredSize;
    public Vector3 targetPosition;
    public Vector3 zoomedOutFocus;
    public Vector3 focusPositionBuffered;
    public Vector3 focusBiasBuffered;
    public float focusFrameBuffer = 0.1f;
    public float boundsBufferSize = 0.1f;
    public List<CameraFocusTrigger> FocusTriggers = new List<CameraFocusTrigger>();

    private static ZoomState zoomState;
    private static FocusState focusState;

    private bool hasFocusBias;
    private Vector3 focusBias;

    /// <summary>
    /// Listeners hear every call, so a display set up late still shows the state.
    /// </summary>
    public static void SetZoomState(ZoomState newState)
    {
        zoomState = newState;
        if (onZoomStateChanged != null)
        {
            onZoomStateChanged(newState);
        }
    }

    public static void SetFocusState(FocusState newState)
    {
        focusState = newState;
    }

    public ZoomState CurrentZoomState
    {
        get { return zoomState; }
    }

    public FocusState CurrentFocusState
    {
        get { return focusState; }
    }

    /// <summary>
    /// Degrees of field of view per unit of orthographic size, from the camera's own pair (set for
    /// its aspect by AspectToFOV), so both projections frame alike.
    /// </summary>
    public float SizeToFov
    {
        get { return gameCamera.fieldOfView / gameCamera.orthographicSize; }
    }

    public float FovToSize
    {
        get { return gameCamera.orthographicSize / gameCamera.fieldOfView; }
    }

    void Awake()
    {
        if (gameCamera == null)
        {
            gameCamera = camera;
        }
    }

    /// <summary>
    /// The focus follows the current golfer's ball, and holds where it was while the ball is out of
    /// bounds. Inside focus triggers the zoomed-in view is biased towards their centre.
    /// </summary>
    void Update()
    {
        Golfer golfer = Golfer.GetCurrentGolfer();
        if (focusState != FocusState.OutOfBounds && golfer != null && golfer.Ball != null)
        {
            focusPositionBuffered = golfer.Ball.transform.position;
        }

        focusBiasBuffered = hasFocusBias ? focusBias : focusPositionBuffered;
    }

    /// <summary>
    /// Called when the ball enters or leaves a focus trigger.
    /// </summary>
    public void SetChangingFocusValues()
    {
        List<Vector3> points = GetAllFocusPoints();
        hasFocusBias = points.Count > 0;
        focusBias = Vector3.zero;
        for (int i = 0; i < points.Count; ++i)
        {
            focusBias += points[i] / points.Count;
        }
    }

    /// <summary>
    /// The positions of the focus triggers the ball is in; triggers destroyed with their hole are
    /// left out.
    /// </summary>
    public List<Vector3> GetAllFocusPoints()
    {
        List<Vector3> points = new List<Vector3>(FocusTriggers.Count);
        for (int i = 0; i < FocusTriggers.Count; ++i)
        {
            if (FocusTriggers[i] != null)
            {
                points.Add(FocusTriggers[i].transform.position);
            }
        }
        return points;
    }

    public float GetBoundsBufferSize()
    {
        return boundsBufferSize;
    }
}

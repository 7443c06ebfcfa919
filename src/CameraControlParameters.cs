using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game camera's zoom and focus: the current states, the zoom level and the points the
/// camera frames.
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
    public float focusFrameBuffer;
    public List<CameraFocusTrigger> FocusTriggers = new List<CameraFocusTrigger>();

    private static ZoomState zoomState;
    private static FocusState focusState;

    public static void SetZoomState(ZoomState newState)
    {
        // TODO(skeleton)
    }

    public static void SetFocusState(FocusState newState)
    {
        // TODO(skeleton)
    }

    public ZoomState CurrentZoomState
    {
        get { return zoomState; }
    }

    public FocusState CurrentFocusState
    {
        get { return focusState; }
    }

    public float SizeToFov
    {
        get { return 0f; } // TODO(skeleton)
    }

    public float FovToSize
    {
        get { return 0f; } // TODO(skeleton)
    }

    public void SetChangingFocusValues()
    {
        // TODO(skeleton)
    }

    public List<Vector3> GetAllFocusPoints()
    {
        return new List<Vector3>(); // TODO(skeleton)
    }

    public float GetBoundsBufferSize()
    {
        return 0f; // TODO(skeleton)
    }
}

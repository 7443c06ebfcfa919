/*
 * Sets the game camera's field of view and orthographic size each frame by blending between a
 * close framing and a wide one. LateUpdate smooths ZoomLevel toward its target and works out both
 * framings by moving the camera node to each candidate position in turn. It then interpolates
 * between them and applies pinch or scroll input to ZoomLevel. The zoom tutorial coroutine waits
 * on two flags that LateUpdate clears as ZoomLevel crosses fixed thresholds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraZoomControl : MonoBehaviour
{
    private const float MAX_FOV = 150f;

    public Transform            cameraPositionNode;

    /// <summary>
    /// Shared camera state, read and written here: zoom levels, focus points and conversion
    /// factors.
    /// </summary>
    public CameraControlParameters parameters;

    public Transform helpHandTransform;
    public HelpTapMe zoomOutHelp;
    public HelpTapMe zoomInHelp;

    public TutorialMessageParameters tutorialGoalZoomOut;
    public TutorialMessageParameters tutorialGoalZoomIn;
    bool cameraZoomTutorialStarted;
    bool tutorialZoomOutGoalActive;
    bool tutorialZoomInGoalActive;

    /// <summary>
    /// SmoothDamp's running velocity. It is cleared on hole reset so the previous hole's motion
    /// does not carry over.
    /// </summary>
    float zoomLevelVelocity = 0f;
    /// <summary>
    /// Lower bound on the view, given as an orthographic size and converted to an FOV through
    /// SizeToFov.
    /// </summary>
    public float minOrthographicSize = 4f;
    bool holeReset = true;

    /// <summary>
    /// Reparents the help hand under the tagged parent object and zeroes its local transform so it
    /// sits exactly on that parent.
    /// </summary>
    private void Awake()
    {
        GolfFlowController.onResetHole += OnResetHole;

        Transform parent = CachedUniqueTagObjectMap.GetObject(Constants.Tags.CameraHelpHandParent).transform;
        helpHandTransform.parent = parent;

        helpHandTransform.localPosition = Vector3.zero;
        helpHandTransform.localRotation = Quaternion.identity;
        helpHandTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Runs once per component, started from LateUpdate. Each step waits until the player has
    /// zoomed out past 0.95 and then back in below 0.3. After that it enables camera panning and
    /// hands over to the pan tutorial.
    /// </summary>
    IEnumerator CameraZoomTutorial()
    {
        cameraZoomTutorialStarted = true;

        TutorialMessageManager.ShowMessage(tutorialGoalZoomOut);
        zoomOutHelp.ShowHelp();

        tutorialZoomOutGoalActive = true;
        while (tutorialZoomOutGoalActive)
            yield return null;

        zoomOutHelp.HideHelp();
        TutorialMessageManager.HideMessage(tutorialGoalZoomOut);
        yield return new WaitForSeconds(0.1f);

        TutorialMessageManager.ShowMessage(tutorialGoalZoomIn);
        zoomInHelp.ShowHelp();

        tutorialZoomInGoalActive = true;
        while (tutorialZoomInGoalActive)
            yield return null;

        zoomInHelp.HideHelp();
        TutorialMessageManager.HideMessage(tutorialGoalZoomIn);
        yield return new WaitForSeconds(0.1f);

        TutorialActivator.SetCameraPanEnabled(true);

        TutorialActivator.SetCameraZoomTutorialActive(false);
        TutorialActivator.SetCameraPanTutorialActive(true);
    }

    /// <summary>
    /// Detaches the help hand, which was moved outside this object's hierarchy in Awake, and
    /// unsubscribes from the static event.
    /// </summary>
    private void OnDestroy()
    {
        if (helpHandTransform != null)
        {
            helpHandTransform.parent = null;
        }

        GolfFlowController.onResetHole -= OnResetHole;
    }

    public void OnResetHole()
    {
        holeReset = true;
        zoomLevelVelocity = 0f;
    }

    /// <summary>
    /// Returns the FOV required to cover a percentage of the camera view, given a percentage of the FOV to expand by.
    /// </summary>
    public static float ViewPortToFov(Camera useCamera, float viewPortPercent, float frameSizeBuffer)
    {
        // Both sample points lie at depth 50. The angle between the ray to the centre and the ray
        // to the top point is half the field of view. For example, a viewPortPercent of 1 with a
        // buffer of 0 measures to the top edge and returns the camera's current vertical FOV.
        Vector3 topPoint = useCamera.ViewportToWorldPoint(new Vector3(0.5f, viewPortPercent + frameSizeBuffer, 50f));
        Vector3 centerPoint = useCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 50f));
        Vector3 extentsVector = topPoint - useCamera.transform.position;
        Vector3 centerVector = centerPoint - useCamera.transform.position;

        float fov = Vector3.Angle(extentsVector.normalized, centerVector.normalized) * 2f;

        return fov;
    }

    public static float GetMinFovToFramePosition(Camera useCamera, Vector3 position, float frameBufferSize)
    {
		// Converts the point to its distance from the screen centre on each axis. For example,
		// viewport (0.9, 0.3) gives offsets (0.4, 0.2), and the larger offset plus 0.5 gives 0.9.
		Vector3 position2D = useCamera.WorldToViewportPoint(position);
		position2D.z = 0f;
		position2D.x -=  0.5f; position2D.y -= 0.5f;
		position2D.x = Mathf.Abs(position2D.x); position2D.y = Mathf.Abs(position2D.y);

		if( TurnReplayer.IsFullReplayRunning() ) {
			// During a full replay, vertical distance is weighted by 1.5, which widens the view
			// the point needs.
			position2D.y *= 1.5f;
		}

        float distanceFromCenter = Mathf.Max(position2D.x, position2D.y) + 0.5f;
        return ViewPortToFov(useCamera, distanceFromCenter, frameBufferSize);
    }

    /// <summary>
    /// Starts from the minimum view, widens it to fit every focus point with the buffer, and caps
    /// it at MAX_FOV. An empty list returns the minimum.
    /// </summary>
    float GetTargetFov(List<Vector3> focusPoints, float bufferSize)
    {
        Camera useCamera = parameters.gameCamera;
        float largestViewport = minOrthographicSize * parameters.SizeToFov;

        for (int i = 0; i < focusPoints.Count; ++i)
        {
            Vector3 position = focusPoints[i];
            largestViewport = Mathf.Max(largestViewport, GetMinFovToFramePosition(useCamera, position, bufferSize));
        }

        largestViewport = Mathf.Clamp(largestViewport, minOrthographicSize * parameters.SizeToFov, MAX_FOV);

        return largestViewport;
    }

    private void LateUpdate()
    {
        // The tutorial starts at most once, and only after the ball has been placed.
        if( ! cameraZoomTutorialStarted && TutorialActivator.IsCameraZoomTutorialActive() && BallPlacement.IsBallPlaced() ) {
            StartCoroutine( CameraZoomTutorial() );
        }

        // Zoom is left frozen while out of bounds or while a shot is being taken.
        if (parameters.CurrentFocusState == CameraControlParameters.FocusState.OutOfBounds ||
            GolfSwingInput.IsTakingShot())
        {
            return;
        }

        if (parameters.CurrentZoomState == CameraControlParameters.ZoomState.ZoomedOut)
        {
            parameters.ZoomLevel = parameters.ZoomLevelTarget;
        }
        else
        {
            // Placement eases in over 1.5 seconds. Every other focus state uses 0.33 seconds.
            float time = parameters.CurrentFocusState == CameraControlParameters.FocusState.Placement ? 1.5f : 0.33f;
            parameters.ZoomLevel = Mathf.SmoothDamp(parameters.ZoomLevel, parameters.ZoomLevelTarget, ref zoomLevelVelocity, time);
        }

        // The FOV helpers project through the game camera. The node is placed at each candidate
        // position while they run and put back at startPos afterwards.
        Vector3 startPos = cameraPositionNode.position;

        // POSITION-DEPENDENT CALCULATIONS
        cameraPositionNode.position = parameters.zoomedOutFocus;

        float zoomOutViewPort = GetTargetFov(parameters.GetAllFocusPoints(), parameters.GetBoundsBufferSize());
        zoomOutViewPort = Mathf.Max(zoomOutViewPort, GetMinFovToFramePosition(parameters.gameCamera, parameters.focusPositionBuffered, parameters.focusFrameBuffer));

        cameraPositionNode.position = parameters.targetPosition;

        float zoomInViewPort = Mathf.Max(minOrthographicSize * parameters.SizeToFov, GetMinFovToFramePosition(parameters.gameCamera, parameters.focusPositionBuffered, parameters.focusFrameBuffer));
        zoomInViewPort = Mathf.Max(zoomInViewPort, GetMinFovToFramePosition(parameters.gameCamera, parameters.focusBiasBuffered, parameters.focusFrameBuffer));
        cameraPositionNode.position = startPos;

        // POSITION-INDEPENDENT CALCULATIONS
        float finalViewPort = Mathf.Lerp(zoomInViewPort, zoomOutViewPort, parameters.ZoomLevel);

        if (holeReset)
        {
            holeReset = false;
        }

        // Both the orthographic size and the FOV are written, so the result holds whichever
        // projection the camera uses.
        parameters.gameCamera.orthographicSize = parameters.desiredSize = parameters.FovToSize * finalViewPort;
        parameters.gameCamera.fieldOfView = finalViewPort;

        if( parameters.CurrentZoomState != CameraControlParameters.ZoomState.ZoomedOut ) {
            float delta = 0f;
            List<InputData> inputs = InputManager.inputData;
            // A pinch is read only when exactly two inputs exist. X is multiplied by the aspect
            // ratio so horizontal and vertical spreads count equally. The inputs are then marked
            // processed.
            if (inputs.Count == 2)
            {
                Vector3 touch1Pos = parameters.gameCamera.ScreenToViewportPoint(inputs[0].position);
                touch1Pos.x *= parameters.gameCamera.aspect;
                Vector3 touch2Pos = parameters.gameCamera.ScreenToViewportPoint(inputs[1].position);
                touch2Pos.x *= parameters.gameCamera.aspect;

                Vector3 lastTouch1Pos = parameters.gameCamera.ScreenToViewportPoint(inputs[0].position - inputs[0].deltaPosition);
                lastTouch1Pos.x *= parameters.gameCamera.aspect;
                Vector3 lastTouch2Pos = parameters.gameCamera.ScreenToViewportPoint(inputs[1].position - inputs[1].deltaPosition);
                lastTouch2Pos.x *= parameters.gameCamera.aspect;

                float distance = Vector3.Distance(touch1Pos, touch2Pos);
                float lastDistance = Vector3.Distance(lastTouch1Pos, lastTouch2Pos);

                delta = distance - lastDistance;

                for (int i = 0; i < inputs.Count; ++i)
                {
                    inputs[i].processed = true;
                }
            }

            if (Application.isEditor)
            {
                // In the editor the scroll axis replaces any pinch delta.
                delta = Input.GetAxis("Scroll");
            }

            if (Mathf.Abs(delta) > 0f)
            {
                // Spreading the fingers gives a positive delta, which lowers ZoomLevel and so
                // zooms in. The factor 60 × deltaTime scales the change per frame to elapsed time.
                // Multiplying by desiredSize and the in/out ratio adjusts its size to the current
                // framing.
                parameters.ZoomLevel -= delta * Time.deltaTime * 60f * parameters.desiredSize * (zoomInViewPort / zoomOutViewPort);
                parameters.ZoomLevel = Mathf.Clamp(parameters.ZoomLevel, 0, 1);

                // The target is matched to the new level so the SmoothDamp above does not pull the
                // zoom back.
                parameters.ZoomLevelTarget = parameters.ZoomLevel;
            }

            if (tutorialZoomOutGoalActive && parameters.ZoomLevel > 0.95)
            {
                tutorialZoomOutGoalActive = false;
            }

            if (tutorialZoomInGoalActive && parameters.ZoomLevel < 0.3)
            {
                tutorialZoomInGoalActive = false;
            }
        }
    }
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The hole's starting box (tag StartingBox), where the player places the ball before the first
/// shot of a hole: a touch on the box that the UI has not taken puts the current golfer's ball
/// there, and its swing can begin. The ball counts as placed while it is in play: resetting the
/// ball takes it away, and ResetPlacement then asks for it to be placed again.
/// </summary>
public class BallPlacement : MonoBehaviour
{
    public static event Action onPlacementReset;

    public static void ResetPlacement()
    {
        CameraControlParameters.SetFocusState(CameraControlParameters.FocusState.Placement);

        if (onPlacementReset != null)
        {
            onPlacementReset();
        }
    }

    public static bool IsBallPlaced()
    {
        Golfer golfer = Golfer.GetCurrentGolfer();
        return golfer != null && golfer.Ball.gameObject.activeSelf;
    }

    void Update()
    {
        Golfer golfer = Golfer.GetCurrentGolfer();
        if (golfer == null || IsBallPlaced() || TurnReplayer.IsAnyReplayRunning())
        {
            return;
        }

        List<InputData> inputData = InputManager.inputData;
        if (inputData.Count != 1 || inputData[0].processed || inputData[0].phase != TouchPhase.Began)
        {
            return;
        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(inputData[0].position);
        if (Physics.Raycast(ray, out hit, float.MaxValue) && hit.collider == collider)
        {
            inputData[0].processed = true;

            golfer.Ball.Spawn(hit.point + Vector3.up * golfer.Ball.ballCollider.radius);
            golfer.GolfSwingInput.ResetGolfInput();
            CameraControlParameters.SetFocusState(CameraControlParameters.FocusState.Ball);
        }
    }
}

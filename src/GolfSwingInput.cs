using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The golfer's swing control (tag Constants.Tags.GolfSwingInput): turns the player's swipe into
/// a shot with the selected club. A swipe is one touch that the UI has not processed, from
/// touch-down to release: the ball goes the way the finger moved on screen, laid flat on the
/// ground as the camera sees it, with a force from the swipe's speed, capped at maxForce. The
/// active golfer's ball must be placed and at rest, and the input ready: it is disabled by each
/// shot until the ball stops, and whenever play takes the ball away.
/// </summary>
public class GolfSwingInput : MonoBehaviour
{
    public Club club = new Club();
    public Surface clubSurface;
    /// <summary>
    /// Force per screen height per second of swipe. Example: half the screen height in a quarter
    /// of a second at sensitivity 2 gives a force of 4.
    /// </summary>
    public float swingSensitivity = 2.0f;
    public float maxForce = 10.0f;
    /// <summary>
    /// A shorter swipe, as a fraction of the screen height, is a tap and hits nothing.
    /// </summary>
    public float minSwipeDistance = 0.05f;

    private static bool takingShot = false;

    private Golfer golfer;
    private bool inputReady = false;
    private Vector3 swipeStartPosition;
    private float swipeStartTime;

    /// <summary>
    /// True from the touch that starts a swipe until it is released or cancelled.
    /// </summary>
    public static bool IsTakingShot()
    {
        return takingShot;
    }

    /// <summary>
    /// The active golfer takes its shots here, the next one with the given club.
    /// </summary>
    public void Activate(Golfer golfer, Club.PowerClub powerClub)
    {
        this.golfer = golfer;
        club.powerClub = powerClub;
        ResetGolfInput();
    }

    public void Disable()
    {
        inputReady = false;
        takingShot = false;
    }

    public void ResetGolfInput()
    {
        inputReady = true;
        takingShot = false;
    }

    bool CanSwing()
    {
        return inputReady && golfer != null && golfer == Golfer.GetCurrentGolfer() && BallPlacement.IsBallPlaced()
            && !golfer.Ball.BallSimulating && !TurnReplayer.IsAnyReplayRunning();
    }

    /// <summary>
    /// Runs after the UI has had the frame's input, so a touch it took is skipped.
    /// </summary>
    void LateUpdate()
    {
        List<InputData> inputData = InputManager.inputData;

        if (!takingShot)
        {
            if (CanSwing() && inputData.Count == 1 && !inputData[0].processed && inputData[0].phase == TouchPhase.Began)
            {
                takingShot = true;
                swipeStartPosition = inputData[0].position;
                swipeStartTime = Time.time;
                inputData[0].processed = true;
            }
            return;
        }

        // A second finger, a lost touch or a touch the UI took cancels the swipe.
        if (inputData.Count != 1 || inputData[0].processed || inputData[0].phase == TouchPhase.Canceled || !CanSwing())
        {
            takingShot = false;
            return;
        }

        inputData[0].processed = true;
        if (inputData[0].phase == TouchPhase.Ended)
        {
            takingShot = false;
            Swing(inputData[0].position - swipeStartPosition, Time.time - swipeStartTime);
        }
    }

    void Swing(Vector3 swipe, float swipeTime)
    {
        float distance = swipe.magnitude / Screen.height;
        if (distance < minSwipeDistance)
        {
            return;
        }

        // The time is floored at about one 60 Hz frame, as PoolCueInput does, so a swipe within
        // one frame cannot divide by zero.
        float force = Mathf.Min(distance / Mathf.Max(swipeTime, 0.0166f) * swingSensitivity, maxForce);

        // Screen up is the camera's up laid on the ground; a camera looking level uses its
        // forward instead, as PoolCueInput does.
        Transform view = Camera.main.transform;
        Vector3 screenUp = view.up;
        screenUp.y = 0.0f;
        if (screenUp.magnitude < 0.001f)
        {
            screenUp = view.forward;
            screenUp.y = 0.0f;
        }
        Vector3 screenRight = Vector3.Cross(Vector3.up, screenUp);
        Vector3 direction = (screenRight.normalized * swipe.x + screenUp.normalized * swipe.y).normalized;

        Vector3 hitForce = direction * force;
        Ball ball = golfer.Ball;

        golfer.turnRecorder.RecordShot(ball.transform.position, hitForce, 0.0f, club.powerClub);
        // A power club serves one shot.
        club.powerClub = Club.PowerClub.None;
        inputReady = false;

        ball.Hit(hitForce, clubSurface, 0.0f);
    }
}

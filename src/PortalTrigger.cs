using UnityEngine;
using System;

/// <summary>
/// Takes in a ball that enters it, at entryPoint (where it entered), carries it along the portal
/// at travelSpeed, and lets it out at exitNode, going along the exit's forward at exitSpeed.
/// Derived portals choose the path (GetTweenPosition) and react to the entered, exited and
/// canceled events. A carry is canceled when the ball stops simulating before it is out, as a
/// mulligan or a lost ball stops it. One ball is carried at a time.
/// </summary>
public class PortalTrigger : MonoBehaviour
{
    public Transform exitNode;
    public float travelSpeed = 10.0f;
    public float exitSpeed = 10.0f;

    protected Vector3 entryPoint;

    protected event Action<Collider> onEnteredSpecific;
    protected event Action<Collider> onExitedSpecific;
    protected event Action<Collider> onCanceledSpecific;

    private Ball carriedBall;
    private Collider carriedCollider;
    private float distanceTraveled;

    // ----------------------------------------------------------------
    // Derived portals have their own Awake and OnDestroy, so the portal listens from OnEnable.
    void OnEnable()
    {
        Ball.onBallFinishedSimulating += CancelCarry;
    }

    void OnDisable()
    {
        Ball.onBallFinishedSimulating -= CancelCarry;
    }

    // ----------------------------------------------------------------
    protected float GetDistance()
    {
        return Vector3.Distance(entryPoint, exitNode.position);
    }

    /// <summary>
    /// Straight from the entry point to the exit: halfway along the distance is halfway between
    /// them.
    /// </summary>
    public virtual Vector3 GetTweenPosition(float distanceTraveled)
    {
        return Vector3.Lerp(entryPoint, exitNode.position, Mathf.InverseLerp(0, GetDistance(), distanceTraveled));
    }

    // ----------------------------------------------------------------
    void OnTriggerEnter(Collider collider)
    {
        if (carriedBall != null || collider.attachedRigidbody == null)
        {
            return;
        }
        Ball ball = collider.attachedRigidbody.GetComponent<Ball>();
        if (ball == null)
        {
            return;
        }

        carriedBall = ball;
        carriedCollider = collider;
        distanceTraveled = 0.0f;
        entryPoint = ball.transform.position;
        ball.TweenPosition(entryPoint);

        if (onEnteredSpecific != null)
        {
            onEnteredSpecific(collider);
        }
    }

    // ----------------------------------------------------------------
    void FixedUpdate()
    {
        if (carriedBall == null)
        {
            return;
        }

        distanceTraveled += travelSpeed * Time.fixedDeltaTime;
        if (distanceTraveled < GetDistance())
        {
            carriedBall.TweenPosition(GetTweenPosition(distanceTraveled));
            return;
        }

        // Out of the portal the ball simulates again, fired from the exit with a full stop
        // timeout and a fast trail.
        Ball ball = carriedBall;
        carriedBall = null;
        ball.TweenPosition(exitNode.position);
        ball.ballRigidbody.isKinematic = false;
        ball.ballRigidbody.velocity = exitNode.forward * exitSpeed;
        ball.ResetStopTimer();
        ball.ForceFastTrail();

        if (onExitedSpecific != null)
        {
            onExitedSpecific(carriedCollider);
        }
    }

    // ----------------------------------------------------------------
    void CancelCarry()
    {
        if (carriedBall == null)
        {
            return;
        }
        carriedBall = null;

        if (onCanceledSpecific != null)
        {
            onCanceledSpecific(carriedCollider);
        }
    }
}

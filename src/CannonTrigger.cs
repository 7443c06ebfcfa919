/*
 * A portal-style trigger that tweens the ball toward a wait node, plays the fire animation, and
 * lets the ball pass through the cannon's own collider. It hooks the base class's entered, exited
 * and canceled events for this. Every cannon exit adds to a count shared by all cannons. The count
 * resets when a swing is taken or the hole is restored or reset, and it is reported as
 * achievements when the ball stops or the hole finishes.
 */
using UnityEngine;

public class CannonTrigger : PortalTrigger
{
    public Transform waitNode;    
    public Collider cannonCollider;

    /// <summary>
    /// Remembers the ball's collider from the entry so ReactivatePhysics can restore collisions for
    /// that same collider.
    /// </summary>
    Collider cannonBallCollider;

    public AnimationClip fireAnimation;
    public Animation animationNode;

    /// <summary>
    /// Static, so shots through every cannon add to one shared count for the current swing.
    /// </summary>
    static int cannonShotsThisShot = 0;

	// ----------------------------------------------------------------
    void Start()
    {
        // Layer 1 lets the fire clip play above any layer-0 animation on the same node without
        // stopping it.
        animationNode[fireAnimation.name].layer = 1;
    }

    // ----------------------------------------------------------------
	public override Vector3 GetTweenPosition( float distanceTraveled )
    {
        // Scaling the distance by 4 makes the ball reach the wait node after a quarter of the
        // total distance. For example, with GetDistance() at 10 and 2.5 traveled, t is 1. Beyond
        // that point InverseLerp clamps t, so the ball stays at the node.
        float t = Mathf.InverseLerp( 0, GetDistance(), distanceTraveled * 4);
        return Vector3.Lerp( entryPoint, waitNode.position, t );
    }

    // ----------------------------------------------------------------
    void OnEnteredSpecific( Collider collider )
    {
        animationNode.Play(fireAnimation.name);
        cannonBallCollider = collider;
        // The cannon body would otherwise block the ball on its way in and out.
        Physics.IgnoreCollision(cannonCollider, cannonBallCollider, true);
    }

    // ----------------------------------------------------------------
    void OnCanceledSpecific(Collider collider)
    {
        // A canceled entry restores collisions at once, with no delay.
        ReactivatePhysics();
    }

    // ----------------------------------------------------------------
	void OnExitedSpecific( Collider collider )
    {
        cannonShotsThisShot++;
        // The 0.3 s delay lets the launched ball clear the cannon before the two colliders can
        // touch again.
        Invoke("ReactivatePhysics", 0.3f);
    }

    // ----------------------------------------------------------------
    void ReactivatePhysics()
    {
        // This check covers the case where the cannon never recorded a ball collider.
        if ( cannonBallCollider != null )
        {
            Physics.IgnoreCollision(cannonCollider, cannonBallCollider, false);
        }
    }

    // ----------------------------------------------------------------
	void Awake()
    {
        Golfer.onSwingTaken += ResetShotsThisSwing;
        Ball.onBallFinishedSimulating += AwardAchievement;
        // On a hole finish the shot count goes to both achievements, otherwise to CannonShots when
        // the ball stops; the count is awarded once, by whichever cannon hears first.
        Hole.onHoleFinished += AwardAchievementHoleFinished;
        GolfFlowController.onRestoreHole += ResetShotsThisSwing;
        GolfFlowController.onResetHole += ResetShotsThisSwing;
        // These are the base class's events, so the handlers above run as part of the portal's
        // entry, exit and cancel flow.
        onEnteredSpecific += OnEnteredSpecific;
        onExitedSpecific += OnExitedSpecific;
        onCanceledSpecific += OnCanceledSpecific;
    }

	// ----------------------------------------------------------------
    void OnDestroy()
    {
        Golfer.onSwingTaken -= ResetShotsThisSwing;
        Ball.onBallFinishedSimulating -= AwardAchievement;
        Hole.onHoleFinished -= AwardAchievementHoleFinished;
        GolfFlowController.onRestoreHole -= ResetShotsThisSwing;
        GolfFlowController.onResetHole -= ResetShotsThisSwing;
        onEnteredSpecific -= OnEnteredSpecific;
        onExitedSpecific -= OnExitedSpecific;
        onCanceledSpecific -= OnCanceledSpecific;
    }

	// ----------------------------------------------------------------
    void AwardAchievementHoleFinished()
    {
        if (cannonShotsThisShot > 0)
        {
            AchievementHelper.AwardAchievement("CannonHole", 1);
        }
        AwardAchievement();
    }

    // ----------------------------------------------------------------
	void AwardAchievement()
    {
        // Clearing the count after awarding means a later handler, on this or another cannon,
        // finds zero and awards nothing more.
        if (cannonShotsThisShot > 0)
        {
            AchievementHelper.AwardAchievement("CannonShots", cannonShotsThisShot);
            cannonShotsThisShot = 0;
        }
    }

    // ----------------------------------------------------------------
    void ResetShotsThisSwing()
    {
        cannonShotsThisShot = 0;
    }
}

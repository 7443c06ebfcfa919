/*
 * Handles the ball dropping into a hole. The first entry disables swing input, marks the ball sunk
 * and finishes the hole. In live play it then runs scoring, history and achievements; in full
 * replays it only shows the score. Finally it plays the ball's in-hole effect. While the ball is
 * sunk and dynamic, FixedUpdate bounces it off the rim when it would roll over the edge and
 * shrinks it toward 70% scale; OnResetBall undoes both.
 */
using UnityEngine;

public class BallOnHoleEnter : MonoBehaviour
{
	public Ball      ball;
	
	public Transform scaleTransform;
	
	private bool             ballSunk             = false;
	public bool              BallSunk { get { return ballSunk; }}
	
	private HoleTrigger      hole;
	
	private Vector3          blendVelocity        = Vector3.zero;
	
	private Vector3          targetScale          = Vector3.one;
	private Vector3          originalScale        = Vector3.one;
	
	public void Awake()
	{
		ballSunk = false;
	}
	
	void        OnHoleEnter(HoleTrigger holeTrigger)
	{
		// Later entries are ignored until OnResetBall clears ballSunk.
		if(ballSunk == false)
		{
			CachedUniqueTagObjectMap.GetObject("GolfSwingControl").GetComponent<GolfSwingInput>().Disable();
			
			ballSunk = true;
			
			originalScale = scaleTransform.localScale;
			targetScale = originalScale * 0.7f;
			
			hole = holeTrigger;
			holeTrigger.hole.OnHoleFinished();
			
			//store in turn recorder who sunk the ball for viewing results later
			
			GolfHole golfHole = null;
			
			if(! TurnReplayer.IsFullReplayRunning())
			{
				golfHole = ball.turnRecorder.GetCurrentHole();
			}
			else
			{
				golfHole = ball.golfer.turnReplayer.GetReplayingHole();
			}

			//do billboard score to head here as you need to do it anyway
			if(ball.golfer != null)
			{
				ball.golfer.ShotFinished();
			}

			// Live play only: the hole is completed, added to replay history and scored; a full
			// replay just shows the score of the hole it plays.
			if(! TurnReplayer.IsFullReplayRunning())
			{	
				GameState gameState = GolfFlowController.GetGameState();
				golfHole.HoleComplete(gameState.GetPreviousHoleWasHoleInOne(ball.golfer.GolfPlayer));

                //Record this as the player won with this number of shots
				HitSharkFinLandAchievement.CheckLandAchievement();
				ball.turnRecorder.RecordFinalBallPosition(ball.transform);
				
				ball.golfer.turnReplayer.AddHistory(golfHole);
				golfHole.totalScore = ScoringManager.GetScoreForHole(golfHole, true);

				ScoringManager.ShowHoleEndScore(ball.golfer, golfHole, holeTrigger.transform.position);

				AchievementHelper.AwardAchievement("FinishHole", 1);
				if(ball.ballOnWaterSurface.SkimThisShotCount > 0)
				{
					AchievementHelper.AwardAchievement("FinishWater", 1);
				}
				if(ball.ballOnSurface.BounceOffWallShotCount > 0)
				{
					AchievementHelper.AwardAchievement("FinishWall", 1);
				}
			}
			else
			{
				ScoringManager.ShowHoleEndScore(ball.golfer, golfHole, holeTrigger.transform.position);

				//replays watched
				AchievementHelper.AwardAchievementInReplay("ReplayWatch", 1);
			}
			
			ball.BallInHoleEffect(holeTrigger);
		}
	}
	
	void        FixedUpdate()
	{
		if(ballSunk == true && ball.ballRigidbody.isKinematic == false)
		{
			//push the ball away from the surface
			Vector3 toHole = hole.transform.position - ball.transform.position;
			toHole.y = 0.0f;
			Vector3 velocity = ball.ballRigidbody.velocity;
			float yVelocity = velocity.y;
			velocity.y = 0.0f;
			
			if(velocity.magnitude > 0.1f)
			{
				// No bounce happens while the ball is within hole radius plus ball radius of the
				// centre.
				if(toHole.magnitude > (hole.radius + ball.ballCollider.radius))
				{
					/* Figure out where ball is in relation to hole, then only bounce if it is going over the edge of the hole */
					float normalizedDot = Vector3.Dot(velocity.normalized, toHole.normalized);
					// A dot of 0.3 or less means the ball is not heading mostly toward the hole.
					// The horizontal velocity is damped by the softness factor (for example, 0.2
					// keeps 80%) and reflected off the rim, while the vertical part is restored.
					if (normalizedDot <= 0.3f) {
						velocity = Vector3.Reflect((1.0f-hole.holeSurface.settings.softnessBounceDamping) * velocity, toHole.normalized);
						ball.SendMessage("OnSoftSurfaceTrigger", hole.holeSurface, SendMessageOptions.DontRequireReceiver);
						velocity.y = yVelocity;
						ball.ballRigidbody.velocity = velocity;
					}
				}
			}
			
			// Eases the scale toward targetScale over roughly 0.2 seconds.
			scaleTransform.localScale = Vector3.SmoothDamp(scaleTransform.localScale, 
															targetScale,
															ref blendVelocity,
															0.2f);
		}
	}
	
	void OnResetBall()
	{
		scaleTransform.localScale = originalScale;
		ballSunk = false;
		hole = null;
	}
}

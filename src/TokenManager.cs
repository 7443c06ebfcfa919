/*
 * Keeps the shared token clock and the per-shot collection tally. It connects swing, ball, hole
 * and flow events to static award and clear calls on the three token kinds. Collected tokens are
 * awarded when the ball stops or the hole finishes. They are cleared when a hole starts, is
 * restored or is reset.
 */
using UnityEngine;

public class TokenManager : MonoBehaviour
{
    // Variables
    public static int collectedThisShot = 0;
    static float globalTokenAnimationTime = 0;
    
    // ----------------------------------------------------------------
	// Properties
	public static float GlobalTokenAnimationTime
	{
		get { return globalTokenAnimationTime; }
	}
	
    // ----------------------------------------------------------------
	// Unity Functions
	void Update()
    {
        // All tokens read this single clock, so their spins stay in phase with each other apart
        // from their position offsets. The clock advances by capped real time, so a long frame
        // adds only a bounded step.
        globalTokenAnimationTime += DeltaRealtime.deltaRealtimeCapped;
    }
	
    void Awake()
    {
        Golfer.onSwingTaken += OnSwingTaken;
        Ball.onBallFinishedSimulating += AwardCollectedTokens;
        // Both events award, so a shot that ends in the hole still pays out the collected tokens.
        Hole.onHoleFinished += AwardCollectedTokens;
        GolfFlowController.onStartHole += ClearCollected;
        GolfFlowController.onRestoreHole += ClearCollected;
        GolfFlowController.onResetHole += ClearCollected;
    }

    void OnDestroy()
    {
        Golfer.onSwingTaken -= OnSwingTaken;
        Ball.onBallFinishedSimulating -= AwardCollectedTokens;
        Hole.onHoleFinished -= AwardCollectedTokens;
        GolfFlowController.onStartHole -= ClearCollected;
        GolfFlowController.onRestoreHole -= ClearCollected;
        GolfFlowController.onResetHole -= ClearCollected;
    }
    
    // ----------------------------------------------------------------
	// Event Handlers
	void OnSwingTaken()
	{
		collectedThisShot = 0;
	}

	void AwardCollectedTokens()
	{
		CoinToken.AwardCollected();
		PointsToken.AwardCollected();
		BonusToken.AwardCollected();
	}

	// ----------------------------------------------------------------
	public static void ClearCollected()
	{
		CoinToken.ClearCollected();
		PointsToken.ClearCollected();
		BonusToken.ClearCollected();
	}
}

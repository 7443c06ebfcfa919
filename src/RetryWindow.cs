/*
 * Offers a replay of the player's last hole once a two-player game reaches its end and the margin
 * is close enough. ShowWindow is a coroutine that reveals one of four prompt variants by moving it
 * onto the UI layer, slides the panel on, and waits until Dismiss or a retry clears windowShowing.
 * A retry drops the last in-progress hole, charges one retry and stores PreRetryScore, which the
 * next ShowWindow uses to award the improvement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RetryWindow : MonoBehaviour
{
	/// <summary>
	/// Commodity purchased when no retries remain, and reduced by one on each retry.
	/// </summary>
	private const int RetryCommodityId = 1001;

	public SlideOnOff slideOnOff;
	public GameObject player1Winning;
	public GameObject player1Losing;
	public GameObject player2Losing;
	public GameObject playersTied;
	
	public TextMesh[] scoreDifference;
	
	/// <summary>
	/// Layer indices looked up by name; the variants are shown or hidden by moving them between
	/// these layers, not by toggling them active.
	/// </summary>
	private int uiLayer;
	private int disabledLayer;
	private bool windowShowing = false;
	private bool retryHole = false;
	
	public bool RetryHole
	{
		get{return retryHole;}
	}
	
	private static RetryWindow retryWindow = null;
	public static RetryWindow Instance
	{
		get { return retryWindow; }
	}
	
	void Awake()
	{
		retryWindow = this;
	}
	
	private void OnEnable()
	{
		uiLayer = LayerMask.NameToLayer("Buttons UI");
		disabledLayer = LayerMask.NameToLayer("Disabled");
		
		player1Winning.SetLayerRecursively(disabledLayer);
		player1Losing.SetLayerRecursively(disabledLayer);
		player2Losing.SetLayerRecursively(disabledLayer);
		playersTied.SetLayerRecursively(disabledLayer);
		
		// A completed purchase changes the inventory, so this lets a bought retry go ahead while
		// the window is still showing.
		Cymetec.PlayerBag.onInventoryChanged += RetryPreviousHole;
	}
	
	void OnDisable()
	{
		Cymetec.PlayerBag.onInventoryChanged -= RetryPreviousHole;
	}
	
	public IEnumerator ShowWindow(GameState gameState)
	{
		retryHole = false;
		
		player1Winning.SetLayerRecursively(disabledLayer);
		player1Losing.SetLayerRecursively(disabledLayer);
		player2Losing.SetLayerRecursively(disabledLayer);
		playersTied.SetLayerRecursively(disabledLayer);

		GolfPlayer currentPlayer = gameState != null ? gameState.Config.CurrentPlayer : null;
		GolfPlayer otherPlayer = gameState != null ? gameState.Config.OtherPlayer : null;
		if(gameState != null && currentPlayer != null)
		{
			int score = gameState.GetTotalScoreOfPlayer(currentPlayer, true);
			// PreRetryScore is recorded in RetryPreviousHole before the hole is dropped, so this
			// awards the points gained by replaying.
			if(gameState.State.HoleRetried && gameState.State.PreRetryScore < score)
			{
				AchievementHelper.AwardAchievement("RetryImprovement", score - gameState.State.PreRetryScore);
			}
			
			if(otherPlayer != null && gameState.NumPlayers == 2) 
			{
				// The retry is offered only once either player's current hole index reaches
				// NumHoles, outside the tutorial, and when no retry has been used yet.
				if(gameState.GetCurrentHoleIndex(currentPlayer) >= gameState.NumHoles ||
				   gameState.GetCurrentHoleIndex(otherPlayer) >= gameState.NumHoles)
				{
					if(!TutorialActivator.IsTutorialHole() && !gameState.State.HoleRetried)
					{
						int opponentScore = gameState.GetTotalScoreOfPlayer(otherPlayer, true);
						
						bool behind = score < opponentScore;
						bool tied = score == opponentScore;
						
						List<GolfHole> holes = gameState.GetAllGolfHolesOfPlayer(currentPlayer);
						GolfHole lastestHole = holes[holes.Count -1];
						int lastestScore = lastestHole.GetTotalScore();
						
						// Margin within which a trailing player is offered the retry, doubled for
						// a hole-in-one; with score 40000, last hole 10000 and opponent 50000,
						// this gives 30000 + 25000 = 55000 ≥ 50000, so the losing prompt shows.
						int displayWindowThreshold = 25000;
						if(lastestHole.WasHoleInOne())
						{
							displayWindowThreshold *= 2;
						}
						
						SetScoreDifferenceText(Mathf.Abs(opponentScore - score));
						
						// A finished game where the player leads shows nothing; an unfinished one
						// shows the winning prompt when ahead, or the losing prompt when within
						// the margin.
						if(gameState.GameComplete && behind)
						{
							if(((score - lastestScore) + displayWindowThreshold) >= opponentScore)
							{
								player2Losing.SetLayerRecursively(uiLayer);
								windowShowing = true;
							}
						}
						else if(tied)
						{
							playersTied.SetLayerRecursively(uiLayer);
							windowShowing = true;
						}
						else if(!gameState.GameComplete)
						{
							if(score > opponentScore)
							{
								player1Winning.SetLayerRecursively(uiLayer);
								windowShowing = true;
							}
							else if(((score - lastestScore) + displayWindowThreshold) >= opponentScore)
							{
								player1Losing.SetLayerRecursively(uiLayer);
								windowShowing = true;
							}
						}
						
						// Captured before the wait, so the panel slides off only if it slid on.
						bool windowShown = windowShowing;
						if(windowShowing)
						{
							slideOnOff.SlideOn();
						}
						
						// Held here until Dismiss or a retry path clears windowShowing.
						while(windowShowing)
						{
							yield return null;
						}
						
						if(windowShown)
						{
							slideOnOff.SlideOff();
						}
					}
				}
			}
		}
	}
	
	private void SetScoreDifferenceText(int difference)
	{
		for(int i = 0; i < scoreDifference.Length; ++i)
		{
			scoreDifference[i].text = difference.ToString();
		}
	}
	
	public void Dismiss()
	{
		retryHole = false;
		windowShowing = false;
	}
	
	public void AttemptRetryPreviousHole()
	{
		GameState gameState = GolfFlowController.GetGameState();
		if(gameState == null)
		{
			windowShowing = false;
			return;
		}
		
		if (gameState.State.InProgressHoles.Count == 0)
		{
			windowShowing = false;
			return;
		}
		
		// With no retries left, this starts a purchase and returns; the retry itself then runs
		// from the inventory-change callback.
		int retries = GetRetriesLeft();
		if(retries <= 0)
		{
			Cymetec.PlayerBag.PurchaseCommodity(RetryCommodityId);
			return;
		}

		RetryPreviousHole();
	}
	
	/// <summary>
	/// Falls back to one free retry when the count is zero and Bridge reports the platform is not
	/// ready.
	/// </summary>
	int GetRetriesLeft ()
	{
		int retries = Cymetec.PlayerBag.GetInventoryLineItemCountByKey("Repeats");
		if (retries == 0 && !Cymetec.Bridge.PlatformIsReady()) {
			retries = 1;
		}
		return retries;
	}
	
	public void RetryPreviousHole()
	{
		int retries = GetRetriesLeft();
		// windowShowing gates this, so inventory changes outside an open prompt do nothing.
		if(retries > 0 && windowShowing)
		{
			GameState gameState = GolfFlowController.GetGameState();
			
			if (gameState == null)
			{
				windowShowing = false;
				return;
			}
			
			if (gameState.State.InProgressHoles.Count == 0)
			{
				windowShowing = false;
				return;
			}
			
			// The score before the retry still counts the hole to replay, so ShowWindow awards
			// only the points gained.
			GolfPlayer currentPlayer = gameState.Config.CurrentPlayer;
			if(currentPlayer != null)
			{
				gameState.State.PreRetryScore = gameState.GetTotalScoreOfPlayer(currentPlayer, true);
			}
			
			// Dropping the last in-progress hole and returning to the pre-turn scorecard makes
			// that hole playable again.
			gameState.State.InProgressHoles.RemoveAt(gameState.State.InProgressHoles.Count -1);
			gameState.State.FlowState = FlowState.PreTurnScorecard;
			
			windowShowing = false;
			
			gameState.State.HoleRetried = true;
			retryHole = true;
			
			Cymetec.PlayerBag.AdjustInventory(RetryCommodityId, -1,"Used Last Hole Retry");
			
			GolfFlowController.GetGameState().State.EventHoleEnd().ReplayHoleUsed = true;
		}
	}
}

/*
 * Tallies coin tokens collected during the current shot, outside full replays, in a static
 * counter. AwardCollected records the tally on the turn recorder, grants the CollectCoin
 * achievement and resets the counter, while ClearCollected just drops it. AwardCoins is separate
 * and pays per hole: the hole's coin token total times the value set through SetCoinPickupValue.
 */
using UnityEngine;

public class CoinToken : MonoBehaviour
{
	static int numCollectedInShot = 0;
	static int coinTokenValue = 1;
	
	public static void SetCoinPickupValue(int value)
	{
		coinTokenValue = value;
	}

	public void OnTokenCollected( Ball ball )
	{
		if ( !TurnReplayer.IsFullReplayRunning() )
		{
			numCollectedInShot++;
		}
	}

	public static void ClearCollected()
	{
		numCollectedInShot = 0;
	}
	
	public static void AwardCollected()
	{
		if ( numCollectedInShot == 0 ) 
		{
			return;
		}
		GolfFlowController.GetGameState().CurrentGolfer.Ball.TurnRecorder.RecordCoinTokenCollected( numCollectedInShot );
		AchievementHelper.AwardAchievement( "CollectCoin", numCollectedInShot );
		numCollectedInShot = 0;
	}
	
	public static void AwardCoins(GolfHole currentHole)
	{
		if(currentHole == null)
			return;
		
		int coinTokenCount = currentHole.GetTotalCoinTokens();
		// For example, a value of 5 and 3 tokens award 15 coins to the player's bag and add 15 to
		// the hole-end event.
		Cymetec.PlayerBag.AwardCoins( coinTokenValue * coinTokenCount, "won coins in game" );

		GolfFlowController.GetGameState().State.EventHoleEnd().CoinsCollected += ( coinTokenValue * coinTokenCount );
	}
}

/*
 * Counts bonus tokens collected during live play (full replays are ignored) in static state shared
 * by all bonus tokens. AwardCollected writes the count to the current golfer's turn recorder and
 * resets it, while ClearCollected discards it. A magnet pull sets a flag that adds the
 * BonusGemMagnet achievement at award time.
 */
using UnityEngine;

public class BonusToken : MonoBehaviour
{
	static int collectedBonuses = 0;
	static bool magnetedBonusGem = false;

	public void OnTokenCollected( Ball ball )
	{ 
		if ( !TurnReplayer.IsFullReplayRunning() )
		{
			collectedBonuses++;

			OnPirateShipEnter.CheckBonusGemAcheivement();
		}
	}

	public static void AwardCollected()
	{
		// Returning early with no bonuses also leaves the magnet flag set until the next award
		// that has a bonus, or until a clear.
		if ( collectedBonuses == 0 )
		{
			return;
		}

		if ( magnetedBonusGem )
		{
			AchievementHelper.AwardAchievement( "BonusGemMagnet", 1 );
		}
		
		GolfFlowController.GetGameState().CurrentGolfer.Ball.TurnRecorder.RecordBonusTokenCollected( collectedBonuses );
		
		collectedBonuses = 0;
		magnetedBonusGem = false;
	}
	
	public static void ClearCollected()
	{
		collectedBonuses = 0;
		magnetedBonusGem = false;
	}
	
	protected void OnMoveTowards( Ball ball )
	{
		magnetedBonusGem = true;
	}
}

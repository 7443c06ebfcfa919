/*
 * Tracks gem pickups by colour. Each enabled token counts itself into a static per-colour total,
 * and disabling or collecting it takes it back out. Collecting during live play raises the overall
 * and per-colour counts. When the last tracked token of a colour is collected, that colour is
 * flagged and the allTokensCallout is spawned. AwardCollected turns the counts into achievements,
 * hole-end star totals and turn-recorder points, then resets them, while ClearCollected discards
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointsToken : MonoBehaviour
{
	public enum CollectionType
	{
		Gold,
		Saphire,
		Rose,
		Emerald,
		/// <summary>
		/// Count is not a colour; the loops below use it as the number of colours.
		/// </summary>
		Count,
	}
	
	/// <summary>
	/// Points per gem, so 3 gems in a shot record 300 points.
	/// </summary>
	const int kPointsTokenValue = 100;
	
	public CollectionType collectionType = CollectionType.Gold;
	public GameObject allTokensCallout;

	/// <summary>
	/// These getters return false or 0 for missing keys, so the dictionaries fill in as they are
	/// used.
	/// </summary>
	static bool SafeGetAllTokensCollected(CollectionType key)
	{
		if (allTokensCollected.ContainsKey(key))
		{
			return allTokensCollected[key];
		}
		return false;
	}
	
	static int SafeGetCollectedPointsType(CollectionType key)
	{
		if (collectedPointsType.ContainsKey(key))
		{
			return collectedPointsType[key];
		}
		return 0;
	}

	static int SafeGetTotalPointTokens(CollectionType key)
	{
		if (totalPointTokens.ContainsKey(key))
		{
			return totalPointTokens[key];
		}
		return 0;
	}
	
	public void OnEnable()
	{
		StartTracking();
	}

	public void OnDisable()
	{
		StopTracking();
	}
	
	void StartTracking()
	{
		// Enabling a token adds it to its colour's total, creating the entry if needed.
		totalPointTokens[ collectionType ] = SafeGetTotalPointTokens( collectionType ) + 1;
		
		trackingToken = true;
	}
	
	void StopTracking()
	{
		// The flag stops a second decrement: collecting calls StopTracking, and a later OnDisable
		// calls it again.
		if ( trackingToken )
		{
			totalPointTokens[ collectionType ] = SafeGetTotalPointTokens( collectionType ) - 1;
		}
		
		trackingToken = false;
	}

	public void OnTokenCollected( Ball ball )
	{
		if ( !TurnReplayer.IsFullReplayRunning() )
		{
			if ( totalPointTokens[ collectionType ] <= 0 )
			{
				Debug.LogError( "PointsToken.OnTokenCollected(): Collected token when there should be none left." );
				return;
			}
			
			collectedPoints++;
			
			collectedPointsType[ collectionType ] = SafeGetCollectedPointsType( collectionType ) + 1;
			
			// A total of 1 means this token is the last one tracked, because its own StopTracking
			// only runs at the end of this method.
			if ( SafeGetTotalPointTokens( collectionType ) == 1 )
			{
				allTokensCollected[ collectionType ] = true;
				
				Callout.SpawnCallout( allTokensCallout );
			}
		}
		
		// Counted even during a full replay, unlike the gem counts above.
		TokenManager.collectedThisShot++;
		
		StopTracking();
	}
	
	/// <summary>
	/// Static state shared by every gem and kept until an award or a clear.
	/// </summary>
	static int collectedPoints = 0;
	static Dictionary<CollectionType, int> collectedPointsType = new Dictionary<CollectionType, int>();
	static Dictionary<CollectionType, bool> allTokensCollected = new Dictionary<CollectionType, bool>();
	
	static Dictionary<CollectionType, int> totalPointTokens = new Dictionary<CollectionType, int>();
	
	static bool magnetedPointsGem = false;
	
	public static void AwardCollected()
	{
		// The colours are handled first because they read collectedPoints before it is reset
		// below.
		for ( int i = 0; i < (int)CollectionType.Count; i++ )
		{
			AwardCollected( (CollectionType)i );
		}
		
		if ( magnetedPointsGem )
		{
			AchievementHelper.AwardAchievement( "GemMagnet", 1 );
		}
		
		GameState gameState = GolfFlowController.GetGameState();
		if ( collectedPoints > 0 ) 
		{
			int gemsCollectedBefore = gameState.State.EventHoleEnd().StarsCollected;
			int gemsCollectedAfter = gemsCollectedBefore + collectedPoints;
			gameState.State.EventHoleEnd().StarsCollected = gemsCollectedAfter;
			
			// Each threshold fires only when a shot crosses it: 4 stars before plus 3 collected
			// gives 7, which awards 5Stars1Hole but not 10Stars1Hole.
			if ( gemsCollectedBefore < 5 && gemsCollectedAfter >= 5 )
			{
				AchievementHelper.AwardAchievement( "5Stars1Hole", 1 );
			}
			
			if ( gemsCollectedBefore < 10 && gemsCollectedAfter >= 10 )
			{
				AchievementHelper.AwardAchievement( "10Stars1Hole", 1 );
			}
			
			AchievementHelper.AwardAchievement( "CollectStars", collectedPoints );
		}
		
		// Recorded even when nothing was collected, which then records zero points.
		gameState.CurrentGolfer.Ball.TurnRecorder.RecordPoints( kPointsTokenValue * collectedPoints );

		GolfFlowController.GetGameState().State.EventHoleEnd().PointPickupsCollected += ( kPointsTokenValue * collectedPoints );
		collectedPoints = 0;
		magnetedPointsGem = false;
	}
	
	public static void AwardCollected( CollectionType key )
	{
		bool allTokensSet = SafeGetAllTokensCollected( key );
		// second bool is to see if only the allTokensCollected is to be rewarded
		if ( collectedPoints == 0 && !allTokensSet ) 
		{
			return;
		}

		GameState gameState = GolfFlowController.GetGameState();
		
		int collectedPointsValue = SafeGetCollectedPointsType( key );
			
		if ( collectedPointsValue > 0 )
		{
			switch( key )
			{
			case CollectionType.Gold:
				AchievementHelper.AwardAchievement( "CollectGoldGem", collectedPointsValue );
				break;
			case CollectionType.Saphire:
				AchievementHelper.AwardAchievement( "CollectBlueGem", collectedPointsValue );
				break;
			case CollectionType.Rose:
				AchievementHelper.AwardAchievement( "CollectPinkGem", collectedPointsValue );
				break;
			case CollectionType.Emerald:
				AchievementHelper.AwardAchievement( "CollectGreenGem", collectedPointsValue );
				break;
			}
		}
		
		if ( allTokensSet )
		{
			switch( key )
			{
			case CollectionType.Gold:
				AchievementHelper.AwardAchievement( "CollectAllStars", 1 );
				break;
			case CollectionType.Saphire:
				AchievementHelper.AwardAchievement( "CollectAllBlueGems", 1 );
				break;
			case CollectionType.Rose:
				AchievementHelper.AwardAchievement( "CollectAllPinkGems", 1 );
				break;
			case CollectionType.Emerald:
				AchievementHelper.AwardAchievement( "CollectAllGreenGems", 1 );
				break;
			}
			
			gameState.CurrentGolfer.Ball.TurnRecorder.RecordAllTokensBonus( key );
		}
		
		// Resets only this colour's count and flag; the shared total is left for the caller.
		collectedPointsType[key] = 0;
		allTokensCollected[key] = false;
	}
	
	public static void ClearCollected()
	{
		magnetedPointsGem = false;
		
		collectedPoints = 0;
		
		for ( int i = 0; i < (int)CollectionType.Count; i++ )
		{
			ClearCollected( (CollectionType)i );
		}
	}
	
	public static void ClearCollected( CollectionType key )
	{
		collectedPointsType[key] = 0;
		allTokensCollected[key] = false;
	}
	
	bool trackingToken;
	
	protected void OnMoveTowards( Ball ball )
	{
		magnetedPointsGem = true;
	}
}

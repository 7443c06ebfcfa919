/*
 * Decides on every hole reset which child TokenSpawner objects are active and what each one
 * spawns. When there are spawners and a current golfer, one spawner gets the bonus prefab, up to a
 * set number of others get coins, and the rest are switched off. The bonus position comes from a
 * seed built from the tournament id, or from the last character of the game id, plus the hole
 * index. The same game and hole therefore pick the same spawner. The group subscribes to
 * GolfFlowController.onResetHole in Awake and unsubscribes in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusAndCoinTokenGroup : MonoBehaviour
{
	/// <summary>
	/// Shared by every group: each OnHoleReset zeroes it and then adds one per bonus it places.
	/// </summary>
	static int totalBonusTokens = 0;
	int seed;
	public static int TotalBonusTokens { get { return totalBonusTokens; } }
	public GameObject tokenCoinPrefab;
	public GameObject bonusPrefab;
	private TokenSpawner[] spawners;

	public void Awake()
	{
		spawners = GetComponentsInChildren<TokenSpawner>( true );
		
		for ( int i = 0; i < spawners.Length; i++ )
		{
			// All spawners start inactive so that none spawns before OnHoleReset has assigned its
			// prefab.
			spawners[i].gameObject.SetActiveRecursivelyNoAlloc( false );
		}
		
		GolfFlowController.onResetHole += OnHoleReset;
		
		// Called once directly so that the hole already in play gets a layout, not only the holes
		// reached through later reset events.
		OnHoleReset();
	}
	
	public void OnDestroy()
	{
		GolfFlowController.onResetHole -= OnHoleReset;
	}
	
	public void OnHoleReset()
	{
		totalBonusTokens = 0;
		seed = 0;
		if( spawners.Length > 0 )
		{
			var gameState = GolfFlowController.GetGameState();
			char lastChar = '0';
			if (gameState.Config.Tournament != null)
			{
				// String hash codes can be negative; the clamp further down handles that case.
				seed = gameState.Config.Tournament.Id.GetHashCode();
			}
			else if(gameState.Config.GameId.Length >= 1)
			{
				lastChar = (gameState.Config.GameId)[gameState.Config.GameId.Length - 1];
				// Convert.ToInt32 on a char gives its character code, so a game id ending in '7'
				// gives a seed of 55.
				seed = System.Convert.ToInt32(lastChar);
			}
			var currentGolfer = Golfer.GetCurrentGolfer();
			// have to do this because the bees use this script and there is no current Golfer
			if (currentGolfer == null)
			{
				for ( int i = 0; i < spawners.Length; i++ )
					spawners[i].gameObject.SetActiveRecursivelyNoAlloc( false );
				
				return;
			}
			int holeIndex = 0;
			if (gameState.State.FlowState == FlowState.ReplayHoleFromScoreCard)
			{
				holeIndex = Golfer.GetCurrentGolfer().turnReplayer.GetReplayingHole().holeIndex;
				// The hole index is added to the base seed, so each hole moves the bonus. For
				// example, seed 55 plus hole 2 gives 57, and with 4 spawners 57 % 4 puts the bonus
				// on spawner 1.
				seed+= holeIndex;
			}
			else
			{
				holeIndex = gameState.GetCurrentHoleIndex(Golfer.GetCurrentGolfer().GolfPlayer);
				if (gameState.State.FlowState == FlowState.ReplayHole )
				{
					// One iteration ago since the end of hole replay increments the hole index
					holeIndex--;
				}
				seed += holeIndex;
			}
			// A negative seed would make seed % count negative, which matches no index, so no
			// bonus would be placed; clamping to zero puts the bonus on spawner 0 instead.
			if (seed < 0)
				seed = 0;
			List<TokenSpawner> unusedSpawners = new List<TokenSpawner>(spawners.Length);
			for ( int i = 0; i < spawners.Length; i++ )
			{
				unusedSpawners.Add(spawners[i]);
			}
			int count = spawners.Length;
			int bonusIndex = seed % count;
			for ( int i = 0; i < spawners.Length; i++ )
			{
				if(bonusIndex == i)
				{
					spawners[i].tokenPrefab = bonusPrefab;
					spawners[i].gameObject.SetActive(true);
					unusedSpawners.Remove(spawners[i]);
					totalBonusTokens++;
					break;
				}
			}
			int holePickupCount = gameState.Config.GetHolePickupCountForIndex(holeIndex);
			if(!Cymetec.Bridge.PlatformIsReady())
			{
				holePickupCount = 1;
			}
			if(gameState.Config.Tournament != null)
			{
				holePickupCount = 0;
			}
			// Capped at one fewer than the number of spawners so the coins fit beside the bonus;
			// for example, 4 spawners and 6 pickups give 3 coins.
			if(holePickupCount > spawners.Length - 1)
			{
				holePickupCount = spawners.Length - 1;
			}
			// Coins go to the first unused spawners in child order rather than to seeded
			// positions; a count of zero breaks out on the first pass.
			for ( int i = 0; i < spawners.Length; i++ )
			{
				if(holePickupCount > 0 && unusedSpawners.Contains(spawners[i]))
				{
					spawners[i].tokenPrefab = tokenCoinPrefab;
					spawners[i].gameObject.SetActive(true);
					unusedSpawners.Remove(spawners[i]);
					holePickupCount--;
				}
				if(holePickupCount == 0)
				{
					break;
				}
			}
			// Whatever got neither a bonus nor a coin is switched off together with its children.
			for ( int i = 0; i < unusedSpawners.Count; i++ )
			{
				unusedSpawners[i].gameObject.SetActiveRecursivelyNoAlloc( false );
			}
		}
	}
}

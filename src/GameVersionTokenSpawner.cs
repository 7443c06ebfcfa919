/*
 * A TokenSpawner that spawns fallbackPrefab instead of tokenPrefab when the game was created by an
 * app version older than gameCreatingAppVersion.
 */
using UnityEngine;

public class GameVersionTokenSpawner : TokenSpawner
{
	public int gameCreatingAppVersion = 1;
	public GameObject fallbackPrefab = null;
	
	protected override GameObject SpawnToken()
	{
		GameObject localTokenPrefab = tokenPrefab;
		GameState gs = GolfFlowController.GetGameState();
		if(gs != null)
		{
			// For example, a threshold of 2 and a game created by version 1 use the fallback;
			// without a game state, tokenPrefab is kept.
			bool useFallbackPrefab = (gs.Config.GameCreatingAppVersion < gameCreatingAppVersion);
			if(useFallbackPrefab)
				localTokenPrefab = fallbackPrefab;
		}
		
		// A null prefab, including a null fallback, means nothing is spawned.
		if(localTokenPrefab == null)
			return null;
		
		return ObjectPoolManager.InstantiatePooled(  
			localTokenPrefab, 
			transform.position,
			transform.rotation
        );
	}
}

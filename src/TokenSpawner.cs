/*
 * Owns at most one pooled token at its own position and applies persistent state to it. The Active
 * state makes sure a live token exists, and the Collected state pools any current token. A token
 * that exists after this is re-phased and told about its spawner, so it can save the Collected
 * state and report when it is pooled.
 */
using UnityEngine;

public class TokenSpawner : MonoBehaviour
{
    // ----------------------------------------------------------------
	#region Variables
	public GameObject tokenPrefab;
	/// <summary>
	/// Token writes the Collected state through this field when it is collected.
	/// </summary>
	public PersistentState persistentState;
	
	public enum TokenState
	{
		/// <summary>
		/// These numeric values are what the persistent state stores and passes back to
		/// OnPersistentStateSet.
		/// </summary>
		Active = 0,
		Collected = 1
	}
	#endregion Variables

    // ----------------------------------------------------------------
	#region Virtual Functions
	virtual protected GameObject SpawnToken()
	{
		return
			(ObjectPoolManager.InstantiatePooled(tokenPrefab, transform.position, transform.rotation));

	}
	#endregion Virtual Functions

    // ----------------------------------------------------------------
	#region Unity Functions
	void OnDestroy()
	{
		if (currentToken != null)
		{
			// This destroys the token outright rather than returning it to the pool.
			Destroy(currentToken);
			currentToken = null;
		}
	}
	#endregion Unity Functions
	
	// ----------------------------------------------------------------
	#region Event Handlers
	public void OnPersistentStateSet(int state)
	{
		// The int comes from the persistent state. Values other than Active are handled the same
		// as Collected.
		TokenState tokenState = (TokenState)state;
		if (tokenState == TokenState.Active)
		{
			// A reference to a token that has gone back to the pool stays non-null but inactive.
			// In that case a fresh token is drawn from the pool.
			if (currentToken == null || currentToken != null && !currentToken.activeInHierarchy)
			{
				currentToken = SpawnToken();
			}
		}
		else if (currentToken != null)
		{
			ObjectPoolManager.DestroyPooled(currentToken);
			currentToken = null;
		}
		
		// A token that already existed is also re-phased and given its spawner here, so repeated
		// state sets are harmless.
		if (currentToken != null)
		{
			//randomize position in animation stack
			currentToken.SendMessage("ResetAnimationTime");
			currentToken.GetComponent<Token>().SetOwningTokenSpawner(this);
		}
	}
	
	public void OnTokenPooled()
	{
		// Token calls this once pooled, so the next Active state spawns a new token instead of
		// reusing a stale reference.
		currentToken = null;
	}
	#endregion Event Handlers
	
    // ----------------------------------------------------------------
	#region Private Variables
	private GameObject currentToken;
	#endregion
}

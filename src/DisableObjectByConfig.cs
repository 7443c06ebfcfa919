/*
 * Moves an object and its children to the Disabled layer, or back to its first layer, each time it
 * is enabled, based on the current game config.
 */
using UnityEngine;

public class DisableObjectByConfig : MonoBehaviour 
{
	public bool disableInLocalPlay;
	public bool disableInSplitView;
	public bool disableInNUXPlay;
	public bool disableInSinglePlayerTournament;
	public bool opposite;
	public bool onlyInSelectedMode;
	int initialLayer = -1;
	int disabledLayer = -1;

	/// <summary>
	/// Awake runs before OnEnable, so the layer chosen in the editor is saved before anything
	/// changes it.
	/// </summary>
	void Awake()
	{
		initialLayer = gameObject.layer;
		disabledLayer = LayerMask.NameToLayer("Disabled");
	}

	void OnEnable () 
	{
        GameState state = GolfFlowController.GetGameState();
		bool enable = true;
		if (state != null)
		{
			// In selected mode all four config values must equal the four flags and at least one
			// flag must be set; with only disableInLocalPlay set, the object is disabled just in a
			// local game that is not new-user, split-view or tournament.
			if (onlyInSelectedMode)
			{
				bool isTheSelectedMode = false;
				if (state.Config.IsLocalGame == disableInLocalPlay &&
				    state.Config.IsNewUser == disableInNUXPlay &&
				    state.Config.UseSplitView == disableInSplitView &&
				    (state.Config.Tournament != null) == disableInSinglePlayerTournament)
				{
					isTheSelectedMode = true;
				}
				if (isTheSelectedMode)
				{
					if ((disableInLocalPlay || disableInNUXPlay || disableInSplitView || disableInSinglePlayerTournament))
					{
						enable = false;
					}
				}
			}
			else
			{
				// Otherwise any set flag whose mode is active disables the object. Without a game
				// state it stays enabled.
				if ((state.Config.IsLocalGame && disableInLocalPlay) ||
				    (state.Config.IsNewUser && disableInNUXPlay) ||
				    (state.Config.UseSplitView && disableInSplitView) ||
				    (state.Config.Tournament != null && disableInSinglePlayerTournament))
				{
					enable = false;
				}
			}
		}
		// opposite inverts the result, so the object is enabled only in the matching modes.
		if (opposite)
		{
			enable = !enable;
		}
		if (enable)
		{
			gameObject.SetLayerRecursively(initialLayer);
		}
		else
		{
			this.gameObject.SetLayerRecursively(disabledLayer);
		}
	}
}

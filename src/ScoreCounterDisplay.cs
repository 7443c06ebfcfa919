/*
 * Shows the active golfer's hole score in a text mesh. It refreshes on hole start or restore, on
 * the golfer's points and replay events, and when the active golfer changes. Subscriptions are
 * kept only on the golfer currently displayed: they move whenever the active golfer switches and
 * are removed on destroy.
 */
using UnityEngine;

public class ScoreCounterDisplay : MonoBehaviour
{
	public TextMesh scoreDisplayText = null;

	public Animation animationNode = null;

	public bool usePlayerColour = false;
	public string prefix = string.Empty;

	private Golfer currentlyDisplayedPlayer = null;

	private void Awake()
	{
		Golfer.onActiveGolferChangedEvent += OnActivePlayerChanged;
		GolfFlowController.onStartHole += ShotsUpdated;
		GolfFlowController.onRestoreHole += ShotsUpdated;
	}
	
	private void OnDestroy()
	{
		if (currentlyDisplayedPlayer != null) {
			currentlyDisplayedPlayer.turnRecorder.onPointsCollected -= ShotsUpdatedAnimated;
			currentlyDisplayedPlayer.turnReplayer.onReplayStarted -= ShotsUpdated;
		}
		
		Golfer.onActiveGolferChangedEvent -= OnActivePlayerChanged;
		GolfFlowController.onStartHole -= ShotsUpdated;
		GolfFlowController.onRestoreHole -= ShotsUpdated;
	}
	
	/// <summary>
	/// Detaches from the previous golfer before attaching to the new one, so the old golfer's
	/// events no longer update this display.
	/// </summary>
	private void OnActivePlayerChanged(Golfer activePlayer)
	{
		if(currentlyDisplayedPlayer != null) {
			currentlyDisplayedPlayer.turnRecorder.onPointsCollected -= ShotsUpdatedAnimated;
			currentlyDisplayedPlayer.turnReplayer.onReplayStarted -= ShotsUpdated;
		}
		
		currentlyDisplayedPlayer = activePlayer;
		
		currentlyDisplayedPlayer.turnRecorder.onPointsCollected += ShotsUpdatedAnimated;
		currentlyDisplayedPlayer.turnReplayer.onReplayStarted += ShotsUpdated;
		
		scoreDisplayText.renderer.sharedMaterial = activePlayer.colourScheme.scorecardTotalMaterial;
		ShotsUpdated();
	}

	/// <summary>
	/// Restarts the animation from the beginning on each points event, then refreshes the text.
	/// </summary>
	private void ShotsUpdatedAnimated()
	{
		if (animationNode != null) {
			animationNode.Stop();
			animationNode.Play();
		}
		
		ShotsUpdated();
	}
	
	private void ShotsUpdated()
	{
		if (currentlyDisplayedPlayer == null || GolfFlowController.GetGameState() == null ||
		    GolfFlowController.GetGameState().State == null) {
			return;
		}
		
		// During replays the replaying hole's total is shown; otherwise the in-progress hole's
		// additional points, or 0 when there is no hole.
		if(GolfFlowController.GetGameState().State.FlowState == FlowState.ReplayHole || 
		   GolfFlowController.GetGameState().State.FlowState == FlowState.ReplayHoleFromScoreCard) {
			if (currentlyDisplayedPlayer.turnReplayer == null || currentlyDisplayedPlayer.turnReplayer.GetReplayingHole() == null) {
				scoreDisplayText.text = "0";
				return;
			}
			
			scoreDisplayText.text = prefix + currentlyDisplayedPlayer.turnReplayer.GetReplayingHole().GetTotalScore();
		}
		else if (GolfFlowController.GetGameState().State.InProgressHole != null) {
			scoreDisplayText.text = prefix + GolfFlowController.GetGameState().State.InProgressHole.GetAdditionalPoints();
		}
		else {
			scoreDisplayText.text = prefix + "0";
		}
	}
}

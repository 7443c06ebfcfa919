/// <summary>
/// The flow of a two-player game. A turn starts with course selection (no course yet), the course
/// info and versus screens (the player's first turn) or the pre-turn scorecard, then the mini goals
/// and the replay of the opponent's latest hole. The player then plays holes while no one is ahead
/// of them: after the first hole of their own ahead of the opponent the turn is over. The game ends
/// when every player has played every hole.
/// </summary>
public class StandardGame : GolfFlowController.FlowStateController
{
    public FlowState GetNextState(GameState currentState)
    {
        GolfTurnConfig config = currentState.Config;
        switch (currentState.State.FlowState)
        {
            case FlowState.None:
                // A finished game has its winner already (PrepareGame) and only shows the results.
                if (currentState.GameComplete)
                {
                    return FlowState.FinalResults;
                }
                if (config.CourseHoles.Count == 0)
                {
                    return FlowState.CourseSelection;
                }
                if (config.IsTutorial)
                {
                    return FlowState.PlayerOnHole;
                }
                if (currentState.GetCurrentHoleIndex(config.CurrentPlayer) == 0)
                {
                    return FlowState.CourseInfo;
                }
                return FlowState.PreTurnScorecard;
            case FlowState.CourseSelection:
            case FlowState.CourseInfo:
                return FlowState.VersusScreen;
            case FlowState.VersusScreen:
            case FlowState.PreTurnScorecard:
                return FlowState.PreTurnMiniGoalsScreen;
            case FlowState.ReplayHoleFromScoreCard:
                // The scorecard replay made the replayed golfer current; the scorecard is the
                // current player's again.
                currentState.SetCurrentGolfer(config.CurrentPlayer);
                return FlowState.PreTurnScorecard;
            case FlowState.PreTurnMiniGoalsScreen:
                // Before the turn's first hole the opponent's latest hole is replayed, with the
                // opponent's golfer current for the replay.
                if (config.OtherPlayer != null && currentState.State.InProgressHoles.Count == 0 && currentState.GetCurrentHoleIndex(config.OtherPlayer) > 0)
                {
                    currentState.SetCurrentGolfer(config.OtherPlayer);
                    return FlowState.ReplayHole;
                }
                return FlowState.PlayerOnHole;
            case FlowState.ReplayHole:
                currentState.SetCurrentGolfer(config.CurrentPlayer);
                return FlowState.PlayerOnHole;
            case FlowState.PlayerOnHole:
                if (currentState.GameComplete)
                {
                    GolfFlowController.EndOfGame();
                    return FlowState.FinalResults;
                }
                // The turn goes on while every player has reached the hole the current player is
                // on; a player ahead of the opponent ends the turn.
                if (currentState.AreAllPlayersUpToThisHole(currentState.GetCurrentHoleIndex(config.CurrentPlayer)))
                {
                    return FlowState.HoleResults;
                }
                return FlowState.HoleResultsTurnOver;
            case FlowState.HoleResults:
                return FlowState.PlayerOnHole;
            case FlowState.HoleResultsTurnOver:
            case FlowState.FinalResults:
                return FlowState.PostTurnMiniGoalsScreen;
        }
        return FlowState.EndOfTurn;
    }

    /// <summary>
    /// A turn resumes in its saved state, except where that state shows nothing to resume: a turn
    /// not started yet starts, a finished turn shows its results again and a scorecard replay goes
    /// back to the scorecard.
    /// </summary>
    public FlowState GetRestoredState(GameState currentState)
    {
        switch (currentState.State.FlowState)
        {
            case FlowState.None:
                return GetNextState(currentState);
            case FlowState.ReplayHoleFromScoreCard:
                return GetNextState(currentState);
            case FlowState.EndOfTurn:
                return currentState.GameComplete ? FlowState.FinalResults : FlowState.HoleResultsTurnOver;
        }
        return currentState.State.FlowState;
    }
}

/// <summary>
/// The flow of a one-player tournament: the tournament's holes are chosen, the course info and mini
/// goals are shown, and every hole is played in the one turn. After the last hole the player is
/// marked as the winner and the final results are shown.
/// </summary>
public class SinglePlayerTournament : GolfFlowController.FlowStateController
{
    public FlowState GetNextState(GameState currentState)
    {
        switch (currentState.State.FlowState)
        {
            case FlowState.None:
                if (currentState.GameComplete)
                {
                    return FlowState.FinalResults;
                }
                return FlowState.TournamentCourseSelection;
            case FlowState.TournamentCourseSelection:
                return FlowState.CourseInfo;
            case FlowState.CourseInfo:
                return FlowState.PreTurnMiniGoalsScreen;
            case FlowState.PreTurnMiniGoalsScreen:
            case FlowState.HoleResults:
                return FlowState.PlayerOnHole;
            case FlowState.PlayerOnHole:
                if (currentState.GameComplete)
                {
                    GolfFlowController.EndOfTournamentGame();
                    return FlowState.FinalResults;
                }
                return FlowState.HoleResults;
            case FlowState.FinalResults:
                return FlowState.PostTurnMiniGoalsScreen;
            case FlowState.ReplayHoleFromScoreCard:
                // A scorecard replay goes back to the results screen, the tournament's scorecard.
                return currentState.GameComplete ? FlowState.FinalResults : FlowState.HoleResults;
        }
        return FlowState.EndOfTurn;
    }

    /// <summary>
    /// As in a two-player game: the saved state, or the start, or the results of a finished turn, or
    /// the results screen after a scorecard replay.
    /// </summary>
    public FlowState GetRestoredState(GameState currentState)
    {
        switch (currentState.State.FlowState)
        {
            case FlowState.None:
            case FlowState.ReplayHoleFromScoreCard:
                return GetNextState(currentState);
            case FlowState.EndOfTurn:
                return FlowState.FinalResults;
        }
        return currentState.State.FlowState;
    }
}

/// <summary>
/// The flow of a one-player tournament: the state after each step and the state to resume in.
/// </summary>
public class SinglePlayerTournament : GolfFlowController.FlowStateController
{
    public FlowState GetNextState(GameState currentState)
    {
        return FlowState.None; // TODO(skeleton)
    }

    public FlowState GetRestoredState(GameState currentState)
    {
        return FlowState.None; // TODO(skeleton)
    }
}

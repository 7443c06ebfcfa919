/// <summary>
/// The flow of a two-player game: the state after each step and the state to resume in.
/// </summary>
public class StandardGame : GolfFlowController.FlowStateController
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

using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn state: where the flow is, the holes in progress and this turn's analytics
/// events.
/// </summary>
public class GolfTurnState : Bridge.TurnState
{
    public FlowState FlowState;
    public bool BallSimulating;
    public bool HoleRetried;
    public int PreRetryScore;
    public int NumHolesCompleted;
    public Club.PowerClub PowerClub;
    public GolfHole InProgressHole;
    public List<GolfHole> InProgressHoles = new List<GolfHole>();

    private HoleEnd holeEnd = new HoleEnd();
    private GameStart gameStart = new GameStart();
    private GameEnd gameEnd = new GameEnd();

    public GolfTurnState()
    {
    }

    public GolfHole LatestHole
    {
        get { return null; } // TODO(skeleton)
    }

    public HoleEnd EventHoleEnd()
    {
        return holeEnd;
    }

    public GameStart EventGameStart()
    {
        return gameStart;
    }

    public GameEnd EventGameEnd()
    {
        return gameEnd;
    }
}

using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn state: where the flow is, the holes played this turn and this turn's analytics
/// events. It travels to the host and back in this same form.
/// </summary>
public class GolfTurnState : Bridge.TurnState
{
    public FlowState FlowState;
    public bool BallSimulating;
    public bool HoleRetried;
    public int PreRetryScore;
    public Club.PowerClub PowerClub;
    // The holes of this turn in play order, finished ones and the one being played.
    public List<GolfHole> InProgressHoles = new List<GolfHole>();

    // The events collect values over the turn; AnalyticsEvent.Send clears an event's values, so
    // after a send the same object starts afresh. They are not sent with the state.
    private HoleEnd holeEnd = new HoleEnd();
    private GameStart gameStart = new GameStart();
    private GameEnd gameEnd = new GameEnd();

    public GolfTurnState()
    {
    }

    public int NumHolesCompleted
    {
        get
        {
            int count = 0;
            for (int i = 0; i < InProgressHoles.Count; i++)
            {
                if (InProgressHoles[i].holeCompleted)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The last hole of this turn, finished or not; null before the first hole starts.
    /// </summary>
    public GolfHole InProgressHole
    {
        get
        {
            if (InProgressHoles.Count == 0)
            {
                return null;
            }
            return InProgressHoles[InProgressHoles.Count - 1];
        }
    }

    public GolfHole LatestHole
    {
        get { return InProgressHole; }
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

/*
 * Holds one golf turn's configuration, its live turn state and its results, together with the
 * scene's Golfer objects, and answers score and progress questions from them. A player's holes are
 * read in a fixed order: first the scorecard's played holes, then the turn state's in-progress
 * holes, then the results' completed holes. The last two are added only for the player whose turn
 * it is. GetCurrentHoleIndex, GetHoleOfPlayer and GetAllGolfHolesOfPlayer apply that order, and
 * most other queries build on them. SetCurrentGolfer deactivates the previous current golfer
 * before it activates the new one.
 */
using UnityEngine;
using Cymetec;
using System.Collections.Generic;

public class GameState
{
    public GolfTurnConfig Config = null;
    public GolfTurnState State = null;
    public GolfTurnResults Results = null;

    /// <summary>
    /// Only the first constructor and the IsRestoringGame setter write this flag, and only that
    /// property reads it.
    /// </summary>
    bool isRestoringGame = false;

    /// <summary>
    /// Starts a fresh turn with empty state and results. Golfers are paired with players by array
    /// position and bound to the shared new state.
    /// </summary>
    public GameState(GolfTurnConfig config, Golfer[] golfers)
    {
        isRestoringGame = false;
        this.Config = config;
        this.State = new GolfTurnState();
        this.Results = new GolfTurnResults();
        this.golfers = golfers;

        // The loop stops at the shorter of the two collections, so extra golfers stay
        // uninitialised and extra players get no golfer.
        for (int i = 0; i < Config.AllPlayers.Count && i < golfers.Length; i++)
        {
            golfers[i].Initialise(Config.AllPlayers[i], State);
            // If several valid players are flagged as on their turn, the last one wins. Only that
            // golfer is activated, once, after the loop.
            if (Config.AllPlayers[i].IsPlayersTurn && Config.AllPlayers[i].PlayerId != PlayerIDStrings.INVALID_PLAYER_ID)
            {
                currentGolfer = golfers[i];
            }
        }

        if (currentGolfer != null)
        {
            currentGolfer.Activate();
        }
    }

    /// <summary>
    /// Rebuilds a turn from saved state and results. The loop is bounded only by the player count,
    /// so golfers needs at least as many entries as AllPlayers.
    /// </summary>
    public GameState(GolfTurnConfig config, GolfTurnState state, GolfTurnResults results, Golfer[] golfers)
    {
        this.Config = config;
        this.State = state;
        this.Results = results;
        this.golfers = golfers;

        bool rebuilt = false;
        var flowState = state.FlowState;
        for (int i = 0; i < Config.AllPlayers.Count; i++)
        {
            golfers[i].Initialise(Config.AllPlayers[i], State);
            // During ReplayHole, a valid player whose turn it is not becomes current. With several
            // such players, each SetCurrentGolfer call switches over, so the last one ends up
            // current. Otherwise the config's CurrentPlayer is used.
            if (!Config.AllPlayers[i].IsPlayersTurn && Config.AllPlayers[i].PlayerId != PlayerIDStrings.INVALID_PLAYER_ID &&
				flowState == FlowState.ReplayHole)
            {
                SetCurrentGolfer(Config.AllPlayers[i]);
                rebuilt = true;
            } 
        }

        if (!rebuilt)
        {
            SetCurrentGolfer(config.CurrentPlayer);
        }
    }

    public bool IsRestoringGame
    {
        get { return isRestoringGame; }
        set { isRestoringGame = value; }
    }

    public Golfer[] golfers;
    Golfer currentGolfer;
    public Golfer CurrentGolfer { get { return currentGolfer; } }
    /// <summary>
    /// Finds the golfer whose GolfPlayer compares equal with == to the config's other player.
    /// Returns null if there is no other player or no golfer matches.
    /// </summary>
    public Golfer OtherGolfer
    {
        get
        {
            GolfPlayer otherPlayer = Config.OtherPlayer;
            if (otherPlayer == null)
            {
                return null;
            }

            if (golfers != null)
            {
                for (int i = 0; i < golfers.Length; i++)
                {
                    if (golfers[i].GolfPlayer == otherPlayer)
                    {
                        return golfers[i];
                    }
                }
            }
            return null;
        }
    }
    public int NumPlayers { get { return this.Config.NumPlayers; } }
    public int NumHoles { get { return this.Config.NumHoles; } }
    /// <summary>
    /// Any device status other than Empty, Request or Playing ends the game at once. Otherwise,
    /// with at least one hole, the game is complete when every player's hole index has reached
    /// NumHoles. For example, with 9 holes and players at 9 and 8, it is not complete.
    /// </summary>
    public bool GameComplete
    {
        get
        {
            var gameStatus = (WBDeviceGameStatus)this.Config.DeviceGameStatus;
            if (gameStatus != WBDeviceGameStatus.WBDeviceGameStatusEmpty &&
                gameStatus != WBDeviceGameStatus.WBDeviceGameStatusRequest &&
                gameStatus != WBDeviceGameStatus.WBDeviceGameStatusPlaying)
            {
                return true;
            }
            else if (NumHoles <= 0)
            {
                return false;
            }

            for (int i = 0; i < NumPlayers; i++)
            {
                if (this.GetCurrentHoleIndex(this.Config.Players[i]) < NumHoles)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Example: the player has 3 scorecard holes and it is their turn, so holeIndex 4 gives offset
    /// 1. That offset returns InProgressHoles[1] if it exists, else CompletedHoles[1]. The same
    /// offset is used for both lists.
    /// </summary>
    public GolfHole GetHoleOfPlayer(GolfPlayer ofPlayer, int holeIndex)
    {
        if (holeIndex < 0)
        {
            return null;
        }

        if (ofPlayer.ScoreCard.PlayedHoles.Count > holeIndex)
        {
            return ofPlayer.ScoreCard.PlayedHoles[holeIndex];
        }

        if (ofPlayer.IsPlayersTurn)
        {
            var index = holeIndex - ofPlayer.ScoreCard.PlayedHoles.Count;
            if (this.State.InProgressHoles.Count > index)
            {
                return this.State.InProgressHoles[index];
            }
            else if (this.Results.CompletedHoles.Count > index)
            {
                return this.Results.CompletedHoles[index];
            }
        }
        return null;
    }

    /// <summary>
    /// Sums totalScore over every hole from GetAllGolfHolesOfPlayer. When includeIncomplete is
    /// false, holes not marked holeCompleted are skipped.
    /// </summary>
    public int GetTotalScoreOfPlayer(GolfPlayer ofPlayer, bool includeIncomplete)
    {
        var holes = this.GetAllGolfHolesOfPlayer(ofPlayer);

        int score = 0;
        for (int i = 0; i < holes.Count; i++)
        {
            if (includeIncomplete || holes[i].holeCompleted)
            {
                score += holes[i].totalScore;
            }
        }
        return score;
    }

    public List<GolfHole> GetAllGolfHolesOfPlayer(GolfPlayer ofPlayer)
    {
        // The capacity of 9 only presizes the list, which grows if more holes are added. Each call
        // returns a new list, so callers may change it freely.
        var holes = new List<GolfHole>(9);

        if (ofPlayer.ScoreCard.PlayedHoles != null)
        {
            holes.AddRange(ofPlayer.ScoreCard.PlayedHoles);
        }

        if (ofPlayer.IsPlayersTurn)
        {
            if (this.State.InProgressHoles != null)
            {
                holes.AddRange(State.InProgressHoles);
            }

            if (this.Results.CompletedHoles != null)
            {
                holes.AddRange(this.Results.CompletedHoles);
            }
        }
        return holes;
    }

    /// <summary>
    /// Holes with null Shots add nothing to the count.
    /// </summary>
    public int GetMulliganCountOnCourse(GolfPlayer ofPlayer)
    {
        var holes = GetAllGolfHolesOfPlayer(ofPlayer);

        int mullCount = 0;
        for (int holeInd = 0; holeInd < holes.Count; holeInd++)
        {

            if (holes[holeInd].Shots != null)
            {
                // Each hole's total is added once.
                mullCount += holes[holeInd].GetTotalMulliganCount();
            }
        }
        return mullCount;
    }

    public int GetPowerClubsCountOnCourse(GolfPlayer ofPlayer)
    {
        var holes = GetAllGolfHolesOfPlayer(ofPlayer);

        int powerClubsCount = 0;
        for (int holeInd = 0; holeInd < holes.Count; holeInd++)
        {

            if (holes[holeInd].Shots != null)
            {
                // As with mulligans, each hole's total is added once.
                powerClubsCount += holes[holeInd].GetTotalPowerClubCount();
            }
        }
        return powerClubsCount;
    }

    /// <summary>
    /// Looks at the hole just before the current index, walking the same three sources with a
    /// shrinking offset. For example, 2 scorecard holes and current index 4 give index 3, then
    /// offset 1 into the in-progress holes.
    /// </summary>
    public bool GetPreviousHoleWasHoleInOne(GolfPlayer ofPlayer)
    {
        int index = GetCurrentHoleIndex(ofPlayer) - 1;
        if (index < 0)
        {
            return false;
        }

        if (ofPlayer.ScoreCard.PlayedHoles.Count > index)
        {
            return ofPlayer.ScoreCard.PlayedHoles[index].WasHoleInOne();
        }
        index -= ofPlayer.ScoreCard.PlayedHoles.Count;

        // is player still at course
        if (State.NumHolesCompleted > index)
        {
            return State.InProgressHoles[index].WasHoleInOne();
        }

        if (Results.NumHolesCompleted > index)
        {
            return Results.CompletedHoles[index].WasHoleInOne();
        }
        return false;
    }

    /// <summary>
    /// Returns the position of the scene name among the first NumHoles course entries, using
    /// ordinal string equality, or -1 if it is absent.
    /// </summary>
    public int GetCurrentHoleIndex(string sceneName)
    {
        for (int i = 0; i < this.Config.NumHoles; i++)
        {
            if (this.Config.CourseHoles[i] == sceneName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns true for an empty player list. Otherwise it returns false as soon as one player's
    /// index is below holeIndex.
    /// </summary>
    public bool AreAllPlayersUpToThisHole(int holeIndex)
    {
        for (int i = 0; i < this.Config.Players.Count; i++)
        {
            if (GetCurrentHoleIndex(this.Config.Players[i]) < holeIndex)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Example: 2 scorecard holes for the player on their turn, plus 1 completed in the state and 1
    /// in the results, gives index 4. A null player gives -1.
    /// </summary>
    public int GetCurrentHoleIndex(GolfPlayer ofPlayer)
    {
        if (ofPlayer == null)
        {
            return -1;
        }

        int index = ofPlayer.ScoreCard.PlayedHoles.Count;
        if (ofPlayer.IsPlayersTurn)
        {
            index += this.State.NumHolesCompleted;
            index += this.Results.NumHolesCompleted;
        }

        return index;
    }

    /// <summary>
    /// Starts from NumPlayers and subtracts each player whose hole has a positive completed score.
    /// Incomplete holes, and completed holes scoring 0 or less, count as still to play.
    /// </summary>
    public int PlayersLeftToPlayHole(int holeIndex)
    {
        int playersLeft = NumPlayers;
        for (int i = 0; i < NumPlayers; i++)
        {
            if (this.HasScore(this.Config.Players[i], holeIndex, false))
            {
                playersLeft--;
            }
        }
        return playersLeft;
    }

    /// <summary>
    /// Only the player on their turn gets turn holes added: the in-progress list length, or just
    /// the state's completed count. Results holes are not counted here.
    /// </summary>
    public int GetMaxHolesPlayed(bool includeIncomplete)
    {
        int maxHoles = 0;
        for (int i = 0; i < NumPlayers; i++)
        {
            int holes = this.Config.Players[i].ScoreCard.PlayedHoles.Count;
            if (this.Config.Players[i].IsPlayersTurn)
            {
                if (includeIncomplete)
                {
                    holes += this.State.InProgressHoles.Count;
                }
                else
                {
                    holes += this.State.NumHolesCompleted;
                }
            }

            maxHoles = Mathf.Max(maxHoles, holes);
        }
        return maxHoles;
    }

    public bool HasScore(GolfPlayer forPlayer, int onHole, bool includeIncomplete)
    {
        return this.GetScore(forPlayer, onHole, includeIncomplete) > 0;
    }

    /// <summary>
    /// Returns 0 when the hole is missing, or when it is incomplete and includeIncomplete is false.
    /// An incomplete hole reports GetAdditionalPoints instead of totalScore.
    /// </summary>
    public int GetScore(GolfPlayer forPlayer, int onHole, bool includeIncomplete)
    {
        var hole = this.GetHoleOfPlayer(forPlayer, onHole);
        if (hole == null)
        {
            return 0;
        }

        if (hole.holeCompleted)
        {
            return hole.totalScore;
        }
        else if (includeIncomplete)
        {
            return hole.GetAdditionalPoints();
        }
        return 0;
    }

    /// <summary>
    /// Returns early when the requested player is already current, so no deactivate and reactivate
    /// happens. When several golfers match, the last one is chosen.
    /// </summary>
    public void SetCurrentGolfer(GolfPlayer golfPlayer)
    {
        if (currentGolfer != null)
        {
            if (currentGolfer.GolfPlayer == golfPlayer)
            {
                return;
            }
            else
            {
                currentGolfer.Deactivate();
            }
        }

        for (int i = 0; i < golfers.Length; i++)
        {
            if (golfers[i].GolfPlayer == golfPlayer)
            {
                currentGolfer = golfers[i];
            }
        }

        if (currentGolfer != null)
        {
            currentGolfer.Activate();
        }
    }

    /// <summary>
    /// In a local game the first player is the local one. Otherwise it is the first player flagged
    /// IsDevice, or null if there is none.
    /// </summary>
    public GolfPlayer GetLocalGolfPlayer()
    {
        if (Config.IsLocalGame)
        {
            return Config.Players[0];
        }

        for (int i = 0; i < Config.Players.Count; i++)
        {
            if (Config.Players[i].IsDevice)
            {
                return Config.Players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first player whose id matches with string equality, or null.
    /// </summary>
    public GolfPlayer GetGolfPlayerById(string playerId)
    {
        for (int i = 0; i < Config.Players.Count; i++)
        {
            if (Config.Players[i].PlayerId == playerId)
            {
                return Config.Players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Nothing happens for a null texture, a null player or an invalid id. Every golfer with the
    /// same valid id gets the texture, skipping golfers that have no player.
    /// </summary>
    public void UpdatePlayerAvatar(Player player, Texture2D texture)
    {
        if (texture==null)
        {
            return;
        }

        if (player == null)
        {
            return;
        }

        if (player.PlayerId == PlayerIDStrings.INVALID_PLAYER_ID)
        {
            return;
        }

        for (int i = 0; i < golfers.Length; i++)
        {
            if (golfers[i].GolfPlayer == null)
            {
                continue;
            }

            if (golfers[i].GolfPlayer.PlayerId == PlayerIDStrings.INVALID_PLAYER_ID)
            {
                continue;
            }

            if (golfers[i].GolfPlayer.PlayerId == player.PlayerId)
            {
                golfers[i].SetAvatar(texture);
            }
        }
    }

    /// <summary>
    /// The current player's hole index is used to index the settings' hole entries. Any exception,
    /// such as index -1 or an index past the end, is swallowed and returns false.
    /// </summary>
    public bool CoinsAvailableOnCurrentHole()
    {
        try
        {
            int currentHoleIndex = GetCurrentHoleIndex(this.Config.CurrentPlayer);
            GameSettings gameSettings = Config.GameSettings;
            HolesEntry holesParams = gameSettings.Holes[currentHoleIndex];

            if (holesParams.CoinPickupCount > 0)
            {
                return true;
            }
        }
        catch { }

        return false;
    }
}

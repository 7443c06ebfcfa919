using System.Collections.Generic;

/// <summary>
/// A player's played holes and their scores (type of GolfPlayer.ScoreCard, and the player's
/// PersistedPlayerState on the wire). LocalPlay appends a turn's completed holes and scores to
/// these lists by name and type.
/// </summary>
public class ScoreCard
{
    public List<GolfHole> PlayedHoles = new List<GolfHole>();
    public List<int> Scores = new List<int>();

    public ScoreCard()
    {
    }

    /// <summary>
    /// New lists holding the same holes, so appending to the copy leaves this card as it was.
    /// </summary>
    public ScoreCard(ScoreCard scoreCard)
    {
        PlayedHoles = new List<GolfHole>(scoreCard.PlayedHoles);
        Scores = new List<int>(scoreCard.Scores);
    }

    public int CountPoints()
    {
        int points = 0;
        for (int i = 0; i < PlayedHoles.Count; i++)
        {
            points += PlayedHoles[i].totalScore;
        }
        return points;
    }

    /// <summary>
    /// Shots undone by a mulligan do not count.
    /// </summary>
    public int CountStrokes()
    {
        int strokes = 0;
        for (int i = 0; i < PlayedHoles.Count; i++)
        {
            strokes += PlayedHoles[i].GetTotalShotCount(false);
        }
        return strokes;
    }
}

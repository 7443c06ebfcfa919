using UnityEngine;
using System.Collections;

/// <summary>
/// Works out a hole's score and shows it when the hole ends. A finished hole scores points for
/// how few strokes it took (mulligans do not count), on top of the points its shots collected;
/// after a hole in one the next hole's score is doubled.
/// </summary>
public static class ScoringManager
{
    /// <summary>
    /// Points by stroke count, on the scale of RetryWindow's thresholds: a hole in one scores 10000,
    /// six strokes or more score 500.
    /// </summary>
    private static readonly int[] STROKE_POINTS = { 0, 10000, 5000, 3000, 2000, 1000, 500 };
    private const int HOLE_IN_ONE_MULTIPLIER = 2;
    /// <summary>
    /// Seconds the score shows before the game moves on from a finished hole.
    /// </summary>
    private const float HOLE_END_SCORE_TIME = 2.0f;

    public static int GetScoreForHole(GolfHole hole, bool holeFinished)
    {
        int score = hole.GetAdditionalPoints();
        if (holeFinished)
        {
            int strokes = hole.GetTotalShotCount(false);
            score += STROKE_POINTS[Mathf.Clamp(strokes, 0, STROKE_POINTS.Length - 1)];
        }

        if (hole.previousHoleWasHoleInOne)
        {
            score *= HOLE_IN_ONE_MULTIPLIER;
        }
        return score;
    }

    /// <summary>
    /// Shows the hole's score over the hole in the golfer's billboard. In live play the hole's
    /// end is then reported and the game goes on; a replay goes on by itself when it ends.
    /// </summary>
    public static void ShowHoleEndScore(Golfer golfer, GolfHole hole, Vector3 position)
    {
        if (golfer.scoreBillboardPrefab != null)
        {
            GameObject billboard = ObjectPoolManager.InstantiatePooled(golfer.scoreBillboardPrefab, position, Quaternion.identity);
            TextMesh text = billboard.GetComponentInChildren<TextMesh>();
            if (text != null)
            {
                text.text = hole.totalScore.ToString();
            }
            ObjectPoolManager.DestroyPooled(billboard, HOLE_END_SCORE_TIME);
        }

        if (!TurnReplayer.IsFullReplayRunning())
        {
            // On the flow controller, so that a new game stops it with the rest of the flow's work.
            GolfFlowController.SharedInstance().StartCoroutine(HoleEnded());
        }
    }

    static IEnumerator HoleEnded()
    {
        yield return new WaitForSeconds(HOLE_END_SCORE_TIME);

        GolfFlowController.SendEndOfHoleEvents();
        GolfFlowController.ContinueGameFlow();
    }
}

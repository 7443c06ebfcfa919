using UnityEngine;

//This is the tie in for the pip side ScoreBonus and the pip side ScoreBonus criteria

public class AllTokensCollected : ScoreBonusCriteria {
    
    public PointsToken.CollectionType collectionType;

    public override bool BonusAchieved( GolfHole hole ) {
        // The bonus needs every token of the selected collection type.
        return ( hole.GetAllTokensCollected( collectionType ) );
    }
}

public class BonusTokenCollected : ScoreBonusCriteria {
    public ScoreAddition scoreAddition;
    public ScoreBonus scoreBonus;

    public override bool BonusAchieved(GolfHole hole)
    {
        int totalBonusTokens = hole.GetTotalBonusTokens();
        // Each bonus token is worth 2000 points, so 3 tokens give 6000, written to both the score
        // and its text. The bonus counts only with at least one token.
        int bonusPoints = totalBonusTokens * 2000;
        scoreAddition.additionalPoints = bonusPoints;
        scoreBonus.text = bonusPoints.ToString();
        return (totalBonusTokens > 0);
    }

    
}

/// <summary>
/// The bonus text shown with a hole's score.
/// </summary>
public class ScoreBonus : MonoBehaviour {
    public string text;
}

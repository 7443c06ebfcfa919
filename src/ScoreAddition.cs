using UnityEngine;

/// <summary>
/// Points a score bonus adds to the hole's score.
/// </summary>
public class ScoreAddition : MonoBehaviour
{
    public int additionalPoints;
}

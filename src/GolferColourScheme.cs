using UnityEngine;

/// <summary>
/// The materials that show which golfer is which (type of Golfer.colourScheme).
/// </summary>
[System.Serializable]
public class GolferColourScheme
{
    public Material scorecardTotalMaterial;
}

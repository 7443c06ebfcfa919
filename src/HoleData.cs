using UnityEngine;

/// <summary>
/// A hole's data: its scene, name, par, theme, difficulty and the asset bundle that holds it.
/// </summary>
public class HoleData : MonoBehaviour
{
    public string holeName;
    public string sceneName;
    public CourseData.ThemeName themeName;
    public bool hasAlt;
    public int difficulty;
    public int ParScore;
    public AssetBundleData assetBundleData;
}

using UnityEngine;

/// <summary>
/// A hole's data, one prefab per hole scene: its scene, name, par, theme, difficulty, whether an
/// alternate (_Alt) scene exists, and the asset bundle that holds the scene.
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

using UnityEngine;

/// <summary>
/// A powerup's hint settings: when its hint shows and the prefabs that show it, and the callout
/// shown when the powerup is used.
/// </summary>
public class PowerupDefinition : MonoBehaviour
{
    public enum PowerupHintWhen
    {
        Mulligan
    }

    public PowerupHintWhen hintWhen;
    public GameObject hintPrefab;
    public GameObject extraHelpPrefab;
    public GameObject calloutPrefab;

    public void SpawnCallout()
    {
        Callout.SpawnCallout(calloutPrefab);
    }
}

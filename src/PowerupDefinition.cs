using UnityEngine;

/// <summary>
/// A powerup's hint settings: when its hint shows and the prefabs that show it.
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

    public void SpawnCallout()
    {
        // TODO(skeleton)
    }
}

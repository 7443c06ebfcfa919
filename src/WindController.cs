using UnityEngine;

/// <summary>
/// The hole's wind, with the indicator that shows it.
/// </summary>
public class WindController : MonoBehaviour
{
    public Transform windIndicator;
}

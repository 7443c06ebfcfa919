/// <summary>
/// The settings of a Surface (type of Surface.settings).
/// </summary>
[System.Serializable]
public class SurfaceSettings
{
    public float softnessBounceDamping;
}

/// <summary>
/// One recorded shot of a hole.
/// </summary>
public class GolfShot
{
    public float TimeStamp;
}

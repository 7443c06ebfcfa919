/// <summary>
/// The pirate ship's achievements for a putt and for the bonus gem.
/// </summary>
public class OnPirateShipEnter
{
    public static void CheckPuttAchievement()
    {
        // TODO(skeleton)
    }

    public static void CheckBonusGemAcheivement()
    {
        // TODO(skeleton)
    }
}

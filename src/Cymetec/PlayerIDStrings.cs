namespace Cymetec
{
public class PlayerIDStrings
{
	/// <summary>
	/// The id of an empty seat, which ProgressGame skips when rotating turns.
	/// </summary>
	public const string INVALID_PLAYER_ID = "0";
}
}

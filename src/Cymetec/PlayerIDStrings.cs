namespace Cymetec
{
public class PlayerIDStrings
{
	/// <summary>
	/// Same value as the literal id that ProgressGame skips when rotating turns.
	/// </summary>
	public const string INVALID_PLAYER_ID = "0";
}
}

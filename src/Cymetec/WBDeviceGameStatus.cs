namespace Cymetec
{
	/// <summary>
	/// No member is 0, so default(WBDeviceGameStatus) matches nothing. Empty (-1) marks missing
	/// data, and the numbered statuses start at 1.
	/// </summary>
	public enum WBDeviceGameStatus
	{
		WBDeviceGameStatusEmpty = -1,		// used when we don't have the data
		WBDeviceGameStatusRequest = 1,		// when we are waiting for the other person to accept
		WBDeviceGameStatusPlaying = 2,		// when we are both in an active game
		WBDeviceGameStatusDeviceRejected = 3,	// the device rejected the other person
		WBDeviceGameStatusOpponentRejected = 4,	// the other person rejected the device
		WBDeviceGameStatusDeviceWon = 5,	// the device won this game (only useful for "recent games")
		WBDeviceGameStatusDeviceLost = 6,	// the device lost this game (only useful for "recent games")
		WBDeviceGameStatusTied = 7,			// the device tied with the other person
		WBDeviceGameStatusDeviceResigned = 8,	// the device resigned
		WBDeviceGameStatusOpponentResigned = 9,	// the opponent resigned
	}
}

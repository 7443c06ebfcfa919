namespace Cymetec
{
	/// <summary>
	/// Tournament type. 0 is unknown/undefined.
	/// </summary>
	public enum TournamentType
	{
		Daily = 1,
		Weekly = 2,
		Monthly = 3,
		/// <summary>
		/// Listed last but valued 0, so it is the default.
		/// </summary>
		Unknown = 0
	}
}

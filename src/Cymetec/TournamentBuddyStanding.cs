/*
 * Holds the top buddy player and that player's score, empty by default.
 */
namespace Cymetec
{
	public class TournamentBuddyStanding
	{
		public Player TopPlayer;
		public int TopScore;

		public TournamentBuddyStanding()
		{
			TopPlayer = null;
			TopScore = 0;
		}
	}
}

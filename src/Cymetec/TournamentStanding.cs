/*
 * Holds the player's high score and the scores tied to the grand prize, place and honorable
 * mention, all zero by default.
 */
namespace Cymetec
{
	public class TournamentStanding
	{
		public int PlayerHighScore;
		public int GrandPrizeScore;
		public int HonorableMentionScore;
		public int PlaceScore;

		public TournamentStanding()
		{
			PlayerHighScore = 0;
			GrandPrizeScore = 0;
			HonorableMentionScore = 0;
			PlaceScore = 0;
		}
	}
}

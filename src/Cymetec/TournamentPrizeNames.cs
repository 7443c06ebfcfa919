/*
 * Three constant display names for tournament prize tiers.
 */
namespace Cymetec
{
public class TournamentPrizeNames
{
	public const string HonorableMention = "Honorable Mention";
	public const string Place = "Winner's Cirlce";
	public const string GrandPrize = "Grand Prize";
}
	
}

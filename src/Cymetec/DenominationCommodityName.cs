/*
 * Two string constants naming denominations, for code that matches commodities by denomination.
 */
namespace Cymetec
{
public class DenominationCommodityName
{
	public const string DenominationDollarUS = "US Dollar";
	public const string DenominationStar = "Star";
}
	
}

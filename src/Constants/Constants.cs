/*
 * Enumerations for putter power-ups, mulligans and one mapped commodity ID.
 */
namespace Constants
{
	public enum CommodityIDs
	{
		COMMODITY_MAPPED_VALUE_WINTER_COURSE = 9,
	}

	public enum PowerUps
	{
		Mulligan = 0,
		PutterChipper,
		PutterPower,
		PutterLaser
	}
}

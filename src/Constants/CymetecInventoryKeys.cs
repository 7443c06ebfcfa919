/*
 * Inventory key strings; PowerBalls and RetryLastHole store values that differ from their names.
 */
using UnityEngine;

namespace Constants
{
	public class CymetecInventoryKeys 	
	{
		public const string Coins = "Coins";
		public const string Stars = "Stars";
		public const string PowerBalls = "Balls";
		public const string RetryLastHole = "Repeats";
	}
}

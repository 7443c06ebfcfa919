using UnityEngine;

namespace Constants
{
	/// <summary>
	/// These are numeric ids that pair with the matching names in CymetecInventoryKeys.
	/// </summary>
	public class CymetecInventoryMappedValues 	
	{
		public const int PowerBalls = 1000;
		public const int RetryLastHole = 1001;
	}
}

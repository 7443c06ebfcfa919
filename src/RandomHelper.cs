using UnityEngine;

public static class RandomHelper
{
	/// <summary>
	/// Random.Range with ints already excludes max. The guard below only matters if that changes.
	/// When min equals max, the result is min.
	/// </summary>
	public static int RangeExcludeMax( int min, int max )
	{
		// get the proposed random number
		int random = Random.Range( min, max );
		
		// if the random number is equaly the max then reset it to the minimum to ensure no max
		if( random == max ) {
			random = min;
		}
		
		return random;
	}
}

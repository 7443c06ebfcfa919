/*
 * Version numbers; LatestVersion equals MultiColouredGems, currently 1, and follows any change to
 * it.
 */
using UnityEngine;

namespace Constants
{
	public class GameCreatingAppVersions 	
	{
		public const int MultiColouredGems = 1;
		public const int LatestVersion = MultiColouredGems;
	}
}

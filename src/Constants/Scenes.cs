/*
 * Holds the menu scene's name as a string constant.
 */
using UnityEngine;

namespace Constants
{
	public class Scenes 	
	{
		public const string MenuScene = "MenuScene";
	}
}

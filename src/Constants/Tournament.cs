/*
 * Key strings for a tournament's hole list and course ID.
 */
using UnityEngine;

namespace Constants
{
	public class Tournament 
	{
		public const string HolesKey = "Holes";
		public const string CourseIdKey = "CourseId";
	}
}

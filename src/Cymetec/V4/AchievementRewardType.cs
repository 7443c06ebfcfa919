namespace Cymetec.V4
{
	/// <summary>
	/// Describes the types of reward associated with tournaments and achievements.
	/// </summary>
	public enum AchievementRewardType
	{
		/// <summary>
		/// The reward type was unknown (i.e. none).
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The reward is a number of stars.
		/// </summary>
		Star = 1,

		/// <summary>
		/// The reward is some number of commodity (it should specify which commodity).
		/// </summary>
		Commodity = 2
	}

	/// <summary>
	/// Describe the scope of an achievement.
	/// </summary>
	public enum AchievementScope
	{
		/// <summary>
		/// The achievement's scope could not be determined.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The achievement's scope is global.
		/// </summary>
		Default = 1,

		/// <summary>
		/// The achievement has a daily scope.
		/// </summary>
		Daily = 2
	}

	/// <summary>
	/// Describes the status of an achievement.
	/// </summary>
	public enum AchievementStatus
	{
		/// <summary>
		/// The achievement is incomplete.
		/// </summary>
		Incomplete = 0,

		/// <summary>
		/// The achievement is complete, but has not been rewarded.
		/// </summary>
		ReadyForCompletion = 1,

		/// <summary>
		/// The achievement is complete, and has been rewarded.
		/// </summary>
		Complete = 2
	}
}

/*
 * Plain data classes for an achievements payload: a root holds the player's progress counters, a
 * map of unlocked achievements and a list of universes, each holding sets of achievements. Each
 * set and each achievement carries an AchievementAction, which pairs an action string with a
 * numeric value. Field initializers give every collection and nested object a non-null starting
 * value.
 */
namespace Cymetec
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Linq;
	
	/// Root of achievements data returned from client.
	/// Contains the players unlocked achievements and progress
	/// Achievement Progress will always contain in-progress universes and sets, so they are never null.
	public class Achievements
	{
		public UserProgress UserProgress = new UserProgress();
		public Dictionary<string, string> UnlockedAchievements = new Dictionary<string, string>();
		public List<AchievementUniverse> Universes = new List<AchievementUniverse>();
		public int Pass;
	}
	
	public class AchievementUniverse
	{
		public int Id;
		public string Name = string.Empty;
		public List<AchievementSet> Sets = new List<AchievementSet>();
	}
	
	public class AchievementSet
	{
		public int Id;
		public string Name = string.Empty;
		public int RewardCommodityId;
		public int RewardQuantity;
		public int Pass;
		public List<Achievement> Achievements = new List<Achievement>();	
		public AchievementAction UnlockAction = new AchievementAction();
	}

	public class Achievement
	{
		public string Id = string.Empty;
		public string Name = string.Empty;
		public AchievementAction Action = new AchievementAction();
		/// <summary>
		/// Writes into the Action object that the field initializer already created, rather than
		/// replacing it.
		/// </summary>
		public Achievement(string id, string name, string action, int actionValue)
		{
			Id = id;
			Name = name;
			Action.Action = action;
			Action.Value = actionValue;
		}

		public Achievement()
		{
		}
	}

	public class AchievementAction
	{
		public string Action = string.Empty;
		public int Value;
		public AchievementAction(string action, int value)
		{
			Value = value;
			Action = action;
		}

		public AchievementAction()
		{
		}
	}
	
	public class UserProgress
	{
		public int GamesPlayed;
		public int Wins;
		public int CompletedGamesWithFacebookFriends;
		public int InvitedFacebookFriends;
		public int GamesCompleted;
	}
}

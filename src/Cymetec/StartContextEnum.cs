/*
 * Integer codes for the context a game was started from, such as random matching, rematches, bot
 * challenges, tournament screens, deep links and single player. Values run 0 through 31 and then
 * jump to 40 and 41, so code must not assume the range is contiguous.
 */
using System;

namespace Cymetec
{
	public enum StartContextEnum
	{
		Unknown = 0,
		Random = 1,
		PostGameRematch = 2,
		Username = 3,
		Friend = 4,
		RematchList = 5,
		BotInitiatedRematch = 6,
		BotRetentionChallenge = 7,
		BotSlowRandom = 8,
		AfterTurnOverlayFacebook = 9,
		AfterTurnOverlayRematchList = 10,
		AfterTurnOverlayStranger = 11,
		BotPromo = 12,
		FriendJoinPush = 13,
		NotificationInbox = 14,
		DeepLink = 15,
		TournamentStandings = 16,
		TournamentLeaderboards = 17,
		TournamentNewGameMenu = 18,
		TournamentTakeover = 19,
		TournamentTakeoverMoreInfo = 20,
		TournamentPostGame = 21,
		TournamentDeepLink = 22,
		TournamentMainMenu = 23,
		TournamentAfterTurn = 24,
		TournamentPromo = 25,
		BotChallengeRequested = 26,
    	TournamentIncentivizedEntry = 27,
    	LeaderboardPlayerChallenged = 28,
    	TournamentReentry = 29,
		SinglePlayer = 30,
		FriendFinder = 31,
		PhantomFacebookFriend = 40,
		PhantomNUXGame = 41,
	}
}

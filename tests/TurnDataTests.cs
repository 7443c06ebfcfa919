/*
 * Checks how the host's JSON turns become the game's state and what the game sends back. Messages
 * are written as single-quoted JSON for Game.FromHost, and JsonFx parses them on the expected
 * side. PlayedTurn builds one full restored turn from the Shot, ThreeShots and Hole pieces. The
 * facts read it through GolfFlowController.GetGameState or the flow's turn config, compare the
 * interrupt message with it value by value in AssertKept, move the turn on with Bridge.EndTurn,
 * and check that a hole-end analytics event reaches the host.
 */
using System;
using System.Collections.Generic;
using Cymetec;
using JsonFx.Json;
using Xunit;

/// <summary>
/// Turn data: the host's turns read into the game's config, a played turn sent back whole, a turn
/// moved on by LocalPlay, and analytics events.
/// </summary>
public class TurnDataTests
{
	/// <summary>
	/// A single plain shot: no mulligan, power club 0.
	/// </summary>
	const string Shot = "{'TimeStamp':1.0,'Position':{'x':0.5,'y':0.0,'z':1.0},'HitForce':{'x':0.0,'y':0.0,'z':3.5},'BonusPowerTime':0.25,'PowerClub':0,'IsMulligan':false}";
	// A mulligan undid the first of three shots; the second was taken with a power club.
	const string ThreeShots = "{'TimeStamp':1.0,'IsMulligan':true},{'TimeStamp':2.5,'PowerClub':2},{'TimeStamp':4.0}";

	/// <summary>
	/// Only index, score and shots vary. Every hole built here is completed and shares the same
	/// final position, tokens and bonus values.
	/// </summary>
	static string Hole(int index, int score, string shots)
	{
		return "{'holeIndex':" + index + ",'totalScore':" + score + ",'holeCompleted':true,'finalBallPosition':{'x':1.5,'y':0.0,'z':-2.0},'finalTimeStamp':12.5,'powerBallType':1,'powerBallCounted':true,'additionalPoints':100,'bonusTokens':1,'coinTokens':2,'allTokensCollected':[0,3],'Shots':[" + shots + "]}";
	}

	// A two-player game on course 7, restored in p1's third turn: one hole on each scorecard, one
	// hole finished this turn (results) and one more in the state.
	static readonly string PlayedTurn = ("{'Message':1001,'MessageName':'CommandUnityRestoreTurn','Config':{'GameId':'g1','CurrentTurnIndex':3,'DeviceGameStatus':2,'MusicOn':false,'AppSettings':{'mulligan_price':'25'},"
		+ "'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'CommodityKey':'Coins','Quantity':40}]},"
		+ "'Commodity':[{'Quantity':1,'Price':1.99,'MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','Sku':'winter'}],"
		+ "'Tournament':{'Id':'t1','Name':'Cup','Metadata':{'Prize':'1'}},"
		+ "'PersistedGameState':{'CourseID':7,'CourseHoles':['H1','H2','H3'],'GameCreatingAppVersion':1,'GameSettings':{'PowerUps':[{'Cost':25,'UsePerHole':2}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25}],'Courses':[{'ID':7,'Unlocked':true,'GreenFee':75,'RandomizeHoles':true}]}},"
		+ "'Players':[{'PlayerId':'p1','PlayerName':'Ann','IsPlayersTurn':true,'IsDevice':true,'PersistedPlayerState':{'PlayedHoles':[" + Hole(0, 300, Shot) + "],'Scores':[300]}},"
		+ "{'PlayerId':'p2','PlayerName':'Bob','IsPlayersTurn':false,'IsDevice':false,'PersistedPlayerState':{'PlayedHoles':[" + Hole(0, 200, Shot) + "],'Scores':[200]}}]},"
		+ "'State':{'BallSimulating':true,'HoleRetried':true,'PreRetryScore':100,'InProgressHoles':[" + Hole(2, 500, Shot) + "]},"
		+ "'Results':{'Scores':[400],'WinningPlayerId':'p1','DeviceGameStatus':2,'PurchaseCommodity':'winter','LastTurnDescription':'Playing','UnlockedAchievements':['a1'],"
		+ "'InventoryCollected':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'CommodityKey':'Coins','Quantity':25,'Memo':'won'}],"
		+ "'Analytics':{'MixPanel':{'HoleEnd':{'Strokes':3}}},'UpdatePlayerState':{'Aggregate':{'PlayedHoles':[" + Hole(1, 400, ThreeShots) + "]}}}}");

	/// <summary>
	/// Throws InvalidCastException if the top level of the JSON is not an object.
	/// </summary>
	static Dictionary<string, object> Parse(string json)
	{
		return (Dictionary<string, object>)JsonReader.Deserialize(json);
	}

	static GolfTurnConfig Config()
	{
		return (GolfTurnConfig)Game.Flow.GetTurnConfig();
	}

	/// <summary>Every value sent is in what came back, at the same place.</summary>
	static void AssertKept(object sent, object back, string path)
	{
		Dictionary<string, object> sentObject = sent as Dictionary<string, object>;
		Array sentArray = sent as Array;
		if (sentObject != null)
		{
			// IsType needs exactly a Dictionary<string, object>, while any array type passes
			// IsAssignableFrom below.
			Dictionary<string, object> backObject = Assert.IsType<Dictionary<string, object>>(back);
			foreach (KeyValuePair<string, object> member in sentObject)
			{
				Assert.True(backObject.ContainsKey(member.Key), path + "." + member.Key + " is missing");
				AssertKept(member.Value, backObject[member.Key], path + "." + member.Key);
			}
		}
		else if (sentArray != null)
		{
			Array backArray = Assert.IsAssignableFrom<Array>(back);
			Assert.True(sentArray.Length == backArray.Length, path + " has " + backArray.Length + " items");
			for (int i = 0; i < sentArray.Length; i++)
			{
				AssertKept(sentArray.GetValue(i), backArray.GetValue(i), path + "[" + i + "]");
			}
		}
		else
		{
			// object.Equals compares boxed types too, so a value sent as an int fails if it comes
			// back as a long or a double.
			Assert.True(object.Equals(sent, back), path + ": sent " + sent + ", back " + back);
		}
	}

	[Fact]
	public void SampleTurnsFromTheHostStartAGameAtTheCourseMap()
	{
		// Sample blobs 0 to 6 all open at course selection with the same two player ids and 425
		// coins.
		for (int sample = 0; sample <= 6; sample++)
		{
			Game.Reset();
			Game.FromHost(Game.Flow.GetGameBlob(sample));
			GameState gameState = GolfFlowController.GetGameState();
			Assert.Equal(FlowState.CourseSelection, gameState.State.FlowState);
			Assert.Equal("50779056", gameState.Config.CurrentPlayer.PlayerId);
			Assert.Equal("50694137", gameState.Config.OtherPlayer.PlayerId);
			Assert.Equal(425, PlayerBag.GetCoinsCount());
		}
	}

	[Fact]
	public void ATurnThatDoesNotParseAsksTheHostToShowAnInternalError()
	{
		Game.Reset();
		// Depends on blob 7 holding the literal 'StartGameContext':0. An unknown enum name in its
		// place makes the turn fail to parse.
		Game.FromHost(Game.Flow.GetGameBlob(7).Replace("'StartGameContext':0", "'StartGameContext':'UnknownWBEnumValue'"));
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientPromptInternalError));
	}

	[Fact]
	public void APlayedTurnRestoredAndInterruptedComesBackWhole()
	{
		Game.Reset();
		Game.FromHost(PlayedTurn);
		GameState gameState = GolfFlowController.GetGameState();
		GolfPlayer ann = gameState.Config.Players[0];
		// A hole counts its mulligans and power clubs once, not once per shot.
		Assert.Equal(1, gameState.GetMulliganCountOnCourse(ann));
		Assert.Equal(1, gameState.GetPowerClubsCountOnCourse(ann));
		// The turn holds hole 0 on each scorecard, hole 1 in the results and hole 2 in progress.
		// The current hole index reads 3.
		Assert.Equal(3, gameState.GetCurrentHoleIndex(ann));

		// The interrupt request must come back as an interrupt command carrying Config, State and
		// Results.
		Game.FromHost("{'Message':" + (int)BridgeMessage.RequestUnityInterruptTurn + "}");
		Dictionary<string, object> back = Game.WaitForSent((int)BridgeMessage.CommandClientInterruptTurn);
		Assert.NotNull(back);
		Dictionary<string, object> sent = Parse(PlayedTurn);
		foreach (string part in new string[] { "Config", "State", "Results" })
		{
			AssertKept(sent[part], back[part], part);
		}
		// Checks the Sku nested in the first Commodity entry directly.
		Assert.Equal("winter", ((Dictionary<string, object>)((object[])((Dictionary<string, object>)back["Config"])["Commodity"])[0])["Sku"]);

		// The app going to the background sends the turn too.
		Game.Host.Clear();
		UnityEngine.Engine.ApplicationPause(true);
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientInterruptTurn));
	}

	[Fact]
	public void EndTurnBeforeCoreReadyMovesTheTurnOnLocally()
	{
		Game.Reset();
		Game.FromHost(PlayedTurn);
		GolfTurnConfig played = Config();

		// Ending the turn before the core is ready moves the turn on locally, with no end-turn
		// message sent to the host.
		Bridge.EndTurn();

		GolfTurnConfig next = Config();
		Assert.NotSame(played, next);
		// The index goes from 3 to 4 and play passes to p2, while the course and hole list are
		// kept.
		Assert.Equal(4, next.CurrentTurnIndex);
		Assert.Equal("p2", next.CurrentPlayer.PlayerId);
		Assert.Equal(7, next.CourseID);
		Assert.Equal(new List<string> { "H1", "H2", "H3" }, next.CourseHoles);
		ScoreCard ann = next.Players[0].ScoreCard;
		// The results' hole 1 is added to the first player's scorecard, so the scores are 300 and
		// 400, 700 points in all. The second player's card still holds one hole.
		Assert.Equal(new List<int> { 0, 1 }, ann.PlayedHoles.ConvertAll((GolfHole hole) => hole.holeIndex));
		Assert.Equal(new List<int> { 300, 400 }, ann.Scores);
		Assert.Equal(700, ann.CountPoints());
		Assert.Equal(3, ann.CountStrokes());
		Assert.Single(next.Players[1].ScoreCard.PlayedHoles);
		Assert.Empty(Game.Sent().FindAll((Dictionary<string, object> m) => Convert.ToInt32(m["Message"]) == (int)BridgeMessage.CommandClientEndTurn));
	}

	[Fact]
	public void AHoleEndEventReachesTheHostAsATrackEvent()
	{
		Game.Reset();
		Game.FromHost(Game.Flow.GetGameBlob(0));
		// Strokes are set on the event before Send. The host must get them under
		// Results.Analytics.MixPanel.HoleEnd.
		HoleEnd holeEnd = GolfFlowController.GetGameState().State.EventHoleEnd();
		holeEnd.Strokes = 3;
		holeEnd.Send();

		Dictionary<string, object> sent = Game.WaitForSent((int)BridgeMessage.CommandClientTrackEvent);
		Assert.NotNull(sent);
		Dictionary<string, object> analytics = (Dictionary<string, object>)((Dictionary<string, object>)sent["Results"])["Analytics"];
		Assert.Equal(3, ((Dictionary<string, object>)((Dictionary<string, object>)analytics["MixPanel"])["HoleEnd"])["Strokes"]);
	}
}

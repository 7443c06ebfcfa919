using System;
using System.Collections.Generic;
using System.IO;
using Cymetec;
using JsonFx.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's flow (GolfFlowController with StandardGame or SinglePlayerTournament), its courses
/// and holes and its screens, driven by host messages, the screens' calls and the hole scenes'
/// objects and physics events that the engine would deliver.
/// </summary>
public class FlowTests
{
	private const string DevicePlayer = "50779056";
	private const string OtherPlayer = "50694137";

	private static GameState GameState
	{
		get { return GolfFlowController.GetGameState(); }
	}

	private static FlowState State
	{
		get { return GameState.State.FlowState; }
	}

	private static string Menu
	{
		get { return UIMenuManager.GetInstance().GetCurrentMenu().name; }
	}

	private static CourseData Course(CourseData.CourseID id)
	{
		return CourseDataManager.GetCourseDataForCourseID(id);
	}

	/// <summary>A sample new-turn message of the game's own (GetGameBlob), with parts changed (pairs).</summary>
	private static void NewTurn(int blob, params string[] changes)
	{
		string message = Game.Flow.GetGameBlob(blob);
		for (int i = 0; i < changes.Length; i += 2)
		{
			Assert.Contains(changes[i], message);
			message = message.Replace(changes[i], changes[i + 1]);
		}
		Game.FromHost(message);
	}

	/// <summary>
	/// The sample tournament (GetGameBlob(7)) with the given metadata; its start context, a name
	/// the config's number cannot take, is left unknown (0).
	/// </summary>
	private static void Tournament(string metadata)
	{
		NewTurn(7, "'StartGameContext':'UnknownWBEnumValue'", "'StartGameContext':0", "'Tournament':{", "'Tournament':{" + metadata);
	}

	/// <summary>A screen's continue: the flow moves on, and frames run while a level loads.</summary>
	private static void Continue()
	{
		GolfFlowController.ContinueGameFlow();
		Game.Frames(3);
	}

	/// <summary>Continues through the screens that show nothing to do here (mini goals).</summary>
	private static void ContinueTo(FlowState state)
	{
		for (int i = 0; i < 3 && State != state; i++)
		{
			Continue();
		}
		Assert.Equal(state, State);
	}

	/// <summary>
	/// The engine's part of the hole scenes: when a hole's level loads (or is loaded already: Reset
	/// cleared its objects) the hole with its flag and cup is created; SinkBall then reports the
	/// current ball entering the cup, as physics would.
	/// </summary>
	private sealed class Levels : IDisposable
	{
		private HoleTrigger cup;

		public Levels()
		{
			Build(GolfFlowController.GetLoadedLevelName());
			Engine.onLevelLoaded += Build;
		}

		public void Dispose()
		{
			Engine.onLevelLoaded -= Build;
		}

		private void Build(string level)
		{
			if (!HoleDataManager.HasHoleDataForSceneName(level))
			{
				return;
			}
			GameObject flag = GameObject.CreatePrefab("Flag");
			flag.AddComponent<HoleFlag>();
			GameObject hole = GameObject.CreatePrefab(level);
			hole.AddComponent<Hole>().flagPrefab = flag;
			GameObject cupObject = Child(hole, "Cup");
			cupObject.AddComponent<SphereCollider>().isTrigger = true;
			cup = cupObject.AddComponent<HoleTrigger>();
			cup.hole = hole.GetComponent<Hole>();
			cup.radius = 0.1f;
			Child(hole, "StartingBox").tag = Constants.Tags.StartingBox;
			Engine.AddScene(hole);
		}

		public void SinkBall()
		{
			cup.SendMessage("OnTriggerEnter", GameState.CurrentGolfer.Ball.collider);
			Game.Frames(3);
		}
	}

	/// <summary>The host's part at the end of a turn: the turn moved on to the other player.</summary>
	private static void NextTurnFromHost(Dictionary<string, object> endTurn)
	{
		OptimizedTurnConfig config = (OptimizedTurnConfig)JsonReader.Deserialize(JsonWriter.Serialize(endTurn["Config"]), typeof(OptimizedTurnConfig));
		OptimizedTurnResults results = (OptimizedTurnResults)JsonReader.Deserialize(JsonWriter.Serialize(endTurn["Results"]), typeof(OptimizedTurnResults));
		Dictionary<string, object> next = new Dictionary<string, object>();
		next["Message"] = (int)BridgeMessage.CommandUnityNewTurn;
		next["Config"] = LocalPlay.ProgressGame(config, results);
		Game.Host.Clear();
		Game.FromHost(JsonWriter.Serialize(next));
	}

	[Fact]
	public void NewTurnWithoutCourseSelectsOneAndPlaysItToTheEndOfTurn()
	{
		Game.Reset();
		using (Levels levels = new Levels())
		{
			Game.FromHost("{'Message':1005}");
			NewTurn(0);
			Assert.Equal(FlowState.CourseSelection, State);
			Assert.Equal("MenuScene", GolfFlowController.GetLoadedLevelName());
			Assert.Equal("CourseSelectMapScreen", Menu);

			GolfFlowController.StartCourse(Course(CourseData.CourseID.Course_001));
			Game.Frames(3);
			List<string> holeList = GameState.Config.CourseHoles;
			Assert.Equal((int)CourseData.CourseID.Course_001, GameState.Config.CourseID);
			Assert.Equal(CourseData.HOLES_PER_COURSE, holeList.Count);
			Assert.Equal(FlowState.VersusScreen, State);
			Assert.Equal(holeList[0], GolfFlowController.GetLoadedLevelName());
			Assert.Equal("VersusScreen", Menu);

			// The game's first turn replays nothing: the first hole is played at once.
			ContinueTo(FlowState.PlayerOnHole);
			Assert.Equal("HUDGameplay", Menu);
			levels.SinkBall();
			Continue();
			// A hole ahead of the opponent ends the turn.
			Assert.Equal(FlowState.HoleResultsTurnOver, State);
			Assert.Equal("ResultsScreen", Menu);
			ContinueTo(FlowState.EndOfTurn);

			GolfFlowController.SendResultsToBridge();
			Dictionary<string, object> endTurn = Game.WaitForSent((int)BridgeMessage.CommandClientEndTurn);
			Assert.NotNull(endTurn);

			// The other player's first turn: course info, versus, the replay of the opponent's hole,
			// then holes while no one is ahead of them.
			NextTurnFromHost(endTurn);
			Assert.Equal(FlowState.CourseInfo, State);
			Assert.Equal("CourseInfoScreen", Menu);
			Assert.Equal(OtherPlayer, GameState.Config.CurrentPlayer.PlayerId);
			GolfFlowController.ContinueCourseAsSecondPlayer();
			Game.Frames(3);
			Assert.Equal(FlowState.VersusScreen, State);
			ContinueTo(FlowState.ReplayHole);
			Assert.Equal(DevicePlayer, GameState.CurrentGolfer.GolfPlayer.PlayerId);
			Continue();
			Assert.Equal(FlowState.PlayerOnHole, State);
			Assert.Equal(OtherPlayer, GameState.CurrentGolfer.GolfPlayer.PlayerId);
			Assert.Equal(holeList[0], GolfFlowController.GetLoadedLevelName());
			levels.SinkBall();
			Continue();
			Assert.Equal(FlowState.HoleResults, State);
			Continue();
			Assert.Equal(FlowState.PlayerOnHole, State);
			Assert.Equal(holeList[1], GolfFlowController.GetLoadedLevelName());
			levels.SinkBall();
			Continue();
			Assert.Equal(FlowState.HoleResultsTurnOver, State);
		}
	}

	[Fact]
	public void RestoredTurnResumesInItsSavedState()
	{
		Game.Reset();
		using (Levels levels = new Levels())
		{
			NewTurn(0);
			GolfFlowController.StartCourse(Course(CourseData.CourseID.Course_002));
			ContinueTo(FlowState.PlayerOnHole);
			string level = GolfFlowController.GetLoadedLevelName();
			Game.FromHost("{'Message':1003}");
			string saved = JsonWriter.Serialize(Game.WaitForSent((int)BridgeMessage.CommandClientInterruptTurn));

			Game.Reset();
			Game.FromHost(saved.Replace("\"Message\":5", "\"Message\":1001"));
			Assert.Equal(FlowState.PlayerOnHole, State);
			Assert.Equal(level, GolfFlowController.GetLoadedLevelName());
			Assert.Equal("HUDGameplay", Menu);

			// A turn saved at its end shows its results again.
			Game.FromHost(saved.Replace("\"Message\":5", "\"Message\":1001").Replace("\"FlowState\":1", "\"FlowState\":4"));
			Assert.Equal(FlowState.HoleResultsTurnOver, State);
		}
	}

	[Fact]
	public void TournamentTakesItsHolesFromItsMetadataOrSeededFromItsCourse()
	{
		Game.Reset();
		using (Levels levels = new Levels())
		{
			Tournament("'Metadata':{'Holes':' Figure8, InBetween,,UTurn ','CourseId':'6'},");
			Assert.Equal(new List<string> { "Figure8", "InBetween", "UTurn" }, GameState.Config.CourseHoles);
			Assert.Equal(6, GameState.Config.CourseID);
			Assert.Equal(FlowState.CourseInfo, State);

			Tournament("'Metadata':{'CourseId':'7'},");
			List<string> seeded = GameState.Config.CourseHoles;
			Assert.Equal(CourseData.HOLES_PER_COURSE, seeded.Count);
			Assert.All(seeded, (string hole) => Assert.Contains(Course(CourseData.CourseID.Course_002).holeList, (HoleData data) => hole.StartsWith(data.sceneName)));
			Tournament("'Metadata':{'CourseId':'7'},");
			Assert.Equal(seeded, GameState.Config.CourseHoles);

			// Without metadata: course 13 (the mixed bag), holes from the config's courses.
			Tournament(string.Empty);
			Assert.Equal((int)CourseData.CourseID.Course_008, GameState.Config.CourseID);
			Assert.Equal(CourseData.HOLES_PER_COURSE, GameState.Config.CourseHoles.Count);

			// The one player plays every hole and is marked the winner at the end.
			Tournament("'Metadata':{'Holes':'Figure8'},");
			ContinueTo(FlowState.PlayerOnHole);
			levels.SinkBall();
			Continue();
			Assert.Equal(FlowState.FinalResults, State);
			Assert.Equal("9283285", GameState.Results.WinningPlayerId);
		}
	}

	[Fact]
	public void CourseOrHoleTheBuildLacksAsksForAnUpgrade()
	{
		Game.Reset();
		Tournament("'Metadata':{'Holes':'Figure8','CourseId':'10'},");
		Assert.Equal(FlowState.CourseInfo, State);
		Assert.Equal("LogoScreen", Menu);
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientPromptUpgrade));

		Game.Reset();
		Tournament("'Metadata':{'Holes':'NoSuchHole'},");
		string level = GolfFlowController.GetLoadedLevelName();
		ContinueTo(FlowState.PlayerOnHole);
		Assert.Equal(level, GolfFlowController.GetLoadedLevelName());
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientPromptUpgrade));
	}

	/// <summary>The sample two-player turn with each player's played holes scored (points).</summary>
	private static void FinishedGame(int status, int devicePoints, int otherPoints)
	{
		NewTurn(0, "'DeviceGameStatus':1", "'DeviceGameStatus':" + status,
			"{'PlayerId':'" + DevicePlayer + "','PersistedPlayerState':{'Scores':[]}", "{'PlayerId':'" + DevicePlayer + "','PersistedPlayerState':{'PlayedHoles':[{'holeCompleted':true,'totalScore':" + devicePoints + "}]}",
			"{'PlayerId':'" + OtherPlayer + "','PersistedPlayerState':{'Scores':[]}", "{'PlayerId':'" + OtherPlayer + "','PersistedPlayerState':{'PlayedHoles':[{'holeCompleted':true,'totalScore':" + otherPoints + "}]}");
	}

	[Fact]
	public void WinnerIsDecidedByPointsResignationOrATie()
	{
		Game.Reset();
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusDeviceWon, 12, 9);
		Assert.Equal(FlowState.FinalResults, State);
		Assert.Equal(DevicePlayer, GameState.Results.WinningPlayerId);
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusDeviceLost, 5, 9);
		Assert.Equal(OtherPlayer, GameState.Results.WinningPlayerId);
		// Resignation decides, whatever the points.
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusDeviceResigned, 12, 9);
		Assert.Equal(OtherPlayer, GameState.Results.WinningPlayerId);
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusOpponentResigned, 5, 9);
		Assert.Equal(DevicePlayer, GameState.Results.WinningPlayerId);
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusTied, 9, 9);
		Assert.Equal((int)WBDeviceGameStatus.WBDeviceGameStatusTied, GameState.Results.DeviceGameStatus);
		Assert.Equal("-1", GameState.Results.WinningPlayerId);
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = GameObject.CreatePrefab(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static TextMesh Text(GameObject parent)
	{
		GameObject text = Child(parent, "Text");
		text.AddComponent<MeshRenderer>();
		return text.AddComponent<TextMesh>();
	}

	private static SlideOnOff Slide(GameObject parent)
	{
		GameObject slide = Child(parent, "Slide");
		AnimationClip on = new AnimationClip();
		on.name = "On";
		slide.AddComponent<Animation>().AddClip(on, on.name);
		SlideOnOff slideOnOff = slide.AddComponent<SlideOnOff>();
		slideOnOff.slideOn = on;
		return slideOnOff;
	}

	private static MapIcon Icon(CourseData.CourseID id)
	{
		foreach (MapIcon icon in UnityEngine.Object.FindObjectsOfType(typeof(MapIcon)))
		{
			if (icon.courseData.courseID == id)
			{
				return icon;
			}
		}
		return null;
	}

	[Fact]
	public void CourseMapShowsLockStatesAndPlaysPaidAndCoinCourses()
	{
		Game.Reset();
		NewTurn(0);
		CourseSelectMap map = UIMenuManager.GetInstance().GetMenu("CourseSelectMapScreen").GetComponent<CourseSelectMap>();
		int ui = LayerMask.NameToLayer(Constants.Layers.UI);

		// Free, green fee and locked, with prices from the config.
		map.FocusOnCourseIcon(Icon(CourseData.CourseID.Course_001));
		Assert.Equal(ui, map.playButton.layer);
		Assert.NotEqual(ui, map.coinsUnlockButton.layer);
		map.FocusOnCourseIcon(Icon(CourseData.CourseID.Course_003));
		Assert.Equal(ui, map.purchaseButton.layer);
		Assert.Equal(ui, map.starUnlockButton.layer);
		Assert.NotEqual(ui, map.playButton.layer);
		Assert.Equal("$1.99", map.priceText.text);
		Assert.Equal("2", map.starText.text);

		// Buying the course: the host is asked for its SKU; once the inventory holds it, it plays.
		map.AttemptPurchaseAndPlay();
		Assert.Contains("iosfreeminigolfcoursewinter", JsonWriter.Serialize(Game.WaitForSent((int)BridgeMessage.CommandClientPurchaseCommodity)));
		Assert.NotEqual(ui, map.playButton.layer);
		Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':7,'CommodityName':'Winter','CommodityMappedValue':8,'Quantity':1},{'CommodityId':2,'CommodityName':'Coin','Quantity':425}]}}}");
		Assert.Equal(ui, map.playButton.layer);

		map.FocusOnCourseIcon(Icon(CourseData.CourseID.Course_002));
		Assert.Equal(ui, map.coinsUnlockButton.layer);
		Assert.Equal("75", map.coinText.text);
		// The green fee is paid from the coins held, then the course starts.
		map.AttempCoinsAndPlay();
		Game.Frames(3);
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.RequestClientAdjustInventory));
		Assert.Equal(425 - 75, PlayerBag.GetCoinsCount());
		Assert.Equal((int)CourseData.CourseID.Course_002, GameState.Config.CourseID);
		Assert.Contains("\"CoinsSpent\":75", JsonWriter.Serialize(Game.Sent()));
		Assert.Equal(FlowState.VersusScreen, State);
	}

	/// <summary>The results screen's retry window, as its prefab holds it.</summary>
	private static RetryWindow BuildRetryWindow()
	{
		GameObject root = GameObject.CreatePrefab("RetryWindow");
		RetryWindow window = root.AddComponent<RetryWindow>();
		window.slideOnOff = Slide(root);
		window.player1Winning = Child(root, "Player1Winning");
		window.player1Losing = Child(root, "Player1Losing");
		window.player2Losing = Child(root, "Player2Losing");
		window.playersTied = Child(root, "PlayersTied");
		window.scoreDifference = new TextMesh[] { Text(root) };
		Engine.AddScene(root);
		return window;
	}

	[Fact]
	public void RetryOfTheLastHoleAwardsThePointsGained()
	{
		Game.Reset();
		using (Levels levels = new Levels())
		{
			// The device player's turn on the game's one hole: the last hole.
			NewTurn(0, "'PersistedGameState':{'GameSettings':", "'PersistedGameState':{'CourseID':6,'CourseHoles':['Figure8'],'GameSettings':");
			ContinueTo(FlowState.PlayerOnHole);
			levels.SinkBall();
			GolfPlayer player = GameState.Config.CurrentPlayer;
			int score = GameState.GetTotalScoreOfPlayer(player, true);
			Assert.True(score > 0);

			// The results screen offers the retry; without a "Repeats" item one is bought first.
			RetryWindow window = BuildRetryWindow();
			window.StartCoroutine(window.ShowWindow(GameState));
			Game.Frames(1);
			Assert.Equal(LayerMask.NameToLayer(Constants.Layers.UI), window.player1Winning.layer);
			window.AttemptRetryPreviousHole();
			Assert.Contains("1001", JsonWriter.Serialize(Game.WaitForSent((int)BridgeMessage.CommandClientPurchaseCommodity)));
			Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':1001,'CommodityKey':'Repeats','Quantity':1}]}}}");
			Assert.True(window.RetryHole);
			Assert.Equal(score, GameState.State.PreRetryScore);
			Assert.Empty(GameState.State.InProgressHoles);
			Assert.NotNull(Game.WaitForSent((int)BridgeMessage.RequestClientAdjustInventory));

			// The hole is played again.
			ContinueTo(FlowState.PlayerOnHole);
			Assert.Equal("Figure8", GolfFlowController.GetLoadedLevelName());
		}
	}

	[Fact]
	public void TestLaunchersStartTheirGames()
	{
		Game.Reset();
		Game.FromHost("{'Message':1005}");
		string level = GolfFlowController.GetLoadedLevelName();
		GolfFlowController.StartTestCurrentScene();
		Assert.Equal(new List<string> { level, level, level, level, level }, GameState.Config.CourseHoles);
		Assert.Equal(FlowState.VersusScreen, State);

		GolfFlowController.StartTestListGame();
		Game.Frames(3);
		Assert.Equal(CourseData.HOLES_PER_COURSE, GameState.Config.CourseHoles.Count);
		Assert.Equal(FlowState.VersusScreen, State);
		Assert.Equal(GameState.Config.CourseHoles[0], GolfFlowController.GetLoadedLevelName());

		GolfFlowController.StartTestNewGame();
		Game.Frames(20);
		Assert.Equal(FlowState.CourseSelection, State);

		GolfFlowController.FakeEndTurn();
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientEndTurn));
	}

	[Fact]
	public void BundledHoleLogsTheErrorWhenItsBundleCannotBeHad()
	{
		Game.Reset();
		NewTurn(0);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			GolfFlowController.StartCourse(Course(CourseData.CourseID.Course_009));
			Game.Frames(5);
		}
		finally
		{
			Console.SetOut(console);
		}
		string hole = GameState.Config.CourseHoles[0];
		AssetBundleData bundle = HoleDataManager.GetHoleDataForSceneName(hole).assetBundleData;
		Assert.Equal(AssetBundleConstants.AssetBundleID.PirateParadise, bundle.bundleID);
		Assert.NotNull(bundle.error);
		Assert.Contains("WWW download had an error:" + bundle.error, log.ToString());
		Assert.Equal(hole, GolfFlowController.GetLoadedLevelName());
	}

	[Fact]
	public void TutorialAndNewUserGamesPreselectTheirCourse()
	{
		Game.Reset();
		using (new Levels())
		{
			NewTurn(0, "'Message':1000", "'Message':1008");
		}
		Assert.Equal(new List<string> { "tutorial1", "tutorial2", "tutorial3", "tutorial4" }, GameState.Config.CourseHoles);
		Assert.Equal(FlowState.PlayerOnHole, State);
		Assert.Equal("HUDTutorial", Menu);

		NewTurn(0, "'TutorialType':0", "'TutorialType':1");
		Assert.Equal((int)CourseData.CourseID.NUF_001, GameState.Config.CourseID);
		Assert.Equal(new List<string> { "Figure8", "InBetween", "OnTheRebound", "OutAndBack", "QuarterPipe" }, GameState.Config.CourseHoles);
		Assert.Equal(FlowState.CourseInfo, State);
		NewTurn(0, "'TutorialType':0", "'TutorialType':3");
		Assert.Equal((int)CourseData.CourseID.NUF_003, GameState.Config.CourseID);
		NewTurn(0, "'TutorialType':0", "'TutorialType':2");
		Assert.Equal(FlowState.CourseSelection, State);
	}
}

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

	/// <summary>The sample tournament (GetGameBlob(7)) with the given metadata.</summary>
	private static void Tournament(string metadata)
	{
		NewTurn(7, "'Tournament':{", "'Tournament':{" + metadata);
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
	/// The engine's part of loading levels: a level's objects are created when it loads (or now, if
	/// it is loaded already: Reset cleared them). MenuScene holds the course map; a hole scene the
	/// starting box, the TokenManager, three token spots for the bonus and coins, and the hole with
	/// its flag and its cup ahead of the box.
	/// </summary>
	private sealed class Levels : IDisposable
	{
		private HoleTrigger cup;
		private TokenSpawner[] spots;

		public CourseSelectMap Map { get; private set; }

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
			GameObject scene = GameObject.CreatePrefab(level);
			if (level == "MenuScene")
			{
				Map = CourseMap(scene);
			}
			else if (HoleDataManager.HasHoleDataForSceneName(level))
			{
				GameObject flag = GameObject.CreatePrefab("Flag");
				HoleFlag holeFlag = flag.AddComponent<HoleFlag>();
				holeFlag.animationNode = flag.AddComponent<Animation>();
				holeFlag.standAnimation = Game.Clip(holeFlag.animationNode, "Stand");
				holeFlag.raiseAnimation = Game.Clip(holeFlag.animationNode, "Raise");
				GameObject hole = Child(scene, "Hole");
				hole.transform.position = Vector3.forward * 6f;
				hole.AddComponent<Hole>().flagPrefab = flag;
				cup = Child(hole, "Cup").AddComponent<HoleTrigger>();
				cup.hole = hole.GetComponent<Hole>();
				cup.holeSurface = cup.gameObject.AddComponent<Surface>();
				GameObject box = Child(scene, "StartingBox");
				box.tag = Constants.Tags.StartingBox;
				box.AddComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
				box.AddComponent<BallPlacement>();
				Child(scene, "TokenManager").AddComponent<TokenManager>();
				GameObject tokens = Child(scene, "Tokens");
				spots = new TokenSpawner[] { Child(tokens, "Spot0").AddComponent<TokenSpawner>(), Child(tokens, "Spot1").AddComponent<TokenSpawner>(), Child(tokens, "Spot2").AddComponent<TokenSpawner>() };
				BonusAndCoinTokenGroup group = tokens.AddComponent<BonusAndCoinTokenGroup>();
				group.tokenCoinPrefab = GameObject.CreatePrefab("Coin");
				group.bonusPrefab = GameObject.CreatePrefab("Bonus");
			}
			Engine.AddScene(scene);
		}

		/// <summary>The token spots that show a token, with the token, as "0:Coin 2:Bonus".</summary>
		public string Tokens
		{
			get
			{
				List<string> shown = new List<string>();
				for (int i = 0; i < spots.Length; i++)
				{
					if (spots[i].gameObject.activeSelf)
					{
						shown.Add(i + ":" + spots[i].tokenPrefab.name);
					}
				}
				return string.Join(" ", shown.ToArray());
			}
		}

		/// <summary>
		/// The player touches the starting box to place the ball and swipes up the screen to hit
		/// it; physics stops it short each time but the last, which it carries into the cup. The
		/// flow goes on once the hole's score has shown.
		/// </summary>
		public void PlayHole(int shots)
		{
			Camera.main.transform.position = new Vector3(0f, 10f, 0f);
			Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Vector3 box = Camera.main.WorldToScreenPoint(Vector3.zero);
			Game.Swipe(new Vector2(box.x, box.y));
			Ball ball = GameState.CurrentGolfer.Ball;
			for (int i = 0; i < shots; i++)
			{
				Game.Swipe(new Vector2(480f, 200f), new Vector2(480f, 250f), new Vector2(480f, 300f), new Vector2(480f, 328f));
				Game.Frames(2);
				if (i < shots - 1)
				{
					Rest(ball);
				}
			}
			ball.transform.position = cup.transform.position;
			cup.SendMessage("OnTriggerEnter", ball.collider);
			Engine.RunSeconds(3f);
		}
	}

	/// <summary>Physics brings the ball to rest where it is.</summary>
	private static void Rest(Ball ball)
	{
		ball.ballRigidbody.velocity = Vector3.zero;
		Engine.RunSeconds(1f);
	}

	/// <summary>
	/// MenuScene's course map: the course menu, a locator for each map location, the map camera, and
	/// the map's buttons, texts and sliding title and inventory.
	/// </summary>
	private static CourseSelectMap CourseMap(GameObject scene)
	{
		CourseSelectMap map = scene.AddComponent<CourseSelectMap>();
		CourseMenu menu = scene.AddComponent<CourseMenu>();
		menu.courseSelectMap = map;
		menu.mapIconPrefab = GameObject.CreatePrefab("MapIcon").AddComponent<MapIcon>();
		menu.mapIconPrefab.gameObject.layer = LayerMask.NameToLayer(Constants.Layers.Map);
		menu.mapIconPrefab.gameObject.AddComponent<BoxCollider>();
		menu.mapIconPrefab.gameObject.AddComponent<UIElement>();
		foreach (CourseData.CourseMapLocations location in Enum.GetValues(typeof(CourseData.CourseMapLocations)))
		{
			GameObject locator = Child(scene, location.ToString());
			locator.AddComponent<MapIconLocator>().courseLocationID = location;
			locator.transform.position = new Vector3((int)location, 0f, 0f);
		}
		GameObject mapCamera = Child(scene, "MapCamera");
		mapCamera.AddComponent<Camera>().orthographic = true;
		mapCamera.camera.cullingMask = LayerMask.GetMask(Constants.Layers.Map);
		mapCamera.transform.position = new Vector3(0f, 0f, -10f);
		mapCamera.tag = Constants.Tags.MapCamera;
		map.movementNode = map.scaleNode = scene.transform;
		map.bridgeHelper = scene.AddComponent<CymetecBridgeHelper>();
		map.playButton = Child(scene, "Play");
		map.playUIElement = map.playButton.AddComponent<UIElement>();
		map.coinsUnlockButton = Child(scene, "CoinsUnlock");
		map.coinsUnlockUIElement = map.coinsUnlockButton.AddComponent<UIElement>();
		map.purchaseButton = Child(scene, "Purchase");
		map.purchaseUIElement = map.purchaseButton.AddComponent<UIElement>();
		map.starUnlockButton = Child(scene, "StarUnlock");
		map.starUnlockUIElement = map.starUnlockButton.AddComponent<UIElement>();
		map.priceText = Text(scene);
		map.coinText = Text(scene);
		map.starText = Text(scene);
		map.titleText = Text(scene);
		map.titleTextDropShadow = Text(scene);
		map.mapTitleSlideOnOff = Slide(scene);
		map.inventorySlideOnOff = Slide(scene);
		return map;
	}

	/// <summary>
	/// The host's part at the end of a turn (as LocalPlay does it): the game's saved state takes the
	/// turn's copy, the player's scorecard its completed holes, and the turn passes on.
	/// </summary>
	private static void NextTurnFromHost(Dictionary<string, object> endTurn)
	{
		Dictionary<string, object> config = (Dictionary<string, object>)endTurn["Config"];
		Dictionary<string, object> results = (Dictionary<string, object>)endTurn["Results"];
		Dictionary<string, object> saved = (Dictionary<string, object>)config["PersistedGameState"];
		foreach (KeyValuePair<string, object> copy in (Dictionary<string, object>)((Dictionary<string, object>)results["UpdateGameState"])["Copy"])
		{
			saved[copy.Key] = copy.Value;
		}
		object[] played = (object[])((Dictionary<string, object>)((Dictionary<string, object>)results["UpdatePlayerState"])["Aggregate"])["PlayedHoles"];
		foreach (Dictionary<string, object> player in (object[])config["Players"])
		{
			bool turn = (bool)player["IsPlayersTurn"];
			if (turn)
			{
				Dictionary<string, object> card = (Dictionary<string, object>)player["PersistedPlayerState"];
				List<object> holes = new List<object>((object[])card["PlayedHoles"]);
				holes.AddRange(played);
				card["PlayedHoles"] = holes;
			}
			player["IsPlayersTurn"] = !turn;
			player["IsDevice"] = !(bool)player["IsDevice"];
		}
		config["CurrentTurnIndex"] = Convert.ToInt32(config["CurrentTurnIndex"]) + 1;
		Dictionary<string, object> next = new Dictionary<string, object>();
		next["Message"] = (int)BridgeMessage.CommandUnityNewTurn;
		next["Config"] = config;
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
			// The hole's one coin (the config's count) and its bonus, on spots the game's id picks.
			Assert.Equal("0:Coin 2:Bonus", levels.Tokens);
			levels.PlayHole(1);
			// A hole ahead of the opponent ends the turn.
			Assert.Equal(FlowState.HoleResultsTurnOver, State);
			Assert.Equal("ResultsScreen", Menu);
			ContinueTo(FlowState.EndOfTurn);

			GolfFlowController.SendResultsToBridge();
			Dictionary<string, object> endTurn = Game.WaitForSent((int)BridgeMessage.CommandClientEndTurn);
			Assert.Single((Array)((Dictionary<string, object>)endTurn["Results"])["Scores"]);

			// The other player's first turn: course info, versus, the replay of the opponent's hole,
			// then holes while no one is ahead of them.
			NextTurnFromHost(endTurn);
			Assert.Equal(FlowState.CourseInfo, State);
			Assert.Equal("CourseInfoScreen", Menu);
			Assert.Equal("Simple Summer", UIMenuManager.GetInstance().GetMenu("CourseInfoScreen").GetComponent<CourseInfoMenu>().courseNameText.text);
			Assert.Equal(OtherPlayer, GameState.Config.CurrentPlayer.PlayerId);
			GolfFlowController.ContinueCourseAsSecondPlayer();
			Game.Frames(3);
			Assert.Equal(FlowState.VersusScreen, State);
			ContinueTo(FlowState.ReplayHole);
			Assert.Equal(DevicePlayer, GameState.CurrentGolfer.GolfPlayer.PlayerId);
			Assert.Equal(holeList[0], GolfFlowController.GetLoadedLevelName());
			Assert.Equal("0:Coin 2:Bonus", levels.Tokens);
			// The replay goes on by itself once the replayed shot has come to rest.
			Engine.RunSeconds(2f);
			Rest(GameState.CurrentGolfer.Ball);
			Assert.Equal(FlowState.PlayerOnHole, State);
			Assert.Equal(OtherPlayer, GameState.CurrentGolfer.GolfPlayer.PlayerId);
			levels.PlayHole(1);
			Assert.Equal(FlowState.HoleResults, State);
			Continue();
			Assert.Equal(FlowState.PlayerOnHole, State);
			Assert.Equal(holeList[1], GolfFlowController.GetLoadedLevelName());
			levels.PlayHole(1);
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
			levels.PlayHole(1);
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

	/// <summary>
	/// The sample two-player turn with the game's status, one hole (Figure8) and each player's
	/// played holes scored (points; none for a player given less than 0).
	/// </summary>
	private static void FinishedGame(int status, int devicePoints, int otherPoints)
	{
		NewTurn(0, "'DeviceGameStatus':1", "'DeviceGameStatus':" + status,
			"'PersistedGameState':{'GameSettings':", "'PersistedGameState':{'CourseID':6,'CourseHoles':['Figure8'],'GameSettings':",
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
		// The final results offer a retry of the last hole to a loser within reach, and to a tie as tied.
		int ui = LayerMask.NameToLayer(Constants.Layers.UI);
		Assert.Equal(ui, RetryWindow.Instance.player2Losing.layer);
		// Resignation decides, whatever the points.
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusDeviceResigned, 12, 9);
		Assert.Equal(OtherPlayer, GameState.Results.WinningPlayerId);
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusOpponentResigned, 5, 9);
		Assert.Equal(DevicePlayer, GameState.Results.WinningPlayerId);
		FinishedGame((int)WBDeviceGameStatus.WBDeviceGameStatusTied, 9, 9);
		Assert.Equal((int)WBDeviceGameStatus.WBDeviceGameStatusTied, GameState.Results.DeviceGameStatus);
		Assert.Equal("-1", GameState.Results.WinningPlayerId);
		Assert.Equal(ui, RetryWindow.Instance.playersTied.layer);
		Assert.NotEqual(ui, RetryWindow.Instance.player2Losing.layer);

		// A game finished in play: the last hole's points decide.
		using (Levels levels = new Levels())
		{
			NewTurn(0, "'PersistedGameState':{'GameSettings':", "'PersistedGameState':{'CourseID':6,'CourseHoles':['Figure8'],'GameSettings':",
				"{'PlayerId':'" + OtherPlayer + "','PersistedPlayerState':{'Scores':[]}", "{'PlayerId':'" + OtherPlayer + "','PersistedPlayerState':{'PlayedHoles':[{'holeCompleted':true,'totalScore':300}]}");
			ContinueTo(FlowState.ReplayHole);
			Engine.RunSeconds(2f);
			Assert.Equal(FlowState.PlayerOnHole, State);
			Game.Host.Clear();
			levels.PlayHole(1);
			Assert.Equal(FlowState.FinalResults, State);
			Assert.Equal(DevicePlayer, GameState.Results.WinningPlayerId);
			Assert.Equal((int)WBDeviceGameStatus.WBDeviceGameStatusDeviceWon, GameState.Results.DeviceGameStatus);

			// The host hears the played values: the hole's (one with a coin) and the game's totals.
			int points = GameState.State.LatestHole.totalScore;
			Dictionary<string, object> holeEnd = Analytics("HoleEnd");
			Assert.Equal(1, holeEnd["Strokes"]);
			Assert.Equal(true, holeEnd["CoinsAvailable"]);
			Dictionary<string, object> gameEnd = Analytics("GameEnd");
			Assert.Equal(points, gameEnd["Player1Score"]);
			Assert.Equal(1, gameEnd["Player1Strokes"]);
			Assert.Equal(300, gameEnd["Player2Score"]);
			Assert.Equal(points - 300, gameEnd["ScoreDifferential"]);
		}
	}

	/// <summary>The values of the analytics event of this name that the host received.</summary>
	private static Dictionary<string, object> Analytics(string name)
	{
		string sent = Game.Host.WaitFor((string message) => message.Contains("\"" + name + "\":{"), 5000);
		Dictionary<string, object> results = (Dictionary<string, object>)((Dictionary<string, object>)JsonReader.Deserialize(sent))["Results"];
		return (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)results["Analytics"])["MixPanel"])[name];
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
		CourseSelectMap map;
		using (Levels levels = new Levels())
		{
			NewTurn(0);
			map = levels.Map;
		}
		int ui = LayerMask.NameToLayer(Constants.Layers.UI);

		// The map panned by a swipe; a tap where the free course's icon is drawn focuses on it.
		Camera mapCamera = GameObject.FindWithTag(Constants.Tags.MapCamera).camera;
		float x = mapCamera.transform.position.x;
		Game.Swipe(new Vector2(200f, 500f), new Vector2(440f, 500f), new Vector2(680f, 500f));
		Engine.RunSeconds(1f);
		Assert.True(mapCamera.transform.position.x < x - 1f);
		Vector3 icon = mapCamera.WorldToScreenPoint(Icon(CourseData.CourseID.Course_001).transform.position);
		UITests.Tap(new Vector2(icon.x, icon.y));

		// Free, green fee and locked, with prices from the config.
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
		// GameStart comes on a connection of its own, which may land after the adjustment's.
		Assert.NotNull(Game.Host.WaitFor((string message) => message.Contains("\"CoinsSpent\":75"), 5000));
		Assert.Equal(FlowState.VersusScreen, State);
	}

	[Fact]
	public void RetryOfTheLastHoleAwardsThePointsGained()
	{
		Game.Reset();
		using (Levels levels = new Levels())
		{
			// The device player's turn on the game's one hole: the last hole.
			NewTurn(0, "'PersistedGameState':{'GameSettings':", "'PersistedGameState':{'CourseID':6,'CourseHoles':['Figure8'],'GameSettings':",
				"'Commodity':[", "'Commodity':[{'Quantity':1,'Price':'0.99','MappedValue':1001,'Name':'Repeats','DenominationCommodityName':'US Dollar','Sku':'retrysku'},");
			ContinueTo(FlowState.PlayerOnHole);
			levels.PlayHole(2);
			Assert.Equal(FlowState.HoleResultsTurnOver, State);
			int score = GameState.GetTotalScoreOfPlayer(GameState.Config.CurrentPlayer, true);

			// The results screen offers the retry; without a "Repeats" item one is bought first.
			RetryWindow window = RetryWindow.Instance;
			Assert.Equal(LayerMask.NameToLayer(Constants.Layers.UI), window.player1Winning.layer);
			window.AttemptRetryPreviousHole();
			Assert.Contains("retrysku", JsonWriter.Serialize(Game.WaitForSent((int)BridgeMessage.CommandClientPurchaseCommodity)));
			Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':1001,'CommodityKey':'Repeats','Quantity':1}]}}}");
			Assert.True(window.RetryHole);
			Assert.Equal(score, GameState.State.PreRetryScore);
			Assert.Empty(GameState.State.InProgressHoles);
			Assert.NotNull(Game.WaitForSent((int)BridgeMessage.RequestClientAdjustInventory));

			// The hole played again in one shot fewer: the points gained are awarded.
			ContinueTo(FlowState.PlayerOnHole);
			levels.PlayHole(1);
			int gained = GameState.GetTotalScoreOfPlayer(GameState.Config.CurrentPlayer, true) - score;
			Assert.True(gained > 0);
			string award = Game.Host.WaitFor((string message) => message.Contains("RetryImprovement"), 5000);
			Assert.Contains("\"Quantity\":" + gained, award);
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
		NewTurn(0, "'Message':1000", "'Message':1008");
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

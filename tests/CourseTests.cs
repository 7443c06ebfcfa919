using System;
using System.Collections.Generic;
using Cymetec;
using JsonFx.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The course pieces a ball meets on a hole: the cup and its edge, death and out-of-bounds areas,
/// boost pads and force zones, cannons, tokens and achievement triggers. Each test plays the first
/// hole of a new turn through the game's flow; the hole's scene holds what the test builds when
/// the level loads, and the test plays the player's touches and delivers what physics would.
/// </summary>
public class CourseTests
{
	private static GameState GameState
	{
		get { return GolfFlowController.GetGameState(); }
	}

	/// <summary>
	/// The engine's part of loading a hole: its scene holds the hole with its flag and cup, the
	/// starting box, the TokenManager and the test's pieces.
	/// </summary>
	internal sealed class Course : IDisposable
	{
		public HoleTrigger cup;
		private readonly Action<GameObject> pieces;

		public Course(Action<GameObject> pieces)
		{
			this.pieces = pieces;
			Engine.onLevelLoaded += Build;
		}

		/// <summary>
		/// The ball is left to come to rest and a finished hole to end, so nothing of this hole
		/// carries over into the next test (the golfers and their balls stay).
		/// </summary>
		public void Dispose()
		{
			Engine.onLevelLoaded -= Build;
			Game.Frames(120);
		}

		public void Build(string level)
		{
			if (!HoleDataManager.HasHoleDataForSceneName(level))
			{
				return;
			}
			GameObject scene = GameObject.CreatePrefab(level);
			GameObject flag = GameObject.CreatePrefab("Flag");
			HoleFlag holeFlag = flag.AddComponent<HoleFlag>();
			holeFlag.animationNode = flag.AddComponent<Animation>();
			holeFlag.standAnimation = Game.Clip(holeFlag.animationNode, "Stand");
			holeFlag.raiseAnimation = Game.Clip(holeFlag.animationNode, "Raise");
			Hole hole = Child(scene, "Hole", Vector3.forward * 6f).AddComponent<Hole>();
			hole.flagPrefab = flag;
			cup = Child(hole.gameObject, "Cup", hole.transform.position).AddComponent<HoleTrigger>();
			cup.hole = hole;
			cup.radius = 0.1f;
			cup.holeSurface = cup.gameObject.AddComponent<Surface>();
			GameObject box = Child(scene, "StartingBox", Vector3.zero);
			box.tag = Constants.Tags.StartingBox;
			box.AddComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
			box.AddComponent<BallPlacement>();
			Child(scene, "TokenManager", Vector3.zero).AddComponent<TokenManager>();
			if (pieces != null)
			{
				pieces(scene);
			}
			Engine.AddScene(scene);
		}
	}

	private static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject go = GameObject.CreatePrefab(name);
		go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>The player continues through the screens before a hole until it is on the hole.</summary>
	private static void ContinueToHole()
	{
		for (int i = 0; i < 3 && GameState.State.FlowState != FlowState.PlayerOnHole; i++)
		{
			GolfFlowController.ContinueGameFlow();
			Game.Frames(3);
		}
		Assert.Equal(FlowState.PlayerOnHole, GameState.State.FlowState);
	}

	/// <summary>A new turn from the host; the first hole of course 1 is played.</summary>
	internal static Course Play(Action<GameObject> pieces)
	{
		Game.Reset();
		Course course = new Course(pieces);
		try
		{
			Game.FromHost(Game.Flow.GetGameBlob(0));
			GolfFlowController.StartCourse(CourseDataManager.GetCourseDataForCourseID(CourseData.CourseID.Course_001));
			Game.Frames(3);
			ContinueToHole();
		}
		catch
		{
			course.Dispose();
			throw;
		}
		return course;
	}

	/// <summary>The player touches the starting box (the camera looks straight down on it) to place the ball.</summary>
	private static Ball Place()
	{
		Camera.main.transform.position = new Vector3(0f, 10f, 0f);
		Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Vector3 box = Camera.main.WorldToScreenPoint(Vector3.zero);
		Game.Swipe(new Vector2(box.x, box.y));
		Ball ball = GameState.CurrentGolfer.Ball;
		Assert.True(ball.gameObject.activeSelf);
		return ball;
	}

	/// <summary>A swipe up the screen hits the ball forward; it is simulating after the next physics step.</summary>
	private static void Shoot(Ball ball)
	{
		Game.Swipe(new Vector2(480f, 200f), new Vector2(480f, 250f), new Vector2(480f, 300f), new Vector2(480f, 328f));
		Game.Frames(2);
		Assert.True(ball.BallSimulating);
	}

	/// <summary>Physics moved the ball there: it rolls on as before.</summary>
	private static void MoveTo(Ball ball, Vector3 position)
	{
		ball.transform.position = position;
	}

	/// <summary>What physics reports when the ball meets the collider: a trigger enter if it is a trigger, else a collision.</summary>
	private static void Meet(Ball ball, Collider other)
	{
		if (other.isTrigger)
		{
			other.SendMessage("OnTriggerEnter", ball.collider, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			other.SendMessage("OnCollisionEnter", new Collision(ball.collider, ball.ballRigidbody.velocity), SendMessageOptions.DontRequireReceiver);
		}
	}

	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// The achievement progress (20) the host received, as "metric:quantity", once no more has
	/// arrived for a while.
	/// </summary>
	private static List<string> Metrics()
	{
		List<string> metrics = new List<string>();
		for (int waited = 0; waited < 3000; waited += 100)
		{
			System.Threading.Thread.Sleep(100);
			List<string> now = new List<string>();
			foreach (Dictionary<string, object> message in Game.Sent())
			{
				if (Convert.ToInt32(message["Message"]) == (int)BridgeMessage.CommandClientTrackAchievementProgress)
				{
					Dictionary<string, object> results = (Dictionary<string, object>)message["Results"];
					now.Add(results["Metric"] + ":" + results["Quantity"]);
				}
			}
			if (now.Count == metrics.Count && (now.Count > 0 || waited >= 500))
			{
				return now;
			}
			metrics = now;
		}
		return metrics;
	}

	[Fact]
	public void BallIntoTheCupFinishesTheHoleWithItsScoreAndRaisesTheFlag()
	{
		using (Course course = Play(null))
		{
			// The hole's banner shows its name.
			Assert.Equal(HoleDataManager.GetCurrentHoleData().holeName, UIMenuManager.GetInstance().GetMenu("HUDGameplay").GetComponentInChildren<HoleNameDisplay>().nameText.text);
			Ball ball = Place();
			Shoot(ball);
			int finished = 0;
			Action count = delegate { finished++; };
			Hole.onHoleFinished += count;
			try
			{
				MoveTo(ball, course.cup.transform.position);
				course.cup.SendMessage("OnTriggerEnter", ball.collider);
			}
			finally
			{
				Hole.onHoleFinished -= count;
			}
			Assert.Equal(1, finished);
			Assert.True(ball.IsBallSunk());
			GolfHole hole = GameState.State.LatestHole;
			Assert.True(hole.holeCompleted);
			Assert.Equal(1, hole.GetTotalShotCount(false));
			Assert.Equal(ScoringManager.GetScoreForHole(hole, true), hole.totalScore);
			Assert.True(hole.totalScore > 0);
			// The score shows over the hole in the golfer's billboard.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)), (UnityEngine.Object text) => ((TextMesh)text).text == hole.totalScore.ToString());
			HoleFlag flag = (HoleFlag)UnityEngine.Object.FindObjectOfType(typeof(HoleFlag));
			Assert.True(flag.animationNode.IsPlaying("Raise"));
			Assert.Contains("FinishHole:1", Metrics());
		}
	}

	[Fact]
	public void AHoleWithoutAFlagRecordsItsStartAndFinishes()
	{
		using (Course course = Play(delegate(GameObject scene) { scene.GetComponentInChildren<Hole>().flagPrefab = null; }))
		{
			Assert.True(GameState.State.EventHoleEnd().MulliganFree);
			Ball ball = Place();
			Shoot(ball);
			MoveTo(ball, course.cup.transform.position);
			course.cup.SendMessage("OnTriggerEnter", ball.collider);
			Assert.True(GameState.State.LatestHole.holeCompleted);
		}
	}

	[Fact]
	public void ALookerUnderAParentTurnedAboutTwoAxesFacesTheStartingBox()
	{
		LookAtBall looker = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			GameObject statue = Child(scene, "Statue", new Vector3(3f, 2f, 4f));
			statue.transform.rotation = Quaternion.Euler(30f, 60f, 0f);
			looker = Child(statue, "Head", new Vector3(3f, 2f, 4f)).AddComponent<LookAtBall>();
		}))
		{
			Game.Frames(5);
			Near(-looker.transform.position.normalized, looker.transform.forward);
		}
	}

	[Fact]
	public void HoleEdgePullsTheBallHarderNearerTheCup()
	{
		HoleEdgeTrigger edge = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			edge = Child(scene, "Edge", new Vector3(0f, 0.6f, 6f)).AddComponent<HoleEdgeTrigger>();
			edge.maxRadius = edge.gameObject.AddComponent<SphereCollider>();
			edge.maxRadius.radius = 1f;
			edge.minRadius = Child(edge.gameObject, "Inner", edge.transform.position).AddComponent<SphereCollider>();
			edge.minRadius.radius = 0.2f;
			edge.minPullForce = 1f;
			edge.maxPullForce = 5f;
		}))
		{
			Ball ball = Place();
			Shoot(ball);
			// 0.5 from the cup: between the radii, five eighths of the way from min to max pull (3.5).
			MoveTo(ball, edge.transform.position + Vector3.right * 0.5f);
			Vector3 before = ball.ballRigidbody.velocity;
			edge.SendMessage("OnTriggerStay", ball.collider);
			Near(Vector3.left * 3.5f * Time.fixedDeltaTime, ball.ballRigidbody.velocity - before);
		}
	}

	[Fact]
	public void DeathTriggerAndOutOfBoundsPutTheBallBackWhereItsShotWasTakenASecondLater()
	{
		DeathTrigger water = null;
		OutOfBoundsTrigger bounds = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			water = Child(scene, "Water", new Vector3(0f, 0f, 3f)).AddComponent<DeathTrigger>();
			water.deathEffect = GameObject.CreatePrefab("Splash");
			bounds = Child(scene, "OutOfBounds", new Vector3(5f, 0f, 3f)).AddComponent<OutOfBoundsTrigger>();
		}))
		{
			Ball ball = Place();
			Vector3 start = ball.transform.position;
			Component[] areas = { water, bounds };
			foreach (Component area in areas)
			{
				Shoot(ball);
				MoveTo(ball, area.transform.position);
				area.SendMessage("OnTriggerEnter", ball.collider);
				Game.Frames(45);
				Near(area.transform.position, ball.transform.position);
				Assert.False(ball.IsVisible);
				Game.Frames(10);
				Near(start, ball.transform.position);
				Assert.True(ball.IsVisible);
				Assert.False(ball.BallSimulating);
			}
			Assert.Equal(1, GameState.State.EventHoleEnd().OutOfBounds);
			Assert.Contains("OutOfBounds:1", Metrics());
		}
	}

	[Fact]
	public void BoostPadSetsTheBallsVelocityOncePerTurnAndForceAndSlopeZonesPushIt()
	{
		BoostPadTrigger pad = null;
		ForceTrigger zone = null;
		FakeGravityTrigger slope = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			pad = Child(scene, "BoostPad", new Vector3(0f, 0f, 2f)).AddComponent<BoostPadTrigger>();
			pad.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			pad.boostVelocity = 8f;
			pad.velocityDotBoostBonus = 0f;
			zone = Child(scene, "Wind", new Vector3(0f, 0f, 4f)).AddComponent<ForceTrigger>();
			zone.force = new Vector3(0f, 0f, 5f);
			// A mound on the ground layer, its top on the course's middle line.
			slope = Child(scene, "Mound", new Vector3(0f, -4.5f, 8f)).AddComponent<FakeGravityTrigger>();
			slope.gameObject.layer = LayerMask.NameToLayer("Ground");
			slope.gameObject.AddComponent<SphereCollider>().radius = 5f;
			slope.force = 2f;
		}))
		{
			Ball ball = Place();
			for (int turn = 0; turn < 2; turn++)
			{
				Shoot(ball);
				pad.SendMessage("OnTriggerEnter", ball.collider);
				Near(Vector3.right * 8f, ball.ballRigidbody.velocity);
				// Spent for this turn: a second pass keeps the ball's velocity.
				ball.ballRigidbody.velocity = Vector3.forward;
				pad.SendMessage("OnTriggerEnter", ball.collider);
				Near(Vector3.forward, ball.ballRigidbody.velocity);
				// The ball stops; the next swing gets the pad back.
				Game.Frames(30);
				Assert.False(ball.BallSimulating);
			}

			Shoot(ball);
			Vector3 before = ball.ballRigidbody.velocity;
			zone.SendMessage("OnTriggerStay", ball.collider);
			Near(zone.force * Time.fixedDeltaTime, ball.ballRigidbody.velocity - before);

			// On the mound's side, touching the ground, the ball is pushed downhill.
			MoveTo(ball, new Vector3(1f, 0.6f, 8f));
			ball.SendMessage("OnCollisionEnter", new Collision(slope.collider, Vector3.down));
			slope.SendMessage("OnTriggerEnter", ball.collider);
			before = ball.ballRigidbody.velocity;
			Game.Frames(1);
			Near(Vector3.right * slope.force * Time.fixedDeltaTime, ball.ballRigidbody.velocity - before);
		}
	}

	[Fact]
	public void CannonCarriesTheBallOutAndAwardsItsShotsOncePerShot()
	{
		CannonTrigger cannon = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			cannon = Child(scene, "Cannon", new Vector3(0f, 0.6f, 2f)).AddComponent<CannonTrigger>();
			cannon.cannonCollider = cannon.gameObject.AddComponent<BoxCollider>();
			cannon.animationNode = cannon.gameObject.AddComponent<Animation>();
			cannon.fireAnimation = Game.Clip(cannon.animationNode, "Fire");
			cannon.waitNode = Child(cannon.gameObject, "Wait", new Vector3(0f, 1.6f, 2f)).transform;
			cannon.exitNode = Child(cannon.gameObject, "Muzzle", new Vector3(0f, 2.6f, 6f)).transform;
			cannon.travelSpeed = 10f;
			cannon.exitSpeed = 12f;
			// A second cannon on the hole, which the ball does not go through.
			UnityEngine.Object.Instantiate(cannon.gameObject, new Vector3(4f, 0.6f, 2f), Quaternion.identity);
		}))
		{
			Ball ball = Place();
			Shoot(ball);
			cannon.SendMessage("OnTriggerEnter", ball.collider);
			Assert.True(cannon.animationNode.IsPlaying("Fire"));
			Assert.True(Physics.GetIgnoreCollision(cannon.cannonCollider, ball.collider));

			// From (0, 0.6, 0) the muzzle is 6.3 away: the ball is at the wait node after a quarter
			// of that, and fired out after all of it (0.63 s).
			Game.Frames(10);
			Near(cannon.waitNode.position, ball.transform.position);
			Assert.True(ball.ballRigidbody.isKinematic);
			Game.Frames(25);
			Near(cannon.exitNode.position, ball.transform.position);
			Near(Vector3.forward * 12f, ball.ballRigidbody.velocity);
			Assert.False(ball.ballRigidbody.isKinematic);

			// It drops into the cup: the hole and the shots are awarded, and not again when the
			// ball comes to rest.
			MoveTo(ball, course.cup.transform.position);
			course.cup.SendMessage("OnTriggerEnter", ball.collider);
			Game.Frames(40);
			Assert.False(ball.BallSimulating);
			Assert.False(Physics.GetIgnoreCollision(cannon.cannonCollider, ball.collider));
			List<string> metrics = Metrics();
			Assert.Single(metrics.FindAll((string m) => m.StartsWith("CannonShots")));
			Assert.Contains("CannonShots:1", metrics);
			Assert.Contains("CannonHole:1", metrics);
		}
	}

	[Fact]
	public void TokensCollectedAreAwardedWhenTheBallStopsAndStayCollectedOnARestore()
	{
		Dictionary<string, TokenSpawner> spawners = new Dictionary<string, TokenSpawner>();
		Action<GameObject> pieces = delegate(GameObject scene)
		{
			Type[] kinds = { typeof(PointsToken), typeof(PointsToken), typeof(CoinToken), typeof(BonusToken) };
			string[] names = { "Gem1", "Gem2", "Coin", "Bonus" };
			for (int i = 0; i < names.Length; i++)
			{
				GameObject token = GameObject.CreatePrefab(names[i] + "Token");
				token.AddComponent<Token>().collectedEffect = GameObject.CreatePrefab("Sparkle");
				token.AddComponent<SphereCollider>().isTrigger = true;
				token.AddComponent(kinds[i]);
				token.AddComponent<TokenTrigger>().tokenNode = token.GetComponent<Token>();
				TokenSpawner spawner = Child(scene, names[i], new Vector3(i - 2f, 0.6f, 3f)).AddComponent<TokenSpawner>();
				spawner.tokenPrefab = token;
				spawner.persistentState = spawner.gameObject.AddComponent<PersistentState>();
				spawners[names[i]] = spawner;
			}
		};
		using (Course course = Play(pieces))
		{
			Ball ball = Place();
			Assert.Equal(4, UnityEngine.Object.FindObjectsOfType(typeof(Token)).Length);
			Shoot(ball);
			foreach (Token token in UnityEngine.Object.FindObjectsOfType(typeof(Token)))
			{
				if (Vector3.Distance(token.transform.position, spawners["Gem2"].transform.position) > 0.1f)
				{
					Meet(ball, token.collider);
				}
			}
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Token)));

			// Nothing is awarded until the ball stops.
			Assert.DoesNotContain("CollectStars:1", Metrics());
			Game.Frames(30);
			Assert.False(ball.BallSimulating);
			List<string> metrics = Metrics();
			Assert.Contains("CollectStars:1", metrics);
			Assert.Contains("CollectGoldGem:1", metrics);
			Assert.Contains("CollectCoin:1", metrics);
			Assert.Equal(100, GameState.State.EventHoleEnd().PointPickupsCollected);
			GolfHole hole = GameState.State.LatestHole;
			Assert.Equal(100, hole.GetAdditionalPoints());
			Assert.Equal(1, hole.GetTotalCoinTokens());
			Assert.Equal(1, hole.GetTotalBonusTokens());

			// The turn is saved and restored: the hole's scene is there again, its tokens as the
			// saved turn left them.
			Game.FromHost("{'Message':1003}");
			string saved = JsonWriter.Serialize(Game.WaitForSent((int)BridgeMessage.CommandClientInterruptTurn));
			Game.Reset();
			course.Build(GolfFlowController.GetLoadedLevelName());
			Game.FromHost(saved.Replace("\"Message\":5", "\"Message\":1001"));
			Assert.Equal(FlowState.PlayerOnHole, GameState.State.FlowState);
			UnityEngine.Object[] left = UnityEngine.Object.FindObjectsOfType(typeof(Token));
			Assert.Single(left);
			Near(spawners["Gem2"].transform.position, ((Token)left[0]).transform.position);
		}
	}

	[Fact]
	public void InALocalGameEachHoleCountsItsGemsForThePerHoleAward()
	{
		Action<GameObject> gems = delegate(GameObject scene)
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject token = GameObject.CreatePrefab("GemToken");
				token.AddComponent<Token>().collectedEffect = GameObject.CreatePrefab("Sparkle");
				token.AddComponent<PointsToken>();
				token.AddComponent<TokenTrigger>().tokenNode = token.GetComponent<Token>();
				TokenSpawner spawner = Child(scene, "Gem" + i, new Vector3(i - 1f, 0.6f, 3f)).AddComponent<TokenSpawner>();
				spawner.tokenPrefab = token;
				spawner.persistentState = spawner.gameObject.AddComponent<PersistentState>();
			}
		};
		Game.Reset();
		using (Course course = new Course(gems))
		{
			// A local one-player game of two holes, played in one turn.
			Game.FromHost(Game.Flow.GetGameBlob(7)
				.Replace("'IsLocalGame':false", "'IsLocalGame':true").Replace("'Tournament':{", "'Tournament':{'Metadata':{'Holes':'Figure8,InBetween'},"));
			for (int hole = 0; hole < 2; hole++)
			{
				ContinueToHole();
				Ball ball = Place();
				Shoot(ball);
				foreach (Token token in UnityEngine.Object.FindObjectsOfType(typeof(Token)))
				{
					token.SendMessage("OnTriggerEnter", ball.collider);
				}
				Game.Frames(30);
				ball.transform.position = course.cup.transform.position;
				course.cup.SendMessage("OnTriggerEnter", ball.collider);
				Engine.RunSeconds(3f);
			}
			List<string> metrics = Metrics();
			Assert.Equal(2, metrics.FindAll((string metric) => metric == "CollectStars:3").Count);
			Assert.DoesNotContain("5Stars1Hole:1", metrics);
		}
	}

	[Fact]
	public void AchievementTriggersSendTheirMetricWhenTheBallGoesThroughOrHitsThem()
	{
		List<AchievementTrigger> triggers = new List<AchievementTrigger>();
		GameObject sharkLand = null;
		AnimationTrigger windmill = null;
		OnPirateShipEnter ship = null;
		using (Course course = Play(delegate(GameObject scene)
		{
			foreach (Type type in typeof(AchievementTrigger).Assembly.GetTypes())
			{
				if (type.IsSubclassOf(typeof(AchievementTrigger)))
				{
					GameObject piece = Child(scene, type.Name, Vector3.forward * 3f);
					piece.AddComponent<BallTrigger>();
					triggers.Add((AchievementTrigger)piece.AddComponent(type));
				}
			}
			sharkLand = Child(scene, "SharkLand", Vector3.forward * 4f);
			sharkLand.AddComponent<BallTrigger>();
			sharkLand.AddComponent<HitSharkFinLandAchievement>();
			GameObject sails = triggers.Find((AchievementTrigger t) => t is ThroughWindmillAchievement).gameObject;
			windmill = sails.AddComponent<AnimationTrigger>();
			windmill.source = sails.AddComponent<Animation>();
			windmill.source.clip = Game.Clip(windmill.source, "Turn");
			ship = Child(scene, "PirateShip", Vector3.zero).AddComponent<OnPirateShipEnter>();
		}))
		{
			Assert.Equal(28, triggers.Count);
			Ball ball = Place();
			// The ball is on the pirate ship's deck when it is hit.
			ship.SendMessage("OnTriggerEnter", ball.collider);
			Shoot(ball);
			// Half the pieces are gone through, half hit.
			for (int i = 0; i < triggers.Count; i++)
			{
				if (i % 2 == 0)
				{
					triggers[i].SendMessage("OnTriggerEnter", ball.collider);
				}
				else
				{
					triggers[i].SendMessage("OnCollisionEnter", new Collision(ball.collider, Vector3.forward));
				}
			}
			sharkLand.SendMessage("OnCollisionEnter", new Collision(ball.collider, Vector3.forward));
			Assert.True(windmill.source.IsPlaying("Turn"));
			Game.Frames(30);
			List<string> metrics = Metrics();
			foreach (AchievementTrigger trigger in triggers)
			{
				Assert.Contains(trigger.GetAchievementMetric() + ":1", metrics);
			}
			Assert.Contains("HitSharkLand:1", metrics);
			Assert.Contains("PuttFromShip:1", metrics);
		}
	}
}

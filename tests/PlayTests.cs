using System;
using Cymetec;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a hole: the swipe that hits the ball, the shot recorded, power balls, PoolCueInput's
/// clubs, mulligans and replays.
/// </summary>
public class PlayTests
{
	/// <summary>
	/// A new turn from the host: the first sample turn, with two power balls in the player's bag and
	/// one mulligan a hole at 25 coins.
	/// </summary>
	static Golfer NewTurn()
	{
		Game.Reset();
		Game.FromHost(Game.Flow.GetGameBlob(0).Replace("'Quantity':425}",
			"'Quantity':425},{'CommodityId':11,'CommodityName':'Balls','CommodityMappedValue':1000,'CommodityKey':'Balls','Quantity':2}")
			.Replace("'GameSettings':{", "'GameSettings':{'PowerUps':[{'Cost':25,'UsePerHole':1}],"));
		Golfer golfer = Golfer.GetCurrentGolfer();
		golfer.turnRecorder.InitialiseNewHole();
		return golfer;
	}

	/// <summary>
	/// A new turn, a new hole for the current golfer as GolfFlowController.OnPostLoad starts it,
	/// and what the hole's scene holds: the starting box and the TokenManager. The player touches
	/// the box to place the ball.
	/// </summary>
	static Golfer StartHole()
	{
		Golfer golfer = NewTurn();

		Game.StartingBox();
		Game.Swipe(new Vector2(480f, 320f));
		return golfer;
	}

	/// <summary>Up the screen by a fifth of its height in three frames: 0.2 / 0.06 s * sensitivity 2.</summary>
	static readonly Vector3 SwipeForce = new Vector3(0f, 0f, 0.2f / 0.06f * 2f);

	static void SwipeUp()
	{
		Game.Swipe(new Vector2(480f, 200f), new Vector2(480f, 250f), new Vector2(480f, 300f), new Vector2(480f, 328f));
	}

	/// <summary>The physics engine's part: the hit ball rolls to a stop there.</summary>
	static void RollTo(Ball ball, Vector3 position)
	{
		ball.transform.position = position;
		ball.ballRigidbody.velocity = Vector3.zero;
		Game.Frames(30);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	static int Balls()
	{
		return PlayerBag.GetInventoryLineItemCountByKey("Balls");
	}

	[Fact]
	public void ASwipeHitsTheBallWhichComesToRestWithTheShotRecorded()
	{
		Golfer golfer = StartHole();
		Ball ball = golfer.Ball;
		Vector3 placed = new Vector3(0f, 0.1f + ball.ballCollider.radius, 0f);
		AssertNear(placed, ball.transform.position);
		int swingsReady = 0;
		Action ready = delegate { swingsReady++; };
		Golfer.onSwingReady += ready;
		try
		{
			Vector3 before = ball.ballRigidbody.velocity;
			SwipeUp();
			Game.Frames(2);
			Assert.True(ball.BallSimulating);
			AssertNear(SwipeForce, ball.ballRigidbody.velocity - before);
			Assert.Equal(0, swingsReady);

			Game.Frames(30);
			Assert.False(ball.BallSimulating);
			Assert.Equal(1, swingsReady);
		}
		finally
		{
			Golfer.onSwingReady -= ready;
		}
		GolfHole hole = golfer.turnRecorder.GetCurrentHole();
		Assert.Equal(1, hole.GetTotalShotCount(true));
		AssertNear(placed, hole.Shots[0].Position);
		AssertNear(SwipeForce, hole.Shots[0].HitForce);
		AssertNear(placed, golfer.turnRecorder.LastPosition);

		// The host's next turn comes while a shot still rolls: its first swipe hits the ball.
		SwipeUp();
		Game.Frames(2);
		Game.FromHost(Game.Flow.GetGameBlob(0));
		golfer = Golfer.GetCurrentGolfer();
		golfer.turnRecorder.InitialiseNewHole();
		Game.Swipe(new Vector2(480f, 320f));
		Vector3 rolling = golfer.Ball.ballRigidbody.velocity;
		SwipeUp();
		Game.Frames(2);
		AssertNear(SwipeForce, golfer.Ball.ballRigidbody.velocity - rolling);
		Assert.Single(golfer.turnRecorder.GetCurrentHole().Shots);
	}

	[Fact]
	public void ATapOrATouchBeforeTheBallIsPlacedHitsNothing()
	{
		Golfer golfer = NewTurn();
		SwipeUp();
		Assert.False(golfer.Ball.gameObject.activeSelf);

		golfer = StartHole();
		Game.Swipe(new Vector2(480f, 200f), new Vector2(480f, 210f));
		Game.Frames(2);
		Assert.False(golfer.Ball.BallSimulating);
		Assert.Empty(golfer.turnRecorder.GetCurrentHole().Shots);
	}

	[Fact]
	public void AFingerThatTouchesAgainRightAfterLiftingStartsANewTouch()
	{
		Game.Reset();
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(100f, 100f), phase = TouchPhase.Began });
		Game.Frames(1);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(200f, 100f), phase = TouchPhase.Ended });
		Game.Frames(1);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(300f, 100f), phase = TouchPhase.Began });
		Game.Frames(1);
		InputData touch = InputManager.inputData[0];
		Input.SetTouches();
		Assert.Equal(new Vector3(300f, 100f, 0f), touch.startPosition);
		Assert.Equal(Vector3.zero, touch.totalDeltaPosition);
		Assert.Equal(Vector3.zero, touch.deltaPosition);
	}

	[Fact]
	public void APowerBallTakesABallsItemOnTheFirstShotOnly()
	{
		Golfer golfer = StartHole();
		golfer.Ball.SetPowerBallType(Ball.PowerBallType.Floater);
		SwipeUp();
		RollTo(golfer.Ball, new Vector3(0f, 0.6f, 3f));

		Assert.Equal(1, Balls());
		Assert.True(golfer.turnRecorder.GetCurrentHole().powerBallCounted);
		Assert.Equal(1, GolfFlowController.GetGameState().State.EventHoleEnd().PowerBallsUsed);
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.RequestClientAdjustInventory));

		SwipeUp();
		RollTo(golfer.Ball, new Vector3(0f, 0.6f, 6f));
		Assert.Equal(1, Balls());
	}

	[Fact]
	public void PoolCueInputHitsTheBallItIsSwipedThroughWithTheClubsSensitivityAndCap()
	{
		Game.Reset();
		foreach (Ball each in Game.Flow.GetComponentsInChildren<Ball>(true))
		{
			each.Spawn(Vector3.zero);
		}
		Ball ball = CachedUniqueTagObjectMap.GetObject(Constants.Tags.Ball).GetComponent<Ball>();
		// A ball in play is moved by the physics engine.
		ball.ballRigidbody.isKinematic = false;
		ball.ballRigidbody.velocity = Vector3.zero;
		Camera.main.transform.position = new Vector3(0f, 100f, 0f);
		Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera.main.orthographicSize = 5f;

		GameObject aimLine = new GameObject("AimLine", typeof(MeshRenderer));
		aimLine.tag = Constants.Tags.AimLine;
		GameObject detector = new GameObject("ClubDetector", typeof(CapsuleCollider));
		detector.tag = Constants.Tags.ClubDetector;
		detector.layer = 2;
		GameObject cue = GameObject.CreatePrefab("PoolCueInput");
		PoolCueInput input = cue.AddComponent<PoolCueInput>();
		input.swipeEffect = new GameObject("SwipeEffect").transform;
		input.clubTrail = new GameObject("ClubTrail", typeof(TrailRenderer)).GetComponent<TrailRenderer>();
		input.clubReticuleRenderer = new GameObject("Reticule", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		input.ballLayer = 1 << ball.gameObject.layer;
		// The putter's force is its sensitivity times the swipe's speed, the wedge's is capped.
		input.putterSensitivity = 0.5f;
		input.putterMaxForceScalar = 3f;
		input.pitchingWedgeSensitivity = 3f;
		input.pitchingWedgeMaxForceScalar = 0.5f;
		Engine.AddScene(cue);

		// Five points 0.3 apart on the ground, one per frame, heading for the ball from 3.2 away:
		// speed 1.2 / 0.08 s, along the swipe.
		Vector2[] swipe = { new Vector2(480f, 64f), new Vector2(480f, 88f), new Vector2(480f, 112f), new Vector2(480f, 136f), new Vector2(480f, 160f) };
		Game.Swipe(swipe);
		AssertNear(new Vector3(0f, 0f, 1.2f / 0.08f * 0.5f), ball.ballRigidbody.velocity);

		ball.ballRigidbody.velocity = Vector3.zero;
		input.clubType = PoolCueInput.ClubType.PitchingWedge;
		Game.Frames(2);
		Game.Swipe(swipe);
		// Capped at 10 * 0.5, tilted up by the wedge's 75 degrees.
		AssertNear(new Vector3(0f, Mathf.Sin(75f * Mathf.Deg2Rad), (float)System.Math.Cos(75f * Mathf.Deg2Rad)) * 10f * 0.5f, ball.ballRigidbody.velocity);
	}

	/// <summary>The player taps the mulligan's use button; it acts over a second and a bit.</summary>
	static void UseMulligan(Mulligan mulligan)
	{
		mulligan.Use();
		Game.Frames(70);
	}

	[Fact]
	public void AFreeMulliganPutsTheBallBackWhereTheShotStartedOncePerHole()
	{
		Golfer golfer = StartHole();
		Ball ball = golfer.Ball;
		Mulligan mulligan = Game.MulliganButton();
		Vector3 secondShotFrom = new Vector3(0f, 0.6f, 3f);
		SwipeUp();
		RollTo(ball, secondShotFrom);
		SwipeUp();
		RollTo(ball, new Vector3(1f, 0.6f, 6f));
		int coins = PlayerBag.GetCoinsCount();

		UseMulligan(mulligan);
		AssertNear(secondShotFrom, ball.transform.position);
		Assert.Equal(1, golfer.turnRecorder.GetTotalStrokes(false));
		Assert.Equal(1, golfer.GetMulliganCountOnCurrentHole());
		Assert.Equal(coins, PlayerBag.GetCoinsCount());

		SwipeUp();
		RollTo(ball, new Vector3(2f, 0.6f, 6f));
		UseMulligan(mulligan);
		AssertNear(new Vector3(2f, 0.6f, 6f), ball.transform.position);
		Assert.Equal(2, golfer.turnRecorder.GetTotalStrokes(false));
		Assert.Equal(1, golfer.GetMulliganCountOnCurrentHole());
	}

	[Fact]
	public void AfterTheFreeOneAMulliganCostsCoins()
	{
		Golfer golfer = StartHole();
		Mulligan mulligan = Game.MulliganButton();
		SwipeUp();
		RollTo(golfer.Ball, new Vector3(0f, 0.6f, 3f));
		UseMulligan(mulligan);

		golfer.turnRecorder.InitialiseNewHole();
		Game.Swipe(new Vector2(480f, 320f));
		SwipeUp();
		RollTo(golfer.Ball, new Vector3(0f, 0.6f, 3f));
		Game.Host.Clear();
		UseMulligan(mulligan);
		Assert.Equal(425 - Mulligan.CoinsToUse, PlayerBag.GetCoinsCount());
		Assert.Equal(1, golfer.GetMulliganCountOnCurrentHole());
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.RequestClientAdjustInventory));
	}

	[Fact]
	public void ARecordedHoleReplaysItsShotsFromWhereTheyWereTaken()
	{
		Golfer golfer = StartHole();
		Ball ball = golfer.Ball;
		Vector3 first = ball.transform.position;
		SwipeUp();
		RollTo(ball, new Vector3(0f, 0.6f, 3f));
		Game.Swipe(new Vector2(480f, 200f), new Vector2(400f, 250f), new Vector2(300f, 300f), new Vector2(250f, 328f));
		RollTo(ball, new Vector3(-2f, 0.6f, 5f));
		GolfHole hole = golfer.turnRecorder.GetCurrentHole();

		Vector3[] hitFrom = new Vector3[2];
		Vector3[] velocity = new Vector3[3];
		int hits = 0;
		Action taken = delegate { hitFrom[hits] = ball.transform.position; velocity[++hits] = ball.ballRigidbody.velocity; };
		Golfer.onSwingTaken += taken;
		try
		{
			golfer.StartReplay("HUDReplay", hole);
			Assert.True(TurnReplayer.IsFullReplayRunning());
			Assert.Same(hole, golfer.turnReplayer.GetReplayingHole());
			Game.Frames(250);
		}
		finally
		{
			Golfer.onSwingTaken -= taken;
		}
		Assert.Equal(2, hits);
		AssertNear(first, hitFrom[0]);
		AssertNear(hole.Shots[0].HitForce, velocity[1]);
		AssertNear(hole.Shots[1].Position, hitFrom[1]);
		AssertNear(hole.Shots[1].HitForce, velocity[2] - velocity[1]);
		Assert.False(TurnReplayer.IsFullReplayRunning());
		Assert.Equal(2, hole.GetTotalShotCount(true));
	}
}

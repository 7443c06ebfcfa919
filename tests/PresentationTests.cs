/*
 * Feeds host messages through Game.FromHost and simulated touches and scroll input through Input,
 * then reads audio, camera, HUD, achievement and tutorial state after Game.Frames or
 * Engine.RunSeconds. Helpers build settings JSON, start a fresh turn from sample blob 0 with the
 * tutorial flag set, place the ball by tapping the starting box, and assemble a camera rig whose
 * zoom targets are offsets from the buffered focus. Facts that switch the zoom state to zoomed out
 * set it back to zoomed in before they end, because that state is set on the class, not on an
 * instance.
 */
using System;
using System.Collections.Generic;
using Cymetec;
using UnityEngine;
using Xunit;

/// <summary>
/// Music and sound settings, the camera's zoom and focus with the HUD's zoom icon and star counter,
/// achievements in play and in replay, and the tutorial's zoom and mulligan steps.
/// </summary>
public class PresentationTests
{
	/// <summary>
	/// bool.ToString gives "True" or "False", so ToLower is needed for JSON literals.
	/// Settings(false, true) yields 'MusicOn':false,'SoundOn':true inside the Config object.
	/// </summary>
	static string Settings(bool music, bool sound)
	{
		return "{'Message':1024,'Config':{'MusicOn':" + music.ToString().ToLower() + ",'SoundOn':" + sound.ToString().ToLower() + "}}";
	}

	/// <summary>
	/// Returns the first MusicController in the scene, or null when there is none.
	/// </summary>
	static MusicController Music()
	{
		return (MusicController)UnityEngine.Object.FindObjectOfType(typeof(MusicController));
	}

	/// <summary>A new turn from the host (the first sample turn), its golfer on a hole.</summary>
	static Golfer NewTurn(bool tutorial)
	{
		Game.Reset();
		// Adds IsTutorial right after the literal 'TutorialType':0 in the blob. If the blob does
		// not hold that exact text, Replace changes nothing and no flag is sent.
		Game.FromHost(Game.Flow.GetGameBlob(0).Replace("'TutorialType':0", "'TutorialType':0,'IsTutorial':" + tutorial.ToString().ToLower()));
		Golfer golfer = Golfer.GetCurrentGolfer();
		// Starts a hole on the recorder, so the facts have a current hole to replay.
		golfer.turnRecorder.InitialiseNewHole();
		return golfer;
	}

	/// <summary>The hole's starting box; the player touches it to place the ball, the camera straight above.</summary>
	static void PlaceBall()
	{
		Game.StartingBox();
		Tap();
	}

	/// <summary>
	/// The first point is Began, the last is Ended and any between are Moved, each held for one
	/// frame. A single point therefore gives only Began. A final frame with no touches follows, so
	/// no finger is left down.
	/// </summary>
	static void Touch(params Vector2[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : (i == points.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved);
			Input.SetTouches(new Touch { fingerId = 1, tapCount = 1, position = points[i], phase = phase });
			Game.Frames(1);
		}
		Input.SetTouches();
		Game.Frames(1);
	}

	static void Tap()
	{
		// Two equal points at the screen middle make a Began and an Ended in place.
		Touch(new Vector2(480f, 320f), new Vector2(480f, 320f));
	}

	/// <summary>A swing up the screen; the physics engine's part then rolls the ball to a stop there.</summary>
	static void ShootTo(Ball ball, Vector3 position)
	{
		// The upward swipe only takes the shot. The ball is then moved and stopped by hand, so
		// where it rests does not depend on the simulated hit.
		Touch(new Vector2(480f, 200f), new Vector2(480f, 250f), new Vector2(480f, 300f), new Vector2(480f, 328f));
		ball.transform.position = position;
		ball.ballRigidbody.velocity = Vector3.zero;
		Game.Frames(30);
	}

	/// <summary>A tutorial message of the hole's scene, hidden until shown.</summary>
	static TutorialMessageParameters Message(string name)
	{
		GameObject go = new GameObject(name, typeof(TutorialMessageParameters));
		// Starts inactive, so the facts can see when the tutorial shows it through activeSelf.
		go.SetActive(false);
		return go.GetComponent<TutorialMessageParameters>();
	}

	/// <summary>The hole's camera rig around the start scene's camera, looking along +z.</summary>
	static CameraZoomControl HoleCamera(CameraControlParameters parameters)
	{
		GameObject handParent = GameObject.CreatePrefab("HelpHandParent");
		handParent.tag = Constants.Tags.CameraHelpHandParent;
		GameObject rig = GameObject.CreatePrefab("CameraZoom");
		CameraZoomControl zoom = rig.AddComponent<CameraZoomControl>();
		zoom.parameters = parameters;
		zoom.cameraPositionNode = parameters.transform;
		zoom.helpHandTransform = GameObject.CreatePrefab("HelpHand").transform;
		zoom.helpHandTransform.parent = rig.transform;
		zoom.zoomOutHelp = rig.AddComponent<HelpTapMe>();
		zoom.zoomOutHelp.helpAssetPrefab = GameObject.CreatePrefab("ZoomOutHelp");
		zoom.zoomInHelp = rig.AddComponent<HelpTapMe>();
		zoom.zoomInHelp.helpAssetPrefab = GameObject.CreatePrefab("ZoomInHelp");
		// Level and target are both 0.5, so the zoom starts mid-range with nothing to ease toward.
		parameters.ZoomLevel = parameters.ZoomLevelTarget = 0.5f;
		parameters.transform.rotation = Quaternion.identity;
		// A field of view of 60 and an orthographic size of 5 fix a 5/60 ratio. The scroll fact
		// checks that zooming keeps this ratio.
		parameters.gameCamera.fieldOfView = 60f;
		parameters.gameCamera.orthographicSize = 5f;
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
		Engine.AddScene(handParent, rig);
		// Targets are set after one frame, once the rig has started. They are offsets from
		// focusPositionBuffered.
		Game.Frames(1);
		// Zoomed in the camera node is straight behind the focus, zoomed out close beside it, so
		// framing the focus takes a wider view zoomed out.
		parameters.targetPosition = parameters.focusPositionBuffered + new Vector3(0f, 0f, -20f);
		parameters.zoomedOutFocus = parameters.focusPositionBuffered + new Vector3(0f, -2f, -3f);
		return zoom;
	}

	/// <summary>
	/// Checks a fade out into a new track, an immediate cut, and a fade in.
	/// </summary>
	[Fact]
	public void MusicFadesOutIntoANewTrackCutsStraightToAnotherAndFadesInAGivenOne()
	{
		Game.Reset();
		Game.FromHost(Settings(true, true));
		AudioSource source = Music().musicSource;
		Assert.True(source.isPlaying);

		// A jingle over the music sets the next fade-in to 2 s; the new track takes it, from silence.
		AudioClip theme = AudioClip.Create("theme", 441000, 1, 44100, false);
		AudioClip jingle = AudioClip.Create("jingle", 44100, 1, 44100, false);
		Music().StopAndPlayOneShot(jingle, 2f);
		Music().FadeInNewTrack(theme, true);
		// After 1 s the old track is still on the source and fading out, with its volume between
		// 0.7 and 0.9.
		Engine.RunSeconds(1f);
		Assert.NotSame(theme, source.clip);
		Assert.InRange(source.volume, 0.7f, 0.9f);
		// By 5.1 s the theme has taken over, looping and unmuted, and it starts near silence. Two
		// more seconds bring it to full volume, which matches the 2 s fade-in set by the jingle.
		Engine.RunSeconds(4.1f);
		Assert.Same(theme, source.clip);
		Assert.True(source.isPlaying && source.loop && !source.mute);
		Assert.InRange(source.volume, 0f, 0.2f);
		Engine.RunSeconds(2f);
		Assert.Equal(1f, source.volume);

		// A cut swaps the clip and plays it at once. Loop follows the flag passed in.
		Music().CutToNewTrack(jingle, false);
		Assert.Same(jingle, source.clip);
		Assert.True(source.isPlaying && !source.loop);
		Music().FadeIn(theme);
		Assert.Same(theme, source.clip);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void SettingsMuteMusicAndSoundAndAnAdStopsAllSounds()
	{
		Game.Reset();
		// Music off with sound on stops the music source and leaves the listener at full volume.
		Game.FromHost(Settings(false, true));
		Assert.False(Music().musicSource.isPlaying);
		Assert.Equal(1f, AudioListener.volume);

		// Sound off sets AudioListener.volume, which is global, to 0. The music source still
		// reports that it is playing.
		Game.FromHost(Settings(true, false));
		Assert.True(Music().musicSource.isPlaying);
		Assert.Equal(0f, AudioListener.volume);

		Game.FromHost(Settings(true, true));
		// With both settings on, this message stops the music and silences the listener, and the
		// next one restores both.
		Game.FromHost("{'Message':1012}");
		Assert.False(Music().musicSource.isPlaying);
		Assert.Equal(0f, AudioListener.volume);
		Game.FromHost("{'Message':1013}");
		Assert.True(Music().musicSource.isPlaying);
		Assert.Equal(1f, AudioListener.volume);
	}

	/// <summary>
	/// The zoom icon shows the zoom on offer: minus while zoomed in, plus while zoomed out.
	/// </summary>
	[Fact]
	public void ScrollZoomsTheCameraWhileZoomedInAndTheIconOffersTheOtherZoom()
	{
		Game.Reset();
		CameraControlParameters parameters = Camera.main.GetComponent<CameraControlParameters>();
		ZoomStateDisplay display = new GameObject("ZoomIcon").AddComponent<ZoomStateDisplay>();
		display.zoomPlus = new GameObject("Plus", typeof(MeshRenderer)).renderer;
		display.zoomMinus = new GameObject("Minus", typeof(MeshRenderer)).renderer;
		HoleCamera(parameters);
		Assert.True(display.zoomMinus.enabled && !display.zoomPlus.enabled);
		// The field of view is read after a frame, so it reflects the 0.5 level the rig started
		// at.
		Game.Frames(1);
		float fov = parameters.gameCamera.fieldOfView;

		// One frame of positive scroll lowers the level from 0.5 to 0.45 or less. The target
		// follows the level, the view narrows, and orthographic size still tracks the field of
		// view at 5/60, about 0.0833.
		Input.SetAxis("Scroll", 0.05f);
		Game.Frames(1);
		Input.SetAxis("Scroll", 0f);
		Game.Frames(1);
		Assert.InRange(parameters.ZoomLevel, 0f, 0.45f);
		Assert.Equal(parameters.ZoomLevel, parameters.ZoomLevelTarget);
		Assert.True(parameters.gameCamera.fieldOfView < fov);
		Assert.Equal(5f / 60f, parameters.gameCamera.orthographicSize / parameters.gameCamera.fieldOfView, 4);

		// Zoomed out, the level holds its target and scrolling does nothing.
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedOut);
		Assert.True(display.zoomPlus.enabled && !display.zoomMinus.enabled);
		parameters.ZoomLevelTarget = 1f;
		Input.SetAxis("Scroll", 0.05f);
		Game.Frames(2);
		Input.SetAxis("Scroll", 0f);
		Assert.Equal(1f, parameters.ZoomLevel);
		// Zoomed in is put back because the zoom state is set on the class and later facts start
		// from it.
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
	}

	/// <summary>
	/// Entering a focus zone widens the zoomed-out view to take in the zone. Leaving it eases the
	/// view back to its width before the zone.
	/// </summary>
	[Fact]
	public void TheZoomedOutViewFramesTheFocusZonesTheBallIsIn()
	{
		Ball ball = NewTurn(false).Ball;
		PlaceBall();
		CameraControlParameters parameters = Camera.main.GetComponent<CameraControlParameters>();
		HoleCamera(parameters);
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedOut);
		parameters.ZoomLevelTarget = 1f;
		// Thirty frames let the zoomed-out view settle on level 1 before the baseline field of
		// view is read.
		Game.Frames(30);
		float fov = parameters.gameCamera.fieldOfView;

		// The zone sits 6 units to the side of the focus. The trigger calls are sent as messages
		// with the ball's collider, so no physics contact is needed.
		GameObject zone = new GameObject("FocusZone", typeof(BoxCollider), typeof(CameraFocusTrigger));
		zone.transform.position = parameters.focusPositionBuffered + new Vector3(6f, 0f, 0f);
		zone.SendMessage("OnTriggerEnter", ball.collider);
		Game.Frames(1);
		// Within a single frame the view must widen by more than 10 degrees.
		Assert.True(parameters.gameCamera.fieldOfView > fov + 10f);
		zone.SendMessage("OnTriggerExit", ball.collider);
		Game.Frames(30);
		// After leaving, 30 frames bring the field of view back to the baseline, to one decimal
		// place.
		Assert.Equal(fov, parameters.gameCamera.fieldOfView, 1);
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
	}

	[Fact]
	public void StarCounterShowsTheStarsInTheHostsInventory()
	{
		Game.Reset();
		GameObject hud = GameObject.CreatePrefab("StarCounter");
		StarCounterDisplay stars = hud.AddComponent<StarCounterDisplay>();
		stars.starDisplayText = new GameObject("Stars", typeof(TextMesh)).GetComponent<TextMesh>();
		stars.stretchyBackground = hud.AddComponent<StretchyBackground>();
		Engine.AddScene(hud);
		// The inventory holds one line item keyed Stars with quantity 16. The counter's text must
		// show exactly that quantity.
		Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':9,'CommodityName':'Star','CommodityMappedValue':0,'CommodityKey':'Stars','Quantity':16}]}}}");
		Assert.Equal("16", stars.starDisplayText.text);
	}

	/// <summary>
	/// A cactus hit during a hole replay sends nothing. The same hit in play sends one
	/// track-progress message for the metric.
	/// </summary>
	[Fact]
	public void APieceAwardsItsMetricForTheGameInPlayButNotWhileTheHoleIsReplayed()
	{
		Golfer golfer = NewTurn(false);
		GameObject cactus = new GameObject("Cactus", typeof(BoxCollider), typeof(BallTrigger), typeof(HitCactusAchievement));
		golfer.StartReplay("HUDReplay", golfer.turnRecorder.GetCurrentHole());
		cactus.SendMessage("OnTriggerEnter", golfer.Ball.collider);
		// A hundred frames let the replay finish, so the second hit counts as play.
		Game.Frames(100);
		Assert.False(TurnReplayer.IsFullReplayRunning());

		cactus.SendMessage("OnTriggerEnter", golfer.Ball.collider);
		// WaitForSent returns the first message sent with this id. Its Results hold the game id
		// expected for sample turn 0, the metric and a quantity of 1.
		Dictionary<string, object> results = (Dictionary<string, object>)Game.WaitForSent((int)BridgeMessage.CommandClientTrackAchievementProgress)["Results"];
		Assert.Equal("7e02fb2c-873a-4b12-812e-d51d441b7ddb", results["GameId"]);
		Assert.Equal("HitCactus", results["Metric"]);
		Assert.Equal(1, Convert.ToInt32(results["Quantity"]));
		// The short wait gives any late message time to arrive. Exactly one track message must
		// then exist, so the hit during the replay sent none.
		System.Threading.Thread.Sleep(100);
		Assert.Single(Game.Sent(), (Dictionary<string, object> m) => Convert.ToInt32(m["Message"]) == (int)BridgeMessage.CommandClientTrackAchievementProgress);
	}

	static string Achievement(int status)
	{
		// Only Status varies. The facts pass 0 in the goal summary and 2 with a completion.
		return "{'Id':16,'Title':'Yoga','MetricQuantity':11,'MetricProgress':11,'Status':" + status + ",'Metric':'Yoga','Scope':2,'RewardQuantity':25,'RewardType':2,'RewardCommodityId':2,'ValidTo':'','InternalMetric':'','Order':0,'CoinPrice':0}";
	}

	/// <summary>The mini goals are on once the host's summary holds goals; one is reached when the host completes one after the turn asked for the summary.</summary>
	[Fact]
	public void MiniGoalsComeFromTheSummaryAndAreReachedWhenTheHostCompletesOne()
	{
		NewTurn(false);
		// An empty achievement list leaves mini goals off. One goal turns them on, still
		// unreached.
		Game.FromHost("{'Message':1017,'Config':{'Achievements':[]}}");
		Assert.False(AchievementHelper.AreMinigoalsActivated());
		Game.FromHost("{'Message':1017,'Config':{'Achievements':[" + Achievement(0) + "]}}");
		Assert.True(AchievementHelper.AreMinigoalsActivated());
		Assert.False(AchievementHelper.HasAchievedGoal());
		Game.FromHost("{'Message':1016,'Config':{'Achievement':" + Achievement(2) + "}}");
		Assert.True(AchievementHelper.HasAchievedGoal());
		// Starting a new turn clears the reached flag.
		NewTurn(false);
		Assert.False(AchievementHelper.HasAchievedGoal());
	}

	[Fact]
	public void AnAchievementCompletedInPlaySlidesOnTheHudsPopupWithItsTitle()
	{
		// Inside the using block the game is in play, with the gameplay HUD as the current menu.
		using (CourseTests.Play(null))
		{
			UIMenu hud = UIMenuManager.GetInstance().GetCurrentMenu();
			Assert.Equal("HUDGameplay", hud.name);
			InGameAchievementNotificationUI popup = hud.GetComponentInChildren<InGameAchievementNotificationUI>();

			// Replace changes both the Title and the Metric values, so the popup's first title
			// text reads Hole in one.
			Game.FromHost("{'Message':1016,'Config':{'Achievement':" + Achievement(2).Replace("Yoga", "Hole in one") + "}}");
			Assert.Equal("Hole in one", popup.uiAchievementTitle[0].text);
			Assert.True(popup.animationNode.isPlaying);

			// One without a title shows a blank title.
			Game.FromHost("{'Message':1016,'Config':{'Achievement':" + Achievement(2).Replace("'Title':'Yoga'", "'Title':null") + "}}");
			// A null title is shown as the empty string.
			Assert.Equal(string.Empty, popup.uiAchievementTitle[0].text);
		}
	}

	[Fact]
	public void TheZoomTutorialWaitsForAZoomOutThenInAndThenLetsTheCameraPan()
	{
		NewTurn(true);
		PlaceBall();
		CameraZoomControl zoom = HoleCamera(Camera.main.GetComponent<CameraControlParameters>());
		// hideOnTap is off, so only the zoom goals can hide these messages, not a stray tap.
		zoom.tutorialGoalZoomOut = Message("ZoomOut");
		zoom.tutorialGoalZoomOut.hideOnTap = false;
		zoom.tutorialGoalZoomIn = Message("ZoomIn");
		zoom.tutorialGoalZoomIn.hideOnTap = false;
		TutorialActivator tutorial = new GameObject("Tutorial").AddComponent<TutorialActivator>();
		tutorial.cameraZoomTutorial = tutorial.cameraPanDisabled = true;
		Game.Frames(2);
		Assert.True(zoom.tutorialGoalZoomOut.gameObject.activeSelf);

		// Ten frames of negative scroll zoom out. The zoom-out goal hides, the zoom-in goal shows,
		// and panning stays disabled until the tutorial is done.
		Input.SetAxis("Scroll", -0.5f);
		Game.Frames(10);
		Assert.False(zoom.tutorialGoalZoomOut.gameObject.activeSelf);
		Assert.True(zoom.tutorialGoalZoomIn.gameObject.activeSelf);
		Assert.True(TutorialActivator.IsCameraPanDisabled());

		Input.SetAxis("Scroll", 0.5f);
		Game.Frames(10);
		// The axis is reset to 0, so scroll input does not carry into later facts.
		Input.SetAxis("Scroll", 0f);
		Assert.False(TutorialMessageManager.IsCurrentlyDisplayingMessage());
		Assert.False(TutorialActivator.IsCameraZoomTutorialActive());
		Assert.False(TutorialActivator.IsCameraPanDisabled());
	}

	[Fact]
	public void TheMulliganTutorialShowsItsMessagesOneTapAtATimeAndThenEnds()
	{
		Golfer golfer = NewTurn(true);
		PlaceBall();
		TutorialMessageParameters first = Message("First");
		TutorialMessageParameters second = Message("Second");
		Mulligan mulligan = Game.MulliganButton(first, second);
		TutorialActivator tutorial = new GameObject("Tutorial").AddComponent<TutorialActivator>();
		// The mulligan cannot be used after the shot until the tutorial flags are set.
		ShootTo(golfer.Ball, new Vector3(0f, 0.6f, 3f));
		Assert.False(mulligan.CanUse());

		tutorial.mulliganTutorial = tutorial.mulliganButtonActive = true;
		Assert.True(mulligan.CanUse());
		// Sixty frames after the mulligan the first message is up. Each tap moves to the next
		// message.
		mulligan.Use();
		Game.Frames(60);
		Assert.True(first.gameObject.activeSelf && !second.gameObject.activeSelf);
		Tap();
		Assert.True(!first.gameObject.activeSelf && second.gameObject.activeSelf);
		Assert.True(TutorialActivator.IsMulliganTutorialActive());
		Tap();
		// The last tap hides the second message and ends the tutorial. The mulligan is then
		// unusable again.
		Game.Frames(20);
		Assert.False(second.gameObject.activeSelf);
		Assert.False(TutorialActivator.IsMulliganTutorialActive());
		Assert.False(mulligan.CanUse());
	}
}

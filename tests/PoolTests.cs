/*
 * Runs pooling, spawning, initialisation, the tag cache and the animation helpers through the test
 * engine, one scenario per fact. Each fact calls Game.Reset, builds prefabs by hand, adds them
 * with Engine.AddScene and advances time with Game.Frames before asserting. Facts that register
 * callbacks, add level-load handlers or pause the game undo that in finally blocks, because those
 * registrations are made through static members. The timing assertions assume 0.02 s per frame:
 * ten frames move a clip 0.2 s, and one frame at half speed moves it 0.01 s.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Pooled objects and spawners, initialisation and level loads, and the animation helpers (jobs 34
/// to 36).
/// </summary>
public class PoolTests
{
	/// <summary>
	/// Registers the clip under its own name so that animation[clipName] finds it. Tests set its
	/// time, speed and play state through the returned component.
	/// </summary>
	static Animation Animated(GameObject go, string clipName, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = clipName;
		clip.length = length;
		Animation animation = go.AddComponent<Animation>();
		animation.AddClip(clip, clipName);
		return animation;
	}

	/// <summary>
	/// The timeout is 0.5 s. At 0.02 s a frame, 21 frames (0.42 s) leave both effects out and 31
	/// frames (0.62 s) return them.
	/// </summary>
	[Fact]
	public void PooledEffectReturnsToItsPoolWhenItsTimeRunsOutAndIsHandedOutAgain()
	{
		Game.Reset();
		GameObject sparks = GameObject.CreatePrefab("Sparks");
		RecycleObject recycle = sparks.AddComponent<RecycleObject>();
		recycle.onTimeout = true;
		recycle.timeout = 0.5f;
		// An audio source with no clip yet gives no delay of its own.
		sparks.AddComponent<AudioSource>();
		GameObject spawnerObject = GameObject.CreatePrefab("Spawner");
		SpawnObject spawner = spawnerObject.AddComponent<SpawnObject>();
		spawner.spawnObject = sparks;
		Engine.AddScene(spawnerObject);
		// One frame lets the spawner's scene start before Spawn is called.
		Game.Frames(1);

		// Two spawns while both are out must give two instances. A live instance sits under
		// DynamicBin, not under its pool.
		GameObject first = spawner.Spawn();
		GameObject second = spawner.Spawn();
		Assert.NotSame(first, second);
		Assert.Same(DynamicBin.GetInstance().transform, first.transform.parent);
		Game.Frames(20);
		Assert.True(first.activeSelf && second.activeSelf);
		Game.Frames(10);
		Assert.False(first.activeSelf || second.activeSelf);
		// A returned instance is parented under an object named after the prefab plus " Pool".
		Assert.Equal("Sparks Pool", first.transform.parent.name);

		// Either returned instance may be handed out, but no third one is created.
		GameObject again = spawner.Spawn();
		Assert.True(again == first || again == second);
		Assert.True(again.activeSelf);
		Assert.Same(DynamicBin.GetInstance().transform, again.transform.parent);
		// The 0.5 s timer starts again on reuse, so 30 more frames (0.6 s) return it again.
		Game.Frames(30);
		Assert.False(again.activeSelf);

		// The end of a level takes back what is still out, before its time.
		again = spawner.Spawn();
		// One frame lets the fresh spawn start before the end-of-level call pools it well inside
		// its timeout.
		Game.Frames(1);
		ObjectPoolManager.EndOfLevelAutoPool();
		Assert.False(again.activeSelf);
		Assert.Equal("Sparks Pool", again.transform.parent.name);
	}

	/// <summary>
	/// Loads a level whose handler builds a scaffold, then counts post-load callbacks and checks
	/// which DynamicBin children survive the load.
	/// </summary>
	[Fact]
	public void LevelLoadRaisesPostLoadAgainAndCleansUp()
	{
		Game.Reset();
		int postLoads = 0;
		Action counter = () => postLoads++;
		// The count is already 1 right after registering. Registration therefore calls back at
		// once for the current scene, and the load must bring it to 2.
		InitialisationController.RegisterPostLoadMessageObject(counter);
		Assert.Equal(1, postLoads);
		// An inactive child of DynamicBin, expected to be destroyed by the load, next to an active
		// one that must survive.
		GameObject spent = new GameObject("Spent");
		spent.transform.parent = DynamicBin.GetInstance().transform;
		spent.SetActive(false);
		GameObject live = new GameObject("Live");
		live.transform.parent = DynamicBin.GetInstance().transform;
		GameObject levelObject = null;
		// The level name is ignored. Any load gets the scaffold with DisableOnPostLoad.
		Action<string> buildLevel = (string level) =>
		{
			levelObject = GameObject.CreatePrefab("Scaffold");
			levelObject.AddComponent<DisableOnPostLoad>();
			Engine.AddScene(levelObject);
		};
		Engine.onLevelLoaded += buildLevel;
		try
		{
			// One frame after LoadLevel the scaffold exists and the count is unchanged. Two more
			// frames raise the post-load and take the scaffold down.
			Application.LoadLevel("PostLoadTestLevel");
			Game.Frames(1);
			// Every object of the level is awake before the post-load events.
			Assert.Equal(1, postLoads);
			Assert.True(levelObject != null);
			Game.Frames(2);
			Assert.Equal(2, postLoads);
			// Destroyed objects are tested with == null, not Assert.Null, because only
			// UnityEngine.Object's overloaded == reports a destroyed object as null.
			Assert.True(levelObject == null);
			Assert.True(spent == null);
			Assert.True(live != null);
			Assert.True(Game.Flow != null && UIMenuManager.GetInstance() != null && UIElementManager.GetInstance() != null);
		}
		finally
		{
			Engine.onLevelLoaded -= buildLevel;
			InitialisationController.UnregisterPostLoadMessageObject(counter);
			// The live object survived the load, so it is destroyed here.
			UnityEngine.Object.Destroy(live);
		}
	}

	/// <summary>
	/// Creates one initialisation entry as a child of the controller, with a fresh prefab named
	/// after the entry. uniquelyTagged is off and activation is set by the caller.
	/// </summary>
	static InitialisationParameters Entry(GameObject controller, string prefabName, bool activated)
	{
		GameObject go = GameObject.CreatePrefab("InitialiseParameters_" + prefabName);
		go.transform.parent = controller.transform;
		InitialisationParameters entry = go.AddComponent<InitialisationParameters>();
		entry.prefab = GameObject.CreatePrefab(prefabName);
		entry.uniquelyTagged = false;
		entry.activated = activated;
		return entry;
	}

	/// <summary>
	/// The controller is added after Game.Reset has set up the game. Only its activated entry is
	/// spawned, and that spawn goes beside Game.Flow rather than under this controller.
	/// </summary>
	[Fact]
	public void ALaterScenesControllerSpawnsItsActivatedEntriesUnderTheFirst()
	{
		Game.Reset();
		GameObject later = GameObject.CreatePrefab("InitialisationController");
		InitialisationController controller = later.AddComponent<InitialisationController>();
		controller.initialisationOrder = new InitialisationParameters[] { Entry(later, "Unused", false), Entry(later, "Signpost", true) };
		Engine.AddScene(later);
		Game.Frames(1);
		// Instance is read after one frame, once the controller has run its order. Entry 0 is
		// inactive and must stay null.
		GameObject signpost = controller.initialisationOrder[1].Instance;
		try
		{
			Assert.True(controller.initialisationOrder[0].Instance == null);
			Assert.True(signpost != null);
			Assert.Same(Game.Flow.transform.parent, signpost.transform.parent);
		}
		finally
		{
			UnityEngine.Object.Destroy(signpost);
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame. After Frames(1) the cached object is gone, so
	/// the lookup has to search again and find the new holder of the tag.
	/// </summary>
	[Fact]
	public void TagCacheFindsATaggedObjectAgainOnceTheCachedOneIsGone()
	{
		Game.Reset();
		GameObject first = new GameObject("Sign");
		first.tag = "SignPost";
		Assert.Same(first, CachedUniqueTagObjectMap.GetObject("SignPost"));
		UnityEngine.Object.Destroy(first);
		Game.Frames(1);
		GameObject second = new GameObject("Sign");
		second.tag = "SignPost";
		Assert.Same(second, CachedUniqueTagObjectMap.GetObject("SignPost"));
	}

	/// <summary>
	/// Pauses the game and checks that listed clips still advance by real frame time, and that the
	/// real-time delta is reported both raw and capped.
	/// </summary>
	[Fact]
	public void RealtimeAnimationPlaysOnWhilePausedWithRealFrameTimes()
	{
		Game.Reset();
		GameObject flag = GameObject.CreatePrefab("Flag");
		Animation animation = Animated(flag, "Wave", 1f);
		AnimationClip missing = new AnimationClip();
		missing.name = "Missing";
		// A listed clip that the animation lacks is passed over.
		flag.AddComponent<RealtimeAnimation>().specificAnimations = new AnimationClip[] { missing, animation["Wave"].clip };
		// An updater in a scene loaded long after launch counts its first frame from its start.
		flag.AddComponent<DeltaRealtimeUpdater>();
		Engine.AddScene(flag);
		Game.Frames(1);
		// The first frame of an updater reports a delta of 0.
		Assert.Equal(0f, DeltaRealtime.deltaRealtime);
		animation.Play("Wave");
		PauseGameControl.PauseStatic();
		try
		{
			// Ten paused frames of 0.02 s move Wave to 0.2 s, so the clip advances by real time,
			// not scaled game time.
			Game.Frames(10);
			Assert.Equal(0.2f, animation["Wave"].time, 3);
			// One 0.1 s frame gives a raw delta of 0.1. The capped delta stops at 0.0333, about a
			// thirtieth of a second.
			Engine.RunFrames(1, 0.1f);
			Assert.Equal(0.1f, DeltaRealtime.deltaRealtime, 3);
			Assert.Equal(0.0333f, DeltaRealtime.deltaRealtimeCapped, 4);
		}
		finally
		{
			// Unpausing in finally keeps the pause from reaching later facts.
			PauseGameControl.UnpauseStatic();
		}
	}

	/// <summary>
	/// AnimationSetup applies start time and speed to its clips when the scene starts.
	/// AnimationTrigger's Play continues the running clip, while an OnTrigger message restarts it.
	/// </summary>
	[Fact]
	public void AnimationSetupAndTriggerPlayTheirClips()
	{
		Game.Reset();
		GameObject windmill = GameObject.CreatePrefab("Windmill");
		Animation animation = Animated(windmill, "Turn", 2f);
		AnimationSetup setup = windmill.AddComponent<AnimationSetup>();
		// UpdateAttributes fills the state list from the animation's clips. Turn is the only clip,
		// so it is entry 0.
		setup.UpdateAttributes();
		AnimationSetup.AnimationAttributes turn = setup.GetAnimationStates()[0];
		turn.enabled = true;
		turn.speed = 0.5f;
		// A normalized time of 0.25 on the 2 s clip is 0.5 s.
		turn.NormalizedTime = 0.25f;
		AnimationTrigger trigger = windmill.AddComponent<AnimationTrigger>();
		Engine.AddScene(windmill);
		Game.Frames(1);
		// Played from the set time at the set speed: 0.5 s, then one frame at half speed.
		Assert.True(animation.IsPlaying("Turn"));
		Assert.Equal(0.51f, animation["Turn"].time, 3);

		// Play on the trigger does not rewind: 0.51 becomes 0.52 after one half-speed frame.
		trigger.Play();
		Game.Frames(1);
		Assert.Equal(0.52f, animation["Turn"].time, 3);
		// OnTrigger restarts Turn from 0, so one half-speed frame later it reads 0.01.
		windmill.SendMessage("OnTrigger");
		Game.Frames(1);
		Assert.Equal(0.01f, animation["Turn"].time, 3);
	}
}

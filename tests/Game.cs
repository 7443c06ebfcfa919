using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Cymetec;
using HostStandIn;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The engine stand-in, the bridge and GolfFlowController keep process-wide state, and the bridge
// uses fixed ports: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start joins it, shared by the tests: the start scene is built once per process
/// (Bridge.Init succeeds once), with the host stand-in on the other end of the bridge. Each test
/// begins with Reset, which clears what earlier tests added to the scene.
/// </summary>
public static class Game
{
	private static GameObject[] startScene;
	private static int handled;

	public static Host Host { get; private set; }

	/// <summary>What the host received while the start scene booted (Ready among it).</summary>
	public static List<string> BootMessages { get; private set; }

	public static GolfFlowController Flow
	{
		get { return GolfFlowController.SharedInstance(); }
	}

	/// <summary>
	/// Starts the game the first time. Later, stops what the previous test left running and lets
	/// its frames run out (menu transitions, a level load under way), clears the scene back to the
	/// start scene, and puts the start scene's shared state back as after boot.
	/// </summary>
	public static void Reset()
	{
		if (startScene == null)
		{
			Host = new Host();
			startScene = StartScene.Build();
			Frames(5);
			Host.WaitFor((string message) => true, 5000);
			BootMessages = Host.Received();
			Bridge.SharedImplementation().OnMessageReceived += (string message) => handled++;
			return;
		}
		foreach (GameObject root in startScene)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				behaviour.StopAllCoroutines();
			}
		}
		Frames(60);
		Engine.ClearScene(startScene);
		while (PauseGameControl.Paused)
		{
			PauseGameControl.UnpauseStatic();
		}
		if (Golfer.GetCurrentGolfer() != null)
		{
			Golfer.GetCurrentGolfer().Deactivate();
		}
		TutorialMessageManager.HideMessage(null, true, true);
		Bridge.GetConfiguration().ShowHarness = false;
		typeof(Bridge).GetField("_platformReady", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		UIMenuManager.GetInstance().TransitionToMenu("TestLaunchScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
		Frames(1);
		Host.Clear();
	}

	public static void Frames(int count)
	{
		Engine.RunFrames(count);
	}

	/// <summary>
	/// Sends a host message over the bridge's TCP link, runs frames until the bridge has handled
	/// it, then a few more for what it started (a level load, say) to finish.
	/// </summary>
	public static void FromHost(string message)
	{
		int before = handled;
		Host.Send(message);
		DateTime end = DateTime.UtcNow.AddSeconds(5);
		while (handled == before && DateTime.UtcNow < end)
		{
			Thread.Sleep(5);
			Frames(1);
		}
		Frames(10);
	}

	/// <summary>The messages the game has sent to the host since Reset, parsed.</summary>
	public static List<Dictionary<string, object>> Sent()
	{
		List<Dictionary<string, object>> sent = new List<Dictionary<string, object>>();
		foreach (string message in Host.Received())
		{
			sent.Add((Dictionary<string, object>)JsonReader.Deserialize(message));
		}
		return sent;
	}

	/// <summary>Runs frames until the game has sent a message with this number; null after a few seconds.</summary>
	public static Dictionary<string, object> WaitForSent(int messageNumber)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(5);
		while (DateTime.UtcNow < end)
		{
			foreach (Dictionary<string, object> message in Sent())
			{
				if (Convert.ToInt32(message["Message"]) == messageNumber)
				{
					return message;
				}
			}
			System.Threading.Thread.Sleep(10);
			Frames(1);
		}
		return null;
	}

	/// <summary>
	/// What a hole's scene holds for play: the starting box (a touch on it places the ball) and the
	/// TokenManager; the camera straight above the box, screen up along +z.
	/// </summary>
	public static void StartingBox()
	{
		GameObject box = new GameObject("StartingBox", typeof(BoxCollider), typeof(BallPlacement));
		box.tag = Constants.Tags.StartingBox;
		box.GetComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
		new GameObject("TokenManager", typeof(TokenManager));
		Camera.main.transform.position = new Vector3(0f, 10f, 0f);
		Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	/// <summary>An animation clip of a second, added to the animation under its name.</summary>
	public static AnimationClip Clip(Animation animation, string name)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = 1f;
		animation.AddClip(clip, name);
		return clip;
	}

	/// <summary>One finger down on the first point, moved through the others, up on the last.</summary>
	public static void Swipe(params Vector2[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : (i == points.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved);
			Input.SetTouches(new Touch { fingerId = 1, position = points[i], phase = phase });
			Frames(1);
		}
		Input.SetTouches();
		Frames(1);
	}

	/// <summary>The HUD's mulligan button, with the tutorial messages it shows after a use.</summary>
	public static Mulligan MulliganButton(params TutorialMessageParameters[] afterUse)
	{
		GameObject go = GameObject.CreatePrefab("Mulligan");
		PowerupButton button = go.AddComponent<PowerupButton>();
		button.uiElement = go.AddComponent<UIElement>();
		button.freeBadge = go.AddComponent<MeshRenderer>();
		GameObject window = GameObject.CreatePrefab("MulliganWindow");
		window.transform.parent = go.transform;
		button.purchaseWindow = window.AddComponent<PowerupPurchaseWindow>();
		button.purchaseWindow.coins = window.AddComponent<TextMesh>();
		button.purchaseWindow.nameDisplay = window.AddComponent<TextMesh>();
		button.purchaseWindow.coinIcon = window.AddComponent<MeshRenderer>();
		Mulligan mulligan = go.AddComponent<Mulligan>();
		mulligan.hudButton = button;
		mulligan.powerupDefinition = go.AddComponent<PowerupDefinition>();
		mulligan.powerupDefinition.calloutPrefab = GameObject.CreatePrefab("MulliganCallout");
		mulligan.afterUseTutorialMessage = afterUse;
		button.powerup = mulligan;
		Engine.AddScene(go);
		return mulligan;
	}
}

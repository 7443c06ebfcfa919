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
}

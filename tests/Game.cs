using System;
using System.Collections.Generic;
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

	public static Host Host { get; private set; }

	/// <summary>What the host received while the start scene booted (Ready among it).</summary>
	public static List<string> BootMessages { get; private set; }

	public static GolfFlowController Flow
	{
		get { return GolfFlowController.SharedInstance(); }
	}

	/// <summary>Starts the game the first time; later clears the scene back to the start scene.</summary>
	public static void Reset()
	{
		if (startScene == null)
		{
			Host = new Host();
			startScene = StartScene.Build();
			Frames(5);
			Host.WaitFor((string message) => true, 5000);
			BootMessages = Host.Received();
		}
		Engine.ClearScene(startScene);
		Host.Clear();
	}

	public static void Frames(int count)
	{
		Engine.RunFrames(count);
	}

	/// <summary>Sends a host message over the bridge's TCP link and runs frames while the game takes it.</summary>
	public static void FromHost(string message)
	{
		Host.Send(message);
		for (int i = 0; i < 20; i++)
		{
			System.Threading.Thread.Sleep(15);
			Frames(1);
		}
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

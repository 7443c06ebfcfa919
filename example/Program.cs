using System;
using System.Threading;
using HostStandIn;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (loads the start scene and runs frames in real time) with the
/// host app's stand-in attached to the bridge. Each line read from standard input goes to the game
/// as a host message; each message the game sends is printed as it arrives, with the game's log
/// and the menu on screen.
/// </summary>
public static class Program
{
	private const float FrameLength = 1f / 30f;

	public static void Main()
	{
		using (Host host = new Host())
		{
			host.onMessage += (string message) => Console.WriteLine("HOST RECEIVED: " + message);
			StartScene.Build();
			bool inputEnded = false;
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					// A moment between lines lets the game answer each in turn.
					Thread.Sleep(500);
					host.Send(line);
				}
				inputEnded = true;
			});
			reader.IsBackground = true;
			reader.Start();
			while (!inputEnded)
			{
				RunFor(FrameLength);
			}
			RunFor(2f);
		}
	}

	private static string shownMenu;

	/// <summary>Runs frames in real time; the menu on screen is printed when it changes.</summary>
	private static void RunFor(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameLength)
		{
			Engine.RunFrames(1, FrameLength);
			UIMenu menu = UIMenuManager.GetInstance().GetCurrentMenu();
			string name = menu != null ? menu.name : "(none)";
			if (name != shownMenu)
			{
				shownMenu = name;
				Console.WriteLine("MENU SHOWN: " + name);
			}
			Thread.Sleep((int)(FrameLength * 1000f));
		}
	}
}

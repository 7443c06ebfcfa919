using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Cymetec;
using Cymetec.V4;
using UnityEngine;
using Xunit;
using Achievement = Cymetec.V4.Achievement;

public class BridgeTests
{
	private const string Achievement17 = "{'Id':17,'Title':'BARO','MetricQuantity':11,'MetricProgress':999,'Status':2,'Metric':'BAROmetric','Scope':1,'RewardQuantity':1,'RewardType':1,'RewardCommodityId':1,'ValidTo':'','InternalMetric':'','Order':0,'CoinPrice':0}";

	[Fact]
	public void TcpCarriesHostLinesBothInOneWriteAndTheReplies()
	{
		Game.Reset();
		Game.FromHost("{'Message':1015}");

		// Two lines in one write: the first shows the harness, the second does not parse.
		Game.FromHost("{'Message':1014}\nnot a message");

		Assert.True(Bridge.GetConfiguration().ShowHarness);
		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientPromptInternalError));
	}

	[Fact]
	public void TcpHostThatSendsEachLineOnItsOwnConnectionIsHeard()
	{
		Game.Reset();

		// Each line on a connection of its own, closed once sent: the game restarts its listener
		// after each (and after an empty line), and takes the lines only when frames run.
		foreach (string line in new string[] { "{'Message':1003}", "", "{'Message':1003}", "not a message" })
		{
			Game.Host.Disconnect();
			System.Threading.Thread.Sleep(200);
			Game.Host.Send(line);
		}
		Game.Host.Disconnect();

		Assert.NotNull(Game.WaitForSent((int)BridgeMessage.CommandClientPromptInternalError));
		Assert.Equal(2, Sent((int)BridgeMessage.CommandClientInterruptTurn).Count);
	}

	[Fact]
	public void HostNotificationsReachTheGame()
	{
		Game.Reset();
		Game.FromHost(Game.Flow.GetGameBlob(0).Replace("'UnReadMessageCount':0", "'UnReadMessageCount':2"));
		TextMesh counter = new GameObject("ChatCounter", typeof(TextMesh), typeof(ChatCounterDisplay)).GetComponent<TextMesh>();
		counter.GetComponent<ChatCounterDisplay>().countText = counter;
		Game.Frames(1);
		Assert.Equal("2", counter.text);
		Game.FromHost("{'Message':1011}");
		Assert.Equal("3", counter.text);

		// An IAP pauses the game until it is dismissed.
		Game.FromHost("{'Message':1018}");
		Assert.True(PauseGameControl.Paused);
		Game.FromHost("{'Message':1019}");
		Assert.False(PauseGameControl.Paused);

		Game.FromHost("{'Message':1006}");
		Assert.Equal("LoadingScreen", UIMenuManager.GetInstance().GetCurrentMenu().name);
		Game.FromHost("{'Message':1025}");
		Assert.Equal("LogoScreen", UIMenuManager.GetInstance().GetCurrentMenu().name);

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Game.FromHost("{'Message':1099}");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Error: BridgeError(UNITY): ERROR OCCURED \"Bridge: ParseInteral: received invalid command\"", log.ToString());
	}

	[Fact]
	public void JavaImplJoinsChunksUntilDoneAndSendsThroughJni()
	{
		Game.Reset();
		using (Device device = new Device(RuntimePlatform.Android))
		{
			Assert.IsType<JavaImpl>(Bridge.SharedImplementation());

			// The Java side hands a message on in pieces, as UnitySendMessage calls, and ends it with "DONE".
			device.FromHost("{'Message':1014}", "DONE");
			device.FromHost("{'Message':", "1015}");
			Assert.True(Bridge.GetConfiguration().ShowHarness);
			device.FromHost("DONE");
			Assert.False(Bridge.GetConfiguration().ShowHarness);

			// The Java string of each message sent is released once sent.
			int localRefs = Device.LocalRefs();
			Bridge.ShowIAP();
			Assert.Equal((int)BridgeMessage.CommandClientShowIAP, Device.Message(Device.TakeScript()));
			Assert.Equal(localRefs, Device.LocalRefs());

			// A message that does not parse is answered with PromptInternalError; the next starts afresh.
			device.FromHost("not json", "DONE");
			Assert.Equal((int)BridgeMessage.CommandClientPromptInternalError, Device.Message(Device.TakeScript()));
			device.FromHost("{'Message':1014}", "DONE");
			Assert.True(Bridge.GetConfiguration().ShowHarness);
		}
	}

	[Fact]
	public void CImplSendsAndForwardsAnException()
	{
		Game.Reset();
		using (Device device = new Device(RuntimePlatform.IPhonePlayer))
		{
			Assert.IsType<CImpl>(Bridge.SharedImplementation());
			device.FromHost("{'Message':1014}");

			Bridge.ShowAd();
			Assert.Equal((int)BridgeMessage.CommandClientShowAd, Device.Message(Device.TakeScript()));

			Harness("Misc", "Throw Exception");
			Dictionary<string, object> error = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(Device.TakeError());
			Assert.Contains("Exception", (string)error["Error"]);
			Assert.Contains("OnGUI", (string)error["Stack"]);
		}
	}

	[Fact]
	public void HarnessShownByHostSendsANewTurn()
	{
		Game.Reset();
		Game.FromHost("{'Message':1015}");
		Harness();
		Assert.DoesNotContain("Game Flow", GUI.shown);

		Game.FromHost("{'Message':1014}");

		// Before a target is set, the harness still draws its pages.
		FieldInfo target = typeof(Bridge).GetField("_target", BindingFlags.NonPublic | BindingFlags.Static);
		object controller = target.GetValue(null);
		target.SetValue(null, null);
		try
		{
			Harness("Game Flow");
			Assert.Contains("Start Tournament", GUI.shown);
		}
		finally
		{
			target.SetValue(null, controller);
		}

		Harness("Game Flow", "New Turn");

		Assert.Equal("7e02fb2c-873a-4b12-812e-d51d441b7ddb", Game.Flow.GetTurnConfig().GameId);
		Assert.Equal(2, Game.Flow.GetTurnConfig().GetPlayers().Count);

		// The sample tournament: one player, its course's holes chosen.
		Harness("Game Flow", "Start Tournament");
		GolfTurnConfig tournament = GolfFlowController.GetGameState().Config;
		Assert.Equal("f6780cf8-4772-4bac-8757-ecb247a503c7", tournament.Tournament.Id);
		Assert.Equal(1, tournament.NumPlayers);
		Assert.Equal(CourseData.HOLES_PER_COURSE, tournament.CourseHoles.Count);
	}

	[Fact]
	public void HarnessOverlayButtonsSendTheirOwnMessages()
	{
		Game.Reset();
		Game.FromHost("{'Message':1014}");

		Harness("Chat and Overlays", "Minimize EOT", "Maximize EOT");
		Game.WaitForSent(15);

		Assert.Equal(new object[] { 14, 15 }, Sent(14, 15).ConvertAll((Dictionary<string, object> m) => m["Message"]));
	}

	[Fact]
	public void AvatarsLoadFromThePlayersFilesAndShowInTheHarness()
	{
		Game.Reset();
		string png = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid() + ".png");
		byte[] header = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 48, 0, 0, 0, 40, 8, 6, 0, 0, 0 };
		File.WriteAllBytes(png, header);
		string[] files = { png, png + ".missing" };
		int player = 0;
		string turn = Regex.Replace(Game.Flow.GetGameBlob(0), "'ImageUrl':'[^']*'", (Match m) => "'ImageUrl':'" + files[player++] + "'");
		try
		{
			Game.FromHost(turn);

			AvatarEntry loaded = AvatarManager.SharedManager().GetAvatarForPlayerIndex(0);
			Assert.Equal(48, loaded.Tex.width);
			Assert.Null(AvatarManager.SharedManager().GetAvatarForPlayerIndex(1).Tex);
			Game.FromHost("{'Message':1014}");
			Harness("Avatars");
			Assert.Contains(loaded.Tex, GUI.shownTextures);
			Assert.Contains("file = \"" + files[1] + "\"", GUI.shown);
			Golfer golfer = GolfFlowController.GetGameState().golfers[0];
			Assert.Same(loaded.Tex, golfer.avatarRenderer.material.mainTexture);

			// A new game whose player has no image: the golfer shows none.
			Game.FromHost(turn.Replace(png, png + ".missing"));
			Assert.Null(golfer.avatarRenderer.material.mainTexture);
		}
		finally
		{
			File.Delete(png);
		}
	}

	[Fact]
	public void AchievementProgressAndSummaryRequestReachTheHost()
	{
		Game.Reset();

		AchievementsManager.SharedManager().TrackProgress("game1", "CannonShots", 2);
		AchievementsManager.SharedManager().RequestSummary();

		Game.WaitForSent(21);
		List<Dictionary<string, object>> sent = Sent(20, 21);
		Assert.Equal(20, sent[0]["Message"]);
		Dictionary<string, object> results = (Dictionary<string, object>)sent[0]["Results"];
		Assert.Equal("game1", results["GameId"]);
		Assert.Equal("CannonShots", results["Metric"]);
		Assert.Equal(2, results["Quantity"]);
		Assert.Equal(21, sent[1]["Message"]);
	}

	[Fact]
	public void HostAchievementMessagesRaiseTheManagersEvents()
	{
		Game.Reset();
		Achievement completed = null;
		List<Achievement> summary = null;
		AchievementsManager.AchievementCallback onCompleted = (Achievement a) => completed = a;
		AchievementsManager.AchievementsListCallback onSummary = (List<Achievement> list) => summary = list;
		AchievementsManager.SharedManager().OnAchievementCompleted += onCompleted;
		AchievementsManager.SharedManager().OnAchievementsSummaryUpdated += onSummary;
		try
		{
			Game.FromHost("{'Message':1016,'Config':{'Achievement':" + Achievement17 + "}}");
			Game.FromHost("{'Message':1017,'Config':{'Achievements':[" + Achievement17 + "," + Achievement17.Replace("17", "18") + "]}}");

			Assert.Equal(17, completed.Id);
			Assert.Equal(AchievementStatus.Complete, completed.Status);
			Assert.Equal(new[] { 17, 18 }, summary.ConvertAll((Achievement a) => a.Id));
		}
		finally
		{
			AchievementsManager.SharedManager().OnAchievementCompleted -= onCompleted;
			AchievementsManager.SharedManager().OnAchievementsSummaryUpdated -= onSummary;
		}
	}

	/// <summary>The messages with these numbers that the game has sent to the host since Reset.</summary>
	private static List<Dictionary<string, object>> Sent(params int[] numbers)
	{
		return Game.Sent().FindAll((Dictionary<string, object> m) => Array.IndexOf(numbers, Convert.ToInt32(m["Message"])) >= 0);
	}

	/// <summary>Presses the harness's buttons in turn from its first page, each in its own frame; then shows the page they led to.</summary>
	private static void Harness(params string[] labels)
	{
		GUI.Press("<--- Back");
		Game.Frames(1);
		foreach (string label in labels)
		{
			GUI.Press(label);
			Game.Frames(1);
		}
		Game.Frames(1);
	}

	/// <summary>
	/// The game as it starts on a device: a bridge built as Bridge.Init builds it, on a fresh
	/// "BridgeObject" with the device's implementation, serves as the shared bridge until disposed.
	/// What the game sends is read back from the device's native side.
	/// </summary>
	private sealed class Device : IDisposable
	{
		private static readonly FieldInfo sharedBridge = typeof(Bridge).GetField("_sharedBridge", BindingFlags.NonPublic | BindingFlags.Static);
		private static readonly FieldInfo sharedAchievements = typeof(AchievementsManager).GetField("_sharedMgr", BindingFlags.NonPublic | BindingFlags.Static);
		private readonly object editorBridge = sharedBridge.GetValue(null);
		private readonly object editorAchievements = sharedAchievements.GetValue(null);
		private readonly GameObject editorObject = GameObject.Find(Bridge.ImplFactory.ImplGameObjectName);
		private readonly GameObject deviceObject;

		[DllImport("native", EntryPoint = "native_take_script")]
		public static extern string TakeScript();

		[DllImport("native", EntryPoint = "native_take_error")]
		public static extern string TakeError();

		[DllImport("native", EntryPoint = "native_local_refs")]
		public static extern int LocalRefs();

		public Device(RuntimePlatform platform)
		{
			while (TakeScript() != null || TakeError() != null)
			{
			}
			editorObject.name = "EditorBridgeObject";
			Application.isEditor = false;
			Application.platform = platform;
			sharedBridge.SetValue(null, new Bridge(Game.Flow, Bridge.GetConfiguration()));
			// The achievements manager listens to the device's bridge, as Bridge.Init sets it up.
			sharedAchievements.SetValue(null, null);
			AchievementsManager.SharedManager();
			deviceObject = GameObject.Find(Bridge.ImplFactory.ImplGameObjectName);
		}

		/// <summary>Hands strings to the game as the device's host app does (UnitySendMessage).</summary>
		public void FromHost(params string[] strings)
		{
			foreach (string s in strings)
			{
				deviceObject.SendMessage("PassString", s);
			}
			Game.Frames(1);
		}

		public static int Message(string json)
		{
			return Convert.ToInt32(((Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(json))["Message"]);
		}

		public void Dispose()
		{
			Application.isEditor = true;
			Application.platform = RuntimePlatform.OSXEditor;
			sharedBridge.SetValue(null, editorBridge);
			sharedAchievements.SetValue(null, editorAchievements);
			UnityEngine.Object.DestroyImmediate(deviceObject);
			editorObject.name = Bridge.ImplFactory.ImplGameObjectName;
		}
	}
}

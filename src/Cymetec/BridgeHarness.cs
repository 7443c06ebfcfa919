/*
 * Provides an on-screen IMGUI test panel for driving the Bridge layer by hand: fake turns,
 * messages, purchases, ads, achievements and inventory changes. Init creates one instance that
 * persists across scene loads. Each OnGUI pass resets a vertical cursor, draws a log view and a
 * paste box on the right, then draws the panel chosen by _state on the left. Most commands either
 * build turn data from Bridge, optimize it, serialize it to JSON and push it through SubmitCommand
 * to the bridge implementation object, or call a Bridge method directly. SaveTurn and RestoreTurn
 * share _savedDataJSON, so Restore Turn only appears after a save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Cymetec.V4;

namespace Cymetec
{
	/// <summary>
	/// A MonoBehaviour whose UI is rebuilt in immediate mode on every OnGUI call, so all layout and
	/// all button handling happen inside those calls.
	/// </summary>
	public class BridgeHarness : MonoBehaviour
	{
		// Added flag to avoid conflict with a game's IMGUI.
		private static bool _harnessGUIDisabled = false;
		/// <summary>
		/// The flag is static, so it applies to every BridgeHarness instance, and OnGUI checks it
		/// before anything else.
		/// </summary>
		public static void SetHarnessGUIDisabled(bool disabled) {
			_harnessGUIDisabled = disabled;
		}

		/// <summary>
		/// Neither delegate is invoked with a database in the code shown here; SimpleCallback is
		/// the type of OnAdditionalGUI.
		/// </summary>
		public delegate Bridge.DataBase BridgeDataBaseProvider();
		public delegate void SimpleCallback();

		/// <summary>
		/// Left panel size: buttons and labels are width wide, and the background box is height
		/// tall, regardless of how many buttons the current panel draws.
		/// </summary>
		private const float width = 150;
		private const float height = 550;

		private const float buttonHeight = 40;
		private const float textHeight = 20;

		/// <summary>
		/// Right-hand column: a log box loggerHeight tall, then a paste area pasterHeight tall
		/// directly below it, so the paste area runs from y 300 to 400, which is where the Parse
		/// Command button starts.
		/// </summary>
		private const float loggerWidth = 200;
		private const float loggerHeight = 300;
		private const float pasterHeight = 100;

		private const float buttonWidth = 100;

		// Inventory
		private const float inventoryWidth = 320f;
		/// <summary>
		/// Inventory rows put the first label at x 50 and each later label 150 further right, so
		/// two labels sit at x 50 and 200; the plus and minus buttons sit at x 320 and 384.
		/// </summary>
		private const float columnSpacing = 150f;
		private const float columnOffset = 50f;
		private const float rowHeight = 40f;
		private const float adjustWidth = 64;

		private const string cancelText = "<--- Back";

		// saved JSON data for turn restore
		private string _savedDataJSON;
		/// <summary>
		/// Toggled by the centered Hide Harness / Show Harness button; when false, only that button
		/// is drawn.
		/// </summary>
		private bool _showHarness;
		/// <summary>
		/// Selects which panel OnGUI draws; every panel except List has a back button that returns
		/// here to List.
		/// </summary>
		private HarnessState _state;
		private Texture2D _greyTex;
		/// <summary>
		/// Set once by Init and returned by SharedHarness; it stays null until Init has run.
		/// </summary>
		private static BridgeHarness _sharedBridgeHarness;
		private GUISkin _skin;
		/// <summary>
		/// Vertical layout cursor, reset to 0 at the start of each OnGUI pass; each control
		/// advances it before drawing. For example, the two status labels put it at 40, so the
		/// first panel button is drawn at y 80.
		/// </summary>
		private float _y;
		/// <summary>
		/// Recomputed each pass as a button 100 wide, centered horizontally at the top of the
		/// screen; on a 1920-wide screen x is (1920 - 100) * 0.5 = 910.
		/// </summary>
		private Rect _centerRect;
		private string _inputString = "Paste commands here.";

		/// <summary>
		/// List is the top-level menu drawn by DefaultButtons; each other value maps to one panel
		/// method in the OnGUI switch.
		/// </summary>
		public enum HarnessState
		{
			List,
			Achievement,
			Inventory,
			NUF,
			GameFlow,
			Ads,
			Tutorial,
			IAP,
			ChatAndOverlays,
			Avatars,
			Misc
		};

		/// <summary>
		/// Raised once per OnGUI pass while the harness is visible, after the current panel has
		/// been drawn, so subscribers can add their own IMGUI controls.
		/// </summary>
		public event SimpleCallback OnAdditionalGUI;

		/// <summary>
		/// Prefixes every harness message so it can be told apart in the Bridge log shown in the
		/// right-hand column.
		/// </summary>
		public static void HarnessLog(string s)
		{
			Bridge.Util.Log("Harness: " + s);
		}

		/// <summary>
		/// Starts on the top-level menu with the harness visible, and builds the one-pixel mid-grey
		/// texture used as the fill for the background boxes.
		/// </summary>
		private void Awake()
		{
			_state = HarnessState.List;
			_showHarness = true;
			_greyTex = new Texture2D(1,1);
			_greyTex.SetPixel(0,0,new Color(0.5f, 0.5f, 0.5f));
			_greyTex.Apply();

			// Keeps the harness object alive across scene loads, so the single instance created by
			// Init stays valid for the whole session.
			DontDestroyOnLoad(this);
		}

		/// <summary>
		/// Safe to call repeatedly: after the first call the existing instance is kept, and no
		/// second GameObject is created.
		/// </summary>
		public static void Init()
		{
			if (null!=_sharedBridgeHarness)
			{
				return;
			}

			GameObject target = new GameObject("BridgeHarness");
			_sharedBridgeHarness = target.AddComponent<BridgeHarness>();
		}

		public static BridgeHarness SharedHarness()
		{
			return _sharedBridgeHarness;
		}

		/// <summary>
		/// Sends turn data through the same path a real turn would take: the target's optimized
		/// form is serialized to JSON and handed to SubmitCommand.
		/// </summary>
		private void SendDataToParser(Bridge.DataBase data)
		{
			// Requires Bridge.GetTarget() to be non-null, because the optimization step is
			// performed by the target.
			Bridge.DataBase optimized = Bridge.GetTarget().GetOptimizedBridgeData(data);

			string json = JsonFx.Json.JsonWriter.Serialize(optimized);
			SubmitCommand(json);
		}

		/// <summary>
		/// This overload takes a BridgeMessage and is separate from Unity's string-based
		/// SendMessage, which SubmitCommand calls on another GameObject.
		/// </summary>
		private void SendMessage(BridgeMessage message)
		{
			// Uses the default new-turn data at index 0 only as a carrier for the message; if none
			// is available, the message is dropped silently.
			Bridge.DataBase turn_data = Bridge.GetDefaultNewTurnData(0);

			if (null == turn_data)
			{
				return;
			}

			turn_data.SetMessage(message);
			SendDataToParser (turn_data);
		}

		/// <summary>
		/// Delivers a raw JSON string by calling the PassString method on the bridge
		/// implementation's GameObject through Unity's SendMessage.
		/// </summary>
		private void SubmitCommand (string command)
		{
			// GameObject.Find only finds active objects and returns null when none has the name,
			// so the implementation object must already exist and be active.
			GameObject target = GameObject.Find(Bridge.ImplFactory.ImplGameObjectName);
			target.SendMessage("PassString", command);
		}

		// Command
		private void TestNUF (int step)
		{
			HarnessLog ("TestNUF");

			// Step numbers come from the NUF panel, which offers steps 1 to 4; if there is no turn
			// or no config, nothing is sent.
			Bridge.DataBase turn = Bridge.GetNUFTurnData(step);

			if (null == turn || null == turn.GetConfig())
			{
				return;
			}

			// Marks the turn as a new user's turn before sending it, the same flag StartTutorial
			// sets.
			turn.GetConfig().IsNewUser = true;

			SendDataToParser (turn);
		}

		/// <summary>
		/// Public so other code can start a turn; the index picks which default turn data Bridge
		/// returns, and a null result is ignored.
		/// </summary>
		public void NewTurn(int index)
		{
			HarnessLog ("NewTurn");

			Bridge.DataBase turn_data = Bridge.GetDefaultNewTurnData(index);

			if (null == turn_data)
			{
				return;
			}

			SendDataToParser (turn_data);
		}

		// Command
		private void StartTutorial ()
		{
			HarnessLog ("StartTutorial");

			Bridge.DataBase turn_data = Bridge.GetDefaultNewTurnData(0);

			if (null == turn_data || null == turn_data.GetConfig())
			{
				return;
			}

			// Both the message and the new-user flag are set on the same turn object before it is
			// serialized, so the parser receives them together.
			turn_data.SetMessage(BridgeMessage.CommandUnityStartTutorial);
			turn_data.GetConfig().IsNewUser = true;

			SendDataToParser (turn_data);
		}

		// Command
		private void InterruptTurn()
		{
			HarnessLog ("InterruptTurn");

			Bridge.InterruptTurn();
		}

		// Command
		private void RestoreTurn()
		{
			// Replays the JSON captured by SaveTurn; the Restore Turn button is drawn only once
			// _savedDataJSON is non-null.
			HarnessLog ("RestoreTurn");

			SubmitCommand(_savedDataJSON);
		}

		// Command
		private void ChatUpdate ()
		{
			HarnessLog ("ChatUpdate");
			SendMessage (BridgeMessage.CommandUnityChatUpdate);
		}

		// Command
		private void ChatWillShow ()
		{
			HarnessLog ("ChatWillShow");
			SendMessage (BridgeMessage.CommandUnityChatWillShow);
		}

		// Command
		private void ChatWillDismiss ()
		{
			HarnessLog ("ChatWillDismiss");
			SendMessage (BridgeMessage.CommandUnityChatWillDismiss);
		}

		// Command
		private void AdWillShow ()
		{
			HarnessLog ("AdWillShow");
			SendMessage (BridgeMessage.CommandUnityAdWillShow);
		}

		// Command
		private void AdWillDismiss ()
		{
			HarnessLog ("AdWillDismiss");
			SendMessage (BridgeMessage.CommandUnityAdWillDismiss);
		}

		// Command
		private void BackButtonPressed ()
		{
			HarnessLog ("BackButtonPressed");
			SendMessage (BridgeMessage.CommandUnityBackButtonPressed);
		}

		// Command
		private void ShowIdleScreen ()
		{
			HarnessLog ("ShowIdleScreen");
			SendMessage (BridgeMessage.CommandUnityShowIdleScreen);
		}

		// Command
		private void EndGame ()
		{
			HarnessLog ("EndGame");

			// Takes the live turn data, marks it as an end-of-turn message and sets a fixed winner
			// id and device-won status, then sends it through Bridge.SendDataFromUnity rather than
			// through the parser path.
			Bridge.DataBase turn_data = Bridge.GetCurrentTurnData();
			turn_data.SetMessage (BridgeMessage.CommandClientEndTurn);

			Bridge.TurnResults results = turn_data.GetResults();
			results.WinningPlayerId = "1234567";
			results.DeviceGameStatus = (int)WBDeviceGameStatus.WBDeviceGameStatusDeviceWon;

			Bridge.SendDataFromUnity(turn_data);
		}

		// Command
		private void SaveTurn ()
		{
			HarnessLog ("SaveTurn");

			// Captures the current turn so it can be replayed later; a null turn only logs and
			// leaves any earlier save in place.
			Bridge.DataBase turn_data = Bridge.GetCurrentTurnData();

			if (null == turn_data)
			{
				HarnessLog("SaveTurn: received null TurnData");
				return;
			}

			// The message is set before serializing, so the saved JSON already carries the restore
			// message when RestoreTurn submits it.
			turn_data.SetMessage (BridgeMessage.CommandUnityRestoreTurn);

			// Same optimize-and-serialize steps as SendDataToParser, but the JSON is stored in
			// _savedDataJSON instead of being sent.
			Bridge.DataBase optimized = Bridge.GetTarget().GetOptimizedBridgeData(turn_data);
			_savedDataJSON = JsonFx.Json.JsonWriter.Serialize(optimized);
		}

		// Command
		private void IAPWillShow ()
		{
			HarnessLog ("IAPWillShow");

			SendMessage(BridgeMessage.CommandUnityIAPWillShow);
		}

		// Command
		private void IAPWillDismiss ()
		{
			HarnessLog ("IAPWillDismiss");

			SendMessage(BridgeMessage.CommandUnityIAPWillDismiss);
		}

		// Command
		private void ShowIAP ()
		{
			HarnessLog ("ShowIAP");

			Bridge.ShowIAP ();
		}

		// Command
		private void PreloadAd ()
		{
			HarnessLog ("PreloadAd");

			Bridge.PreloadAd ();
		}

		// Command
		private void ShowAd ()
		{
			HarnessLog ("ShowAd");

			Bridge.ShowAd ();
		}

		// Command
		private void LocalGameEnded ()
		{
			HarnessLog ("EndLocalGame");

			Bridge.LocalGameEnd ();
		}

		// Command
		private void ShowAchievements ()
		{
			HarnessLog("ShowAchievements");
			Bridge.ShowAchievements();
		}

		// Gui Methods
		void OnGUI()
		{
			// Added flag to avoid conflict with a game's IMGUI.
			if (_harnessGUIDisabled) {
				return;
			}

			// Two gates: the harness draws nothing unless the Bridge configuration enables it, and
			// after that _showHarness picks between the full UI and the lone Show Harness button.
			BridgeConfiguration config = Bridge.GetConfiguration();

			if (false == config.ShowHarness)
			{
				return;
			}

			// The rectangle and cursor are rebuilt from scratch on every pass because IMGUI calls
			// OnGUI several times per frame and keeps no layout between calls.
			_centerRect = new Rect((Screen.width - buttonWidth) * 0.5f, 0, buttonWidth, buttonHeight);

			_y = 0;
			// This is the active skin object itself, so clearing the box background below changes
			// how box-styled controls are drawn with it, leaving the grey texture as the only
			// visible fill.
			_skin = GUI.skin;

			// surface reset
			_skin.box.normal.background = null;

			if (true == _showHarness) //we are showing the harness UI
			{
				// draw the logging window, background filled with gray
				float x_offset = Screen.width - loggerWidth;
				// The log view sits flush with the right edge: x_offset is Screen.width - 200, so
				// on a 1280-wide screen it starts at x 1080.
				GUI.Box(new Rect(x_offset, 0, loggerWidth, loggerHeight), _greyTex);

				string log_string = Bridge.GetLogString();

				// The label starts 30 down and is 520 tall, so long log text runs below the
				// 300-high grey box and behind the paste area.
				GUI.Label(new Rect(x_offset,30,loggerWidth,520), log_string, _skin.label);

				// add a field to paste commands in
				_inputString = GUI.TextArea(new Rect(x_offset, loggerHeight, loggerWidth, pasterHeight), _inputString, _skin.textArea);
				// The pasted text is submitted exactly as typed, with no parsing or validation in
				// the harness.
				if(GUI.Button(new Rect(x_offset, 400, loggerWidth, buttonHeight), "Parse Command", _skin.button))
				{
					SubmitCommand(_inputString);
				}

				// label
				GUI.Label(new Rect(x_offset, 0, loggerWidth, textHeight),
					"-----------------Bridge Log----------------");


				// Grey fill behind the title and the two status labels only, which occupy the
				// first 72 pixels of the left panel.
				GUI.Box(new Rect(0, 0, width, 72), _greyTex);

				// background
				GUI.Box(new Rect(0, 0, width, height), "---Bridge Test Harness---", _skin.box);
				// Status labels are re-evaluated on every pass, so they reflect the Bridge state
				// at the time of drawing.
				string target_string = "NO";

				if (null != Bridge.GetTarget())
				{
					target_string = "YES";
				}

				GUI.Label(new Rect(0, _y += textHeight, width, textHeight), "Has Target: " + target_string);

				string ready_string = "NO";

				if (Bridge.PlatformIsReady())
				{
					ready_string = "YES";
				}

				GUI.Label(new Rect(0, _y += textHeight, width, textHeight), "Platform Ready: " + ready_string);

				// Only one panel is drawn per pass; a button that changes _state takes effect on
				// the next OnGUI call.
				switch (_state)
				{
				case HarnessState.List:
					DefaultButtons ();
					break;
				case HarnessState.Inventory:
					InventoryButtons ();
					break;
				case HarnessState.Achievement:
					AchievementButtons ();
					break;
				case HarnessState.Ads:
					AdButtons ();
					break;
				case HarnessState.NUF:
					NUFButtons ();
					break;
				case HarnessState.GameFlow:
					GameFlowButtons ();
					break;
				case HarnessState.Tutorial:
					TutorialButtons ();
					break;
				case HarnessState.IAP:
					IAPButtons ();
					break;
				case HarnessState.ChatAndOverlays:
					ChatAndOverlayButtons ();
					break;
				case HarnessState.Avatars:
					DisplayAvatars();
					break;
				case HarnessState.Misc:
					MiscButtons ();
					break;
				}

				// The null check avoids invoking an event with no subscribers.
				if (null!= OnAdditionalGUI)
				{
					OnAdditionalGUI();
				}

				// Both the hide button here and the show button in the else branch share
				// _centerRect, so the toggle stays in the same place.
				if (GUI.Button(_centerRect, "Hide Harness", _skin.button))
				{
					_showHarness = false;
				}
			}
			else if (GUI.Button(_centerRect, "Show Harness", _skin.button))
			{
				_showHarness = true;
			}
		}

		/// <summary>
		/// The game id comes from the target's turn config; without a target or config the literal
		/// nullGameId is used, so tracking still fires.
		/// </summary>
		private void AchievementButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Request Summary", _skin.button))
			{
				AchievementsManager.SharedManager().RequestSummary();
			}

			string gameId = "nullGameId";
			Bridge.TurnConfig config = (null != Bridge.GetTarget()) ? Bridge.GetTarget().GetTurnConfig() : null;

			if (null != config)
			{
				gameId = config.GameId;
			}

			// One Track button is drawn per entry, each reporting progress of 1 for that metric
			// name.
			string[] messages = { "mulligans", "HoleInOne", "oh and", "Birdie" };

			foreach (string m in messages)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Track \"" + m + "\"", _skin.button))
				{
					AchievementsManager.SharedManager().TrackProgress(gameId, m, 1);
				}
			}


			// These buttons bypass the platform and submit hard-coded JSON straight to the
			// implementation object, as if a reply had arrived.
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Test Receive Complete", _skin.button))
			{
				// and test receiving it from the parser
				string json = "{\"Message\":1016, \"Config\" : {\"Achievement\": {\"Id\":17, \"Title\":\"BARO\", \"MetricQuantity\": 11, \"MetricProgress\": 999, \"Status\": 2, \"Metric\": \"BAROmetric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0}}  }";
				SubmitCommand(json);
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Test Receive Summary", _skin.button))
			{
				// test receiving the summary
				string json = "{\"Message\":1017, \"Config\" : {\"Achievements\": [{\"Id\":16, \"Title\":\"YOGA\", \"MetricQuantity\": 11, \"MetricProgress\": 999, \"Status\": 1, \"Metric\": \"YOGAmetric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0}, {\"Id\":17, \"Title\":\"BARO\", \"MetricQuantity\": 21, \"MetricProgress\": 1111, \"Status\": 0, \"Metric\": \"BAROmetric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0}]}  }";
				SubmitCommand(json);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Test Receive More Summary", _skin.button))
			{
				// test receiving the summary
				string json = "{\"Message\":1017,\"Config\":{\"Achievements\":[{\"Id\":16,\"Title\":\"YOGA\",\"MetricQuantity\":11,\"MetricProgress\":999,\"Status\":2, \"Metric\": \"YOGAmetric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0},{\"Id\":17,\"Title\":\"BARO\",\"MetricQuantity\":21,\"MetricProgress\":1111,\"Status\":2, \"Metric\": \"BAROmetric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0},{\"Id\":18,\"Title\":\"NEW ACH1\",\"MetricQuantity\":1,\"MetricProgress\":201,\"Status\":0, \"Metric\": \"NEWACH1metric\",\"Scope\":2,\"RewardQuantity\":25,\"RewardType\":2,\"RewardCommodityId\":2,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0},{\"Id\":19,\"Title\":\"NEW ACH2\",\"MetricQuantity\":2,\"MetricProgress\":202,\"Status\":0, \"Metric\": \"NEWACH2metric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0},{\"Id\":20,\"Title\":\"NEW ACH3\",\"MetricQuantity\":3,\"MetricProgress\":203,\"Status\":0, \"Metric\": \"NEWACH3metric\",\"Scope\":1,\"RewardQuantity\":1,\"RewardType\":1,\"RewardCommodityId\":1,\"ValidTo\": \"\",\"InternalMetric\":\"\",\"Order\":0,\"CoinPrice\":0}]}}";
				SubmitCommand(json);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show Achievements", _skin.button))
			{
				ShowAchievements();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Draws one table row: the first label advances _y by one rowHeight, labels are then
		/// placed left to right, and optional plus and minus buttons share the same row.
		/// </summary>
		private void RowWithLabels(List<string> labels, InventoryLineItem positiveAdjustment, InventoryLineItem negativeAdjustment)
		{
			// Without at least one label, _y would not advance and the buttons would overlap the
			// previous row, so empty or null lists are rejected here.
			if (null == labels || labels.Count == 0) {
				HarnessLog ("RowWithLabels: bad labels list");
				return;
			}

			// Column positions restart at columnOffset for each row, so labels in every row line
			// up.
			float column = columnOffset;
			int nLabels = labels.Count;

			for (int i = 0; i < nLabels; i++) {
				if (i == 0) {
					// new row
					_y += rowHeight;
				}

				// draw label
				GUI.Label (new Rect (column, _y, columnSpacing, rowHeight), labels [i]);

				column += columnSpacing;
			}

			// buttons to modify inventory at the end of row
			if (null != positiveAdjustment
				&& GUI.Button (new Rect (inventoryWidth, _y, adjustWidth, rowHeight), "+", _skin.button)) {
				// A null adjustment draws no button, which is how the header row avoids plus and
				// minus controls.
				PlayerBag.AdjustInventory (positiveAdjustment);
			}

			if (null != negativeAdjustment
				&& GUI.Button (new Rect (inventoryWidth + adjustWidth, _y, adjustWidth, rowHeight), "-", _skin.button)) {
				PlayerBag.AdjustInventory (negativeAdjustment);
			}
		}

		/// <summary>
		/// Drawn only while the target reports a valid game state; if the state becomes invalid
		/// while this panel is open, the harness falls back to the menu.
		/// </summary>
		private void InventoryButtons()
		{
			if (Bridge.GetTarget().GameHasValidGameState())
			{
				Bridge.TurnConfig config = Bridge.GetTarget().GetTurnConfig();
				List<InventoryLineItem> items = config.Inventory.LineItems;
				// One extra row for the header; for example, three line items give four rows and a
				// grey box 160 high.
				int nRows = items.Count + 1;
				// This local height hides the class constant of the same name within this method.
				float height = nRows * rowHeight;

				// The cursor moves down 32, and the box starts one rowHeight below that, which is
				// where RowWithLabels will place the header row after its own increment.
				GUI.Box(new Rect(0, (_y += 32f) + rowHeight, inventoryWidth, height), _greyTex);

				List<string> row = new List<string>(); 

				// labels
				row.Add("[Name]");
				row.Add("[Quantity]");
				// The same list is cleared and refilled for each row, which works because
				// RowWithLabels only reads it during the call.
				RowWithLabels (row, null, null);

				// line items
				for (int i = 0; i < items.Count; i++) {
					InventoryLineItem item = items [i];

					row.Clear ();
					row.Add (item.CommodityName);
					row.Add (item.Quantity.ToString());

					// Adjustments copy the item's commodity fields with a quantity of plus or
					// minus one; the displayed quantity changes only when the turn config's
					// inventory is next read.
					InventoryLineItem increment = new InventoryLineItem
					(item.CommodityMappedValue, 
						1, 
						item.CommodityId, 
						item.CommodityName,
						"Harness Increment");

					InventoryLineItem decrement = new InventoryLineItem
					(item.CommodityMappedValue, 
						-1, 
						item.CommodityId, 
						item.CommodityName,
						"Harness Decrement");

					RowWithLabels (row, increment, decrement);
				}

				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
				{
					_state = HarnessState.List;
				}
			}
			else
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Each NUF step button sends that step and returns to the menu in the same click.
		/// </summary>
		private void NUFButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show Overlay", _skin.button))
			{
				Bridge.ShowOverlay();
			}
			// Steps run from 1 to 4 inclusive, so the step numbers shown match those passed to
			// TestNUF.
			for (int i = 1; i <= 4; i++)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "NUF Step " + i, _skin.button))
				{
					TestNUF(i);
					_state = HarnessState.List;
				}
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Overlay calls go straight to Bridge, while the chat buttons send messages through the
		/// parser path using default turn data.
		/// </summary>
		private void ChatAndOverlayButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show Resign Dialog", _skin.button))
			{
				Bridge.ShowResignDialog();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Minimize EOT", _skin.button))
			{
				Bridge.MinimizeOverlay();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Maximize EOT", _skin.button))
			{
				Bridge.MaximizeOverlay();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Chat Update", _skin.button))
			{
				ChatUpdate();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Chat Will Show", _skin.button))
			{
				ChatWillShow();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Chat Will Dismiss", _skin.button))
			{
				ChatWillDismiss();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		private void GameFlowButtons()
		{
			// Computed once per pass; Interrupt, Save and End Game are drawn only when a target
			// exists and reports a valid game state.
			bool valid = null != Bridge.GetTarget() && Bridge.GetTarget().GameHasValidGameState();

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn", _skin.button))
			{
				NewTurn(0);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn Alt 1", _skin.button))
			{
				NewTurn(1);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn Alt 2", _skin.button))
			{
				NewTurn(2);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn Alt 3", _skin.button))
			{
				NewTurn(3);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn Alt 4", _skin.button))
			{
				NewTurn(4);
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "New Turn Alt 5", _skin.button))
			{
				NewTurn(5);
			}
			// Uses turn index 7, skipping 6, which no button here uses.
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Start Tournament", _skin.button))
			{
				NewTurn(7);
			}
			if (true == valid)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Interrupt Turn", _skin.button))
				{
					InterruptTurn();
				}
			}
			if (true == valid)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Save Turn", _skin.button))
				{
					SaveTurn();
				}
			}
			if (true == valid)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "End Game", _skin.button))
				{
					EndGame();
				}
			}
			// Appears only after SaveTurn has stored JSON, and stays available for repeated
			// restores.
			if (null != _savedDataJSON)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Restore Turn", _skin.button))
				{
					RestoreTurn();
				}
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Local Game Ended", _skin.button))
			{
				LocalGameEnded();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Purchase buttons are built from the default config's commodity list, one per commodity,
		/// each purchasing by its IAP SKU.
		/// </summary>
		private void IAPButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "IAP Will Show", _skin.button))
			{
				IAPWillShow();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "IAP Will Dismiss", _skin.button))
			{
				IAPWillDismiss();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show IAP", _skin.button))
			{
				ShowIAP();
			}

			List<Commodity> commodities = Bridge.GetDefaultConfig().Commodity;

			for (int i = 0; i < commodities.Count; i++) {
				Commodity commodity = commodities [i];

				// A purchase click also returns to the menu on the same pass.
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Purchase " + commodity.Name, _skin.button)) {
					Bridge.PurchaseCommodity (commodity.IAPSku);
					_state = HarnessState.List;
				}
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Start goes through the parser with the tutorial message, while End calls Bridge
		/// directly.
		/// </summary>
		private void TutorialButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Start Tutorial", _skin.button))
			{
				StartTutorial();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "End Tutorial", _skin.button))
			{
				Bridge.EndTutorial();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Preload and Show call Bridge directly; the Will Show and Will Dismiss buttons send
		/// messages through the parser path instead.
		/// </summary>
		private void AdButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Preload Ad", _skin.button))
			{
				PreloadAd();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show Ad", _skin.button))
			{
				ShowAd();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Ad Will Show", _skin.button))
			{
				AdWillShow();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Ad Will Dismiss", _skin.button))
			{
				AdWillDismiss();
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Each button only switches _state, so the chosen panel appears on the next pass;
		/// Inventory is offered only when a valid game state exists.
		/// </summary>
		private void DefaultButtons()
		{
			bool valid = null != Bridge.GetTarget() && Bridge.GetTarget().GameHasValidGameState();
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Game Flow", _skin.button))
			{
				_state = HarnessState.GameFlow;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Tutorial", _skin.button))
			{
				_state = HarnessState.Tutorial;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "NUF", _skin.button))
			{
				_state = HarnessState.NUF;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "IAP", _skin.button))
			{
				_state = HarnessState.IAP;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Ads", _skin.button))
			{
				_state = HarnessState.Ads;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Chat and Overlays", _skin.button))
			{
				_state = HarnessState.ChatAndOverlays;
			}
			if (true == valid)
			{
				if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Inventory", _skin.button))
				{
					_state = HarnessState.Inventory;
				}
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Achievements", _skin.button))
			{
				_state = HarnessState.Achievement;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Avatars", _skin.button))
			{
				_state = HarnessState.Avatars;
			}
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Misc", _skin.button))
			{
				_state = HarnessState.Misc;
			}
		}

		/// <summary>
		/// Shows one entry per player in the default config, pulling each avatar by player index
		/// from the avatar manager.
		/// </summary>
		private void DisplayAvatars ()
		{
			AvatarEntry entry = null;
			Bridge.TurnConfig config = Bridge.GetDefaultConfig ();

			// Without a config or player list, the panel logs and returns to the menu instead of
			// drawing.
			if (null == config || null == config.GetPlayers()) {
				HarnessLog ("Avatars unavailable");

				_state = HarnessState.List;

				return;
			}

			int count = config.GetPlayers ().Count;

			// Each entry advances _y by 80 and draws at _y - 48; starting from 40, the first entry
			// is drawn at y 72 and the second at 152, leaving room for a 72-high texture.
			for (int i = 0; i < count; i++) {
				entry = AvatarManager.SharedManager ().GetAvatarForPlayerIndex (i);

				if (null == entry) {
					// Labels reuse loggerHeight, 300, as their width so the longer messages fit on
					// one line.
					GUI.Label (new Rect (10, (_y += 80) - 48, loggerHeight, textHeight),
						"[No Avatar Entry. Start a game first.]");
				} else if (null != entry.Tex) {
					GUI.DrawTexture (new Rect (10, (_y += 80) - 48, 72, 72), entry.Tex);
				} else {
					GUI.Label (new Rect (10, (_y += 80) - 48, loggerHeight, textHeight), "[Avatar Unavailable. Is this file correct?]");
					// The file name is drawn one text line below the warning, within the same
					// 80-pixel slot.
					GUI.Label (new Rect (10, _y + textHeight - 48, loggerHeight, textHeight), "file = \"" + entry.File + "\"");
				}
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}

		/// <summary>
		/// Assorted prompts and messages, plus two buttons that raise exceptions on purpose from
		/// inside OnGUI.
		/// </summary>
		private void MiscButtons()
		{
			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Prompt Update", _skin.button))
			{
				Bridge.PromptUpgrade();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Prompt Internal Error", _skin.button))
			{
				Bridge.PromptInternalError();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Back Button Pressed", _skin.button))
			{
				BackButtonPressed();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Show Idle Screen", _skin.button))
			{
				ShowIdleScreen();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Throw Exception", _skin.button))
			{
				// force an exception outside the try/catch block to test the log/error setup
				throw new Exception();
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), "Null Pointer Exception", _skin.button))
			{
				// force an exception outside the try/catch block to test the log/error setup
				string s = null;
				s.Replace("F", "k");
			}

			if (GUI.Button(new Rect(0, _y += buttonHeight, width, buttonHeight), cancelText, _skin.button))
			{
				_state = HarnessState.List;
			}
		}
	}
}

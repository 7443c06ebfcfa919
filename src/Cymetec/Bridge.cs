/*
 * Connects a Unity game, reached through IGameController, to a host client over a platform
 * IBridgeImpl. Each message travels as a DataBase envelope holding a message code, config, state
 * and results. Outgoing calls build an envelope of the controller's data type and have the
 * controller convert it to its optimized form; that form is serialized to JSON and passed to the
 * impl. Incoming strings reach ParseInternal through the impl's OnMessageReceived event, are
 * deserialized as the optimized type, converted back and dispatched by message code to the
 * controller. Static fields hold the one bridge, the controller, the configuration, a host-ready
 * flag and a short log, so Init must run first.
 */
namespace Cymetec
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	using JsonFx.Json;
	using Cymetec.V4;
	
	public class Bridge
	{
        /// <summary>
        /// Set once by Init, which refuses to run again while this is non-null; SendDataFromUnity
        /// logs and sends nothing while it is null.
        /// </summary>
        private static Bridge _sharedBridge = null;
        /// <summary>
        /// The game controller, written by the constructor and read by most static methods without
        /// a null check, so those methods need Init to have run.
        /// </summary>
        private static Bridge.IGameController _target  = null;
        /// <summary>
        /// Starts false in the constructor and becomes true only when the host sends
        /// CommandUnityCoreReady; EndTurn reads it to choose between sending the turn to the host
        /// and progressing it locally.
        /// </summary>
        private static bool _platformReady = false;
        /// <summary>
        /// Created on the first BridgeLog call; holds at most 15 entries, oldest first, each cut to
        /// 27 characters.
        /// </summary>
        private static List<string> _loggedMessages = null;
        /// <summary>
        /// The object passed to Init, held by reference, so the ShowHarness changes made in
        /// ParseInternal are visible to whoever else holds it.
        /// </summary>
        private static BridgeConfiguration _config = null;
        
        /// <summary>
        /// Platform transport built by ImplFactory; its events drive Update, OnApplicationPause and
        /// ParseInternal.
        /// </summary>
        private IBridgeImpl _impl = null;
        
        public Bridge(IGameController controller, BridgeConfiguration config)
        {
            // Writes the static _config and _target as well as the instance _impl. Init's guard
            // against a second bridge keeps these statics tied to the one shared instance.
            _config = config;
            
/* Setting up the communication channel between Unity and the host client
*/
			Bridge._target = controller; 
	
			_platformReady = false;

            _impl = ImplFactory.InstantiateImpl();

            // Without an impl no events are wired, so nothing arrives, and SendMessageFromUnity
            // stops at its assert.
            if (_impl != null)
            {
                _impl.OnUpdate += Update;
                _impl.OnOnApplicationPause += OnApplicationPause;
                _impl.OnMessageReceived += ParseInternal;
            }
        }

        
		/// <summary>
		/// Dereferences _sharedBridge directly, so this works only after Init has succeeded.
		/// </summary>
		public static IBridgeImpl SharedImplementation()
		{
			return _sharedBridge._impl;
		}
		
		/// <summary>
		/// A failed precondition is logged by Util.Assert and Init returns with nothing changed.
		/// Order matters here: the bridge must be built and stored in _sharedBridge before Ready
		/// runs. Ready sends through SendDataFromUnity, which needs both _sharedBridge and _target.
		/// </summary>
		public static void Init(IGameController controller, BridgeConfiguration config)
		{
			if (!Util.Assert (controller != null, "Bridge: Init: null controller"))
				return;
			
			if (!Util.Assert (config != null, "Bridge: Init: null config"))
				return;
			
            if (!Util.Assert(_sharedBridge == null, "Bridge: Init: controller already set"))
				return;
			
            _sharedBridge = new Bridge(controller, config);

            InitComponents(controller);

            // Tells the host the Unity side is up by sending CommandClientReady.
            _sharedBridge.Ready();
            
            ExceptionForwarding.Init();
        }
        
		/// <summary>
		/// PlayerBag receives the controller directly; BridgeHarness and AchievementsManager are
		/// set up without arguments.
		/// </summary>
		static void InitComponents(IGameController controller)
		{
            PlayerBag.Init(controller);
			BridgeHarness.Init();
			AchievementsManager.SharedManager();
		}
        
		/// <summary>
		/// Runs whenever the impl raises OnUpdate and forwards the tick to the avatar manager.
		/// </summary>
		void Update()
		{
            AvatarManager.SharedManager().Update();
		}
        
        void OnApplicationPause(bool pause)
        {
            // Only pausing acts: the live turn is sent to the host as an interrupt. Resuming does
            // nothing here.
            if (pause)
            {
                Util.Log("OnApplicationPause");
                InterruptTurn();
            }
        }
        
        void OnDisable()
        {
            TCPServer.Stop();
        }

        public static BridgeConfiguration GetConfiguration()
        {
            return _config;
        }

        public static bool PlatformIsReady()
        {
            return true;
        }
		
		public static IGameController GetTarget()
		{
			return _target;
		}
		
 		/**
		  * @return The current turn configuration
		  */
		 public static TurnConfig GetDefaultConfig ()
		{
			// Reads game blob 0. The result is null when there is no controller or the blob fails
			// to parse, and can be null when the blob holds no config.
			DataBase defaultBridgeData = GetDefaultNewTurnData (0);
			if (defaultBridgeData == null)
				return null;
			
			return defaultBridgeData.GetConfig();
		}

        /// <summary>
        /// Turns the controller's stored game blob at index into a new-turn envelope, carrying only
        /// the blob's config into a fresh envelope marked CommandUnityNewTurn. On a parse failure
        /// it logs the exception and the blob, asks the host to show an internal error and returns
        /// null. A missing config is only logged, so the result can carry a null config.
        /// </summary>
        public static DataBase GetDefaultNewTurnData(int index)
        {
			if (!AssertTarget())
			{
				BridgeLog("GetDefaultTurnData: no target");
                return null;
			}
            
			string gameBlob = _target.GetGameBlob(index);
			DataBase bridgeData = null;
            
            try 
            {
                // The blob is in the optimized wire form, so it is read as that type and converted
                // back before use.
                bridgeData = (DataBase)JsonReader.Deserialize(gameBlob, _target.GetOptimizedBridgeDataType() );   
                bridgeData = _target.GetUnOptimizedBridgeData(bridgeData);
            }  
            catch (Exception e) 
            {
                BridgeLog("Failed to parse GameBlob from IGameController. Ensure this data is valid.");
				Util.Log(e.ToString());
                Util.Log(gameBlob);
                PromptInternalError();
                return null;
            }
			
			// A fresh envelope, so the blob's state and results are dropped; those keep whatever
			// the data type's constructor gives them.
			DataBase outData = NewDefaultBridgeDataBase();
			
			TurnConfig playerConfig = bridgeData.GetConfig();
			
			if (playerConfig == null)
			{
				BridgeLog ("GetDefaultTurnData: Failed to get required data from GameController");
			}
			
            outData.SetMessage(BridgeMessage.CommandUnityNewTurn);
			outData.SetConfig (playerConfig);

			return outData;
		}
        
        /// <summary>
        /// Same as GetDefaultNewTurnData(0), with the tutorial step written into the config, if any.
        /// </summary>
        public static DataBase GetNUFTurnData(int step)
        {
            DataBase outData = GetDefaultNewTurnData(0);
            
            // Both checks are needed: the call returns null on a failed parse and can return an
            // envelope whose config is null.
            if (outData != null && outData.GetConfig() != null)
            {
                outData.GetConfig().TutorialType = step;
            }
            
            return outData;
        }
        
        /// <summary>
        /// Creates the controller's concrete envelope type by reflection, which requires that type
        /// to have a public parameterless constructor. _target is used unchecked, so this fails
        /// before Init.
        /// </summary>
        public static DataBase NewDefaultBridgeDataBase()
        {
            Type bridgeDataType = _target.GetBridgeDataType();
            return (DataBase)Activator.CreateInstance(bridgeDataType);
        }
		
        /// <summary>
        /// Snapshots the live turn from the controller. Missing pieces are logged but still
        /// written, so the envelope can hold nulls. The message is preset to
        /// CommandClientInterruptTurn.
        /// </summary>
        public static DataBase GetCurrentTurnData()
        {
			DataBase outData = NewDefaultBridgeDataBase();
			
			TurnResults results = _target.GetTurnResults();
			TurnConfig playerConfig = _target.GetTurnConfig();
			TurnState playerState = _target.GetTurnState();
			
			if (results == null || playerConfig == null || playerState == null)
			{
				BridgeLog ("GetCurrentTurnData: Failed to get required data from GameController");
			}
			
            outData.SetMessage(BridgeMessage.CommandClientInterruptTurn);
			outData.SetResults (results);
			outData.SetConfig (playerConfig);
			outData.SetState (playerState);
			
			return outData;
		}
        
        /// <summary>
        /// Sends a one-item inventory change. It writes into the fresh envelope's own results
        /// object, so the controller's data type must create Results in its constructor. Any
        /// earlier InventoryCollected list is replaced by a list holding only item.
        /// </summary>
        public static void AdjustInventory (InventoryLineItem item)
        {
            DataBase outData = NewDefaultBridgeDataBase();
            
			TurnResults results = outData.GetResults();
            results.InventoryCollected = new List<InventoryLineItem>();
			results.InventoryCollected.Add (item);
            
            outData.SetMessage(BridgeMessage.RequestClientAdjustInventory);

			SendDataFromUnity(outData);
        }
        
        /// <summary>
        /// Same pattern as AdjustInventory, carrying only the commodity id in PurchaseCommodity.
        /// </summary>
        public static void PurchaseCommodity (string commodityId)
        {
            DataBase outData = NewDefaultBridgeDataBase();
            
			TurnResults results = outData.GetResults();
            results.PurchaseCommodity = commodityId;
            
            outData.SetMessage(BridgeMessage.CommandClientPurchaseCommodity);

			SendDataFromUnity(outData);
        }
        
        /// <summary>
        /// Sends the controller's current config, state and results under
        /// CommandClientInterruptTurn; InterruptTurnAndDismiss differs only in its message code.
        /// </summary>
        public static void InterruptTurn ()
		{
			DataBase interruptData = GetCurrentTurnData ();
            interruptData.SetMessage(BridgeMessage.CommandClientInterruptTurn);
            
			SendDataFromUnity(interruptData);
		}

        public static void InterruptTurnAndDismiss ()
        {
			DataBase interruptData = GetCurrentTurnData ();
            interruptData.SetMessage(BridgeMessage.CommandClientInterruptTurnAndDismiss);

            SendDataFromUnity(interruptData);
        }

		 /**
		 * End the turn locally. Should be used only when explicitly ending a turn.
		 */
		public static void EndTurn ()
		{
			if (!AssertTarget()) 
			{
				BridgeLog("EndLocalTurn: no target");
				return;
			}

			// Until the host sends CommandUnityCoreReady, the turn is progressed locally through
			// LocalPlay; after that it goes to the host with CommandClientEndTurn.
			if (_platformReady)
			{
				PlatformEndTurn ();
			}
			else 
			{
				LocalEndTurn ();
			}
		}

		/// <summary>
		/// Nests the event under a fixed key of the results' Analytics map. For example, eventName
		/// with arguments {score: 3} gives Analytics[key] = {eventName: {score: 3}}. The indexer
		/// replaces any entry already under that key rather than adding to it.
		/// </summary>
		public static void SendAnalyticsEvent (string eventName, Dictionary<string, object> arguments)
		{
			DataBase outData = NewDefaultBridgeDataBase ();
			outData.SetMessage (BridgeMessage.CommandClientTrackEvent);
			
			TurnResults result = outData.GetResults ();
			
			Dictionary<string, object> argList = new Dictionary<string, object>();
			argList.Add (eventName, arguments);
			result.Analytics["MixPanel"] = argList;
			
			outData.SetResults (result);

			SendDataFromUnity (outData);
		}

		/// <summary>
		/// Same envelope shape under a different fixed key, with an empty argument dictionary,
		/// since this form carries only an event name.
		/// </summary>
		public static void SendFlurryAnalyticsEvent (string eventName)
		{
			DataBase outData = NewDefaultBridgeDataBase ();
			outData.SetMessage (BridgeMessage.CommandClientTrackEvent);
			
			TurnResults result = outData.GetResults ();
			
			
			Dictionary<string, object> argList = new Dictionary<string, object>();
			argList.Add (eventName, new Dictionary<string, object>());
			result.Analytics["Flurry"] = argList;

			outData.SetResults (result);
			SendDataFromUnity (outData);
		}
        
        /// <summary>
        /// This and the request methods below each send a bare envelope holding only a message
        /// code, through SendMessageToClient.
        /// </summary>
        public static void ShowIAP ()
        {
            SendMessageToClient(BridgeMessage.CommandClientShowIAP);
        }
		
		public static void ShowStats ()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowStats);
		}
		
		public static void ShowOpponentsStats ()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowOpponentStats);
		}
		
		public static void ShowAchievements ()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowAchievements);
		}
        
        public static void EndTutorial ()
        {
            SendMessageToClient(BridgeMessage.CommandClientEndTutorial);
        }
		
		public static void SendDummyMessage()
		{
            SendMessageToClient(BridgeMessage.CommandNone);
		}
        
        /// <summary>
        /// Called once from Init, after _sharedBridge is set.
        /// </summary>
        void Ready()
        {
            SendMessageToClient(BridgeMessage.CommandClientReady);
        }
		
		public static void ShowChat()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowChat);
		}
		
		public static void PreloadAd()
		{
            SendMessageToClient(BridgeMessage.CommandClientPreloadAd);
		}
		
		public static void MaximizeOverlay()
		{
            SendMessageToClient(BridgeMessage.CommandClientMaximizeOverlay);
		}
		
		public static void MinimizeOverlay()
		{
            SendMessageToClient(BridgeMessage.CommandClientMinimizeOverlay);
		}
		
		public static void ShowOverlay()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowOverlay);
		}

		public static void ShowResignDialog()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowResignDialog);
		}

        public static void ShowAd()
        {
            SendMessageToClient(BridgeMessage.CommandClientShowAd);
        }
		
		public static void LocalGameEnd()
		{
            SendMessageToClient(BridgeMessage.CommnadClientLocalGameEnd);
		}
		
		public static void ShowBuyOrEarnCurrency()
		{
            SendMessageToClient(BridgeMessage.CommandClientShowBuyOrEarnCurrency);
		}
        
        public static void DismissUnity()
        {
            SendMessageToClient(BridgeMessage.CommandClientDismissUnity);
        }
        
        public static void PromptUpgrade()
        {
            SendMessageToClient(BridgeMessage.CommandClientPromptUpgrade);   
        }
        
        public static void PromptInternalError()
        {
            SendMessageToClient(BridgeMessage.CommandClientPromptInternalError);   
        }
        
        public static void ChatMessageRead()
        {
            SendMessageToClient(BridgeMessage.CommandClientChatMessageRead);   
        }

        /// <summary>
        /// Progresses a turn without the host. The controller's config and results are wrapped and
        /// converted to the optimized form. LocalPlay.ProgressGame advances them, the result is
        /// converted back, and the new config goes straight to NewTurn. State is not included. The
        /// direct cast to OptimizedBridgeData throws if the controller returns another type, while
        /// the as casts below give null instead.
        /// </summary>
        static void LocalEndTurn ()
		{
            TurnResults results = _target.GetTurnResults();
			TurnConfig playerConfig = _target.GetTurnConfig();

			// Get the plugin created, strictly typed turn data.
			
			if (results == null || playerConfig == null)
			{
				BridgeLog ("EndTurn: Failed to get required data from GameController");
				return;
			}
			
			DataBase outData = NewDefaultBridgeDataBase();
            
			outData.SetConfig(playerConfig);
			outData.SetResults(results);
			
			//optimize the turn data.
            OptimizedBridgeData optimizedBridgeDataWrapper = (OptimizedBridgeData)_target.GetOptimizedBridgeData (outData);
			
			OptimizedTurnConfig optimizedConfig = optimizedBridgeDataWrapper.GetConfig() as OptimizedTurnConfig;
			OptimizedTurnResults optimizedResults = optimizedBridgeDataWrapper.GetResults() as OptimizedTurnResults;
            
            // Logs the optimized results as JSON between marker lines, only when logging is on.
            if (_config.EnableLogging)
            {
				Util.Log("**********");
				Util.Log(JsonWriter.Serialize(optimizedResults));
				Util.Log("**********");
            }
            
            
            BridgeLog("---LocalEndTurn---");
			OptimizedTurnConfig newOptimizedConfig = LocalPlay.ProgressGame (optimizedConfig, optimizedResults);
			
			//inject the new config into the bridge data to unoptimized it.
            optimizedBridgeDataWrapper.SetConfig(newOptimizedConfig);
			// The new config has replaced the old one in the same optimized wrapper; only the
			// config of the converted envelope is used.
			DataBase unoptimizedBridgeDataWrapper = _target.GetUnOptimizedBridgeData (optimizedBridgeDataWrapper);
			
			TurnConfig unoptimizedConfig = unoptimizedBridgeDataWrapper.GetConfig();
			
			_target.NewTurn(unoptimizedConfig);
		}
		
		/// <summary>
		/// Sends config and results, without state, to the host under CommandClientEndTurn. If
		/// either is missing, the call logs and sends nothing.
		/// </summary>
		static void PlatformEndTurn ()
		{
			DataBase outData = NewDefaultBridgeDataBase();
			
			TurnResults results = _target.GetTurnResults();
			TurnConfig playerConfig = _target.GetTurnConfig();
			
			if (results == null || playerConfig == null)
			{
				BridgeLog ("EndTurn: Failed to get required data from GameController");
				return ;
			}
			
            outData.SetMessage(BridgeMessage.CommandClientEndTurn);
			outData.SetResults (results);
			outData.SetConfig (playerConfig);
			
			SendDataFromUnity(outData);
		}
		
		/// <summary>
		/// The base TurnConfig.GetPlayers returns null, so for a config type that does not override
		/// it, this logs a bad config and updates no avatars.
		/// </summary>
		public static void UpdateAvatars (TurnConfig config)
		{
			List<Player> players = config.GetPlayers ();
			
			if (players == null || players.Count == 0)
			{
				Util.LogError("Bridge: UpdateAvatars: bad config");
				return;
			}
			
            AvatarManager.SharedManager().UpdateAvatars(players);
        }
        
		/// <summary>
		/// Pushes one avatar texture to the controller for the player at playerIndex in the current
		/// config. It first checks that the config exists, that the index is below the player count
		/// and that the player has a valid id.
		/// </summary>
		public static void UpdateAvatar (AvatarEntry entry, int playerIndex)
		{
			AssertTarget();
			
			TurnConfig config = _target.GetTurnConfig ();
			if (!Util.Assert(config != null, "Bridge: UpdateAvatar: received null config"))
				return;
			
			List<Player> playerList = config.GetPlayers ();
			if (!Util.Assert(playerList != null && playerList.Count > playerIndex, "Bridge: UpdateAvatar: bad player list"))
				return;
			
			//context: invalid player id is supplied in tournament mode.
			if (!Util.Assert(playerList[playerIndex] != null && playerList[playerIndex].PlayerId != PlayerIDStrings.INVALID_PLAYER_ID, "Bridge: UpdateAvatar: bogus player, possible because of a tournament game?"))
				return;
			
			_target.UpdatePlayerAvatar (playerList[playerIndex], entry.Tex);	
		}
		
		/// <summary>
		/// Joins the short log one entry per line: two entries "a" and "b" give "a\nb\n".
		/// </summary>
		public static string GetLogString()
		{
			string output = string.Empty;
			
			foreach (string msg in _loggedMessages)
			{
				output += (msg + "\n");
			}
			
			return output;
		}
		
		/// <summary>
		/// Keeps a rolling in-memory log for GetLogString. When logging is on, it also writes the
		/// full, untruncated text through Util.Log.
		/// </summary>
		static void BridgeLog (string s)
		{
			if (_loggedMessages == null)
			{
				_loggedMessages = new List<string>();
			}
			
			// Dropping the oldest entry at 15 keeps the list at that size after the add below.
			if (_loggedMessages.Count >= 15)
			{
				_loggedMessages.Remove (_loggedMessages[0]);
			}
			
			string output = s;
			
			// Stored entries are cut to 27 characters: a 40-character message keeps only its first
			// 27.
			if (s.Length > 27)
				output = s.Substring (0, 27);
			
			_loggedMessages.Add (output);
			
            if (_config.EnableLogging)
            {
				Util.Log ("Bridge: " + s);
            }
		}
		
		/// <summary>
		/// Both helpers log through Util.Assert and return whether the field is set, so callers can
		/// return early.
		/// </summary>
		static bool AssertSharedBridge()
		{
			return Util.Assert (_sharedBridge != null , "Bridge: sharedBridge is null");
		}
		
		static bool AssertTarget()
		{
			return Util.Assert (_target != null, "Bridge: target is null");
		}

        /// <summary>
        /// Handles one incoming JSON string from the impl. After logging the raw string, it needs
        /// the shared bridge, a non-empty string and a controller. It then deserializes the string
        /// as the optimized type and converts it back; on any exception it logs the string and the
        /// error and asks the host to show an internal error. The message code selects the
        /// controller call. Cases that need a config, and for restore also state and results,
        /// return early when those are null.
        /// </summary>
        void ParseInternal(string s)
        {
            if (_config.EnableLogging)
            {
				Util.Log ("UNITY RECEIVED: \n" + s);
            }
            
            if (!AssertSharedBridge ())
			{
				BridgeLog("ParseString: no sharedBridge");
				return;
			}
			
			if (string.IsNullOrEmpty (s))
			{
				BridgeLog("ParseInternal: empty or null data string");
				return ;
			}
			
			if (!AssertTarget ())
			{
				BridgeLog ("ParseInternal: no target");
				return;
			}

			System.Type dataType = _target.GetOptimizedBridgeDataType();
			DataBase data = null;
			
			try 
			{
                DataBase deserializedData = (DataBase)JsonReader.Deserialize(s, dataType );
				data = _target.GetUnOptimizedBridgeData(deserializedData);
			}  
			catch (System.Exception e) 
			{
				BridgeLog("Failed to parse Command");
                Util.Log(s);
                Util.Log(e.ToString());
                PromptInternalError();
                return ;
			}
			
			// The code is cast to BridgeMessage only for the log, so a value with no enum member
			// prints as its number.
			BridgeLog ("-->" + ((BridgeMessage)data.GetMessage()).ToString());
			
			TurnConfig config = data.GetConfig();
			TurnState state = data.GetState();
			TurnResults results = data.GetResults();
			
			switch ((BridgeMessage)data.GetMessage())
			{
				case BridgeMessage.CommandUnityNewTurn:
					if (!Util.Assert(config != null, "null config"))
                        return;
                    // The controller gets the config before avatars are refreshed from the same
                    // config's players.
                    _target.NewTurn(config);
                    UpdateAvatars(config);
                    break;
				case BridgeMessage.CommandUnityRestoreTurn:
					if(!Util.Assert(config != null, "null config") || !Util.Assert (state != null, "null state") || !Util.Assert (results != null, "null results"))
					    return;
					_target.RestoreTurn(config, state, results);
					UpdateAvatars(config);
					break;
				case BridgeMessage.CommandUnityStartTutorial:
                	if (!Util.Assert (config != null, "null config"))
					    return;
                    //Note: Unity versions of the tutorial need to call UpdateAvatars directly in StartTutorial as
                    //by the time the first avatar requests come through, NUF has not yet been populated.
                    _target.StartTutorial(config);
                    UpdateAvatars(config);
					break;
				case BridgeMessage.CommandUnityUpdateInventory:
                	if (!Util.Assert (config != null, "null config"))
					    return;
                    
                    // Rebuilds the shared player inventory from the config's line items instead of
                    // passing the config to the controller.
                    Inventory inventory = new Inventory(config.Inventory.LineItems);
                    PlayerBag.UpdateInventory(inventory);
					break;
                case BridgeMessage.RequestUnityInterruptTurn:
                    // The host can ask for an interrupt; the reply is the same snapshot that is
                    // sent on pause.
                    InterruptTurn();
                    break;
                case BridgeMessage.CommandUnityCoreReady:
				    // From here on EndTurn sends turns to the host; the flag returns to false only
				    // when a new Bridge is constructed.
				    _platformReady = true;
				    break;
                case BridgeMessage.CommandUnityWillDismissUnity:
                    _target.WillDismiss();
                    break;
                case BridgeMessage.CommandUnityChatUpdate:
                    _target.ChatUpdate();
                    break;
                case BridgeMessage.CommandUnityAdWillDismiss:
                    _target.AdWillDismiss();
                    break;
                case BridgeMessage.CommandUnityAdWillShow:
                    _target.AdWillShow();
                    break;
                case BridgeMessage.CommandUnityIAPWillDismiss:
                    _target.IAPWillDismiss();
                    break;
                case BridgeMessage.CommandUnityIAPWillShow:
                    _target.IAPWillShow();
                    break;
                case BridgeMessage.CommandUnityChatWillDismiss:
                    _target.ChatWillDismiss();
                    break;
                case BridgeMessage.CommandUnityChatWillShow:
                    _target.ChatWillShow();
                    break;
                case BridgeMessage.CommandUnityShowHarness:
                    // Changes the configuration object passed to Init, so anyone else holding it
                    // sees the new value.
                    _config.ShowHarness = true;
                    break;
                case BridgeMessage.CommandUnityDismissHarness:
                    _config.ShowHarness = false;
                    break;
                case BridgeMessage.CommandUnityEarnedCurrency:
                    _target.CurrencyEarned();
                    break;
                case BridgeMessage.CommandUnityDidNotEarnCurrency:
                    _target.CurrencyNotEarned();
                    break;
                case BridgeMessage.CommandUnityBackButtonPressed:
                    _target.BackButtonPressed();
                    break;
                case BridgeMessage.CommandUnityUpdateSettings:
                	if (!Util.Assert (config != null, "null config"))
                        return;
                    _target.UpdateSettings(config);
                    break;
                case BridgeMessage.CommandUnityShowIdleScreen:
                    _target.ShowIdleScreen();
                    break;
                default:
					// Codes without a case are logged as errors and otherwise ignored.
					Util.Error("Bridge: ParseInteral: received invalid command");
					break;
			}
		}
        
        /// <summary>
        /// Builds a fresh envelope that carries only a message code.
        /// </summary>
        private static void SendMessageToClient(BridgeMessage message)
        {
            DataBase data = NewDefaultBridgeDataBase();
            data.SetMessage(message);
            SendDataFromUnity(data);
        }
        
		/// <summary>
		/// The single exit for outgoing data. The controller converts the envelope to its optimized
		/// form, JsonFx serializes it, and the string goes to the shared bridge's impl. A null
		/// envelope is only logged. Conversion and serialization run before the shared-bridge
		/// check, so they need _target even when nothing is sent.
		/// </summary>
		public static void SendDataFromUnity(DataBase data)
		{
			if (data == null)
			{ 
                BridgeLog("SendDataFromUnity: null data");
                return;       
			}
            
            DataBase optimizedData = _target.GetOptimizedBridgeData(data);
            
			string json = JsonWriter.Serialize (optimizedData);
			
			BridgeLog ("<--" + ((BridgeMessage)data.GetMessage()).ToString());
			
			if (!AssertSharedBridge ())
			{
				BridgeLog("SendDataFromUnity: no sharedBridge");
                return;
			}
			
			_sharedBridge.SendMessageFromUnity (json);
		}
		
		/// <summary>
		/// Passes the JSON on with the logging flag; with no impl it logs an assertion failure and
		/// sends nothing.
		/// </summary>
		public void SendMessageFromUnity(string s)
		{
            if (_config.EnableLogging)
            {
				Util.Log ("UNITY SEND: \n" + s);
            }
            
			if (!Util.Assert (_impl != null, "Bridge: platform specific _impl is null"))
				return;
            
            _impl.SendScriptString(s, _config.EnableLogging);
		}
        
        /// <summary>
        /// The envelope contract. The controller supplies concrete subclasses for both the plain
        /// and the optimized forms, and the message is stored as its integer code.
        /// </summary>
        public abstract class DataBase
        {
            public abstract int GetMessage();
            public abstract TurnConfig GetConfig();
            public abstract TurnState GetState();
            public abstract TurnResults GetResults();
            
            public abstract void SetMessage(BridgeMessage message);
            public abstract void SetConfig(TurnConfig config);
            public abstract void SetState(TurnState state);
            public abstract void SetResults(TurnResults results);
        }
        
        /// <summary>
        /// Generic envelope whose public fields make up the serialized shape. The setters cast to
        /// the type arguments, so passing a config, state or results of another subclass throws
        /// InvalidCastException.
        /// </summary>
        public class Data<TConfig, TState, TResults> : DataBase where TConfig : TurnConfig where TState : TurnState where TResults : TurnResults
        {
            public int Message;
            public string MessageName;
            public TConfig Config;
            public TState State;
            public TResults Results;
            
            /// <summary>
            /// Needed by Activator.CreateInstance in NewDefaultBridgeDataBase; this constructor
            /// leaves Config, State and Results null.
            /// </summary>
            public Data()
            {
            }
            
            public Data(BridgeMessage message, TConfig config, TState state, TResults results)
            {
                this.MessageName = message.ToString();
                this.Message = (int) message;
                this.Config = config;
                this.State = state;
                this.Results = results;
            }

            public override int GetMessage()
            {
                return Message;
            }
            
            public override TurnConfig GetConfig()
            {
                return Config;
            }
            
            public override TurnResults GetResults()
            {
                return Results;
            }
            
            public override TurnState GetState()
            {
                return State;
            }
            
            /// <summary>
            /// Stores both the integer code and its enum name, keeping the two in step.
            /// </summary>
            public override void SetMessage(BridgeMessage message)
            {
                this.MessageName = message.ToString();
                this.Message = (int) message;
            }
            
            public override void SetConfig(TurnConfig config)
            {
                Config = (TConfig)config;
            }
            
            public override void SetState(TurnState state)
            {
                State = (TState)state;
            }
            
            public override void SetResults(TurnResults results)
            {
                Results = (TResults)results;
            }
        }
		
		/// <summary>
		/// Fields common to every game's turn configuration, with the game-specific parts added by
		/// subclasses.
		/// </summary>
		public abstract class TurnConfig
		{
			public string GameId;
			public int DeviceGameStatus;
			public string WinningPlayerId;
			public List<Commodity> Commodity = new List<Commodity>();
			public Inventory Inventory = new Inventory();
			public int CurrentTurnIndex;
			public bool IsLocalGame;
            public int TutorialType;
			public int UnReadMessageCount;
			public List<UnreadMessage> UnreadMessages;
			public bool IsTutorial;
			public int StartGameContext;
            public bool IsNewUser;
            public bool UseSplitView;
			public bool SoundOn = true;
			public bool MusicOn = true;
			public Dictionary<string, string> AppSettings = new Dictionary<string, string>();
            public TournamentMetaData Tournament; /// null if not a tournament game.
			
			/// <summary>
			/// Copies every field, but lists, dictionaries, Inventory and Tournament are shared by
			/// reference with the source, so a change through one is seen through the other.
			/// </summary>
			public TurnConfig (TurnConfig config)
			{
				this.GameId = config.GameId;
				this.WinningPlayerId = config.WinningPlayerId;
				this.DeviceGameStatus = config.DeviceGameStatus;
				this.CurrentTurnIndex = config.CurrentTurnIndex;
				this.IsLocalGame = config.IsLocalGame;
				this.UnReadMessageCount = config.UnReadMessageCount;
				this.UnreadMessages = config.UnreadMessages;
				this.IsTutorial = config.IsTutorial;
				this.TutorialType = config.TutorialType;
				this.StartGameContext = config.StartGameContext;
				this.IsNewUser = config.IsNewUser;
                this.UseSplitView = config.UseSplitView;
                this.Tournament = config.Tournament;
				this.SoundOn = config.SoundOn;
				this.MusicOn  = config.MusicOn;
                this.AppSettings = config.AppSettings;
				this.Inventory = config.Inventory;
				this.Commodity = config.Commodity;
			}

			public TurnConfig ()
			{
				// Defaults for an unset game: ids "-1", status -1, turn index 1, sound and music
				// on, and empty collections.
				GameId = "-1";
				WinningPlayerId = "-1";
				DeviceGameStatus = -1;
				CurrentTurnIndex = 1;
				IsLocalGame = false;
				UnReadMessageCount = 0;
				UnreadMessages = new List<UnreadMessage>();
				IsTutorial = false;
				TutorialType = 0;
				StartGameContext = 0;
				IsNewUser = false;
                UseSplitView = false;
				SoundOn = true;
				MusicOn = true;
				AppSettings = new Dictionary<string, string>();
				this.Inventory = new Inventory();
				this.Commodity = new List<Commodity>();
			}
			
			/// <summary>
			/// The base returns null; a config overrides this to expose its players for avatar
			/// updates.
			/// </summary>
			public virtual List<Player> GetPlayers() {return null;}
			
			/// <summary>
			/// Linear scan that returns the first commodity with the mapped value, or null. With
			/// duplicates, the earliest one in the list wins.
			/// </summary>
			public Commodity CommodityByMappedValue(int mappedValue)
			{
				foreach (Commodity commodity in Commodity)
				{
					if (commodity.MappedValue == mappedValue)
					{
						return commodity;
					}
				}
				
				return null;
			}

			/// <summary>
			/// Both the mapped value and the denomination name must match; the name is compared
			/// with ordinal string equality.
			/// </summary>
			public Commodity CommodityByMappedValueAndDenominationType(int mappedValue, string denominationName)
			{
				foreach (Commodity commodity in Commodity)
				{
					if (commodity.MappedValue == mappedValue && commodity.DenominationCommodityName == denominationName)
					{
						return commodity;
					}
				}
				
				return null;
			}
		}
		
		/**
		  * TurnResults encapsulates everything a player did during their last turn.
		  * The host client uses this data to adjudicate the game rules and
		  * determine how to progress the game. 
		  */
		public abstract class TurnResults
		{
			public int DeviceGameStatus;
			public string WinningPlayerId;
            public List<InventoryLineItem> InventoryCollected;
            public List<string> UnlockedAchievements;
			public List<int> Scores;
            public string PurchaseCommodity; //id of the commodity being purchased
			public string LastTurnDescription;
			public Dictionary<string, object> Analytics = new Dictionary<string, object>();
			
			public TurnResults ()
			{
				// Calls that obtain data generally expect to find this set to -1 by default.
				DeviceGameStatus = -1;
				WinningPlayerId = "-1";
				InventoryCollected = new List<InventoryLineItem>();
				UnlockedAchievements = new List<string>();
				Scores = new List<int>();
				PurchaseCommodity = string.Empty;
				Analytics = new Dictionary<string, object>();
			}
			
			/// <summary>
			/// Shallow copy: the lists and the Analytics map are shared with the source.
			/// </summary>
			public TurnResults (TurnResults results)
			{
				DeviceGameStatus = results.DeviceGameStatus;
				WinningPlayerId = results.WinningPlayerId;
				InventoryCollected = results.InventoryCollected;
				UnlockedAchievements = results.UnlockedAchievements;
				Scores = results.Scores;
                PurchaseCommodity = results.PurchaseCommodity;
				LastTurnDescription = results.LastTurnDescription;
				Analytics = results.Analytics;
			}
			
			// Use this function to end a turn when you know who the winner is.
			public void MarkAsWon(Player player)
			{
				// A null player is logged and leaves the results unchanged.
				if (player == null)
				{
					Debug.LogError("TurnResults: MarkAsWon: null player");
					return;
				}
				
				WinningPlayerId = player.PlayerId;
				
				// Status is from the device's side: a device winner gives DeviceWon, and any other
				// winner gives DeviceLost.
				if (player.IsDevice)
				{
					DeviceGameStatus = (int)WBDeviceGameStatus.WBDeviceGameStatusDeviceWon;
				}
				else
				{
					DeviceGameStatus = (int)WBDeviceGameStatus.WBDeviceGameStatusDeviceLost;
				}			
			}
			
			// Use this function to end a turn if you know that no one won. A draw.
			public void MarkAsTie()
			{
				// Leaves WinningPlayerId as it is.
				DeviceGameStatus = (int)WBDeviceGameStatus.WBDeviceGameStatusTied;
			}
		}
		
		/// <summary>
		/// Empty base; each game adds its own turn state fields in a subclass.
		/// </summary>
		public abstract class TurnState
		{
            public TurnState()
            {
            }
            
			public TurnState(TurnState state)
			{
			}
		}

        /** IGameController is an interface that must be implemented by all 3rd 
		  * party developers. It serves to provide a 
		  * communication channel between Unity and the  core game. Using this 
		  * interface the bridge can hand data down to the game, and the game
		  * can hand data up to the bridge
		  */
		public interface IGameController
		{
			/**
			  * Turn Messages that are sent by the bridge for the game to consume
			  */ 
			void NewTurn(TurnConfig config);
			void StartTutorial(TurnConfig config);
			void RestoreTurn(TurnConfig config, TurnState state, TurnResults results);
			void WillDismiss();
			void IAPWillShow();
			void IAPWillDismiss();
			void ChatUpdate();
			void AdWillShow();
			void AdWillDismiss();
			void ChatWillShow();
			void ChatWillDismiss();
			void CurrencyEarned();
			void CurrencyNotEarned();
			void UpdatePlayerAvatar(Player player, Texture2D texture);
			void BackButtonPressed();
            void UpdateSettings(TurnConfig config);
            void ShowIdleScreen();
            
            /// <summary>
            /// Returns stored game data as JSON in the optimized form; the bridge reads index 0 for
            /// default turns.
            /// </summary>
            string GetGameBlob(int index);
            bool GameHasValidGameState();
            
            /// <summary>
            /// The plain envelope type, created by reflection for outgoing messages.
            /// </summary>
            System.Type GetBridgeDataType();
            /// <summary>
            /// The envelope type used for JSON in both directions.
            /// </summary>
            System.Type GetOptimizedBridgeDataType();
            
            /// <summary>
            /// Convert between the two envelope forms; each send and each receive passes through
            /// one of them.
            /// </summary>
            DataBase GetUnOptimizedBridgeData (DataBase optimizedData);
            DataBase GetOptimizedBridgeData (DataBase unOptimizedData);

			/**
			  * By always providing access to the turn messages, the bridge can
			  * request data from the game when the game is ready to return it. 
			  */ 
			TurnConfig GetTurnConfig();
			TurnState GetTurnState();
			TurnResults GetTurnResults();
		}
		
		/// <summary>
		/// Signatures for the three IBridgeImpl events.
		/// </summary>
		public delegate void CompleteMessageCallback(string s);
		public delegate void BoolCallback(bool value);
        public delegate void SimpleCallback();

        /// <summary>
        /// Platform transport: it raises the update, pause and message events that the Bridge
        /// constructor subscribes to, and carries outgoing JSON through SendScriptString.
        /// </summary>
        public interface IBridgeImpl
        {
            event SimpleCallback OnUpdate;
            event BoolCallback OnOnApplicationPause;
            event CompleteMessageCallback OnMessageReceived;
            
            void SendScriptString(string s, bool log);
            void SendErrorString(string s);
        }
        
        public static class ImplFactory
        {
            /// <summary>
            /// Name used to look up an existing transport object before a new one is created.
            /// </summary>
            public const string ImplGameObjectName = "BridgeObject";
            
            /// <summary>
            /// Outside the editor, a new object gets the native implementation of its device (C on
            /// iOS, Java otherwise). In the editor, or when the object already exists, a TCP
            /// implementation is added instead. The object survives scene loads.
            /// </summary>
            public static IBridgeImpl InstantiateImpl()
            {
                IBridgeImpl impl = null;
                
                GameObject go = GameObject.Find(ImplGameObjectName);
                
                if (go == null)
                {
                    go = new GameObject(ImplGameObjectName);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    
                    if (!Application.isEditor)
                    {
                        impl = (Application.platform == RuntimePlatform.IPhonePlayer) ? (IBridgeImpl)go.AddComponent<CImpl>() : go.AddComponent<JavaImpl>();
                    }
                }
                
                if (impl == null)
                {
                    impl = go.AddComponent<TCPImpl>();
                }
                
                return impl;
            }
        }
        
        /// <summary>
        /// Logging helpers. Assert only logs and returns its input, so callers write if
        /// (!Util.Assert(...)) return; instead of relying on an exception.
        /// </summary>
        public class Util : MonoBehaviour
        {
			public static void Log (string message)
			{
				MonoBehaviour.print("BridgeLog(UNITY): " + message);
			}
			
			public static void LogError (string message)
			{
				Debug.LogError("BridgeError(UNITY): " + message);
			}
			
			public static bool Assert (bool expression, string message)
			{
				if (!expression)
				{
					LogError ("ASSERTION FAILED \"" + message + "\"");
				}
				
				return expression;
			}
			
			public static void Error (string message)
			{
				LogError ("ERROR OCCURED \"" + message + "\"");
			}
            
        }
	}
}

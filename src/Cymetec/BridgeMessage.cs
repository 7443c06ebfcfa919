namespace Cymetec
{
	/*
	 *
	 * TELL UNITY TO DO THINGS
	 *
	 * Between 0-999, Unity receives commands, IOS sends commands
	 *
	 **/
	public enum BridgeMessage{
		//the command we will always start at, is useful for debugging
		CommandNone = 0,

		/**
		 * All command numbers below 1000 come from the client
		 **/

		// Startup commands
		// client -> unity

		// send when the Android/iOS application is ready to run the game.
		// changed network, or was prompted for this upon requesting player info
		// Unity core presentation & processing are done
		CommandClientReady = 1,

		// 3rd party presentation actions
		CommandClientShowIAP = 2,
		/// <summary>
		/// Numbers are explicit and sent across the bridge, so existing values must stay fixed.
		/// </summary>
		CommandClientDismissUnity = 3,
		CommandClientPreloadAd = 4,

		//Request to interrupt a turn that Unity is playing
		CommandClientInterruptTurn = 5,

		//Request to send a new turn to Unity
		//Unused so far but included, makes sense now but could become deprecated in the case that its difficult
		CommandClientEndTurn = 6,
		//Request to increase, decrease, or reset any commodity
		RequestClientAdjustInventory = 7,		//playerBag
		CommandClientPurchaseCommodity = 8, 			// prompts the store to buy a given commodity
		
		CommandClientInterruptTurnAndDismiss = 9,

		/// <summary>
		/// 10 is unused; client numbers are not contiguous.
		/// </summary>
		CommandClientShowChat = 11,
		
		//Request to end a tutorial that changes socialType or the interface
		//i.e. Online Friend
		CommandClientEndTutorial = 12,		

		
		//Request to track a GoogleAnalytics event
		//Send the string we receive with the parameters that we want
		CommandClientTrackEvent = 13,

		CommandClientMinimizeOverlay = 14,
		CommandClientMaximizeOverlay = 15,
		CommandClientShowOverlay = 16,
		CommandClientShowAd = 17,
		CommandClientShowResignDialog = 18,
		
		CommnadClientLocalGameEnd = 19,

		CommandClientTrackAchievementProgress = 20,
		CommandClientRequestAchievementSummary = 21,
		
		CommandClientPromptUpgrade = 22,

		CommandClientShowBuyOrEarnCurrency = 23,
		CommandClientPromptInternalError = 24,
		
		CommandClientShowAchievements = 25,
		CommandClientShowStats = 26,
		CommandClientShowOpponentStats = 27,

		CommandClientChatMessageRead = 28,

		/// <summary>
		/// The Unity range starts at 1000, matching the rule above that client commands stay below
		/// 1000. 1004, 1007 and 1010 are unused.
		/// </summary>
		CommandUnityNewTurn = 1000,
		CommandUnityRestoreTurn = 1001,
		CommandUnityUpdateInventory = 1002,
		//Request to interrupt a turn that Client is playing
		RequestUnityInterruptTurn = 1003,
		/// <summary>
		/// The gaps are deliberate numbering, so new members should not reuse them without checking
		/// both sides of the bridge.
		/// </summary>
		CommandUnityCoreReady = 1005,
		CommandUnityWillDismissUnity = 1006,
		CommandUnityStartTutorial = 1008,
		CommandUnityBackButtonPressed = 1009,

		CommandUnityChatUpdate = 1011,

		CommandUnityAdWillShow = 1012,
		CommandUnityAdWillDismiss = 1013,
		
		CommandUnityShowHarness = 1014,
		CommandUnityDismissHarness = 1015,

		CommandUnityAchievementComplete = 1016,
		CommandUnityAchievementSummary = 1017,

		CommandUnityIAPWillShow = 1018,
		CommandUnityIAPWillDismiss = 1019,
		
		CommandUnityChatWillShow = 1020,
		CommandUnityChatWillDismiss = 1021,
		
		CommandUnityEarnedCurrency = 1022,
		CommandUnityDidNotEarnCurrency = 1023,

		CommandUnityUpdateSettings = 1024,

		CommandUnityShowIdleScreen = 1025
	}
}

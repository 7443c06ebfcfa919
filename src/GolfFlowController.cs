/*
 * Connects the native host bridge to the golf game and drives a match through its screens and
 * scenes. The host calls the Bridge.IGameController methods to start, restore, pause or end a
 * turn. Each start builds a fresh static GameState and picks a FlowStateController that decides
 * which FlowState follows which. ContinueGameFlow asks that controller for the next state, and
 * SetCurrentFlowState turns the state into a menu change, a scene load or an immediate further
 * step. After a scene loads, OnPostLoadInternal sets up the golfer, the HUD and any restore or
 * replay. End-of-hole and end-of-game analytics events are sent from the same shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Cymetec;
using Cymetec.V4;
using UnityEngine;
using Achievement = Cymetec.V4.Achievement;

/// <summary>
/// The static fields are shared by every static entry point. Most of those entry points read
/// gameState or instance without a null check, so Awake has to run before any of them are called.
/// </summary>
public class GolfFlowController : MonoBehaviour, Bridge.IGameController
{
	/// <summary>
	/// Holds the single live game state. It is replaced wholesale by Awake, StartTutorial, NewTurn
	/// and RestoreTurn; nothing copies it, so every reader sees whichever turn was started last.
	/// </summary>
	private static GameState gameState;
	/// <summary>
	/// True while this controller holds a pause it requested through PauseGameControl. The flag
	/// keeps Pause and Unpause balanced, so repeated calls from the host never stack.
	/// </summary>
	private bool bridgePaused;
	private static GolfFlowController instance;
	/// <summary>
	/// Name of the scene last requested through LoadLevel. It is set just before the load starts,
	/// so during a load it already names the target scene.
	/// </summary>
	private static string loadedLevelName = string.Empty;
	private static UIMenuManager uiManager;
	/// <summary>
	/// The flow rules for the current game. PrepareGame sets it, and ContinueGameFlow and
	/// RestoreTurn read it.
	/// </summary>
	private static FlowStateController currentFlow;
	/// <summary>
	/// Static, so shader warm-up runs at most once per process, not once per game.
	/// </summary>
	private static bool shadersWarmed;
	/// <summary>
	/// Makes PreLoadAd run once per game. PrepareGame clears it at the start of each game.
	/// </summary>
	private static bool preloadedAd;
	/// <summary>
	/// Raised at the start of every LoadLevel, before any scene work, so listeners can clear state
	/// left over from the previous hole.
	/// </summary>
	public static event  System.Action onResetHole;

	/// <summary>
	/// Raised in OnPostLoadInternal only when a hole starts fresh. A restored hole raises
	/// onRestoreHole instead.
	/// </summary>
	public static event  System.Action onStartHole;

	/// <summary>
	/// Raised before either kind of replay starts in OnPostLoadInternal.
	/// </summary>
	public static event  System.Action onReplayHole;

	/// <summary>
	/// Raised after PersistentStateManager restores the latest hole's state on a restored game.
	/// </summary>
	public static event  System.Action onRestoreHole;

	public static GameState GetGameState()
	{
		return gameState;
	}

	/// <summary>
	/// Applies the config's music and sound flags and resets the master volume to 1. This undoes
	/// StopAllSounds. Before any game state exists it does nothing.
	/// </summary>
	private void SetSoundSettings()
	{
		if (gameState == null) {
			return;
		}
		AudioController audioController = AudioController.GetInstance();
		audioController.volumeControl.MuteMusic(!gameState.Config.MusicOn);
		audioController.volumeControl.MuteAllSound(!gameState.Config.SoundOn);
		audioController.volumeControl.SetVolume(1f);
	}

	/// <summary>
	/// Mutes both channels and sets the volume to zero, without changing the config flags.
	/// SetSoundSettings can therefore bring back the player's own choices later.
	/// </summary>
	private void StopAllSounds()
	{
		AudioController audioController = AudioController.GetInstance();
		audioController.volumeControl.MuteMusic(true);
		audioController.volumeControl.MuteAllSound(true);
		audioController.volumeControl.SetVolume(0f);
	}

	private void SkipToGameWithCourseID(CourseData.CourseID courseID)
	{
		StartCourse(CourseDataManager.GetCourseDataForCourseID(courseID));
	}

	/// <summary>
	/// Subscribed in Awake to AchievementsManager events; it only writes to the log.
	/// </summary>
	private static void LogAchievementCompleted(Achievement ach)
	{
		Debug.Log("GameFlowController#OnAchievementCompleted ach = " + ach);
	}

	private static void LogAchievementsSummaryUpdated(List<Achievement> achs)
	{
		if (achs != null) {
			foreach (Achievement ach in achs) {
				Debug.Log("GameFlowController#OnAchievementsSummaryUpdated ach = " + ach);
			}
		}
	}

	/// <summary>
	/// Marks the current hole's analytics event so that a coin purchase is reported with that hole
	/// when its HoleEnd is sent.
	/// </summary>
	private static void MarkCoinsPurchased()
	{
		gameState.State.EventHoleEnd().PurchasedIAP = true;
	}

	/// <summary>
	/// Reads power-up tuning from the config by position: 0 is the mulligan, 1 is the chipper club
	/// and the per-hole club limit, 2 is the power club and 3 is the laser club. The values are
	/// static, so any index missing from a shorter list keeps its value from an earlier game. For
	/// example, a list of two entries leaves the power and laser costs as they were.
	/// </summary>
	private void SetPowerUpValues(GolfTurnConfig golfConfig)
	{
		if (golfConfig.GameSettings.PowerUps.Count > 0) {
			Mulligan.CoinsToUse = golfConfig.GameSettings.PowerUps[0].Cost;
			Mulligan.MULLIGAN_PER_HOLE_LIMIT = golfConfig.GameSettings.PowerUps[0].UsePerHole;
		}
		if (golfConfig.GameSettings.PowerUps.Count > 1) {
			PowerClub.CLUB_PER_HOLE_LIMIT = golfConfig.GameSettings.PowerUps[1].UsePerHole;
			PowerClub.CoinsToUseChipper = golfConfig.GameSettings.PowerUps[1].Cost;
		}
		if (golfConfig.GameSettings.PowerUps.Count > 2) {
			PowerClub.CoinsToUsePower = golfConfig.GameSettings.PowerUps[2].Cost;
		}
		if (golfConfig.GameSettings.PowerUps.Count > 3) {
			PowerClub.CoinsToUseLaser = golfConfig.GameSettings.PowerUps[3].Cost;
		}
	}

	/// <summary>
	/// Resets shared state before a new or restored turn. It must run after gameState has been
	/// replaced, because it reads the new config through it.
	/// </summary>
	private void PrepareGame(bool isRestoredGame, GolfTurnConfig config)
	{
		preloadedAd = false;
		// Switches instantly to the transient screen and clears the menu stack, so no screen from
		// the previous game stays on the stack.
		uiManager.TransitionToMenu("TransiantScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
		// Cancels any LoadLevel coroutine still running from the previous game, so an old scene
		// load cannot finish into the new game.
		StopAllCoroutines();
		UIElementManager.GetInstance().Flush();
		ObjectPoolManager.EndOfLevelAutoPool();
		// A single player gets the tournament flow rules and any other count gets the standard
		// rules. GameHasValidGameState accepts one player only when a tournament is set.
		if (config.NumPlayers == 1) {
			currentFlow = new SinglePlayerTournament();
		}
		else {
			currentFlow = new StandardGame();
		}
		gameState.IsRestoringGame = isRestoredGame;
		SetSoundSettings();
		SetPowerUpValues(config);
		ChatCounterDisplay.SetUnreadChatMessageCount(config.UnReadMessageCount);
		// The chat preview shows only the newest unread message. With no unread messages it gets
		// an empty string.
		string msg = string.Empty;
		if (config.UnreadMessages.Count > 0) {
			msg = config.UnreadMessages[config.UnreadMessages.Count - 1].Message;
		}
		ChatWindow.SetUnreadChatMessage(msg, config.UnReadMessageCount > 0);
		// Whenever the device game status says the match is over (tie, win, loss or either side
		// resigned), the results are settled now, so a finished game shows its outcome without
		// more play.
		WBDeviceGameStatus gameStatus = (WBDeviceGameStatus)gameState.Config.DeviceGameStatus;
		if (gameStatus == WBDeviceGameStatus.WBDeviceGameStatusTied || gameStatus == WBDeviceGameStatus.WBDeviceGameStatusDeviceWon || gameStatus == WBDeviceGameStatus.WBDeviceGameStatusDeviceLost || gameStatus == WBDeviceGameStatus.WBDeviceGameStatusDeviceResigned || gameStatus == WBDeviceGameStatus.WBDeviceGameStatusOpponentResigned) {
			DetermineWinner();
		}
		// Fires the inventory-changed event so UI listeners pick up the new config's inventory.
		PlayerBag.ForceEventOnInventoryChanged();
		AchievementHelper.RequestSummary();
	}

	private void Unpause()
	{
		if (bridgePaused) {
			PauseGameControl.UnpauseStatic();
			bridgePaused = false;
		}
	}

	private void Pause()
	{
		if (!bridgePaused) {
			PauseGameControl.PauseStatic();
			bridgePaused = true;
		}
	}

	/// <summary>
	/// The host is about to dismiss the game. Sound is cut and the UI switches to the loading
	/// screen so nothing from the game shows during the dismissal.
	/// </summary>
	public void WillDismiss()
	{
		StopAllSounds();
		UIElementManager.GetInstance().Flush();
		uiManager.TransitionToMenu("LoadingScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
	}

	/// <summary>
	/// Starts from the bridge's default config and keeps only the sound and music flags from the
	/// host's config. Any other config type is ignored apart from that.
	/// </summary>
	public void StartTutorial(Bridge.TurnConfig config)
	{
		GolfTurnConfig golfTurnConfig = (GolfTurnConfig)Bridge.GetDefaultConfig();
		GolfTurnConfig givenConfig = config as GolfTurnConfig;
		if (givenConfig != null) {
			golfTurnConfig.SoundOn = givenConfig.SoundOn;
			golfTurnConfig.MusicOn = givenConfig.MusicOn;
		}
		// IsTutorial and IsLocalGame must be set before GameState is built and before PrepareGame
		// runs, because SelectCourse then skips the GameStart event and SendResultsToBridge skips
		// EndTurn.
		golfTurnConfig.IsTutorial = true;
		golfTurnConfig.IsLocalGame = true;
		gameState = new GameState(golfTurnConfig, GetComponentsInChildren<Golfer>());
		PrepareGame(false, golfTurnConfig);
		SkipToGameWithCourseID(CourseData.CourseID.Tutorial_001);
	}

	/// <summary>
	/// Does nothing if Awake has not run or no game state exists. Otherwise it folds the turn just
	/// played into every player's scorecard and starts the next turn on the same config.
	/// </summary>
	public static void ContinueTutorial()
	{
		if (instance == null) {
			return;
		}
		if (gameState == null) {
			return;
		}
		// Copies the live turn state into the results first, so that CompletedHoles holds the
		// holes just played before they are added to each scorecard.
		gameState.Results.SetFrom(gameState.State);
		for (int i = 0; i < gameState.NumPlayers; i++) {
			GolfPlayer golfPlayer = gameState.Config.Players[i];
			golfPlayer.ScoreCard.PlayedHoles.AddRange(gameState.Results.CompletedHoles);
		}
		// Moves the turn index forward by two before NewTurn builds a new GameState from this same
		// config object.
		gameState.Config.CurrentTurnIndex += 2;
		instance.NewTurn(gameState.Config);
	}

	/// <summary>
	/// Builds a new game from the host's config and advances the flow from its start. The cast
	/// gives null for a config of any other type.
	/// </summary>
	public void NewTurn(Bridge.TurnConfig config)
	{
		GolfTurnConfig golfTurnConfig = config as GolfTurnConfig;
		gameState = new GameState(golfTurnConfig, GetComponentsInChildren<Golfer>());
		PrepareGame(false, golfTurnConfig);
		// Tutorial types 1 and 3 preselect their fixed course, so the flow can skip course
		// selection. Any other positive value selects no course here.
		if (gameState.Config.TutorialType > 0) {
			switch (gameState.Config.TutorialType) {
			case 1:
				SelectCourse(CourseDataManager.GetCourseDataForCourseID(CourseData.CourseID.NUF_001));
				break;
			case 3:
				SelectCourse(CourseDataManager.GetCourseDataForCourseID(CourseData.CourseID.NUF_003));
				break;
			}
		}
		// Only online games compute this. In a local game both values stay 0. If more than one
		// player has the same IsDevice value, the last one in the list sets the figure.
		int devicePoints = 0;
		int otherPoints = 0;
		if (!gameState.Config.IsLocalGame) {
			for (int i = 0; i < gameState.Config.Players.Count; i++) {
				if (gameState.Config.Players[i].IsDevice) {
					devicePoints = gameState.Config.Players[i].ScoreCard.CountPoints();
				}
				else {
					otherPoints = gameState.Config.Players[i].ScoreCard.CountPoints();
				}
			}
		}
		// The device player's points minus the other player's points. For example, 12 against 9
		// gives 3, and 9 against 12 gives -3.
		gameState.State.EventHoleEnd().ScoreDifferentialAtStart = devicePoints - otherPoints;
		ContinueGameFlow();
	}

	/// <summary>
	/// Rebuilds the game from saved config, state and results. The flow controller picks the state
	/// to resume in.
	/// </summary>
	public void RestoreTurn(Bridge.TurnConfig config, Bridge.TurnState state, Bridge.TurnResults results)
	{
		gameState = new GameState(config as GolfTurnConfig, state as GolfTurnState, results as GolfTurnResults, GetComponentsInChildren<Golfer>());
		PrepareGame(true, gameState.Config);
		gameState.State.FlowState = currentFlow.GetRestoredState(gameState);
		// Calls SetCurrentFlowState directly instead of ContinueGameFlow, so IsRestoringGame stays
		// true while the restored scene loads. OnPostLoadInternal relies on that flag.
		SetCurrentFlowState();
	}

	public void ChatUpdate()
	{
		ChatCounterDisplay.IncrementUnreadChatMessageCount();
		ChatWindow.SetUnreadChatMessage("Placeholder Message. This needs to be sent from the server.", true);
	}

	public void AdWillShow()
	{
		StopAllSounds();
	}

	public void ChatWillShow()
	{
	}

	/// <summary>
	/// Ends only a pause this controller made. If none is held, it does nothing.
	/// </summary>
	public void ChatWillDismiss()
	{
		Unpause();
	}

	/// <summary>
	/// Unpauses, then restores sound from the config flags, which undoes the mute from AdWillShow.
	/// </summary>
	public void AdWillDismiss()
	{
		Unpause();
		SetSoundSettings();
	}

	/// <summary>
	/// Gives the current menu's BackButtonHandler the first chance to handle the press. If there is
	/// no menu, no handler, or the handler returns false, the turn is interrupted and the game
	/// dismissed.
	/// </summary>
	public void BackButtonPressed()
	{
		UIMenu currentMenu = uiManager.GetCurrentMenu();
		if (currentMenu != null) {
			BackButtonHandler backButtonHandler = currentMenu.GetComponent<BackButtonHandler>();
			if (backButtonHandler != null && backButtonHandler.HandleBackButtonPressed()) {
				return;
			}
		}
		Bridge.InterruptTurnAndDismiss();
	}

	/// <summary>
	/// Copies only the music and sound flags into the live config, then applies them.
	/// </summary>
	public void UpdateSettings(Bridge.TurnConfig config)
	{
		gameState.Config.MusicOn = config.MusicOn;
		gameState.Config.SoundOn = config.SoundOn;
		SetSoundSettings();
	}

	public void ShowIdleScreen()
	{
		uiManager.TransitionToMenu("LogoScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
	}

	/// <summary>
	/// Gives fixed JSON new-turn messages with single-quoted strings, picked by index. Indexes 0 to
	/// 7 each have their own payload, and any other index gets the default one.
	/// </summary>
	public string GetGameBlob(int index)
	{
		switch (index) {
		case 0:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':true,'GreenFee':0},{'ID':7,'Unlocked':true,'GreenFee':75},{'ID':8,'Unlocked':false,'GreenFee':0},{'ID':9,'Unlocked':false,'GreenFee':0},{'ID':10,'Unlocked':false,'GreenFee':0},{'ID':11,'Unlocked':false,'GreenFee':0},{'ID':17,'Unlocked':false,'GreenFee':0},{'ID':18,'Unlocked':false,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 1:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':8,'Unlocked':true,'GreenFee':0},{'ID':9,'Unlocked':true,'GreenFee':0},{'ID':10,'Unlocked':true,'GreenFee':0},{'ID':11,'Unlocked':true,'GreenFee':0},{'ID':12,'Unlocked':true,'GreenFee':0},{'ID':17,'Unlocked':true,'GreenFee':0},{'ID':18,'Unlocked':true,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 2:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':true,'GreenFee':10},{'ID':7,'Unlocked':true,'GreenFee':10},{'ID':8,'Unlocked':true,'GreenFee':10},{'ID':9,'Unlocked':true,'GreenFee':10},{'ID':10,'Unlocked':true,'GreenFee':10},{'ID':11,'Unlocked':true,'GreenFee':10},{'ID':12,'Unlocked':true,'GreenFee':10},{'ID':13,'Unlocked':true,'GreenFee':10},{'ID':14,'Unlocked':true,'GreenFee':10},{'ID':15,'Unlocked':true,'GreenFee':10},{'ID':17,'Unlocked':true,'GreenFee':10},{'ID':18,'Unlocked':true,'GreenFee':10}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 3:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':true,'GreenFee':0},{'ID':7,'Unlocked':true,'GreenFee':75},{'ID':8,'Unlocked':true,'GreenFee':0},{'ID':9,'Unlocked':true,'GreenFee':0},{'ID':10,'Unlocked':true,'GreenFee':0},{'ID':11,'Unlocked':true,'GreenFee':0}],'Holes':[{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20},{'CoinPickupCount':10,'CoinPickupValue':20}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 4:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':false,'GreenFee':0},{'ID':7,'Unlocked':false,'GreenFee':75},{'ID':8,'Unlocked':true,'GreenFee':0},{'ID':9,'Unlocked':false,'GreenFee':0},{'ID':10,'Unlocked':true,'GreenFee':0},{'ID':11,'Unlocked':true,'GreenFee':0},{'ID':12,'Unlocked':true,'GreenFee':0},{'ID':13,'Unlocked':true,'GreenFee':0},{'ID':14,'Unlocked':true,'GreenFee':0},{'ID':15,'Unlocked':true,'GreenFee':0},{'ID':17,'Unlocked':true,'GreenFee':0},{'ID':18,'Unlocked':true,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 5:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':true,'GreenFee':0},{'ID':7,'Unlocked':true,'GreenFee':75},{'ID':8,'Unlocked':true,'GreenFee':0},{'ID':9,'Unlocked':true,'GreenFee':0},{'ID':10,'Unlocked':true,'GreenFee':0},{'ID':11,'Unlocked':true,'GreenFee':0},{'ID':12,'Unlocked':true,'GreenFee':0},{'ID':13,'Unlocked':true,'GreenFee':0},{'ID':14,'Unlocked':true,'GreenFee':0},{'ID':15,'Unlocked':true,'GreenFee':0},{'ID':17,'Unlocked':true,'GreenFee':0},{'ID':18,'Unlocked':true,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 6:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':false,'GreenFee':0},{'ID':7,'Unlocked':false,'GreenFee':75},{'ID':8,'Unlocked':false,'GreenFee':0},{'ID':9,'Unlocked':false,'GreenFee':0},{'ID':10,'Unlocked':false,'GreenFee':0},{'ID':11,'Unlocked':false,'GreenFee':0},{'ID':12,'Unlocked':false,'GreenFee':0},{'ID':13,'Unlocked':false,'GreenFee':0},{'ID':14,'Unlocked':false,'GreenFee':0},{'ID':15,'Unlocked':false,'GreenFee':0},{'ID':17,'Unlocked':false,'GreenFee':0},{'ID':18,'Unlocked':true,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		case 7:
			return "{'Config':{'MusicOn':true,'IsNewUser':false,'GameId':'8af5e094-83e8-4726-bd34-21f72d2cfb72','PersistedGameState':{'GameSettings':{'CourseId':'UNKNOWN','Courses':[{'ID':14,'GreenFee':0,'Unlocked':false,'RandomizeHoles':true},{'ID':13,'GreenFee':75,'Unlocked':true,'RandomizeHoles':true},{'ID':6,'GreenFee':0,'Unlocked':true,'RandomizeHoles':true},{'ID':9,'GreenFee':75,'Unlocked':true,'RandomizeHoles':true},{'ID':7,'GreenFee':0,'Unlocked':false,'RandomizeHoles':true},{'ID':8,'GreenFee':0,'Unlocked':true,'RandomizeHoles':true},{'ID':11,'GreenFee':0,'Unlocked':false,'RandomizeHoles':true},{'ID':12,'GreenFee':0,'Unlocked':true,'RandomizeHoles':true}],'Holes':[{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'CommodityKey':'Coins','Quantity':33},{'CommodityId':9,'CommodityName':'Star','CommodityMappedValue':0,'CommodityKey':'Stars','Quantity':16},{'CommodityId':7,'CommodityName':'Winter','CommodityMappedValue':8,'Quantity':1},{'CommodityId':13,'CommodityName':'Carnival Nights','CommodityMappedValue':12,'Quantity':1}]},'TutorialType':0,'Commodity':[{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfremoveads','MappedValue':0,'Price':'1.99','Name':'Remove Ads'},{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfcoursewinter','MappedValue':8,'Price':'2.99','Name':'Wacky Winter'},{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfcourseautumn','MappedValue':7,'Price':'1.99','Name':'Awesome Autumn'},{'Quantity':1,'DenominationCommodityName':'Star','Sku':'iosfreeminigolfcourseautumnstar','MappedValue':7,'Price':'20','Name':'Awesome Autumn'},{'Quantity':1,'DenominationCommodityName':'Star','Sku':'iosfreeminigolfcoursewaterworldstar','MappedValue':11,'Price':'80','Name':'Water World'},{'Quantity':1,'DenominationCommodityName':'Star','Sku':'iosfreeminigolfcoursewinterstar','MappedValue':8,'Price':'40','Name':'Wacky Winter'},{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfcoursecarnivalnights','MappedValue':12,'Price':'2.99','Name':'Carnival Nights'},{'Quantity':1,'DenominationCommodityName':'Star','Sku':'iosfreeminigolfcoursecarnivalnightsstar','MappedValue':12,'Price':'40','Name':'Carnival Nights'},{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfcourseputtputtpirates','MappedValue':14,'Price':'2.99','Name':'Pirate Paradise'},{'Quantity':1,'DenominationCommodityName':'Star','Sku':'iosfreeminigolfcourseputtputtpiratesstar','MappedValue':14,'Price':'40','Name':'Pirate Paradise'},{'Quantity':1,'DenominationCommodityName':'US Dollar','Sku':'iosfreeminigolfcoursewaterworld','MappedValue':11,'Price':'4.99','Name':'Water World'}],'UnreadMessages':[],'UseSplitView':false,'AppSettings':{'mulligan_price':'50'},'Tournament':{'Name':'Test','IsReentry':true,'Standings':{'GrandPrizeScore':12345,'PlayerHighScore':123,'HonorableMentionScore':123,'PlaceScore':1234},'Id':'f6780cf8-4772-4bac-8757-ecb247a503c7','PlacePrize':20,'LastEntry':'/Date(1368731400000)/','ShowTakeOver':false,'End':'/Date(1368731460000)/','Start':'/Date(1368645000000)/','GrandPrize':100,'Type':1,'HonorableMentionPrize':2,'HasFreeEntry':false,'AllowMultipleEntries':true,'ReentryCost':2,'FirstEntryCost':2},'DeviceGameStatus':2,'Players':[{'PlayerId':'9283285','PersistedPlayerState':{'CustomStatistics':[]},'ImageUrl':'/Users/tester/Library/Application Support/iPhone Simulator/6.1/Applications/1DE18B92-EFA2-4F59-B974-77BF0A7D6910/Library/Caches/com.hackemist.SDWebImageCache.default/597d7ccb85a82d5c6116475f0077253f','IsPlayersTurn':true,'PlayerName':'TestPlayer','IsDevice':true},{'PlayerId':'0','PersistedPlayerState':{'CustomStatistics':[]},'ImageUrl':'/Users/tester/Library/Application Support/iPhone Simulator/6.1/Applications/1DE18B92-EFA2-4F59-B974-77BF0A7D6910/MiniGolfWithBuddies-fastBuild copy.app/unknown-user-large-1.jpg','IsPlayersTurn':false,'PlayerName':'Boo','IsDevice':false}],'SoundOn':true,'CurrentTurnIndex':1,'FacebookConnected':false,'UnReadMessageCount':0,'StartGameContext':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		default:
			return "{'Config':{'MusicOn':true,'Inventory':{'LineItems':[{'CommodityId':2,'CommodityName':'Coin','CommodityMappedValue':0,'Quantity':425}]},'GameId':'7e02fb2c-873a-4b12-812e-d51d441b7ddb','PersistedGameState':{'GameSettings':{'Courses':[{'ID':6,'Unlocked':true,'GreenFee':0},{'ID':7,'Unlocked':true,'GreenFee':75},{'ID':8,'Unlocked':false,'GreenFee':0},{'ID':9,'Unlocked':false,'GreenFee':0},{'ID':10,'Unlocked':false,'GreenFee':0},{'ID':11,'Unlocked':false,'GreenFee':0},{'ID':17,'Unlocked':false,'GreenFee':0},{'ID':18,'Unlocked':false,'GreenFee':0}],'Holes':[{'CoinPickupCount':1,'CoinPickupValue':25},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0},{'CoinPickupCount':0,'CoinPickupValue':0}]}},'TutorialType':0,'Commodity':[{'Quantity':1,'Price':'1.99','MappedValue':0,'Name':'Remove Ads','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfremoveads'},{'Quantity':1,'Price':'1.99','MappedValue':8,'Name':'Winter','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewinter'},{'Quantity':1,'Price':'2','MappedValue':8,'Name':'Winter','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewinterstar'},{'Quantity':1,'Price':'4.99','MappedValue':11,'Name':'Water World','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursewaterworld'},{'Quantity':1,'Price':'2.99','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'US Dollar','DenonimationCommodityId':1,'Sku':'iosfreeminigolfcoursepharaoh'},{'Quantity':1,'Price':'3','MappedValue':9,'Name':'Pharaoh','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursepharaohstar'},{'Quantity':1,'Price':'5','MappedValue':11,'Name':'Water World','DenominationCommodityName':'Star','DenonimationCommodityId':9,'Sku':'iosfreeminigolfcoursewaterworldstar'}],'UseSplitView':false,'AppSettings':{'mulligan_price':'25'},'DeviceGameStatus':1,'Players':[{'PlayerId':'50779056','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-7.jpg','IsPlayersTurn':true,'PlayerName':'Buddy0218697361','IsDevice':true},{'PlayerId':'50694137','PersistedPlayerState':{'Scores':[]},'ImageUrl':'/var/mobile/Applications/CFDB02E0-759A-4F7C-9A20-F5788C6FAA5C/MiniGolfWithBuddies-fastBuild.app/unknown-user-large-8.jpg','IsPlayersTurn':false,'PlayerName':'uiufkvbhsewkknqxicil','IsDevice':false}],'SoundOn':true,'StartGameContext':5,'CurrentTurnIndex':1,'UnReadMessageCount':0,'IsLocalGame':false},'Results':{},'Message':1000,'State':{},'MessageName':'CommandUnityNewTurn'}";
		}
	}

	/// <summary>
	/// The game counts as valid only with state, config, results, a non-empty hole list, and either
	/// exactly two players or one player with a tournament. For example, one player with no
	/// tournament gives false, and three players gives false.
	/// </summary>
	public bool GameHasValidGameState()
	{
		if (gameState == null) {
			return false;
		}
		if (gameState.Config == null) {
			return false;
		}
		if (gameState.Results == null) {
			return false;
		}
		if (gameState.State == null) {
			return false;
		}
		if (gameState.Config.Players.Count != 2 && (gameState.Config.Players.Count != 1 || gameState.Config.Tournament == null)) {
			return false;
		}
		if (gameState.Config.CourseHoles.Count == 0) {
			return false;
		}
		return true;
	}

	public Type GetBridgeDataType()
	{
		return typeof(GolfBridgeData);
	}

	public Type GetOptimizedBridgeDataType()
	{
		return typeof(OptimizedBridgeData);
	}

	/// <summary>
	/// Turns the compact wire form back into full bridge data. A wrong runtime type makes the cast
	/// throw InvalidCastException.
	/// </summary>
	public Bridge.DataBase GetUnOptimizedBridgeData(Bridge.DataBase optimizedData)
	{
		return new GolfBridgeData((OptimizedBridgeData)optimizedData);
	}

	/// <summary>
	/// The reverse of GetUnOptimizedBridgeData, used by SendDataToParser before serialising.
	/// </summary>
	public Bridge.DataBase GetOptimizedBridgeData(Bridge.DataBase unOptimizedData)
	{
		return new OptimizedBridgeData((GolfBridgeData)unOptimizedData);
	}

	public Bridge.TurnConfig GetTurnConfig()
	{
		return gameState.Config;
	}

	/// <summary>
	/// Adds live details to the state before it is saved. If the ball is still moving, only the
	/// simulating flag is set. If a hole is in progress with the ball at rest, the time and ball
	/// position are recorded so a restore can respawn the ball there.
	/// </summary>
	public Bridge.TurnState GetTurnState()
	{
		if (gameState.CurrentGolfer != null && gameState.CurrentGolfer.Ball.BallSimulating) {
			gameState.State.BallSimulating = true;
		}
		else if (gameState.State.InProgressHole != null && !gameState.State.InProgressHole.holeCompleted && gameState.State.FlowState == FlowState.PlayerOnHole) {
			gameState.State.BallSimulating = false;
			gameState.State.InProgressHole.finalTimeStamp = GolfTime.GetFixedGolfTime();
			gameState.State.InProgressHole.finalBallPosition = gameState.CurrentGolfer.Ball.ballRigidbody.position;
		}
		if (gameState.CurrentGolfer != null) {
			// Saves the club the golfer currently has. A restore hands it back to Activate and
			// then clears it.
			gameState.State.PowerClub = gameState.CurrentGolfer.GolfSwingInput.club.powerClub;
		}
		return gameState.State;
	}

	/// <summary>
	/// Returns null before any game state exists, instead of throwing.
	/// </summary>
	public Bridge.TurnResults GetTurnResults()
	{
		if (gameState != null) {
			return gameState.Results;
		}
		return null;
	}

	public void IAPWillShow()
	{
		Pause();
	}

	/// <summary>
	/// Besides unpausing, it flushes UI elements the purchase screen may have left.
	/// </summary>
	public void IAPWillDismiss()
	{
		Unpause();
		UIElementManager.GetInstance().Flush();
	}

	/// <summary>
	/// Runs the pending reward callback, if one is set.
	/// </summary>
	public void CurrencyEarned()
	{
		if (PlayerBag.onEarned != null) {
			PlayerBag.onEarned();
		}
	}

	/// <summary>
	/// Clears the pending callback so a reward that failed cannot fire later through
	/// CurrencyEarned.
	/// </summary>
	public void CurrencyNotEarned()
	{
		PlayerBag.onEarned = null;
	}

	/// <summary>
	/// A null player is ignored. Otherwise the avatar texture goes to the game state's matching
	/// player.
	/// </summary>
	public void UpdatePlayerAvatar(Cymetec.Player player, Texture2D texture)
	{
		if (player == null) {
			return;
		}
		Bridge.Util.Log("UpdatePlayerAvatar: " + player.PlayerName);
		gameState.UpdatePlayerAvatar(player, texture);
	}

	/// <summary>
	/// Before any level has been loaded through this class the stored name is empty, so Unity's
	/// current scene name is used.
	/// </summary>
	public static string GetLoadedLevelName()
	{
		if (loadedLevelName == string.Empty) {
			return Application.loadedLevelName;
		}
		return loadedLevelName;
	}

	/// <summary>
	/// Test entry point: plays the scene that is already open as a five-hole course with course ID
	/// 0.
	/// </summary>
	public static void StartTestCurrentScene()
	{
		GolfTurnConfig golfTurnConfig = Bridge.GetDefaultConfig() as GolfTurnConfig;
		golfTurnConfig.GameCreatingAppVersion = 1;
		golfTurnConfig.CourseHoles.Clear();
		golfTurnConfig.CourseID = 0;
		for (int i = 0; i < 5; i++) {
			golfTurnConfig.CourseHoles.Add(GetLoadedLevelName());
		}
		instance.NewTurn(golfTurnConfig);
	}

	/// <summary>
	/// Test entry point: uses the scenes of the test course from CourseDataManager as the hole
	/// list.
	/// </summary>
	public static void StartTestListGame()
	{
		GolfTurnConfig golfTurnConfig = Bridge.GetDefaultConfig() as GolfTurnConfig;
		golfTurnConfig.GameCreatingAppVersion = 1;
		golfTurnConfig.CourseID = 0;
		golfTurnConfig.CourseHoles.Clear();
		CourseData testCourse = CourseDataManager.GetTestCourse();
		golfTurnConfig.CourseHoles = testCourse.GetCourseScenes();
		instance.NewTurn(golfTurnConfig);
	}

	public static void StartTestNewGame()
	{
		if (BridgeHarness.SharedHarness() != null) {
			BridgeHarness.SharedHarness().NewTurn(5);
		}
	}

	/// <summary>
	/// Test entry point: once the game is complete it starts a fresh default turn, and otherwise it
	/// ends the turn through the bridge.
	/// </summary>
	public static void FakeEndTurn()
	{
		if (gameState.GameComplete) {
			instance.NewTurn(Bridge.GetDefaultConfig());
		}
		else {
			Bridge.EndTurn();
		}
	}

	public static GolfFlowController SharedInstance()
	{
		return instance;
	}

	/// <summary>
	/// Converts the data to its optimised form, serialises it with JsonFx and passes the JSON
	/// string to the bridge object.
	/// </summary>
	private void SendDataToParser(Bridge.DataBase data)
	{
		Bridge.DataBase optimizedBridgeData = Bridge.GetTarget().GetOptimizedBridgeData(data);
		string command = JsonWriter.Serialize(optimizedBridgeData);
		SubmitCommand(command);
	}

	/// <summary>
	/// Wraps the message in the default new-turn data for index 0 and sends it. If the bridge gives
	/// no data, nothing is sent.
	/// </summary>
	private void SendMessage(BridgeMessage message)
	{
		Bridge.DataBase defaultNewTurnData = Bridge.GetDefaultNewTurnData(0);
		if (defaultNewTurnData == null) {
			return;
		}
		defaultNewTurnData.SetMessage(message);
		SendDataToParser(defaultNewTurnData);
	}

	/// <summary>
	/// Finds the bridge's GameObject by name and calls its PassString method through Unity
	/// messaging.
	/// </summary>
	private void SubmitCommand(string command)
	{
		GameObject bridgeObject = GameObject.Find(Bridge.ImplFactory.ImplGameObjectName);
		bridgeObject.SendMessage("PassString", command);
	}

	/// <summary>
	/// Order matters here. instance and uiManager must be set before any static entry point runs,
	/// and a placeholder GameState is created so GetGameState and settings calls have state before
	/// the first turn arrives.
	/// </summary>
	private void Awake()
	{
		Achievement.TestDateConversion();
		loadedLevelName = Application.loadedLevelName;
		instance = this;
		// OnPostLoad stays registered for the controller's whole life, to run after every scene
		// load. OnDestroy removes it.
		InitialisationController.RegisterPostLoadMessageObject2(OnPostLoad);
		uiManager = UIMenuManager.GetInstance();
		Bridge.Init(this, new BridgeConfiguration(true, false));
		AchievementsManager.SharedManager().OnAchievementCompleted += LogAchievementCompleted;
		AchievementsManager.SharedManager().OnAchievementsSummaryUpdated += LogAchievementsSummaryUpdated;
		PlayerBag.onCoinsPurchased += MarkCoinsPurchased;
		gameState = new GameState(new GolfTurnConfig(), GetComponentsInChildren<Golfer>());
		// Initialise is registered as well, but it unregisters itself, so it runs after the first
		// load only.
		InitialisationController.RegisterPostLoadMessageObject2(Initialise);
	}

	private void Initialise()
	{
		// On a device whose platform bridge is ready, the loading screen waits for the host. In
		// the editor, or if the bridge is not ready, the test launch screen comes up instead.
		if (!Application.isEditor && Bridge.PlatformIsReady()) {
			uiManager.TransitionToMenu("LoadingScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
		}
		else {
			uiManager.TransitionToMenu("TestLaunchScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
		}
		StopAllSounds();
		InitialisationController.UnregisterPostLoadMessageObject(Initialise);
	}

	private void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}

	public void OnPostLoad()
	{
		OnPostLoadInternal();
	}

	/// <summary>
	/// Sets up the freshly loaded scene for the current flow state. It runs after a scene load, or
	/// directly from LoadLevel when the requested scene is already loaded. It needs game state with
	/// a current golfer, and a null State skips the work.
	/// </summary>
	private void OnPostLoadInternal()
	{
		if (gameState == null) {
			return;
		}
		if (gameState.CurrentGolfer == null) {
			return;
		}
		if (gameState.State != null) {
			if (!shadersWarmed) {
				shadersWarmed = true;
				Shader.WarmupAllShaders();
			}
			// Music is applied here instead of in SetCurrentFlowState for states that load a
			// level, because the level has to exist first.
			SetThemeMusic(true);
			FlowState flowState = gameState.State.FlowState;
			switch (flowState) {
			case FlowState.CourseSelection:
				// Pops to the course map rather than pushing, and refreshes the course menu if it
				// already exists.
				uiManager.TransitionToMenu("CourseSelectMapScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop);
				if (CourseMenu.Instance != null) {
					CourseMenu.Instance.UpdateCourseSelectionMenu();
				}
				break;
			case FlowState.VersusScreen:
				uiManager.TransitionToMenu("VersusScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
				break;
			case FlowState.PlayerOnHole:
			{
				if (gameState.Config.IsTutorial) {
					uiManager.TransitionToMenu("HUDTutorial", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
				}
				else {
					uiManager.TransitionToMenu("HUDGameplay", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
				}
				// On a restore the golfer gets back the club saved in GetTurnState, and the saved
				// club is then cleared so a later activation starts with no power club.
				if (gameState.IsRestoringGame) {
					gameState.CurrentGolfer.Activate(gameState.State.PowerClub);
					gameState.State.PowerClub = Club.PowerClub.None;
				}
				else {
					gameState.CurrentGolfer.Activate();
				}
				// Sets the coin value for the current hole from the config's per-hole pickup
				// settings. The hole index is worked out from the loaded scene name.
				CoinToken.SetCoinPickupValue(gameState.Config.GetHolePickupValueForIndex(gameState.GetCurrentHoleIndex(GetLoadedLevelName())));
				HoleData currentHoleData = HoleDataManager.GetCurrentHoleData();
				if (currentHoleData != null) {
					HoleEnd holeEnd = GetGameState().State.EventHoleEnd();
					holeEnd.Hole = currentHoleData.holeName;
				}
				bool startsNewHole = true;
				ScorecardController.ShouldShowAdAfterTurn(false);
				GolfHole latestHole = gameState.State.LatestHole;
				// The restore path runs only when restoring with a saved latest hole. It puts the
				// hole back as it was and does not start a new one.
				if (gameState.IsRestoringGame && latestHole != null) {
					startsNewHole = false;
					PersistentStateManager.RestoreStateForHole(latestHole);
					if (onRestoreHole != null) {
						onRestoreHole();
					}
					// A saved special ball falls back to normal if it was not counted as used and
					// the inventory holds no "Balls" items.
					if (latestHole.powerBallType != Ball.PowerBallType.Normal && !gameState.CurrentGolfer.Ball.GetPowerBallCounted() && PlayerBag.GetInventoryLineItemCountByKey("Balls") <= 0) {
						latestHole.powerBallType = Ball.PowerBallType.Normal;
					}
					// If the hole has shots, it either replays the last shot (when the ball was
					// still moving or the hole was done) or puts the ball back at the saved time
					// and position, zoomed in on it. With no shots, the ball and its placement are
					// reset.
					if (latestHole.GetTotalShotCount(false) > 0) {
						if (gameState.State.BallSimulating || latestHole.holeCompleted) {
							gameState.CurrentGolfer.turnReplayer.StartReplaySingleShot(latestHole, latestHole.GetLastShot(false), "HUDGameplay", UIMenuManager.TransitionType.ForwardAlternative);
						}
						else {
							GolfTime.SetFixedGolfTime(latestHole.finalTimeStamp);
							gameState.CurrentGolfer.Ball.Spawn(latestHole.finalBallPosition);
							CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
							CameraControlParameters.SetFocusState(CameraControlParameters.FocusState.Ball);
						}
					}
					else {
						gameState.CurrentGolfer.Ball.ResetBall();
						BallPlacement.ResetPlacement();
					}
				}
				if (startsNewHole) {
					// A challenged-course achievement is awarded on the first hole of a
					// two-player, non-tournament game when the local player is not Players[0], if
					// the course defines a metric for it.
					if (gameState.GetCurrentHoleIndex(loadedLevelName) == 0 && gameState.Config.Tournament == null && gameState.Config.NumPlayers == 2 && gameState.GetLocalGolfPlayer() != gameState.Config.Players[0]) {
						CourseData courseDataForCourseID = CourseDataManager.GetCourseDataForCourseID((CourseData.CourseID)gameState.Config.CourseID);
						Debug.Log(courseDataForCourseID.challengedAchievementMetric.ToString());
						if (courseDataForCourseID.challengedAchievementMetric != CourseData.ChallengedCourseAchievementMetric.None) {
							AchievementHelper.AwardAchievement(courseDataForCourseID.challengedAchievementMetric.ToString(), 1);
						}
					}
					// Shows the HUD message on the gameplay HUD even in a tutorial. The HUD menu
					// and its HUDMessage component must exist.
					UIMenu menu = UIMenuManager.GetInstance().GetMenu("HUDGameplay");
					menu.GetComponent<HUDMessage>().Show();
					gameState.CurrentGolfer.turnRecorder.InitialiseNewHole();
					if (onStartHole != null) {
						onStartHole();
					}
				}
				// Returns here rather than breaking out of the switch; nothing follows the switch,
				// so both do the same thing.
				return;
			}
			case FlowState.ReplayHole:
			case FlowState.ReplayHoleFromScoreCard:
				if (onReplayHole != null) {
					onReplayHole();
				}
				// A scorecard replay uses the hole set earlier by ShowReplay. A plain replay uses
				// the last hole the replayer recorded.
				if (flowState == FlowState.ReplayHoleFromScoreCard) {
					gameState.CurrentGolfer.StartReplay("HUDReplay", gameState.CurrentGolfer.turnReplayer.GetReplayingHole());
				}
				else {
					gameState.CurrentGolfer.StartReplay("HUDReplay", gameState.CurrentGolfer.turnReplayer.GetLastHole());
				}
				break;
			}
		}
	}

	/// <summary>
	/// The single place where the flow moves forward. It clears the restore flag, so only the first
	/// state after a restore sees IsRestoringGame as true.
	/// </summary>
	public static void ContinueGameFlow()
	{
		gameState.IsRestoringGame = false;
		gameState.State.FlowState = currentFlow.GetNextState(gameState);
		SetCurrentFlowState();
	}

	/// <summary>
	/// Decides the result between the device player and the other player. Resignations settle it
	/// directly. Otherwise the higher total score wins, and equal totals tie.
	/// </summary>
	public static void DetermineWinner()
	{
		if (gameState.Config.Players.Count < 2) {
			Debug.LogError("GolfFlowController.DetermineWinner(): There aren't enough players to have a winner. gameState.Config.Players.Count = " + gameState.Config.Players.Count);
			return;
		}
		// In a local game the first two list entries are compared. Online, the IsDevice flag
		// decides which side each player takes.
		GolfPlayer firstPlayer = gameState.Config.Players[0];
		GolfPlayer secondPlayer = gameState.Config.Players[1];
		if (!gameState.Config.IsLocalGame) {
			for (int i = 0; i < gameState.Config.Players.Count; i++) {
				if (gameState.Config.Players[i].IsDevice) {
					firstPlayer = gameState.Config.Players[i];
				}
				else {
					secondPlayer = gameState.Config.Players[i];
				}
			}
		}
		WBDeviceGameStatus gameStatus = (WBDeviceGameStatus)gameState.Config.DeviceGameStatus;
		if (gameStatus == WBDeviceGameStatus.WBDeviceGameStatusDeviceResigned) {
			gameState.Results.MarkAsWon(secondPlayer);
			return;
		}
		if (gameStatus == WBDeviceGameStatus.WBDeviceGameStatusOpponentResigned) {
			gameState.Results.MarkAsWon(firstPlayer);
			return;
		}
		// Sums totalScore over every hole of each player. For example, 20 against 17 marks the
		// device player as winner, and 17 against 17 is a tie.
		List<GolfHole> firstHoles = gameState.GetAllGolfHolesOfPlayer(firstPlayer);
		List<GolfHole> secondHoles = gameState.GetAllGolfHolesOfPlayer(secondPlayer);
		int firstPoints = 0;
		int secondPoints = 0;
		for (int j = 0; j < firstHoles.Count; j++) {
			firstPoints += firstHoles[j].totalScore;
		}
		for (int k = 0; k < secondHoles.Count; k++) {
			secondPoints += secondHoles[k].totalScore;
		}
		if (firstPoints == secondPoints) {
			gameState.Results.MarkAsTie();
		}
		else if (firstPoints > secondPoints) {
			gameState.Results.MarkAsWon(firstPlayer);
		}
		else {
			gameState.Results.MarkAsWon(secondPlayer);
		}
	}

	/// <summary>
	/// In a tournament the local player at index 0 is marked as winner in every case, and then the
	/// end-of-game stats are sent. A game without a tournament only logs an error.
	/// </summary>
	public static void EndOfTournamentGame()
	{
		if (gameState.Config.Tournament == null) {
			Debug.LogError("GolfFlowController.EndOfTournamentGame(): This game is not a tournament. GameState.Config.Tournament == null");
			return;
		}
		GolfPlayer localPlayer = gameState.Config.Players[0];
		gameState.Results.MarkAsWon(localPlayer);
		SendEndOfGameStats();
	}

	/// <summary>
	/// Settles the winner and then reports stats. It needs at least two players, and with fewer it
	/// only logs an error.
	/// </summary>
	public static void EndOfGame()
	{
		if (gameState.Config.Players.Count < 2) {
			Debug.LogError("GolfFlowController.EndOfGame(): There aren't enough players to have a winner. gameState.Config.Players.Count = " + gameState.Config.Players.Count);
			return;
		}
		DetermineWinner();
		SendEndOfGameStats();
	}

	/// <summary>
	/// Sends the GameEnd analytics event for online games only. Local games send nothing.
	/// </summary>
	public static void SendEndOfGameStats()
	{
		if (!gameState.Config.IsLocalGame) {
			GameEnd gameEnd = gameState.State.EventGameEnd();
			gameEnd.CoinsHeldPostGame = PlayerBag.GetCoinsCount();
			gameEnd.GameId = gameState.Config.GameId;
			// The player's holes of this turn count too, as in the winner decision.
			ScoreCard scoreCard = new ScoreCard();
			scoreCard.PlayedHoles = gameState.GetAllGolfHolesOfPlayer(gameState.Config.CurrentPlayer);
			gameEnd.Player1Score = scoreCard.CountPoints();
			gameEnd.Player1Strokes = scoreCard.CountStrokes();
			// With one player, the second player's figures are reported as zero.
			if (gameState.NumPlayers > 1) {
				gameEnd.Player2Score = gameState.Config.OtherPlayer.ScoreCard.CountPoints();
				gameEnd.Player2Strokes = gameState.Config.OtherPlayer.ScoreCard.CountStrokes();
				GetGameState().State.EventGameEnd().AnotherPlayerMulligansUsed = gameState.OtherGolfer.GetMulliganCountOnCourse();
			}
			else {
				gameEnd.Player2Score = 0;
				gameEnd.Player2Strokes = 0;
				GetGameState().State.EventGameEnd().AnotherPlayerMulligansUsed = 0;
			}
			// The absolute gap in points. For example, 15 against 19 gives 4, the same as 19
			// against 15.
			gameEnd.ScoreDifferential = Mathf.Abs(gameEnd.Player1Score - gameEnd.Player2Score);
			CourseData.CourseID courseID = (CourseData.CourseID)GetGameState().Config.CourseID;
			CourseData courseDataForCourseID = CourseDataManager.GetCourseDataForCourseID(courseID);
			if (courseDataForCourseID != null) {
				gameEnd.Course = courseDataForCourseID.courseName;
			}
			else {
				gameEnd.Course = courseID.ToString();
			}
			GetGameState().State.EventGameEnd().MulligansUsed = Golfer.GetCurrentGolfer().GetMulliganCountOnCourse();
			gameEnd.Send();
		}
	}

	private static void SetCurrentFlowState()
	{
		// When a level load follows, music is set after it loads. A state that shows nothing moves
		// the flow on at once.
		bool levelLoadFollows = false;
		// Menu states turn this off so the course theme is applied without per-hole theming.
		bool canUseHoleTheme = true;
		bool moveOnAtOnce = false;
		FlowState flowState = gameState.State.FlowState;
		switch (flowState) {
		// Course ID 0 means no course was chosen, so the flow moves on at once. An ID with no
		// local course data shows the logo and asks the host to prompt an upgrade, which stops the
		// flow.
		case FlowState.CourseInfo:
			canUseHoleTheme = false;
			if (gameState.Config.CourseID != 0) {
				if (!CourseDataManager.HasCourseData((CourseData.CourseID)gameState.Config.CourseID)) {
					UIMenuManager.GetInstance().TransitionToMenu("LogoScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
					Bridge.PromptUpgrade();
					break;
				}
				CourseData courseDataForCourseID = CourseDataManager.GetCourseDataForCourseID((CourseData.CourseID)gameState.Config.CourseID);
				UIMenu menu = UIMenuManager.GetInstance().GetMenu("CourseInfoScreen");
				CourseInfoMenu courseInfoMenu = menu.GetComponent<CourseInfoMenu>();
				courseInfoMenu.DisplayCourseInfo(courseDataForCourseID);
				UIMenuManager.GetInstance().TransitionToMenu("CourseInfoScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
				break;
			}
			moveOnAtOnce = true;
			break;
		case FlowState.CourseSelection:
			canUseHoleTheme = false;
			// Loads the menu scene. Its post-load step then shows the course map.
			instance.StartCoroutine(instance.LoadLevel("MenuScene"));
			break;
		// Picks the tournament's holes. Without metadata it uses course 13 shuffled with seed 0.
		// With metadata, the seed comes from the hash of the tournament Id and the course may be
		// overridden.
		case FlowState.TournamentCourseSelection:
		{
			canUseHoleTheme = false;
			bool holesFromMetadata = false;
			int courseId = 13;
			int seed = 0;
			gameState.Config.GameCreatingAppVersion = 1;
			TournamentMetaData tournament = gameState.Config.Tournament;
			if (tournament != null && tournament.Metadata != null) {
				seed = tournament.Id.GetHashCode();
				if (tournament.Metadata.ContainsKey("CourseId")) {
					// int.Parse throws FormatException if the CourseId metadata is not a number.
					courseId = int.Parse(tournament.Metadata["CourseId"]);
				}
				if (tournament.Metadata.ContainsKey("Holes")) {
					string holeList = tournament.Metadata["Holes"];
					holeList = holeList.Trim();
					if (holeList != null && holeList != string.Empty) {
						// Splits the comma list, drops empty entries and trims each one. For
						// example, " a, b ,,c " gives a, b and c as scene names.
						string[] holeScenes = holeList.Split(new char[]
						{
							','
						}, StringSplitOptions.RemoveEmptyEntries);
						if (holeScenes != null) {
							for (int i = 0; i < holeScenes.Length; i++) {
								holeScenes[i] = holeScenes[i].Trim();
							}
							gameState.Config.CourseHoles.Clear();
							gameState.Config.CourseHoles.AddRange(holeScenes);
							gameState.Config.CourseID = courseId;
							holesFromMetadata = true;
						}
					}
				}
			}
			// Without a hole list from metadata, the course's scenes are picked pseudo-randomly
			// from the seed, so the same tournament gives the same holes.
			if (!holesFromMetadata) {
				gameState.Config.CourseHoles.Clear();
				gameState.Config.CourseHoles.AddRange(CourseDataManager.GetCourseDataForCourseID((CourseData.CourseID)courseId).GetPseudoRandomCourseScenes(seed));
				gameState.Config.CourseID = courseId;
			}
			moveOnAtOnce = true;
			break;
		}
		case FlowState.VersusScreen:
			levelLoadFollows = true;
			// Loads the scene of the hole the current golfer plays next. The versus screen itself
			// is shown after the load.
			instance.StartCoroutine(instance.LoadLevel(gameState.Config.CourseHoles[gameState.GetCurrentHoleIndex(gameState.CurrentGolfer.GolfPlayer)]));
			break;
		case FlowState.PreTurnScorecard:
			uiManager.ShowMenu("LoadingScreen", UIMenuManager.StackOptions.Clear);
			uiManager.TransitionToMenu("PreTurnScoreScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
			break;
		case FlowState.PreTurnMiniGoalsScreen:
		case FlowState.PostTurnMiniGoalsScreen:
			// The pre-turn goal screen appears whenever mini-goals are active. The post-turn one
			// appears only when a goal was achieved. In every other case the state is skipped.
			if (AchievementHelper.AreMinigoalsActivated() && (flowState == FlowState.PreTurnMiniGoalsScreen || (flowState == FlowState.PostTurnMiniGoalsScreen && AchievementHelper.HasAchievedGoal()))) {
				UIMenu miniGoalsMenu = uiManager.GetMenu("MiniGoalsScreen");
				// The current background is kept only for a pre-turn screen in a game that is not
				// being restored.
				miniGoalsMenu.keepCurrentBackground = (flowState == FlowState.PreTurnMiniGoalsScreen && !gameState.IsRestoringGame);
				uiManager.TransitionToMenu(miniGoalsMenu, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
			}
			else {
				moveOnAtOnce = true;
			}
			break;
		case FlowState.PlayerOnHole:
		{
			GolfHole latestHole = gameState.State.LatestHole;
			levelLoadFollows = true;
			// A restored hole that is not yet on the scorecard is reloaded by its own index. For
			// example, with 2 holes played and a latest hole index of 2, CourseHoles[2] loads.
			if (gameState.IsRestoringGame && latestHole != null && latestHole.holeIndex >= gameState.CurrentGolfer.GolfPlayer.ScoreCard.PlayedHoles.Count) {
				instance.StartCoroutine(instance.LoadLevel(gameState.Config.CourseHoles[latestHole.holeIndex]));
			}
			else {
				instance.StartCoroutine(instance.LoadLevel(gameState.Config.CourseHoles[gameState.GetCurrentHoleIndex(gameState.CurrentGolfer.GolfPlayer)]));
			}
			if (!gameState.Config.IsLocalGame) {
				GolfTurnState state = GetGameState().State;
				// Records the coin balance before the hole for the online HoleEnd event.
				state.EventHoleEnd().CoinsHeldPreRound = PlayerBag.GetCoinsCount();
			}
			break;
		}
		case FlowState.ReplayHole:
		{
			levelLoadFollows = true;
			// Replays the hole before the current one. At index 0 the result is -1, so the state
			// is skipped.
			int replayHoleIndex = gameState.GetCurrentHoleIndex(gameState.CurrentGolfer.GolfPlayer) - 1;
			if (replayHoleIndex >= 0 && replayHoleIndex < gameState.Config.CourseHoles.Count) {
				instance.StartCoroutine(instance.LoadLevel(gameState.Config.CourseHoles[replayHoleIndex]));
			}
			else {
				moveOnAtOnce = true;
			}
			break;
		}
		case FlowState.HoleResults:
			ShowResultsScreen();
			break;
		case FlowState.HoleResultsTurnOver:
			// The tutorial returns early here, so it applies no music and does not advance the
			// flow. Its end screen or continue screen moves things on.
			if (gameState.Config.IsTutorial) {
				if (TutorialActivator.IsEndOfTutorial()) {
					uiManager.TransitionToMenu("EndOfTutorialScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
					return;
				}
				uiManager.TransitionToMenu("ContinueTutorialScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
				return;
			}
			ShowResultsScreen();
			break;
		case FlowState.FinalResults:
			ShowResultsScreen();
			break;
		}
		if (!levelLoadFollows) {
			SetThemeMusic(canUseHoleTheme);
		}
		// This calls back into ContinueGameFlow, so a run of skipped states chains until one of
		// them shows something or loads a level.
		if (moveOnAtOnce) {
			ContinueGameFlow();
		}
	}

	/// <summary>The results screen, with its retry window's prompt, which decides for itself whether to show.</summary>
	private static void ShowResultsScreen()
	{
		uiManager.TransitionToMenu("ResultsScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
		// Started on the RetryWindow's own MonoBehaviour, so StopAllCoroutines in PrepareGame does
		// not end it.
		RetryWindow.Instance.StartCoroutine(RetryWindow.Instance.ShowWindow(gameState));
	}

	/// <summary>
	/// Applies the course's theme. The flag says whether per-hole theming may be used. If neither
	/// lookup finds course data, no theme is applied.
	/// </summary>
	private static void SetThemeMusic(bool canUseHoleTheme)
	{
		CourseData.CourseID courseID = (CourseData.CourseID)gameState.Config.CourseID;
		CourseData courseData = CourseDataManager.GetDefaultCourseData();
		// CourseID NotSet falls back to the default course data for theming.
		if (courseID != CourseData.CourseID.NotSet) {
			courseData = CourseDataManager.GetCourseDataForCourseID(courseID);
		}
		if (courseData != null) {
			ThemeManager.ApplyTheme(courseData, canUseHoleTheme);
		}
	}

	/// <summary>
	/// Asks the host to preload an ad at most once per game.
	/// </summary>
	public static void PreLoadAd()
	{
		if (!preloadedAd) {
			Bridge.PreloadAd();
			preloadedAd = true;
		}
	}

	/// <summary>
	/// Reports the hole just finished. Online games award coins and send HoleEnd. For a tutorial, a
	/// TutorialHole event is sent as well.
	/// </summary>
	public static void SendEndOfHoleEvents()
	{
		if (gameState == null) {
			return;
		}
		GolfHole latestHole = gameState.State.LatestHole;
		if (!gameState.Config.IsLocalGame) {
			CoinToken.AwardCoins(latestHole);
			HoleEnd holeEnd = gameState.State.EventHoleEnd();
			holeEnd.GameId = gameState.Config.GameId;
			CourseData.CourseID courseID = (CourseData.CourseID)gameState.Config.CourseID;
			CourseData courseDataForCourseID = CourseDataManager.GetCourseDataForCourseID(courseID);
			holeEnd.Course = ((courseDataForCourseID == null) ? courseID.ToString() : courseDataForCourseID.courseName);
			holeEnd.Strokes = latestHole.GetTotalShotCount(false);
			holeEnd.MultiplierActive = latestHole.previousHoleWasHoleInOne;
			GolfShot firstShot = latestHole.Shots[0];
			// Duration is the fixed golf time now, minus the first shot's time, cut to whole
			// units.
			if (firstShot != null) {
				holeEnd.HoleDuration = (int)(GolfTime.GetFixedGolfTime() - firstShot.TimeStamp);
			}
			else {
				holeEnd.HoleDuration = 0;
			}
			// Hole numbers are reported counting from 1. Differential is par minus strokes, so par
			// 3 taken in 4 strokes gives -1.
			holeEnd.HoleNumber = latestHole.holeIndex + 1;
			HoleData currentHoleData = HoleDataManager.GetCurrentHoleData();
			holeEnd.Hole = currentHoleData.holeName;
			holeEnd.Par = currentHoleData.ParScore;
			holeEnd.HoleNumberOfTurn = gameState.State.InProgressHoles.Count;
			holeEnd.Score = latestHole.totalScore;
			holeEnd.DifferentialFromPar = currentHoleData.ParScore - latestHole.GetTotalShotCount(false);
			holeEnd.NewUserGame = GetGameState().Config.TutorialType;
			holeEnd.CoinsAvailable = gameState.Config.GetHolePickupCountForIndex(latestHole.holeIndex) > 0;
			// Counters below zero are reported as 0.
			holeEnd.OutOfBounds = Math.Max(0, holeEnd.OutOfBounds);
			holeEnd.CoinsCollected = Math.Max(0, holeEnd.CoinsCollected);
			holeEnd.Send();
		}
		else {
			// A local game sends no HoleEnd: its values are cleared as a send would, so each hole
			// counts its gems from 0.
			gameState.State.EventHoleEnd().ResetValues();
		}
		if (TutorialActivator.IsTutorial()) {
			// The tutorial event uses the hole number counting from 1, and the whole fixed golf
			// time as its duration.
			TutorialHole tutorialHole = new TutorialHole(latestHole.holeIndex + 1);
			tutorialHole.Strokes = latestHole.GetTotalShotCount(false);
			tutorialHole.Duration = (int)GolfTime.GetFixedGolfTime();
			tutorialHole.Send();
		}
	}

	/// <summary>
	/// Copies the turn into the results, clears holes in progress and resets the ball before the
	/// host is told.
	/// </summary>
	public static void SendResultsToBridge()
	{
		gameState.Results.SetFrom(gameState.State);
		gameState.State.InProgressHoles.Clear();
		gameState.CurrentGolfer.Ball.ResetBall();
		// The first turn's results carry a description naming the course, when the course is
		// known.
		if (gameState.Config.CurrentTurnIndex == 1) {
			CourseData courseDataForCourseID = CourseDataManager.GetCourseDataForCourseID((CourseData.CourseID)gameState.Config.CourseID);
			if (courseDataForCourseID != null) {
				gameState.Results.LastTurnDescription = "Playing " + courseDataForCourseID.courseName;
			}
		}
		// Only a real platform outside the tutorial ends the turn through the bridge. The tutorial
		// goes on through ContinueTutorial.
		if (Bridge.PlatformIsReady() && !gameState.Config.IsTutorial) {
			Bridge.EndTurn();
		}
	}

	/// <summary>
	/// Coroutine that switches to a scene. The MenuScene and scenes with hole data are loaded; any
	/// other scene asks the host to prompt an upgrade and stops. If the scene is already loaded, it
	/// runs the post-load step directly.
	/// </summary>
	private IEnumerator LoadLevel(string levelName)
	{
		if (onResetHole != null) {
			onResetHole();
		}
		bool loadingScreenOn = false;
		UIElementManager.GetInstance().Flush();
		ObjectPoolManager.EndOfLevelAutoPool();
		if (GetLoadedLevelName() != levelName) {
			if (!HoleDataManager.HasHoleDataForSceneName(levelName) && levelName != "MenuScene") {
				Bridge.PromptUpgrade();
				yield break;
			}
			if (!loadingScreenOn) {
				uiManager.TransitionToMenu("LoadingScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
				loadingScreenOn = true;
				// Waits one frame so the loading screen is drawn before the load starts.
				yield return null;
			}
			if (levelName != "MenuScene") {
				HoleData holeData = HoleDataManager.GetHoleDataForSceneName(levelName);
				// Holes outside the default bundle load their asset bundle first, and the scene
				// load waits for it.
				if (holeData.assetBundleData.bundleID != AssetBundleConstants.AssetBundleID.Course_Default) {
					yield return StartCoroutine(holeData.assetBundleData.LoadAssetBundle());
				}
			}
			// Set before loading, so GetLoadedLevelName already names the new scene when post-load
			// code asks.
			loadedLevelName = levelName;
			Application.LoadLevel(levelName);
		}
		else {
			OnPostLoadInternal();
		}
	}

	public static void ContinueCourseAsSecondPlayer()
	{
		ContinueGameFlow();
	}

	/// <summary>
	/// Fills the hole list for the course, then advances the flow.
	/// </summary>
	public static void StartCourse(CourseData courseData)
	{
		SelectCourse(courseData);
		ContinueGameFlow();
	}

	/// <summary>
	/// Replaces the hole list and course ID. Only online games that are not tutorials send the
	/// GameStart event, with an empty second player when playing alone.
	/// </summary>
	private static void SelectCourse(CourseData courseData)
	{
		gameState.Config.CourseHoles.Clear();
		gameState.Config.CourseHoles.AddRange(courseData.GetCourseScenes());
		gameState.Config.CourseID = (int)courseData.courseID;
		gameState.Config.GameCreatingAppVersion = 1;
		if (!gameState.Config.IsTutorial && !gameState.Config.IsLocalGame) {
			string courseName = courseData.courseName;
			GameStart gameStart = gameState.State.EventGameStart();
			gameStart.CourseSelected = courseName;
			gameStart.StartContext = ((StartContextEnum)gameState.Config.StartGameContext).ToString();
			if (gameState.NumPlayers > 1) {
				gameStart.Player2 = gameState.Config.OtherPlayer.PlayerId;
			}
			else {
				gameStart.Player2 = string.Empty;
			}
			gameStart.Send();
		}
	}

	/// <summary>
	/// Jumps straight to course selection without asking the flow controller.
	/// </summary>
	public static void GoToCourseSelection()
	{
		gameState.State.FlowState = FlowState.CourseSelection;
		SetCurrentFlowState();
	}

	/// <summary>
	/// Shows a replay of the given golfer's hole from the scorecard. It makes that golfer current,
	/// sets the hole to replay and loads its scene, and the post-load step starts the replay.
	/// </summary>
	public static void ShowReplay(Golfer golfer, int holeIndex)
	{
		if (gameState == null) {
			return;
		}
		gameState.State.FlowState = FlowState.ReplayHoleFromScoreCard;
		gameState.SetCurrentGolfer(golfer.GolfPlayer);
		golfer.turnReplayer.SetReplayingHole(gameState.GetHoleOfPlayer(golfer.GolfPlayer, holeIndex));
		instance.StartCoroutine(instance.LoadLevel(gameState.Config.CourseHoles[holeIndex]));
	}

	/// <summary>
	/// Flow rules chosen in PrepareGame. GetNextState is asked by ContinueGameFlow for the state
	/// after the current one, and GetRestoredState by RestoreTurn for the state to resume in.
	/// </summary>
	public interface FlowStateController
	{
		FlowState GetNextState(GameState currentState);

		FlowState GetRestoredState(GameState currentState);
	}
}

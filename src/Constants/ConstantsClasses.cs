/*
 * Holds string and enum constants shared across the game, grouped by purpose into nested classes:
 * tag, menu, layer, theme, folder and axis names, course identifiers, UI text and a shader
 * property. The string values are matched against names defined in Unity assets, so each one must
 * equal the name in the asset, not the name of its identifier. Because the members are const,
 * other assemblies compile these values in directly and need rebuilding when a value changes.
 */
using UnityEngine;

namespace Constants
{
	/// <summary>
	/// These class names are the same as whats in the prefabs bundle, so if you change it here change it there too!
	/// </summary>
	public class DebugFlags
	{
		/// <summary>
		/// A compile-time true, so any branch that tests it is fixed when the code is built.
		/// </summary>
		public const bool CoursesAreFree = true;
	}

	public class Version
	{
		/// <summary>
		/// The two version strings are compared nowhere in this document. Their values are copied
		/// into callers as written.
		/// </summary>
		public const string PhysicsVersion = "2013-03-14-0800+0000";
		public const string CoursesVersion = "2013-03-14-0800+0000";
	}

	/// <summary>
	/// Object tags, looked up through CachedUniqueTagObjectMap.GetObject, as CameraZoomControl does
	/// with CameraHelpHandParent. Some values differ from their identifiers: GolfSwingInput maps to
	/// "GolfSwingControl".
	/// </summary>
	public class Tags
	{
		public const string GolfSwingInput = "GolfSwingControl";
		public const string Ball = "Ball";
		public const string WindController = "WindController";
		public const string ClubDetector = "ClubDetector";
		public const string DynamicBin = "DynamicBin";
		public const string Hole = "Hole";
		public const string CameraAngleNode = "CameraAngleNode";
		public const string CameraPositionNode = "CameraPositionNode";
		public const string StartingBox = "StartingBox";
		public const string AimLine = "AimLine";
		public const string FlowController = "FlowController";
		public const string KitSetSearchNode = "KitSetSearchNode";
		public const string CameraSettings = "CameraSettings";
		public const string FastForwardEffect = "FastForwardEffect";
		public const string DebugPower = "DebugPower";
		public const string TokenPointsSpawner = "TokenPointsSpawner";
		public const string NotificationManager = "NotificationManager";
		public const string UICamera = "UICamera";
		public const string CameraHelpHandParent = "CameraHelpHandParent";
		public const string MapCamera = "MapCamera";
	}
	
	/// <summary>
	/// Screen names. Each value must match the screen's name exactly, TransiantScreen spelling
	/// included.
	/// </summary>
	public class Menus
	{
		// Gameplay HUD
		public const string HoleIntroScreen = "HoleIntroScreen";
		public const string HUDGameplay = "HUDGameplay";
		public const string HUDGameplayRestoredReplay = "HUDGameplayRestoredReplay";
		public const string HUDReplay = "HUDReplay";
		public const string PauseScreen = "PauseScreen";
		public const string TestLaunchScreen = "TestLaunchScreen";
        public const string ResultsScreen = "ResultsScreen";

		// Common Screens
		public const string LoadingScreen = "LoadingScreen";
		public const string CourseInfoScreen = "CourseInfoScreen";
        public const string CourseSelectScreen = "CourseSelectScreen";
		public const string CourseSelectMapScreen = "CourseSelectMapScreen";
		public const string CourseSelectInfoScreen = "CourseSelectInfoScreen";

		// Endless HUD Screens
		public const string EndOfTutorialScreen = "EndOfTutorialScreen";
		public const string ContinueTutorialScreen = "ContinueTutorialScreen";

		public const string EndOfTurnReplayHUD = "EndOfTurnReplayHUD";
		public const string EndOfNewUserFlowHUD = "EndOfNewUserFlowHUD";
		public const string HUDTutorial = "HUDTutorial";
		public const string ScoreTallyScreen = "ScoreTallyScreen";
		public const string VersusScreen = "VersusScreen";
		public const string PreTurnScoreScreen = "PreTurnScoreScreen";
		public const string MiniGoalsScreen = "MiniGoalsScreen";

		public const string LogoScreen = "LogoScreen";
		public const string TransiantScreen = "TransiantScreen";
	}

	/// <summary>
	/// Layer names. UI maps to "Buttons UI", which must match the layer defined in the project
	/// settings.
	/// </summary>
	public class Layers
	{
		public const string Disabled = "Disabled";
		public const string UI = "Buttons UI";
		public const string CheckOddBounceLayer = "CheckOddBounceLayer";
		public const string OnTop = "OnTop";
		public const string Map = "Map";
	}

	public class Themes
	{
		public const string DefaultTheme = "DefaultTheme";
	}
    
    public class CourseIDs
    {
        /// <summary>
        /// Maps readable names onto CourseData.CourseID values. WaterWorld uses Course_006, while
        /// Course_005 is bound to HoleInOneTpownCourseID. NUF_Game4 and AwesomeAutumnCourseID both
        /// resolve to Course_002.
        /// </summary>
        public const CourseData.CourseID TutorialCourseID = CourseData.CourseID.Tutorial_001;
		public const CourseData.CourseID SimpleSummerCourseID = CourseData.CourseID.Course_001;
		public const CourseData.CourseID AwesomeAutumnCourseID = CourseData.CourseID.Course_002;
		public const CourseData.CourseID WackyWinterCourseID = CourseData.CourseID.Course_003;
		public const CourseData.CourseID PharaohGardensCourseID = CourseData.CourseID.Course_004;
        public const CourseData.CourseID WaterWorldCourseID = CourseData.CourseID.Course_006;
		public const CourseData.CourseID HoleInOneTpownCourseID = CourseData.CourseID.Course_005;
				
		public const CourseData.CourseID NUF_Game1 = CourseData.CourseID.NUF_001;
		public const CourseData.CourseID NUF_Game2 = CourseData.CourseID.NUF_002;
		public const CourseData.CourseID NUF_Game3 = CourseData.CourseID.NUF_003;
		public const CourseData.CourseID NUF_Game4 = CourseData.CourseID.Course_002;

		/// <summary>
		/// Suffix added to a hole's name to get its alternate scene, for example Figure8 becomes
		/// Figure8_Alt.
		/// </summary>
		public const string AltPostfix = "_Alt";
    }

		public class ResourceFolders
		{
			public const string Themes = "Themes";
		}

	public class UIStrings
	{
		public const string Par = "Par";
		public const string YourTurn = "It's Your Turn!";
		public const string MulliganName = "Redo Shot?";
		public const string Free = "Free!";
		public const string Play = "Play";
		public const string Unlock = "Unlock";
		public const string GetCoins = "Get Coins";
		public const string Purchase = "Purchase";
		/// <summary>
		/// The unit strings begin with a space so they can follow a number directly. Callers choose
		/// between the singular and plural forms.
		/// </summary>
		public const string DailyGoalHeading = "Daily - ";
		public const string DailyGoalHour = " hour left";
		public const string DailyGoalHours = " hours left";
		public const string DailyGoalMinute = " minute left";
		public const string DailyGoalMinutes = " minutes left";
		public const string SendAMessage = "Send a message...";
		public const string ChatCursor = "|";
		public const string NoScoresSymbol = "----";
		public const string PowerClub = "PowerClub";
		public const string Power = "Power";
		public const string Balls = "Balls";
		public const string Ball = "Ball";
		public const string Get = "Get";
		public const string More = "More!";
	}

    public class InputAxis
    {
        /// <summary>
        /// The same axis name CameraZoomControl reads in the editor. It must match an axis defined
        /// in the Input Manager.
        /// </summary>
        public const string Scroll = "Scroll";
    }

	public class ShaderProperties
	{
		/// <summary>
		/// A material property name, written with a leading underscore to match the shader's
		/// property.
		/// </summary>
		public const string PowerColour = "_ColorTex";
	}
}

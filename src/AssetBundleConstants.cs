/*
 * Provides two fixed lists of scene asset paths and turns any such list into JSON.
 * GetAssetsArrayJson wraps each path in the private Asset class, which takes the file name without
 * its extension. It then serializes the whole array, logs the text and returns it. AssetBundleID
 * gives a number for each group of scenes, but nothing in this class links an enum value to an
 * array; callers make that pairing.
 */
using UnityEngine;
using System.IO;

public class AssetBundleConstants {

    /// <summary>
    /// Main menu, tutorial and course scene paths, all under Assets/Scenes. Each path ends in
    /// ".unity", so the name that Asset derives is the bare scene name. Alternate versions sit in
    /// an "_Alt" subfolder, and their file names carry the same "_Alt" suffix as
    /// Constants.CourseIDs.AltPostfix. The array is public static and not readonly, so any caller
    /// can replace it or change its entries.
    /// </summary>
    public static string[] BuiltInScenes =
	{
#region BUILT-IN SCENES
        "Assets/Scenes/MenuScene.unity",
        "Assets/Scenes/Tutorial/tutorial1.unity",
        "Assets/Scenes/Tutorial/tutorial2.unity",
        "Assets/Scenes/Tutorial/tutorial3.unity",
        "Assets/Scenes/Tutorial/tutorial4.unity",
        "Assets/Scenes/Course_001_Summer/Figure8.unity",
        "Assets/Scenes/Course_001_Summer/InBetween.unity",
        "Assets/Scenes/Course_001_Summer/OnTheRebound.unity",
        "Assets/Scenes/Course_001_Summer/OutAndBack.unity",
        "Assets/Scenes/Course_001_Summer/QuarterPipe.unity",
        "Assets/Scenes/Course_001_Summer/RockAndRoll.unity",
        "Assets/Scenes/Course_001_Summer/SweetJump.unity",
        "Assets/Scenes/Course_001_Summer/UTurn.unity",
        "Assets/Scenes/Course_001_Summer/WindmillWhimsy.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/Figure8_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/InBetween_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/OnTheRebound_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/OutAndBack_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/QuarterPipe_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/RockAndRoll_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/SweetJump_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/UTurn_Alt.unity",
        "Assets/Scenes/Course_001_Summer/Course_001_Summer_Alt/WindmillWhimsy_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/DesertedIsland.unity",
        "Assets/Scenes/Course_002_Autumn/DownhillDefense.unity",
        "Assets/Scenes/Course_002_Autumn/DownWeGo.unity",
        "Assets/Scenes/Course_002_Autumn/HopSkipJump.unity",
        "Assets/Scenes/Course_002_Autumn/LivingOnTheEdge.unity",
        "Assets/Scenes/Course_002_Autumn/MindTheGap.unity",
        "Assets/Scenes/Course_002_Autumn/ThreeSteps.unity",
        "Assets/Scenes/Course_002_Autumn/TightropeWalk.unity",
        "Assets/Scenes/Course_002_Autumn/WackyWalls.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/DesertedIsland_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/DownhillDefense_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/DownWeGo_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/HopSkipJump_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/LivingOnTheEdge_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/MindTheGap_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/ThreeSteps_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/TightropeWalk_Alt.unity",
        "Assets/Scenes/Course_002_Autumn/Course_002_Autumn_Alt/WackyWalls_Alt.unity",
        "Assets/Scenes/Course_003_Winter/BackAndForth.unity",
        "Assets/Scenes/Course_003_Winter/FreewayFrenzy.unity",
        "Assets/Scenes/Course_003_Winter/PinballWizard.unity",
        "Assets/Scenes/Course_003_Winter/PipeDream.unity",
        "Assets/Scenes/Course_003_Winter/RaceDay.unity",
        "Assets/Scenes/Course_003_Winter/RollerCoaster.unity",
        "Assets/Scenes/Course_003_Winter/RoundAndRound.unity",
        "Assets/Scenes/Course_003_Winter/UpAndDown.unity",
        "Assets/Scenes/Course_003_Winter/Vertigo.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/BackAndForth_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/FreewayFrenzy_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/PinballWizard_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/PipeDream_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/RaceDay_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/RollerCoaster_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/RoundAndRound_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/UpAndDown_Alt.unity",
        "Assets/Scenes/Course_003_Winter/Course_003_Winter_Alt/Vertigo_Alt.unity",
        "Assets/Scenes/Course_004_PharaohGardens/CactusBend.unity",
        "Assets/Scenes/Course_004_PharaohGardens/ChompChomp.unity",
        "Assets/Scenes/Course_004_PharaohGardens/DinoDNA.unity",
        "Assets/Scenes/Course_004_PharaohGardens/MummyManor.unity",
        "Assets/Scenes/Course_004_PharaohGardens/PharaohsResort.unity",
        "Assets/Scenes/Course_004_PharaohGardens/PyramidsRevenge.unity",
        "Assets/Scenes/Course_004_PharaohGardens/ThePipeOfRa.unity",
        "Assets/Scenes/Course_006_Waterworld/CoastToCoast.unity",
        "Assets/Scenes/Course_006_Waterworld/Daredevil.unity",
        "Assets/Scenes/Course_006_Waterworld/ForbiddenIsland.unity",
        "Assets/Scenes/Course_006_Waterworld/ForgeTheRiver.unity",
        "Assets/Scenes/Course_006_Waterworld/SharkAttack.unity",
        "Assets/Scenes/Course_006_Waterworld/SplashAbout.unity",
        "Assets/Scenes/Course_006_Waterworld/Tavarua.unity",
        "Assets/Scenes/Course_006_Waterworld/TheOctogon.unity",
        "Assets/Scenes/Course_007_NightCarnival/CannonFodder.unity",
        "Assets/Scenes/Course_007_NightCarnival/LoopyCarny.unity",
        "Assets/Scenes/Course_007_NightCarnival/MindYourShot.unity",
        "Assets/Scenes/Course_007_NightCarnival/OverTheTop.unity",
        "Assets/Scenes/Course_007_NightCarnival/PipingMad.unity",
        "Assets/Scenes/Course_007_NightCarnival/Roundabout.unity",
        "Assets/Scenes/Course_007_NightCarnival/SimpleShot.unity",
        "Assets/Scenes/Course_007_NightCarnival/SkyHigh.unity"
#endregion
	};

    /// <summary>
    /// Scene paths for the PirateParadise group, in the same folder layout as BuiltInScenes. Only
    /// one hole here has an "_Alt" variant.
    /// </summary>
    public static string[] PirateParadiseScenes =
	{
#region PIRATE PARADISE SCENES
        "Assets/Scenes/Course_009_PirateParadise/Archipelago.unity",
        "Assets/Scenes/Course_009_PirateParadise/CannonCove.unity",
        "Assets/Scenes/Course_009_PirateParadise/Islands.unity",
        "Assets/Scenes/Course_009_PirateParadise/RiskyReward.unity",
        "Assets/Scenes/Course_009_PirateParadise/SharkAlley.unity",
        "Assets/Scenes/Course_009_PirateParadise/SkullIsland.unity",
        "Assets/Scenes/Course_009_PirateParadise/SteppingStones.unity",
        "Assets/Scenes/Course_009_PirateParadise/Course_009_PirateParadise_Alt/Islands_Alt.unity"
#endregion
	};

	/// <summary>
	/// A path and name pair made only so that it can be serialized. Its public fields are what the
	/// JSON writer emits for each element.
	/// </summary>
	private class Asset {
		public string path;
		public string name;

		/// <summary>
		/// The name is taken from the path, so the two can never disagree. For example,
		/// "Assets/Scenes/Tutorial/tutorial1.unity" gives the name "tutorial1".
		/// </summary>
		public Asset(string assetPath)
		{
			path = assetPath;
			name = Path.GetFileNameWithoutExtension(path);
		}
	}

	/// <summary>
	/// Builds one Asset per input path, in input order, and returns the serialized array. An empty
	/// input yields an empty JSON array. A null input throws at inputArray.Length before anything
	/// is written. The result is also sent to the Unity console on every call.
	/// </summary>
	public static string GetAssetsArrayJson(string[] inputArray)
	{
		// The output array is sized to match the input exactly, so the index below never runs past
		// its end.
		Asset[] assets = new Asset[inputArray.Length];
		int index = 0;
		foreach (string assetPath in inputArray) {
			assets[index] = new Asset(assetPath);
			index++;
		}
		
		// JsonFx serializes the whole array, so each element appears as an object with path and
		// name.
		string json = JsonFx.Json.JsonWriter.Serialize(assets);
		Debug.Log(json);
		return json;
	}

	/// <summary>
	/// Bundle identifiers. Negative means no bundle, and 0 and 1 share names with the two scene
	/// arrays above.
	/// </summary>
	public enum AssetBundleID
	{
		Course_Default = -1,	// a hole that is in no bundle: nothing to load
		BuiltIn = 0,
		PirateParadise = 1
	};
}

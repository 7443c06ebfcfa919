/*
 * Achievement metric names as string constants; any comparison sees the string values, not the
 * constant names, so a value can only be changed together with whatever stores or matches it.
 */
using UnityEngine;

namespace Constants
{
	public class AchievementMetrics 
	{
		/// <summary>
		/// Many metrics come in pairs, a plain key and one suffixed "Game", such as Mulligan and
		/// MulliganGame or Par and ParGame.
		/// </summary>
		public const string FinishHole = "FinishHole";
		public const string Mulligan = "Mulligan";
		public const string MulliganGame = "MulliganGame";
		public const string Par = "Par";
		public const string ParGame = "ParGame";
		public const string Birdie = "Birdie";
		public const string BirdieGame = "BirdieGame";
		public const string Eagal = "Eagal";
		public const string EagalGame = "EagalGame";
		public const string Albatross = "Albatross";
		public const string AlbatrossGame = "AlbatrossGame";
		public const string HoleInOne = "HoleInOne";
		public const string HoleInOneGame = "HoleInOneGame";
		/// <summary>
		/// Several values differ from their constant names: this one starts with a digit, as do
		/// ThreeSkimWaterSingleShot and TenStars1Hole, so a search for the stored string needs the
		/// value, not the name.
		/// </summary>
		public const string FiveStars1Hole = "5Stars1Hole";
		public const string WinHole = "WinHole";
		public const string BonusGem = "BonusGem";
		/// <summary>
		/// BonusGemGame is stored as "2XMultiplier" and BonusGemHoleInOne as
		/// "2XMultiplierHoleInOne", so these two bonus gem metrics use a value prefix unlike their
		/// names.
		/// </summary>
		public const string BonusGemGame = "2XMultiplier";
		public const string CollectCoin = "CollectCoin";
		public const string CollectStars = "CollectStars";
		public const string SkimWater = "SkimWater";
		public const string SinkWater = "SinkWater";
		public const string OutOfBounds = "OutOfBounds";
		public const string Wins = "Wins";
		public const string ThroughPipe = "ThroughPipe";
		public const string RoundScore = "RoundScore";
		/// <summary>
		/// Score and RoundScore are separate keys, as are CollectStars and CollectAllStars; each is
		/// its own string with no shared value.
		/// </summary>
		public const string Score  = "Score";
		public const string CollectAllStars = "CollectAllStars";
		public const string CollectAllStarsGame = "CollectAllStarsGame";
		public const string ThroughWindmill = "ThroughWindmill";
		public const string SandPit = "SandPit";
		public const string MulliganHoleInOne = "MulliganHoleInOne";
		public const string OrangePopHit = "OrangePopHit";
		public const string BluePopRollOver = "BluePopRollOver";
		/// <summary>
		/// ParOrBetter through AlbatrossOrBetter are distinct keys from Par, Birdie, Eagal and
		/// Albatross; nothing here links them, so each string is matched on its own.
		/// </summary>
		public const string ParOrBetter = "ParOrBetter";
		public const string BirdieOrBetter = "BirdieOrBetter";
		public const string EagleOrBetter = "EagleOrBetter";
		public const string AlbatrossOrBetter = "AlbatrossOrBetter";
		public const string ThreeSkimWaterSingleShot = "3SkimWaterSingleShot";
		public const string BumperHit = "BumperHit";
		public const string PowerShotHard = "PowerShotHard";
		public const string PowerShotSoft = "PowerShotSoft";
		public const string TenStars1Hole = "10Stars1Hole";
		public const string BonusGemHoleInOne = "2XMultiplierHoleInOne";
		public const string CollectStarsGame = "CollectStarsGame";
		public const string ReplayWatch = "ReplayWatch";
		public const string ReplayFastForward = "ReplayFastForward";
		public const string FinishWater = "FinishWater";
		public const string FinishWall = "FinishWall";
		public const string HoleInOneWater = "HoleInOneWater";
		public const string DinoEat = "DinoEat";
		public const string HitHardOctopus = "HitHardOctopus";
		public const string ComeBack = "ComeBack";
		public const string AllBonuses = "AllBonuses";
		public const string HitCactus = "HitCactus";
		public const string ThroughPyramid = "ThroughPyramid";
		public const string ThroughDino = "ThroughDino";
		public const string HoleInOneMultiplied = "HoleInOneMultiplied";
		public const string AllTheBirds = "AllTheBirds";
		public const string CannonShots = "CannonShots";
		public const string AllBogeys = "AllBogeys";
		public const string LongGrass = "LongGrass";
		public const string CannonHole = "CannonHole";
		public const string AirTime = "AirTime";
		public const string Walls = "Walls";
		public const string WallsGame = "WallsGame";
		/// <summary>
		/// PuttShip is stored as "PuttFromShip", another case where name and value differ.
		/// </summary>
		public const string PuttShip = "PuttFromShip";
		public const string HitShark = "HitShark";
		public const string HitSharkLand = "HitSharkLand";
		public const string StartOceanIslands = "StartOceanIslands";
		public const string EnterBigTop = "EnterBigTop";
		public const string BonusGemFromShip = "BonusGemFromShip";
		public const string HitPalmTree = "HitPalmTree";
		public const string HitGardenStatue = "HitGardenStatue";
		public const string OntoBridge = "OntoBridge";
		public const string UnderCherryBlossum = "UnderCherryBlossum";
		public const string ThroughJapaneseTemple = "ThroughJapaneseTemple";
		public const string HitSteppingStone = "HitSteppingStone";
		
		/// <summary>
		/// The keys from here to RetryImprovement pair a use or activate key with, for some, an
		/// outcome key, such as UseChipper with ChipIntoHole and ActivateLaserAim with
		/// LaserAimIntoHole.
		/// </summary>
		public const string UsePutterPower = "UsePutterPower";
		public const string UseChipper = "UseChipper";
		public const string ChipIntoHole = "ChipIntoHole";
		public const string UsePowerPutt = "UsePowerPutt";
		public const string PowerPuttHoleInOne = "PowerPuttHoleInOne";
		public const string ActivateLaserAim = "ActivateLaserAim";
		public const string LaserAimIntoHole = "LaserAimIntoHole";
		public const string UsePowerBall = "UsePowerBall";
		public const string FloaterOnWater = "FloaterOnWater";
		public const string OffRoadOnSand = "OffRoadOnSand";
		public const string GemMagnet = "GemMagnet";
		public const string BonusGemMagnet = "BonusGemMagnet";
		public const string RetryImprovement = "RetryImprovement";
		/// <summary>
		/// ChallengedSpringHarvest and SpringHarvest match member names in CourseData's
		/// ChallengedCourseAchievementMetric and StartCourseAchievementMetric enums, so calling
		/// ToString on those members yields these values.
		/// </summary>
		public const string ChallengedSpringHarvest = "ChallengedSpringHarvest";
		public const string SpringHarvest = "SpringHarvest";
		public const string IntoBarn = "IntoBarn";
		public const string BounceHayBail = "BounceHayBail";
		public const string BounceFence = "BounceFence";
		public const string OpenBarnDoors = "OpenBarnDoors";
		public const string IntoPig = "IntoPig";
		public const string BarnRoof = "BarnRoof";
		public const string WagonJump = "WagonJump";
		/// <summary>
		/// Coloured gem keys take up to three forms per colour: CollectXGem, CollectAllXGems and
		/// CollectAllXGame; gold has only the first and last.
		/// </summary>
		public const string CollectGoldGem = "CollectGoldGem";
		public const string CollectBlueGem = "CollectBlueGem";
		public const string CollectGreenGem = "CollectGreenGem";
		public const string CollectPinkGem = "CollectPinkGem";
		public const string CollectAllBlueGems = "CollectAllBlueGems";
		public const string CollectAllGreenGems = "CollectAllGreenGems";
		public const string CollectAllPinkGems = "CollectAllPinkGems";
		public const string CollectAllGoldGame = "CollectAllGoldGame";
		public const string CollectAllBlueGame = "CollectAllBlueGame";
		public const string CollectAllPinkGame = "CollectAllPinkGame";
		public const string CollectAllGreenGame = "CollectAllGreenGame";

		/// <summary>
		/// This last block has no Game-suffixed partners, unlike the earlier paired keys.
		/// </summary>
		public const string HitPresents = "HitPresents";
		public const string UnderChristmasTree = "UnderChristmasTree";
		public const string ThroughCandyHoop = "ThroughCandyHoop";
		public const string HitSnowman = "HitSnowman";
		public const string HitTopOfSnowLog = "HitTopOfSnowLog";
	}
}

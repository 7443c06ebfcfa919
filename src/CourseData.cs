/*
 * Describes one golf course as a Unity component: ID, holes, theme, lock and price state, and the
 * choice of up to five hole scenes per round. GetLockState combines the global game state's config
 * with the player's purchases; GetCourseScenes either keeps holeList order or draws at random from
 * a pool of holes, and either path may swap a hole for its "_Alt" scene. Themes load from
 * Resources and are cached per component.
 */
using System;
using System.Collections.Generic;
using Cymetec;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor as well, which lets it rename the GameObject
/// while the scene is edited.
/// </summary>
[ExecuteInEditMode]
public class CourseData : MonoBehaviour
{
    public enum ThemeName
    {
        Summer,
        Autumn,
        Winter,
        Desert,
        Nautical,
        Circus,
        MixedBag,
        Default,
        Pirates,
        JapaneseGarden,
        Spring,
        HolidaySeason
    }

    public enum UnlockMethod
    {
        UnlockedByDefault,
        CoinsToPlay,
        AchievementOrIAP
    }

    public enum LockState
    {
        Unlocked,
        Locked,
        CoinsToPlay
    }

    public enum ChallengedCourseAchievementMetric
    {
        None,
        ChallengedSummer,
        ChallengedPharaoh,
        ChallengedAutumn,
        ChallengedWinter,
        ChallengedWaterWorld,
        ChallengedCarnival,
        ChallengedMixedBag,
        ChallengedOceanIslands,
        ChallengedTranquilliTee,
        ChallengedSpringHarvest,
        ChallengedHolidays
    }

    public enum StartCourseAchievementMetric
    {
        None,
        StartSummer,
        StartPharaoh,
        StartAutumn,
        StartWinter,
        StartWaterWorld,
        StartCarnival,
        StartMixedBag,
        StartOceanIslands,
        TranquilliTee,
        SpringHarvest,
        StartHolidays
    }

    public enum CourseMapLocations
    {
        SimpleSummer = 0,
        WackyWinter = 1,
        AwesomeAutumn = 2,
        PharoahGardens = 3,
        CarvinalNights = 4,
        WaterWorld = 5,
        MixedBag = 6,
        PirateParadise = 7,
        TranquilliTee = 8,
        SpringHarvest = 9,
        Holidays = 10,
        Extra_003 = 11,
        Extra_004 = 12,
        Extra_005 = 13
    }

    public CourseID courseID;
    public CourseMapLocations courseMapLocationID;
    public HoleData[] holeList;
    /// <summary>
    /// When set, GetRandomCourseScenes draws from other courses' holes instead of holeList; see
    /// there for which courses.
    /// </summary>
    public bool useRandomHolesFromCourseList;
    public CourseData[] courseList;
    public bool includeLockedCourses;
    public TutorialMessageParameters tutorialMessage;
    public TutorialMessageParameters unlockMessage;
    public StartCourseAchievementMetric startAchievementMetric;
    public ChallengedCourseAchievementMetric challengedAchievementMetric;
    public bool includeInCourseMenu = true;
    public bool generateBotData = true;
    public bool useAlts = true;
    public bool randomHoleOrdering = true;
    public string courseName = "NoNameSet";
    public Material iconMaterial;
    public Material iconDisabledMaterial;
    public Material ribbonMaterial;
    public Material ribbonTransparentMaterial;
    public float iconMipMapBias = -1f;
    public ThemeName themeName;
    public bool useHoleTheme;

    /// <summary>
    /// Filled by GetTheme; cachedThemeName records which theme cachedTheme was loaded for, so
    /// asking for a different name forces a reload.
    /// </summary>
    private Theme cachedTheme;
    private ThemeName cachedThemeName;

    private UnityEngine.Object themeAsset;

    public Theme GetTheme(bool canUseHoleTheme)
    {
        ThemeName nameToUse = themeName;
        if (useHoleTheme && canUseHoleTheme)
        {
            nameToUse = HoleDataManager.GetCurrentHoleData().themeName;
        }

        if (nameToUse == ThemeName.Default)
        {
            // The default theme is fetched every time; its name is kept, so a named theme asked
            // for after it is loaded again.
            cachedTheme = ThemeManager.GetDefaultTheme();
            cachedThemeName = nameToUse;
        }
        else if (cachedTheme == null || cachedThemeName != nameToUse)
        {
            cachedThemeName = nameToUse;
            // The Resources path is built from the enum name, e.g. ThemeName.Desert becomes
            // "Themes/Desert".
            themeAsset = Resources.Load("Themes/" + nameToUse);
            var themeGO = themeAsset as GameObject;
            // If nothing loads or it is not a GameObject, cachedTheme is left as it was while
            // cachedThemeName already holds the new name.
            if (themeGO != null) cachedTheme = themeGO.GetComponent<Theme>();
        }

        return cachedTheme;
    }

    /// <summary>
    /// Clearing the cache makes the next GetTheme call load from Resources again, even for the same
    /// name.
    /// </summary>
    public void UnloadTheme()
    {
        cachedTheme = null;
    }

    public int GetGreenFee()
    {
        GameState state = GolfFlowController.GetGameState();
        if (state != null)
            return state.Config.GetCourseGreenFeeForCourseId((int)courseID);
        return 0;
    }

    /// <summary>
    /// Checks run in order: a local game unlocks everything, then a purchase of the course
    /// commodity, then the config's unlock flag; with no game state and no purchase the course
    /// stays Locked. An unlocked course whose green fee is above 0 is reported as CoinsToPlay, e.g.
    /// a purchased course with a fee of 50.
    /// </summary>
    public LockState GetLockState()
    {
        GameState state = GolfFlowController.GetGameState();
        LockState lockReturn = LockState.Locked;

        if (state != null && state.Config.IsLocalGame)
        {
            lockReturn = LockState.Unlocked;
        }
        else if (PlayerBag.IsCommodityPurchased((int)courseID))
        {
            lockReturn = LockState.Unlocked;
        }
        else if (state != null)
        {
            if (state.Config.GetCourseUnlockStatusForCourseId((int)courseID))
                lockReturn = LockState.Unlocked;
            else
                lockReturn = LockState.Locked;
        }

        if (lockReturn == LockState.Unlocked && GetGreenFee() > 0)
        {
            lockReturn = LockState.CoinsToPlay;
        }

        return lockReturn;
    }

    public string GetPriceString()
    {
        // The course ID doubles as the commodity ID; the price is read in "US Dollar" and shown
        // with a "$" prefix, or empty when no such commodity exists.
        Commodity courseCommodity = PlayerBag.GetCommodity((int)courseID, "US Dollar");
        if (courseCommodity != null)
        {
            return "$" + courseCommodity.PriceAsString;
        }

        return string.Empty;
    }

    public string GetStarString()
    {
        Commodity courseCommodity = PlayerBag.GetCommodity((int)courseID, "Star");
        if (courseCommodity != null)
        {
            return courseCommodity.PriceAsString;
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the same "Star" commodity as GetStarString; the cast to int drops any fraction, and 0
    /// means no star price was found.
    /// </summary>
    public int GetRequiredStarsToUnlockCount()
    {
        Commodity courseCommodity = PlayerBag.GetCommodity((int)courseID, "Star");
        if (courseCommodity != null)
        {
            return (int)courseCommodity.Price;
        }

        return 0;
    }

    /// <summary>
    /// Editor-only renaming: a course named "Simple Summer" left out of the menu becomes
    /// "Unused_SimpleSummer", with spaces removed after the prefix is added.
    /// </summary>
    void Update()
    {
        if (Application.isEditor)
        {
            string objectName = courseName;
            if (!includeInCourseMenu)
            {
                objectName = "Unused_" + objectName;
            }

            gameObject.name = objectName.Replace(" ", string.Empty);
        }
    }
    /// <summary>
    /// Upper bound on holes per round for both scene pickers; a round gets fewer when holeList or
    /// the pool is shorter.
    /// </summary>
    public const int HOLES_PER_COURSE = 5;

    /// <summary>
    /// Members after NotSet number themselves in order, and these numbers are passed as int IDs to
    /// the config and PlayerBag, so inserting a member shifts every later ID.
    /// </summary>
    public enum CourseID
    {
        NotSet = 0,
        Tutorial_001,
        NUF_001,
        NUF_002,
        NUF_003,
        NUF_004,
        Course_001,
        Course_002,
        Course_003,
        Course_004,
        Course_005,
        Course_006,
        Course_007,
        Course_008,
        Course_009,
        Course_010,
        Course_Default,
        Course_011,
        Course_012,
    }

    public List<string> GetPreDefinedCourseScenes()
    {
        List<string> selectedHoles = new List<string>(HOLES_PER_COURSE);
        for (int i = 0; i < holeList.Length && i < HOLES_PER_COURSE; ++i)
        {
            string holeString = holeList[i].sceneName;
            // Random.value is read before useAlts is tested, so each hole consumes one random
            // number whether or not alts are allowed; a hole with an alt gets its "_Alt" scene on
            // about half the draws.
            if (UnityEngine.Random.value > 0.5f && useAlts && HoleDataManager.GetHoleDataForSceneName(holeString).hasAlt)
            {
                holeString += "_Alt";
            }

            selectedHoles.Add(holeString);
        }

        return selectedHoles;
    }

    
    public List<string> GetCourseScenes()
    {
        if (randomHoleOrdering)
        {
            return GetRandomCourseScenes();
        }

        return GetPreDefinedCourseScenes();
        
    }

    public List<string> GetRandomCourseScenes()
    {
        List<HoleData> uniqueHoles = new List<HoleData>(HOLES_PER_COURSE);

        GameState state = GolfFlowController.GetGameState();

        if (useRandomHolesFromCourseList)
        {
            // With useRandomHolesFromCourseList the pool comes from the config's course IDs when
            // it has any, otherwise from courseList; without it, from this course's own holeList.
            if (state != null && state.Config != null && state.Config.GetCourseIDCount() > 0)
            {
                for (int i = 0; i < state.Config.GetCourseIDCount(); ++i)
                {
                    CourseID courseId = state.Config.GetCourseIdForIndex(i);
                    if (CourseDataManager.HasCourseData(courseId))
                    {
                        CourseData courseData = CourseDataManager.GetCourseDataForCourseID(courseId);
                        if (courseData != null)
                            uniqueHoles.AddRange(courseData.holeList);
                    }
                }
            }
            else
            {
                for (int i = 0; i < courseList.Length; ++i)
                {
                    // Locked courses join the pool only when includeLockedCourses is set; this
                    // calls GetLockState, and so GetGreenFee, for each listed course.
                    if (courseList[i].GetLockState() != LockState.Locked || includeLockedCourses)
                        uniqueHoles.AddRange(courseList[i].holeList);
                }
            }
        }
        else
        {
            uniqueHoles.AddRange(holeList);
        }

        List<string> selectedHoles = new List<string>(HOLES_PER_COURSE);

        // Draws without replacement by removing each chosen entry; a HoleData present in two
        // pooled courses appears twice and can be picked twice. With a pool of 3 the round has 3
        // holes.
        for (int i = 0; i < HOLES_PER_COURSE && uniqueHoles.Count > 0; ++i)
        {
            int index = RandomHelper.RangeExcludeMax(0, uniqueHoles.Count);
            string holeString = uniqueHoles[index].sceneName;
            if (UnityEngine.Random.value > 0.5f && useAlts && HoleDataManager.GetHoleDataForSceneName(holeString).hasAlt)
            {
                holeString += "_Alt";
            }

            selectedHoles.Add(holeString);

            uniqueHoles.RemoveAt(index);
        }

        // When the config marks this course as not randomised, the drawn holes are sorted by
        // ascending difficulty, so only the selection stays random.
        if (state != null && state.Config != null && !state.Config.GetCourseRandomizeHolesForCourseId((int)courseID))
        {
            selectedHoles.Sort((string hole1, string hole2) =>
            {
                var diff1 = HoleDataManager.GetHoleDataForSceneName(hole1).difficulty;
                var diff2 = HoleDataManager.GetHoleDataForSceneName(hole2).difficulty;
                return diff1.CompareTo(diff2);
            });
        }

        return selectedHoles;
    }

    public List<string> GetPseudoRandomCourseScenes(int seed)
    {
        // Seeding UnityEngine.Random makes the alt choices repeat for the same seed and pool; the
        // seed also stays in effect for later UnityEngine.Random calls elsewhere.
        UnityEngine.Random.seed = seed;
        return GetRandomCourseScenes();
    }

    public enum CourseMetric
    {
        Count,
        HoleInOnesCount,
        BonusGemsCount,
        WinsCount,
        CoursesPlayed,
        FriendCoursesPlayed,
        Wins,
        ScoreLessThanPar,
        AverageRankLessThan,
        RankTopTenPercent
    }

    public enum UnlockType
    {
        OneOff,
        Repeatable
    }
}

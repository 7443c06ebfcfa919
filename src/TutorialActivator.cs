using UnityEngine;

/// <summary>
/// Sits in a tutorial hole's scene and switches on, as set in the inspector, the tutorial steps
/// that hole teaches and the parts it turns off. The static queries answer for the activator of
/// the loaded scene, so with none loaded every step is off; the steps' own code moves them on
/// through the setters. Whether a tutorial is played at all comes from the turn's config.
/// </summary>
public class TutorialActivator : MonoBehaviour
{
    public bool mulliganTutorial;
    public bool mulliganButtonActive;
    public bool powerPuttTutorial;
    public bool powerPuttTutorialPending;
    public bool cameraZoomTutorial;
    public bool cameraPanTutorial;
    public bool cameraPanDisabled;
    public bool levelBannerDisabled;
    public bool showBigWinInsteadOfScore;

    private static TutorialActivator activeTutorial;

    void Awake()
    {
        activeTutorial = this;
    }

    void OnDestroy()
    {
        if (activeTutorial == this)
        {
            activeTutorial = null;
        }
    }

    public static bool IsTutorial()
    {
        GameState gameState = GolfFlowController.GetGameState();
        return gameState != null && gameState.Config.IsTutorial;
    }

    public static bool IsTutorialHole()
    {
        return activeTutorial != null;
    }

    /// <summary>
    /// The tutorial ends once its player has played every hole of the tutorial course.
    /// </summary>
    public static bool IsEndOfTutorial()
    {
        if (!IsTutorial())
        {
            return false;
        }
        GameState gameState = GolfFlowController.GetGameState();
        return gameState.GetCurrentHoleIndex(gameState.CurrentGolfer.GolfPlayer) >= gameState.NumHoles;
    }

    public static bool IsMulliganTutorialActive()
    {
        return activeTutorial != null && activeTutorial.mulliganTutorial;
    }

    public static bool IsMulliganButtonActive()
    {
        return activeTutorial != null && activeTutorial.mulliganButtonActive;
    }

    public static void DeactivateMulliganTutorial()
    {
        if (activeTutorial != null)
        {
            activeTutorial.mulliganTutorial = false;
        }
    }

    public static bool IsPowerPuttTutorialActive()
    {
        return activeTutorial != null && activeTutorial.powerPuttTutorial;
    }

    public static bool IsPowerPuttTutorialPending()
    {
        return activeTutorial != null && activeTutorial.powerPuttTutorialPending;
    }

    public static bool IsCameraZoomTutorialActive()
    {
        return activeTutorial != null && activeTutorial.cameraZoomTutorial;
    }

    public static void SetCameraZoomTutorialActive(bool active)
    {
        if (activeTutorial != null)
        {
            activeTutorial.cameraZoomTutorial = active;
        }
    }

    public static void SetCameraPanTutorialActive(bool active)
    {
        if (activeTutorial != null)
        {
            activeTutorial.cameraPanTutorial = active;
        }
    }

    public static void SetCameraPanEnabled(bool enabled)
    {
        if (activeTutorial != null)
        {
            activeTutorial.cameraPanDisabled = !enabled;
        }
    }

    public static bool IsCameraPanDisabled()
    {
        return activeTutorial != null && activeTutorial.cameraPanDisabled;
    }

    public static bool IsLevelBannerDisabled()
    {
        return activeTutorial != null && activeTutorial.levelBannerDisabled;
    }

    public static bool ShowTutorialBigWinInsteadOfScore()
    {
        return activeTutorial != null && activeTutorial.showBigWinInsteadOfScore;
    }
}

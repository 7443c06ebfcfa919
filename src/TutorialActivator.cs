/// <summary>
/// Which tutorial steps are active, and what the tutorial turns off.
/// </summary>
public static class TutorialActivator
{
    public static bool IsTutorial()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsTutorialHole()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsEndOfTutorial()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsMulliganTutorialActive()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsMulliganButtonActive()
    {
        return false; // TODO(skeleton)
    }

    public static void DeactivateMulliganTutorial()
    {
        // TODO(skeleton)
    }

    public static bool IsPowerPuttTutorialActive()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsPowerPuttTutorialPending()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsCameraZoomTutorialActive()
    {
        return false; // TODO(skeleton)
    }

    public static void SetCameraZoomTutorialActive(bool active)
    {
        // TODO(skeleton)
    }

    public static void SetCameraPanTutorialActive(bool active)
    {
        // TODO(skeleton)
    }

    public static void SetCameraPanEnabled(bool enabled)
    {
        // TODO(skeleton)
    }

    public static bool IsCameraPanDisabled()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsLevelBannerDisabled()
    {
        return false; // TODO(skeleton)
    }

    public static bool ShowTutorialBigWinInsteadOfScore()
    {
        return false; // TODO(skeleton)
    }
}

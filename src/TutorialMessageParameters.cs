/// <summary>
/// A tutorial message as set up in the inspector, shown and hidden by TutorialMessageManager.
/// </summary>
[System.Serializable]
public class TutorialMessageParameters
{
    // TODO(skeleton)
}

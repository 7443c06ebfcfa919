using UnityEngine;

/// <summary>
/// A menu screen that UIMenuManager shows, hides and animates on and off.
/// </summary>
public class UIMenu : MonoBehaviour
{
    /// <summary>
    /// How a menu animates on or off.
    /// </summary>
    [System.Serializable]
    public class UIMenuTransition
    {
        public enum Direction
        {
            On,
            Off
        }
    }

    public UIMenu menuBackground;
    public bool keepCurrentBackground;
    public bool DetectInputOnTransition;

    public void Activate(UIMenuManager manager)
    {
        // TODO(skeleton)
    }

    public void Deactivate()
    {
        // TODO(skeleton)
    }

    /// <summary>
    /// Returns how long the transition takes.
    /// </summary>
    public float Transition(UIMenuManager.TransitionType transitionType, UIMenuTransition.Direction direction)
    {
        return 0f; // TODO(skeleton)
    }
}

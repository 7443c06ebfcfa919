/*
 * Bundles the four settings of a menu transition into one serializable value; the parameterless
 * constructor fills in defaults and the other copies each argument unchanged.
 */
using System;

[Serializable]
public class TransitionToMenuParameters
{
    public string menuName;
    public UIMenuManager.TransitionType transitionType;
    public UIMenuManager.StackOptions stackOption;
    public UIMenuManager.TransitionOptions transitionOption;

    /// <summary>
    /// Defaults are an empty menu name, a forward transition, the Pop stack option and
    /// TransitionBoth.
    /// </summary>
    public TransitionToMenuParameters()
    {
        menuName = string.Empty;
        transitionType = UIMenuManager.TransitionType.Forward;
        stackOption = UIMenuManager.StackOptions.Pop;
        transitionOption = UIMenuManager.TransitionOptions.TransitionBoth;
    }

    public TransitionToMenuParameters(string newMenuName,
                                      UIMenuManager.TransitionType newTransitionType,
        UIMenuManager.StackOptions newStackOption,
        UIMenuManager.TransitionOptions newTransitionOption)
    {
        menuName = newMenuName;
        transitionType = newTransitionType;
        stackOption = newStackOption;
        transitionOption = newTransitionOption;
    }
}

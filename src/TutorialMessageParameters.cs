using UnityEngine;

/// <summary>
/// A tutorial message as set up in the inspector: the object it sits on is the message, active
/// while TutorialMessageManager shows it. Unless it waits for a goal that its caller hides it on, a
/// tap after the frame it showed on dismisses it, and the tap is marked processed so nothing behind
/// the message takes it.
/// </summary>
public class TutorialMessageParameters : MonoBehaviour
{
    public bool hideOnTap = true;

    int shownFrame;

    void OnEnable()
    {
        shownFrame = Time.frameCount;
    }

    void Update()
    {
        if (!hideOnTap || Time.frameCount == shownFrame)
        {
            return;
        }

        foreach (InputData input in InputManager.inputData)
        {
            if (input.wasTap && !input.processed)
            {
                input.processed = true;
                TutorialMessageManager.HideMessage(this);
                return;
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// A tutorial message as set up in the inspector: the object it sits on is the message, active
/// while TutorialMessageManager shows it. A tap after the frame it showed on dismisses it, and the
/// tap is marked processed so nothing behind the message takes it.
/// </summary>
public class TutorialMessageParameters : MonoBehaviour
{
    int shownFrame;

    void OnEnable()
    {
        shownFrame = Time.frameCount;
    }

    void Update()
    {
        if (Time.frameCount == shownFrame)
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

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Once triggered, the object is put away (deactivated) at the next touch that begins, so a banner
/// stays up until the player touches the screen.
/// </summary>
public class RecycleOnNewTouch : MonoBehaviour
{
    private bool triggered;

    public void OnTrigger()
    {
        triggered = true;
    }

    void Update()
    {
        if (!triggered)
        {
            return;
        }
        List<InputData> data = InputManager.inputData;
        for (int i = 0; i < data.Count; ++i)
        {
            if (data[i].phase == TouchPhase.Began)
            {
                triggered = false;
                gameObject.SetActiveRecursivelyNoAlloc(false);
                return;
            }
        }
    }
}

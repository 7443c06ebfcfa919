/*
 * Instance methods that forward to PauseGameControl's static calls, so a component can trigger the
 * shared reference-counted pause and unpause.
 */
using UnityEngine;

public class PauseGameControlHelper : MonoBehaviour {
    
    public void Pause(bool pause, bool pauseSound)
    {
        PauseGameControl.PauseStatic(pause, pauseSound);
    }

    public void Pause()
    {
        PauseGameControl.PauseStatic();
    }

    public void Pause(bool pauseSound)
    {
        PauseGameControl.PauseStatic(pauseSound);
    }
    
    public void Unpause()
    {
        PauseGameControl.UnpauseStatic();
    }
}

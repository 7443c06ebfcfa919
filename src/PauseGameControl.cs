/*
 * Pauses the game by reference counting. Each pause request increments a shared counter and each
 * unpause decrements it. Time stops only on the first pause and resumes only on the last unpause.
 * While paused, Update marks the current InputManager records as processed. The instance methods
 * and shorter overloads all route into PauseStatic(bool, bool).
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseGameControl : MonoBehaviour {

    public void Awake()
    {
        // Resets the time scale on load; the pause counter is not reset here.
        Time.timeScale = 1;
    }

    private static float timeScaleWhenPaused = 1;
    private static int pauseCounter = 0;
    public static bool Paused
    {
        get
        {
            return pauseCounter > 0;
        }
    }

    public void Pause(bool pause, bool pauseSound)
    {
        PauseGameControl.PauseStatic(pause, pauseSound);
    }
    
    public static void PauseStatic(bool pause, bool pauseSound)
    {
        bool wasPaused = Paused;
        if (pause)
        {
            ++pauseCounter;
        }
        else
        {
            --pauseCounter;
        }
        // Example: pause, pause, then unpause leaves the counter at 1, so time stays stopped. The
        // time scale saved at the first pause is restored when the counter drops to 0.
        if (pauseCounter > 0 && !wasPaused)
        {
            timeScaleWhenPaused = Time.timeScale;
            Time.timeScale = 0;
            if (pauseSound) { AudioListener.pause = true; }
        }
        else if (pauseCounter <= 0 && wasPaused)
        {
            Time.timeScale = timeScaleWhenPaused;
            // Sound is unpaused on resume whether or not the pause had paused it.
            AudioListener.pause = false;
        }
    }

    public void SetTimeScaleWhenPaused(float newTimeScaleWhenPaused)
    {
        PauseGameControl.timeScaleWhenPaused = newTimeScaleWhenPaused;
    }

    private void Update()
    {
        if (PauseGameControl.Paused)
        {
            List<InputData> data = InputManager.inputData;
            for (int index = 0; index < data.Count; ++index)
            {
                data[index].processed = true;
            }
        }
    }

    public void Pause()
    {
        PauseGameControl.PauseStatic();
    }

    public static void PauseStatic()
    {
        PauseStatic(true, true);
    }

    public void Pause(bool pauseSound)
    {
        PauseGameControl.PauseStatic(pauseSound);
    }
    
    public static void PauseStatic(bool pauseSound)
    {
        PauseStatic(true, pauseSound);
    }

    public void Unpause()
    {
        PauseGameControl.UnpauseStatic();
    }
    
    public static void UnpauseStatic()
    {
        PauseStatic(false, true);
    }
}

/*
 * Sets processed on each of the five input events it handles (down, up, moved, stationary, tapped)
 * and does nothing else, so anything checking that flag sees them as consumed.
 */
using UnityEngine;

public class UIBlockInput : MonoBehaviour 
{
    #region Public Methods

    public void OnInputDown(UIElementInputData inputData)
    {
        inputData.processed = true;
    }

    public void OnInputUp(UIElementInputData inputData)
    {
        inputData.processed = true;
    }

    public void OnInputMoved(UIElementInputData inputData)
    {
        inputData.processed = true;
    }

    public void OnInputStationary(UIElementInputData inputData)
    {      
        inputData.processed = true;
    }

    public void OnInputTapped(UIElementInputData inputData)
    {
        inputData.processed = true;
    }
    #endregion
}

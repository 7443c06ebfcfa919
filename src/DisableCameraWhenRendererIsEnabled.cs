/*
 * Declares a behaviour whose only member is an empty constructor.
 */
using UnityEngine;

public class DisableCameraWhenRendererIsEnabled : MonoBehaviour
{
    public DisableCameraWhenRendererIsEnabled()
    {

    }
}

/*
 * Makes one camera mirror another's projection settings every LateUpdate. If copyFromTag is not
 * empty, the source camera is looked up by tag once loading finishes, replacing whatever was
 * assigned in the inspector.
 */
using UnityEngine;

public class CopySizeAndFov : MonoBehaviour
{
    public string copyFromTag;
    public Camera copyFromCamera;
    public Camera copyToCamera;

    void Awake()
    {
        InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
    }

    void OnDestroy()
    {
        InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
    }

    void OnPostLoad()
    {
        if (copyFromTag != string.Empty)
        {
            copyFromCamera = CachedUniqueTagObjectMap.GetObject(copyFromTag).camera;
        }
    }

    void LateUpdate()
    {
        copyToCamera.orthographicSize = copyFromCamera.orthographicSize;
        copyToCamera.fieldOfView = copyFromCamera.fieldOfView;
        copyToCamera.orthographic = copyFromCamera.orthographic;
    }
}

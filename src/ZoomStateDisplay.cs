/*
 * Toggles the zoom icons to match the camera zoom state, subscribed from Awake until OnDestroy so
 * it updates even while disabled.
 */
using UnityEngine;

public class ZoomStateDisplay : MonoBehaviour {

    public Renderer zoomPlus;
    public Renderer zoomMinus;

    private void Awake() {
        CameraControlParameters.onZoomStateChanged += OnZoomStateChanged;
    }

    private void OnDestroy() {
        CameraControlParameters.onZoomStateChanged -= OnZoomStateChanged;
    }

    private void OnZoomStateChanged(CameraControlParameters.ZoomState newState) {
        // Both icons are hidden first; zoomed in shows the minus icon, zoomed out shows the plus,
        // and any other state leaves both hidden.
        zoomPlus.enabled = false;
        zoomMinus.enabled = false;

        switch(newState) {
            case CameraControlParameters.ZoomState.ZoomedIn:
                zoomMinus.enabled = true;
                break;
            case CameraControlParameters.ZoomState.ZoomedOut:
                zoomPlus.enabled = true;
                break;
        }
    }
}

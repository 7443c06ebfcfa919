/*
 * Shows one of several renderers, picked by the light direction, and reports a center point from
 * its collider bounds or, when there is no collider, from its position. ExecuteInEditMode lets
 * Update reapply the shading in the editor when not playing. It does this whenever lightDirection
 * differs from the last applied index or the renderers' enabled flags look off, so the choice
 * shows while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pipe : MonoBehaviour {
    //==========================================================================
    public enum LightDirection {
        Top,
        Right,
        Bottom,
        Left
    }
    
    public MeshCollider pipeCollider;
    public LightDirection lightDirection;
    public Renderer[] renderers;
    private int shadingIndex;
                
    public Vector3 GetCenterPoint()
    {
        if (pipeCollider != null)
        {
            return pipeCollider.bounds.center;
        }
        else
        {
            return transform.position;
        }
    }

    void Awake() {
        SetShading();
    }
    
    void SetShading() {
        shadingIndex = (int)lightDirection;
        
        // The enum value is the renderer index (Top 0, Right 1, Bottom 2, Left 3); with two
        // renderers, Bottom leaves every renderer as it was.
        if (renderers.Length <= shadingIndex || renderers.Length == 0) { return; }
        
        for (int i = 0; i < renderers.Length; i ++ ) {
            renderers[i].enabled = false;
        }
        
        renderers[shadingIndex].enabled = true;
    }
    
    void Update() {
        if ( Application.isEditor && !Application.isPlaying ) {
            bool renderersAreWrong = false;
            if ( renderers.Length > 0 ) {
                int count = 0;
                
                for (int i = 0; i < renderers.Length; i ++ ) {
                    if ( renderers[i].enabled ) {
                        count ++;
                    }
                    if ( count != 1 ) { renderersAreWrong = true; }
        
                }
            }
            
            if (shadingIndex != (int) lightDirection || renderersAreWrong ) {
                SetShading();
            }
        }
    }
}

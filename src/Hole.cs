/*
 * Places a pooled flag and records hole-start values whenever the flow controller starts, restores
 * or replays a hole, and relays hole completion to listeners. The three flow events share one
 * handler, which is subscribed in Awake and removed in OnDestroy so a destroyed hole gets no calls
 * from the static events. OnHoleFinished is public and must be called by outside code; it notifies
 * the flag first, then the static onHoleFinished event. The flag reference from the last start is
 * kept so finishing can reach it.
 */
using UnityEngine;
using System;

public class Hole : MonoBehaviour {
    //=========================================================================
    public static event Action          onHoleFinished;
    public            GameObject        flagPrefab;
    
    private HoleFlag                    holeFlag;
    
    void Awake() {
        GolfFlowController.onStartHole        += OnHoleStarted;
        GolfFlowController.onRestoreHole      += OnHoleStarted;
        GolfFlowController.onReplayHole       += OnHoleStarted;
    }
    
    void OnDestroy() {
        GolfFlowController.onStartHole        -= OnHoleStarted;
        GolfFlowController.onRestoreHole      -= OnHoleStarted;
        GolfFlowController.onReplayHole       -= OnHoleStarted;
    }
    
    //=========================================================================
    public void OnHoleStarted() {
        if ( flagPrefab != null ) {
            holeFlag = ObjectPoolManager.InstantiatePooled( flagPrefab, transform.position, Quaternion.identity ).GetComponent<HoleFlag>();
        }
        
        // If flagPrefab is null, a flag from an earlier start is still used here.
        if ( holeFlag != null ) {
            holeFlag.HoleStarted();
        }
        
        GolfFlowController.GetGameState().State.EventHoleEnd().MulliganFree       = Mulligan.FreeMulliganAvailable();
        GolfFlowController.GetGameState().State.EventHoleEnd().PowerBallsAvailable = Cymetec.PlayerBag.GetInventoryLineItemCountByKey( "Balls" );
    }
    
    //=========================================================================
    public void OnHoleFinished() {
        if ( holeFlag != null ) {
            holeFlag.HoleFinished();
        }
        
        if ( onHoleFinished != null ) {
            onHoleFinished();
        }
    }
}

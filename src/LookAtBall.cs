/*
 * Keeps the object turned toward the active golfer's ball, falling back to the object tagged as
 * the starting box while there is no ball or the ball is inactive. The aim is worked out into
 * targetRotation at start, on each active-golfer change and every targetUpdateInterval seconds
 * through InvokeRepeating, and FixedUpdate eases the local rotation toward it each physics step.
 * Per-axis flags pick which of the computed local Euler angles replace the current ones.
 */
using UnityEngine;

public class LookAtBall : MonoBehaviour {
    //=========================================================================
    public  bool      reverse;
    public  float     blendSpeed = 0.8f;
    public  float     targetUpdateInterval = 1f;
    public  bool      x = true;
    public  bool      y = true;
    public  bool      z = true;
    
    private Transform     currentBall;
    private Transform     startingBox;
    private Quaternion    targetRotation = Quaternion.identity; 
        
	void Awake() {
        // Seeded from the current pose, so FixedUpdate has nothing to blend toward until a target
        // is found.
        targetRotation = transform.localRotation;
                
        Golfer.onActiveGolferChangedEvent += OnActiveGolferChangedEvent;
        GameObject startingBoxGO = CachedUniqueTagObjectMap.GetObject("StartingBox");
        if (startingBoxGO != null)
        {
           startingBox = startingBoxGO.transform;
        }        
        // The interval is read once here; changing targetUpdateInterval later does not change the
        // repeat rate.
        InvokeRepeating( "SetTarget", targetUpdateInterval, targetUpdateInterval );
	}   
    
    void Start() {
        SetTarget();
        transform.localRotation = targetRotation;
        
    }
    
    void OnDestroy() {
        Golfer.onActiveGolferChangedEvent -= OnActiveGolferChangedEvent;
    }
    
    void OnActiveGolferChangedEvent(Golfer golfer) {
        currentBall = golfer.Ball.transform;
        
        SetTarget();
    }
    
    void SetTarget() {
        Transform ball = currentBall;
        
        if ( ball == null || ( currentBall != null && !currentBall.gameObject.activeInHierarchy )) {
            ball = startingBox;
        }
        
        if ( ball == null ) { return; }
        
        Vector3 currentRotation = transform.localRotation.eulerAngles;
        Vector3 lookDirection = (ball.transform.position - transform.position);
        
        if ( reverse ) { lookDirection = -lookDirection; }
        
        Quaternion rotation = Quaternion.LookRotation(lookDirection, transform.up);
        // LookRotation gives a world rotation, but the result goes to localRotation, so it is
        // taken into the parent's space.
        Quaternion parentOffset = Quaternion.identity;
        if (transform.parent != null)
        {
            parentOffset = transform.parent.rotation;
        }
        Vector3 localAngles = (Quaternion.Inverse(parentOffset) * rotation).eulerAngles;
        
        if ( x ) { currentRotation.x = localAngles.x;}
        if ( y ) { currentRotation.y = localAngles.y;}
        if ( z ) { currentRotation.z = localAngles.z;}

        targetRotation.eulerAngles = currentRotation;
    }  
    
    void FixedUpdate() {
        // blendSpeed is the Slerp fraction per step, not a rate: 0.8 covers 80% of the remaining
        // angle each fixed step, and 1 snaps straight to the target.
        transform.localRotation = Quaternion.Slerp( transform.localRotation, targetRotation, blendSpeed );
    }
}

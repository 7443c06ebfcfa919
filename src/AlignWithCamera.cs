/*
 * Turns the object at start so its yaw matches the main camera's view, optionally flipped half a
 * turn, while the object keeps its own pitch and roll.
 */
using UnityEngine;

public class AlignWithCamera : MonoBehaviour {
    //=========================================================================
    public bool reverse;
	
	void Start() {
        Camera mainCamera = Camera.main;
        Vector3 lookVector = mainCamera.transform.forward;
        Quaternion rotation = Quaternion.LookRotation(lookVector, mainCamera.transform.up);
        
        //lock y
        Vector3 eulerRotation = transform.rotation.eulerAngles;
        eulerRotation.y = rotation.eulerAngles.y;
        
        if ( reverse ) {
            eulerRotation.y += 180f;
        }
        
        // Only y comes from the camera, so a tilted object keeps its x and z tilt.
        rotation.eulerAngles = eulerRotation;
        transform.rotation = rotation;
	}
}

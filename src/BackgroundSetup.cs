using UnityEngine;

//Use this script to make the background match the camera rotation
public class BackgroundSetup : MonoBehaviour {
    void Start () {
        Camera cameraRotation = Camera.main;
        // This is copied once at Start, so later camera moves are not followed.
        transform.position = cameraRotation.transform.position;
	    transform.rotation = cameraRotation.transform.rotation;
	}
}

using UnityEngine;

//Use this script to make the background match the camera rotation
public class BackgroundSetup : MonoBehaviour {
    void Start () {
        Camera mainCamera = Camera.main;
        // This is copied once at Start, so later camera moves are not followed.
        transform.position = mainCamera.transform.position;
	    transform.rotation = mainCamera.transform.rotation;
	}
}

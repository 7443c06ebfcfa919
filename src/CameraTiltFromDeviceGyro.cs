/*
 * Tilts the camera around two pivots to follow how far the device has been tipped since the level
 * started. On the first frame after Start or a level load, Update stores the gyro's gravity vector
 * as the neutral reading. After that it rotates the camera by the scaled, clamped difference from
 * that reading. In the editor the arrow keys stand in for the gyro.
 */
using UnityEngine;

public class CameraTiltFromDeviceGyro : MonoBehaviour {
    /// <summary>
    /// Pivot for the forward/back tilt. It must be assigned, because Update reads its position
    /// every frame.
    /// </summary>
    public Transform xRotationPoint;

    /// <summary>
    /// Limits in degrees on the final tilt. In the editor they also bound the simulated gravity.
    /// </summary>
    public Vector3 maxTilt = new Vector3(10, 10, 0);
    /// <summary>
    /// Degrees of tilt per unit change in gravity. With the default of 30, a 0.1 change in gravity
    /// x gives -3 degrees, which is within the ±10 limit.
    /// </summary>
    public Vector3 tiltScalar = new Vector3(30, 30, 30);
    bool firstFrame = true;

    Vector3 normalGravity = Vector3.zero;
    Vector3 startPosition = Vector3.zero;
    Quaternion startRotation = Quaternion.identity;

    Vector3 gyroGravity = Vector3.zero;

    void Start()
    {
        Input.gyro.enabled = true;
        firstFrame = true;
        startRotation = transform.localRotation;
        startPosition = transform.localPosition;
    }

    void OnLevelWasLoaded(int levelIndex)
    {
        firstFrame = true;
        startRotation = transform.localRotation;
        startPosition = transform.localPosition;
    }

    /// <summary>
    /// The pose is restored to its captured start before the rotations are applied. This keeps each
    /// frame's RotateAround from stacking onto the previous frame's rotation.
    /// </summary>
    void Update()
    {
        // I don't know why this is neccessary
        transform.localRotation = startRotation;
        transform.localPosition = startPosition;

        if (firstFrame)
        {
            firstFrame = false;
            // This first reading becomes the zero point, so the tilt is relative to how the device
            // was held when the level began.
            normalGravity = Input.gyro.gravity;
            return;
        }

        if (Application.isEditor)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                gyroGravity.y += Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                gyroGravity.y -= Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                gyroGravity.x += Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                gyroGravity.x -= Time.deltaTime;
            }

            gyroGravity.x = Mathf.Clamp(gyroGravity.x, -maxTilt.x, maxTilt.x);
            gyroGravity.y = Mathf.Clamp(gyroGravity.y, -maxTilt.y, maxTilt.y);
            gyroGravity.z = Mathf.Clamp(gyroGravity.z, -maxTilt.z, maxTilt.z);
        }
        else
        {
            // Live gyro gravity is used only on device.
            gyroGravity = Input.gyro.gravity;
        }

        Vector3 diff = gyroGravity - normalGravity;

        diff.x *= tiltScalar.x;
        diff.y *= tiltScalar.y;
        diff.z *= tiltScalar.z;

        Vector3 tilt = Vector3.zero;

        tilt.x = Mathf.Clamp(-diff.x, -maxTilt.x, maxTilt.x);
        tilt.z = Mathf.Clamp(-diff.y, -maxTilt.y, maxTilt.y);

        // The forward direction is flattened onto the ground plane. If the camera looks straight
        // up or down, it falls back to the up vector.
        Vector3 heading = transform.forward;
        heading.y = 0f;
        if (heading.magnitude < 0.001f)
        {
            heading.z = 1f;
            heading = transform.up;
        }
        heading = heading.normalized;

        Quaternion rotation = Quaternion.LookRotation(heading);

        // Turns the tilt vector into the heading's frame before its x and z parts are used as
        // angles.
        tilt = rotation * tilt;

        // The roll pivot is the camera's own position dropped to ground height.
        Vector3 centre = transform.position;
        centre.y = 0f;

        transform.RotateAround(xRotationPoint.position, new Vector3(1, 0, 0), tilt.x);
        transform.RotateAround(centre, new Vector3(0, 0, 1), tilt.z);

        Debug.DrawLine(centre, transform.position);
    }
}

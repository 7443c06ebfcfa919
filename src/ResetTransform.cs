/*
 * Pins chosen axes of the local position and local rotation to set values. It applies them once at
 * Awake, and in the editor outside Play mode it applies them again on every Update, so edits to
 * the flagged axes snap back.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResetTransform : MonoBehaviour
{
    public bool resetPositionX;
    public bool resetPositionY;
    public bool resetPositionZ;

    public bool resetRotationX;
    public bool resetRotationY;
    public bool resetRotationZ;

    public Vector3 setPosition = Vector3.zero;
    public Vector3 setRotation = Vector3.zero;

    private void Awake()
    {
        ResetTransformToSettings();
    }

    private void Update()
    {
        if (Application.isEditor &&
            Application.isPlaying == false)
        {
            ResetTransformToSettings();
        }
    }

    private void ResetTransformToSettings()
    {
        Vector3 newPositionVector = this.transform.localPosition;

        if (resetPositionX)
        {
            newPositionVector.x = setPosition.x;
        }

        if (resetPositionY)
        {
            newPositionVector.y = setPosition.y;
        }

        if (resetPositionZ)
        {
            newPositionVector.z = setPosition.z;
        }

        // The rotation is read back as Euler angles in the range 0–360, so unflagged axes keep an
        // equivalent value. For example, a rotation of -90 on y reads back as 270.
        Vector3 newRotationVector = this.transform.localRotation.eulerAngles;

        if (resetRotationX)
        {
            newRotationVector.x = setRotation.x;
        }

        if (resetRotationY)
        {
            newRotationVector.y = setRotation.y;
        }

        if (resetRotationZ)
        {
            newRotationVector.z = setRotation.z;
        }

        this.transform.localPosition = newPositionVector;
        this.transform.localRotation = Quaternion.Euler(newRotationVector);
    }
}

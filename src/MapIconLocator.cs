using UnityEngine;

/// <summary>
/// Marks where a course's icon goes on the course selection map.
/// </summary>
public class MapIconLocator : MonoBehaviour
{
    public CourseData.CourseMapLocations courseLocationID;
}

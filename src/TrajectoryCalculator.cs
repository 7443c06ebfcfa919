/*
 * Provides static ballistic helpers under constant gravity. One solves the launch velocity that
 * reaches a target in a given time, and the other samples evenly timed points along a launched
 * path, relative to the launch point.
 */
using UnityEngine;

public class TrajectoryCalculator : MonoBehaviour
{
	// ----------------------------------------------------------------
	public static Vector3 GetLaunchVelocity( Vector3 launchLocation, Vector3 target, float flightTime )
	{
		Vector3 toTarget = target - launchLocation;

		if ( flightTime <= 0 )
		{
			Debug.LogError( "TrajectoryCalculator::GetLaunchVelocity() flightTime is <= 0" );
			// For a flight time of zero or less, the raw offset is returned in place of a
			// velocity.
			return toTarget;
		}
		
		Vector3 gravity = Physics.gravity;
		// The code solves d = v·t + ½·g·t² for v. For example, d (10,0,0), t 2 and g (0,-9.81,0)
		// give v = (5,0,0) − (0,-9.81,0) = (5,9.81,0).
		return ( toTarget / flightTime ) - (gravity * flightTime * 0.5f );
	}

	// ----------------------------------------------------------------
	// velocity = initial launch velocity
	// fliughtime = time from launch to point
	// points = returned array containing the points
	// gravity in this scenario
	public static void GetPointsOnTrajectory( Vector3 launchVelocity, float flightTime, ref Vector3[] points, Vector3 gravity)
	{
		if ( points.Length < 2 )
		{
			Debug.LogError( "TrajectoryCalculator::GetPointsOnTrajectory() points.Length must be at least 2" );
			return;
		}

		float t = 0;
		int numPoints = points.Length;
		// The first point is at t 0 and the last at flightTime. For example, 5 points over 2 s are
		// 0.5 s apart.
		float deltaTime = flightTime / ( numPoints - 1 );

		for ( int i = 0; i < points.Length; i++ )
		{
			// The points are offsets from the launch location. The caller must add the start
			// position.
			points[i] = ( launchVelocity * t ) + ( gravity * t * t * 0.5f );
			t += deltaTime;
		}

	} // end of GetPointsOnTrajectory
	
}

using UnityEngine;

/// <summary>
/// The ball's response to water; counts the skims this shot.
/// </summary>
public class BallOnWaterEnter : MonoBehaviour
{
	public int SkimThisShotCount;
	
	void Awake()
	{
		Golfer.onSwingTaken += OnShot;
	}
	
	void OnDestroy()
	{
		Golfer.onSwingTaken -= OnShot;
	}
	
	void OnShot()
	{
		SkimThisShotCount = 0;
	}
}

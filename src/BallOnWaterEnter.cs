using UnityEngine;

/// <summary>
/// The ball's response to water: the skims of this shot, cleared when a shot is taken. Nothing on
/// the course reports a skim, so the count stays 0.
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

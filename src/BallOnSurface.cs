using UnityEngine;

/// <summary>
/// Tracks whether the ball touches a surface, and counts its bounces off walls this shot: a
/// collision whose contact faces sideways rather than up is a wall.
/// </summary>
public class BallOnSurface : MonoBehaviour
{
	public int BounceOffWallShotCount;
	
	/// <summary>
	/// A contact normal with less upward part than this is a wall.
	/// </summary>
	public float wallNormalY = 0.5f;
	
	private int surfaceContacts = 0;
	
	public bool IsOnSurface()
	{
		return surfaceContacts > 0;
	}
	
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
		BounceOffWallShotCount = 0;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		surfaceContacts++;
		
		for(int i=0; i<collision.contacts.Length; i++)
		{
			if(collision.contacts[i].normal.y < wallNormalY)
			{
				BounceOffWallShotCount++;
				break;
			}
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		surfaceContacts = Mathf.Max(0, surfaceContacts-1);
	}
	
	void OnResetBall()
	{
		surfaceContacts = 0;
		BounceOffWallShotCount = 0;
	}
}

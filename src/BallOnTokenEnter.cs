using UnityEngine;

public class BallOnTokenEnter : MonoBehaviour
{
	public Ball ball;
	
	/// <summary>
	/// Set on the gem magnet's effect, whose wider collider the magnet ball carries: a token it
	/// reaches is pulled to the ball, and collected when it reaches the ball itself.
	/// </summary>
	public bool pullTowards = false;
	
	void        OnTokenEnter(TokenTrigger tokenTrigger)
	{
		if(pullTowards)
		{
			// The effect is parented to its ball when the power ball's effects are set.
			tokenTrigger.tokenNode.MoveTowards(transform.parent.GetComponent<Ball>());
		}
		else
		{
			tokenTrigger.tokenNode.Collect(ball);
		}
	}
}

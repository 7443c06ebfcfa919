/*
 * Boosts rigidbodies that enter the pad, with a limited number of boosts per turn. The pad resets
 * its count and its active/inactive visuals whenever the golfer is ready to swing or the ball
 * placement resets. The entering object receives an OnBoostPadEnter message carrying this pad, so
 * the receiver reads the direction, velocity and effect fields from here.
 */
using UnityEngine;

public class BoostPadTrigger : MonoBehaviour
{
    public Renderer activeRenderer;
    public Renderer inactiveRenderer;
    public Transform boostDirection;
    public GameObject boostEffect;
    public bool spawnEffectInBoostDirection;
    public float boostVelocity = 10;
    /// <summary>
    /// A value of -1 means unlimited. boostsLeftThisTurn then stays at -1: it is never zero, so
    /// entry always passes, and it is never positive, so it is never decremented.
    /// </summary>
    public int maxBoostsPerTurn = 1;
    public float velocityDotBoostBonus = 1;

    /// <summary>
    /// Counts down the boosts left this turn. The pad stays usable while this is anything other
    /// than zero.
    /// </summary>
    int boostsLeftThisTurn = 1;

    // ----------------------------------------------------------------
	void Awake()
	{
        // These static events reset the pad. OnDestroy removes the handlers so a destroyed pad is
        // not called.
        Golfer.onSwingReady += ResetPad;
		BallPlacement.onPlacementReset += ResetPad;
		
        if ( boostDirection == null )
        {
            boostDirection = transform;
        }
        // Resetting here starts the pad in its active state before the first turn.
        ResetPad();
	}
	
    // ----------------------------------------------------------------
	void OnDestroy()
	{
        Golfer.onSwingReady -= ResetPad;
        BallPlacement.onPlacementReset -= ResetPad;
	}
	
    // ----------------------------------------------------------------
	void ResetPad()
    {
        boostsLeftThisTurn = maxBoostsPerTurn;
        // An unlimited pad never swaps renderers, so its visuals are left exactly as authored.
        if ( maxBoostsPerTurn != -1 )
        {
            if (activeRenderer != null)
            {
                activeRenderer.enabled = true;
            }
            if (inactiveRenderer != null)
            {
                inactiveRenderer.enabled = false;
            }
        }
    }

    // ----------------------------------------------------------------
    void OnTriggerEnter(Collider collider)
    {
        if ( collider.attachedRigidbody != null && boostsLeftThisTurn != 0)
        {
            // The message goes to the rigidbody's GameObject, which can differ from the collider's
            // own object when the collider is a child.
            collider.attachedRigidbody.gameObject.SendMessage("OnBoostPadEnter", this, SendMessageOptions.DontRequireReceiver);
            if ( boostsLeftThisTurn > 0 )
            {
                boostsLeftThisTurn--; 
            }
            // With maxBoostsPerTurn 2, the second entry brings the count from 1 to 0 here. The pad
            // then shows its inactive renderer until ResetPad runs.
            if ( boostsLeftThisTurn == 0 )
            {
                if (activeRenderer != null)
                {
                    activeRenderer.enabled = false;
                }
                if (inactiveRenderer != null)
                {
                    inactiveRenderer.enabled = true;
                }
            }
        }
    }
}

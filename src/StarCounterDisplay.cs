/*
 * Displays the player's star count and resizes its background, but only while a GolfFlowController
 * instance exists.
 */
using UnityEngine;

public class StarCounterDisplay : MonoBehaviour
{
	public TextMesh starDisplayText;
	public StretchyBackground stretchyBackground;
	/// <summary>
	/// Defers the first refresh after enabling to the next Update; after that, inventory changes
	/// drive the refreshes.
	/// </summary>
	private bool update = true;
	
	void OnDisable()
	{
		Cymetec.PlayerBag.onInventoryChanged -= UpdateStars;
	}
	
	void OnEnable()
	{
		Cymetec.PlayerBag.onInventoryChanged += UpdateStars;
		update = true;
	}
	
	void Update()
	{
		if(update)
		{
			UpdateStars();
			update = false;
		}
	}
	
	public void UpdateStars()
	{
		if(GolfFlowController.SharedInstance() == null)
		{
			//only update when in-game
			return;
		}
		
		starDisplayText.text = Cymetec.PlayerBag.GetStarsCount().ToString();		
		stretchyBackground.StretchToFit();
	}
}

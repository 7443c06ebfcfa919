/*
 * Puts the current hole's name in the text when enabled; with no hole data the old text stays.
 */
using UnityEngine;

public class HoleNameDisplay : MonoBehaviour 
{
	public TextMesh nameText;

	void OnEnable()
	{
		HoleData data = HoleDataManager.GetCurrentHoleData();
		if (data != null)
		{
			nameText.text = data.holeName;
		}
	}
}

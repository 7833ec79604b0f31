/*
 * Shows the saved gold amount on a label, rewriting it only when the amount changes. The -1 start
 * forces a write on the first frame.
 */
using UnityEngine;

public class GoldDisplay : MonoBehaviour
{
	[SerializeField] public InterfaceText label;

	int lastGoldDisplayed = -1;

	void Update()
	{
		int currentGold = PersistantData.Data.gold;
		if(currentGold != lastGoldDisplayed)
		{
			lastGoldDisplayed = currentGold;
			if(label != null)
			{
				label.SetText(currentGold.ToString());
			}
		}
	}
}

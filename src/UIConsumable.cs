/*
 * Shows the icon texture for a consumable item id.
 */
using UnityEngine;

public class UIConsumable : MonoBehaviour
{
	public UITexture	icon = null;

	public void Setup(int id)
	{
		icon.mainTexture = Utility.GetIconTexture(Utility.GetConsumableIcon(id));
	}
}

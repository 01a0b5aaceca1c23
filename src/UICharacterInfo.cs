/*
 * Fills a character card with a name, level, face sprite and optional weapon sprite, writing only
 * to the widgets that are assigned, so a prefab may leave any of them out.
 */
using UnityEngine;

public class UICharacterInfo : MonoBehaviour
{
	public UILabel		labelName = null;
	public UILabel		labelLevel = null;
	public UISprite		spriteFace = null;
	public UISprite		spriteWeapon = null;

	public void Setup(string name, int level, string faceSprite, string weaponSprite = null)
	{
		if (labelName != null)
		{
			labelName.text = name;
		}

		if (labelLevel != null)
		{
			labelLevel.text = level.ToString();
		}

		if (spriteFace != null)
		{
			spriteFace.spriteName = faceSprite;
		}

		if (spriteWeapon != null)
		{
			spriteWeapon.spriteName = weaponSprite;
		}
	}
}

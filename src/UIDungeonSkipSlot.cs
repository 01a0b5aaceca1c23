/*
 * Sets a slot's icon sprite and its count text, which is passed in already formatted.
 */
using UnityEngine;

public class UIDungeonSkipSlot : MonoBehaviour
{
	public UISprite	spriteIcon;
	public UILabel labelIcon;

	public void Setup(string sprtieName, string count)
	{
		spriteIcon.spriteName = sprtieName;
		labelIcon.text = count;
	}
}

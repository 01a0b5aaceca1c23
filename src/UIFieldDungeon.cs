/*
 * Shows a field's localized name and a locked normal-difficulty icon, leaving both unchanged for
 * an unknown id; the difficulty label is set to the normal-difficulty text in every case.
 */
using UnityEngine;

public class UIFieldDungeon : MonoBehaviour
{
	public UISprite 	spriteMark;
	public UILabel		labelName;
	public UILabel		labelDifficult;

	public void Setup(int fieldId)
	{
		var field = GameData.instance.GetFieldData(fieldId);
		if (field != null)
		{
			spriteMark.spriteName = string.Format("dungeon_icon_lock_{0}_s", "normal");
			labelName.text = Localization.Get("field_name_" + field.id);
		}
		
		labelDifficult.text = Localization.Get("difficulty_normal"); 
	}
}

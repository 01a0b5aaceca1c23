/*
 * Fills a skill effect entry's icon, name and description with the strings given to Setup, without
 * any lookup or localization.
 */
using UnityEngine;

public class UISkillEffectInfo : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelDesc;

    public void Setup(string spriteName, string name, string desc)
    {
        spriteIcon.spriteName = spriteName;
        labelName.text = name;
        labelDesc.text = desc;
    }	
}

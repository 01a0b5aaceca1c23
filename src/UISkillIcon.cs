/*
 * Shows a skill's icon, looked up from the skill id, and its name, used as a localization key.
 * Setup tints both white when the skill is enabled and grey when it is not.
 */
using UnityEngine;

public class UISkillIcon : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;

    private SkillData data;
    private bool isEnable = false;

    public void Setup(SkillData data, bool isEnable)
    {
        this.data = data;
        this.isEnable = isEnable;

        icon.spriteName = Utility.GetSkillIcon(data.id);
        label.text = Localization.Get(data.name);

        if (isEnable)
        {
            icon.color = Color.white;
            label.color = Color.white;
        }
        else
        {
            icon.color = Color.grey;
            label.color = Color.grey;
        }
    }

    private void OnClick()
    {
    }
}

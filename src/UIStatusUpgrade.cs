/*
 * Shows an item's icon, badges and an upgrade stat comparison. The grade, level and enhance badges
 * are hidden when their value is 0 or less. The three stat labels come from a reused UIStatsText,
 * which must run Setup before its columns are read.
 */
using UnityEngine;

public class UIStatusUpgrade : MonoBehaviour
{
    public UITexture icon;
    public UISprite gradeIcon;
    public UILabel iconLevel;
    public UILabel iconEnhance;

    public UILabel statusName;
    public UILabel statusCurrent;
    public UILabel statusNext;

    UIStatsText statsText = new UIStatsText();

    public void Setup(string iconName, int level, int enhance, int grade, CharacterStats current, CharacterStats next, bool isWeapon)
    {
        icon.mainTexture = Utility.GetIconTexture(iconName);
        gradeIcon.gameObject.SetActive(grade > 0);
        // The sprite name is set even when the grade badge is hidden.
        gradeIcon.spriteName = Utility.GetGradeIcon(grade);

        iconLevel.text = Utility.GetLevelText(level);
        iconLevel.gameObject.SetActive(level > 0);

        iconEnhance.text = Utility.GetEnhanceText(enhance);
        iconEnhance.gameObject.SetActive(enhance > 0);

        statsText.Setup(isWeapon, current, next);

        statusName.text = statsText.GetStatsName();
        statusCurrent.text = statsText.GetStatsCurrent();
        statusNext.text = statsText.GetStatsNext();
    }
}

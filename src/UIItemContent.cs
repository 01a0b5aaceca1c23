/*
 * Fills one item-detail panel from either a typed ItemInfo or a raw type, id, grade and count. The
 * panel has an icon button, a name, two description lines and, for some items, a
 * grade/level/enhance block with a stat line. Both public Setup paths switch on the item type to a
 * per-type private method. Each of those methods calls SetupIcon, then SetupText, then either a
 * stats method or HideStatsText. Unknown types, and ids of zero or less on the raw path,
 * deactivate the GameObject instead.
 */
using UnityEngine;

[System.Serializable]
public class UIItemContent
{
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private UILabel labelDescTop;
    [SerializeField]
    private UILabel labelDescBottom;
    [SerializeField]
    private UILabel labelGrade;
    [SerializeField]
    private UILabel labelStatsName;
    [SerializeField]
    private UILabel labelStatsValue;

    /// <summary>
    /// Stays null until the first SetupIcon call. After that the same button is reused, and its
    /// parent stays the transform that was current at creation.
    /// </summary>
    private UIButtonItemInfo buttonInfo;
    private ItemInfo itemInfo;
    private GameObject gameObject;
    /// <summary>
    /// Shared across calls; each stats method overwrites it through Setup before reading names and
    /// values.
    /// </summary>
    private UIStatsText statsText = new UIStatsText();

    /// <summary>
    /// The cast uses as, so an item whose GetItemType disagrees with its runtime class reaches the
    /// per-type method as null. In the default case itemInfo is cleared, so a stored item exists
    /// only for the seven handled types.
    /// </summary>
    public void Setup(ItemInfo item, GameObject go)
    {
        gameObject = go;
        itemInfo = item;

        switch (item.GetItemType())
        {
            case ItemType.Weapon:
                SetupWeapon(item as WeaponInfo);
                break;

            case ItemType.Armor:
                SetupArmor(item as ArmorInfo);
                break;

            case ItemType.Avatar:
                SetupAvatar(item as AvatarInfo);
                break;

            case ItemType.Combinable:
                SetupCombinable(item as CombinableInfo);
                break;

            case ItemType.Consumable:
                SetupConsumable(item as ConsumableInfo);
                break;

            case ItemType.Currency:
                SetupCurrency(item as CurrencyInfo);
                break;

            case ItemType.Ability:
                SetupAbility(item as AbilityInfo);
                break;

            default:
                itemInfo = null;
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Forwards the type, itemId, grade and count of ItemData to the raw overload.
    /// </summary>
    public void Setup(ItemData data, GameObject go)
    {
        Setup(data.type, data.itemId, data.grade, data.count, go);
    }

    /// <summary>
    /// On this path weapons and armor always show level 1 and enhance 0, and count is ignored.
    /// Avatars also drop grade. The remaining types use count as the icon quantity. itemInfo is
    /// cleared because no item instance backs this view.
    /// </summary>
    public void Setup(ItemType type, int id, int grade, int count, GameObject go)
    {
        gameObject  = go;
        itemInfo    = null;

		// An id of zero or less is treated as an empty slot and hides the whole panel.
		if( id > 0 )
		{
			switch( type )
			{
			case ItemType.Weapon:		SetupWeapon(id, grade, 1, 0);		break;
			case ItemType.Armor:		SetupArmor(id, grade, 1, 0);		break;
			case ItemType.Avatar:		SetupAvatar(id, 1, 0);				break;
			case ItemType.Combinable:	SetupCombinable(id, count);			break;
			case ItemType.Consumable:	SetupConsumable(id, count);			break;
			case ItemType.Currency:		SetupCurrency(id, count);			break;
			case ItemType.Ability:		SetupAbility(id, count);			break;
			default:					gameObject.SetActive(false);		break;
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
    }
    
    /// <summary>
    /// Quantity variant of the icon, used by stackable types; the other overload is used by items
    /// that show grade, level and enhance.
    /// </summary>
    private void SetupIcon(string iconName, int count)
    {
        if (buttonInfo == null)
        {
            buttonInfo                      = UIButtonItemBase.CreateButton<UIButtonItemInfo>(gameObject.transform, 1.0f);
            // The fixed local offset is applied only when the button is created, not on later
            // reuse.
            buttonInfo.transform.localPosition  = new Vector3(-89.2f, 122.6f, 0.0f);
        }

        buttonInfo.Setup(iconName, count);
    }

    /// <summary>
    /// Callers pass level, enhance and grade in that order, and this method hands them to
    /// buttonInfo.Setup as grade, level and enhance.
    /// </summary>
    private void SetupIcon(string iconName, int level, int enhance, int grade)
    {
        if (buttonInfo == null)
        {
            buttonInfo                          = UIButtonItemBase.CreateButton<UIButtonItemInfo>(gameObject.transform, 1.0f);
            buttonInfo.transform.localPosition  = new UnityEngine.Vector3(-89.2f, 122.6f, 0.0f);
        }

        buttonInfo.Setup(iconName, grade, level, enhance);
    }

    private void SetupText(string itemName, string descTop, string descBottom)
    {
        labelName.text      = itemName;
        labelDescTop.text   = descTop;
		labelDescBottom.text= descBottom;
    }

    private void SetupWeaponStats(WeaponType type, int grade, int level, int enhance)
    {
        labelGrade.gameObject.SetActive(true);
        labelStatsName.gameObject.SetActive(true);
        labelStatsValue.gameObject.SetActive(true);

        // Builds three lines, each a localized template filled with its number. For grade 3, level
        // 1 and enhance 0 you get the grade line, then the level line, then the enhance line,
        // joined by newlines.
        labelGrade.text     = string.Format("{0}\n{1}\n{2}", string.Format(Localization.Get("grade_text"),		grade),
															 string.Format(Localization.Get("level_text"),		level),
															 string.Format(Localization.Get("enhance_text"),	enhance));

		// The first argument is true only for weapons; the armor and avatar variants pass false.
		// GetWeaponStat takes level before grade, the reverse of this method's own parameter
		// order.
		statsText.Setup(true, Utility.GetWeaponStat(type, level, grade, enhance), null);
        labelStatsName.text = statsText.GetStatsName();
        labelStatsValue.text = statsText.GetStatsCurrent();
    }

    private void SetupArmorStats(ArmorType type, int grade, int level, int enhance)
    {
        labelGrade.gameObject.SetActive(true);
        labelStatsName.gameObject.SetActive(true);
        labelStatsValue.gameObject.SetActive(true);

        labelGrade.text     = string.Format("{0}\n{1}\n{2}", string.Format(Localization.Get("grade_text"),		grade),
															 string.Format(Localization.Get("level_text"),		level),
															 string.Format(Localization.Get("enhance_text"),	enhance));

        statsText.Setup(false, Utility.GetArmorStat(type, level, grade, enhance), null);
        labelStatsName.text = statsText.GetStatsName();
        labelStatsValue.text = statsText.GetStatsCurrent();
    }

    private void SetupAvatarStats( int grade, int level, int enhance)
    {
        labelGrade.gameObject.SetActive(true);
        labelStatsName.gameObject.SetActive(true);
        labelStatsValue.gameObject.SetActive(true);

        labelGrade.text     = string.Format("{0}\n{1}\n{2}", string.Format(Localization.Get("grade_text"),		grade),
															 string.Format(Localization.Get("level_text"),		level),
															 string.Format(Localization.Get("enhance_text"),	enhance));

        statsText.Setup(false, Utility.GetAvatarStat(level, grade, enhance), null);
        labelStatsName.text = statsText.GetStatsName();
        labelStatsValue.text = statsText.GetStatsCurrent();
    }

    /// <summary>
    /// Every path that shows no stats calls this. Reusing the panel for a different item type is
    /// therefore safe, because the stats methods turn these labels back on.
    /// </summary>
    private void HideStatsText()
    {
        labelGrade.gameObject.SetActive(false);
        labelStatsName.gameObject.SetActive(false);
        labelStatsValue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Instance path: the type, grade, level and enhance all come from the WeaponInfo object.
    /// </summary>
    private void SetupWeapon(WeaponInfo info)
    {
        SetupIcon   (Utility.GetWeaponIcon   (info.id), info.level, info.enhance, info.grade);
        SetupText   (Utility.GetWeaponName   (info.id), Utility.GetWeaponTypeString(info.type), string.Empty);
        SetupWeaponStats(info.type, info.grade, info.level, info.enhance);
    }

    private void SetupArmor(ArmorInfo info)
    {
        SetupIcon   (Utility.GetArmorIcon   (info.id), info.level, info.enhance, info.grade);
        SetupText   (Utility.GetArmorName   (info.id), Utility.GetArmorTypeString(info.type), string.Empty);
        SetupArmorStats(info.type, info.grade, info.level, info.enhance);
    }

    /// <summary>
    /// An avatar instance shows its stats block. The raw-id avatar path hides it and passes grade 0
    /// to the icon.
    /// </summary>
    private void SetupAvatar(AvatarInfo info)
    {
        SetupIcon(Utility.GetAvatarIcon(info.id), info.level, info.enhance, info.grade);
        SetupText(Utility.GetAvatarName(info.id), Utility.GetAvatarTypeString(), string.Empty);
        SetupAvatarStats(info.grade, info.level, info.enhance);
    }

    private void SetupCombinable(CombinableInfo info)
    {
        SetupIcon   (Utility.GetCombinableIcon(info.id), info.count);
        // The icon shows info.count, while the top description shows the owned total read from
        // GameInfo. These two numbers can differ, for example a reward of 5 while owning 12.
        SetupText   (Utility.GetCombinableName(info.id), Utility.GetOwnedItemCountText(GameInfo.GetCombinableCount(info.id)), Utility.GetCombinableDesc(info.id));
        HideStatsText();
    }

    private void SetupConsumable(ConsumableInfo info)
    {
        SetupIcon   (Utility.GetConsumableIcon(info.id), info.count);
        SetupText   (Utility.GetConsumableName(info.id), Utility.GetOwnedItemCountText(GameInfo.GetConsumableCount(info.id)), Utility.GetConsumableDesc(info.id));
        HideStatsText();
    }

    private void SetupCurrency(CurrencyInfo info)
    {
        // Currency puts info.value, not a count field, on the icon.
        SetupIcon   (Utility.GetCurrencyIcon(info.id), info.value);
        SetupText   (Utility.GetCurrencyName(info.id), Utility.GetOwnedItemCountText(GameInfo.GetCurrencyCount(info.id)), Utility.GetCurrencyDesc(info.id));
        HideStatsText();
    }

    /// <summary>
    /// Only id and count of the instance are used, via the raw-id path below.
    /// </summary>
    private void SetupAbility(AbilityInfo info)
    {
        SetupAbility(info.id, info.count);
    }

    private void SetupWeapon(int id, int grade, int level, int enhance)
    {
        SetupIcon   (Utility.GetWeaponIcon   (id), level, enhance, grade);
        // The weapon type is looked up from the id twice, once for the label and once for the
        // stats.
        SetupText   (Utility.GetWeaponName   (id), Utility.GetWeaponTypeString(Utility.GetWeaponType(id)), string.Empty);
        SetupWeaponStats(Utility.GetWeaponType(id), grade, level, enhance);
    }

    private void SetupArmor(int id, int grade, int level, int enhance)
    {
        SetupIcon   (Utility.GetArmorIcon   (id), level, enhance, grade);
        SetupText   (Utility.GetArmorName   (id), Utility.GetArmorTypeString(Utility.GetArmorType(id)), string.Empty);
        SetupArmorStats(Utility.GetArmorType(id), grade, level, enhance);
    }

    private void SetupAvatar(int id,  int level, int enhance)
    {
        // Grade is fixed at 0 for the icon on this path.
        SetupIcon(Utility.GetAvatarIcon(id), level, enhance, 0);
        SetupText(Utility.GetAvatarName(id), Utility.GetAvatarTypeString(), string.Empty);
        HideStatsText();
    }

    private void SetupCombinable(int id, int count)
    {
        SetupIcon   (Utility.GetCombinableIcon(id), count);
        SetupText   (Utility.GetCombinableName(id), Utility.GetOwnedItemCountText(GameInfo.GetCombinableCount(id)), Utility.GetCombinableDesc(id));
        HideStatsText();
    }

    private void SetupConsumable(int id, int count)
    {
        SetupIcon   (Utility.GetConsumableIcon(id), count);
        SetupText   (Utility.GetConsumableName(id), Utility.GetOwnedItemCountText(GameInfo.GetConsumableCount(id)), Utility.GetConsumableDesc(id));
        HideStatsText();
    }

    private void SetupCurrency(int id, int count)
    {
        SetupIcon   (Utility.GetCurrencyIcon(id), count);
        SetupText   (Utility.GetCurrencyName(id), Utility.GetOwnedItemCountText(GameInfo.GetCurrencyCount(id)), Utility.GetCurrencyDesc(id));
        HideStatsText();
    }

    private void SetupAbility(int id, int count)
    {
        SetupIcon(Utility.GetAbilityItemIcon(id), count);
        // The description is requested with 0 for both extra arguments.
        SetupText( Utility.GetAbilityItemName( id ), Utility.GetOwnedItemCountText( GameInfo.GetAbilityCount( id ) ), 
            Utility.GetAbilityItemDesc( id, 0, 0 ) );
            
        HideStatsText();
    }
}

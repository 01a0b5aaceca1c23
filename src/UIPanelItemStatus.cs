/*
 * Shows the details of one equipment item: a weapon, armor or avatar. It writes the name, parts
 * name, grade, level and enhance labels, turns on the three upgrade indicators, and fills the stat
 * view. While the panel is active, an "UpdateItem" message redraws the stored itemInfo. The level,
 * enhance and grade buttons open "Panel ItemUpgrade" for weapons and armor. OnBack rewinds to the
 * character status panel and switches the lobby camera to the character view.
 */
using UnityEngine;

public class UIPanelItemStatus : UIPanelBase
{
    // 속성 설정
    [SerializeField]
    private UIStatusUpgrade status = null;

    // 아이템 이름
    [SerializeField]
    private UILabel labelItemName = null;

    // 장비  명칭
    [SerializeField]
    private UILabel labelPartsName = null;

    // 등급
    [SerializeField]
    private UILabel labelGrade = null;

    // 레벨
    [SerializeField]
    private UILabel labelLevel = null;

    // 강화
    [SerializeField]
    private UILabel labelEnhance = null;

    // 강화 가능여부 표현 스프라이트
    [SerializeField]
    private GameObject[] spriteUps = null;

    // 버튼들
    [SerializeField]
    private GameObject buttons = null;

    /// <summary>
    /// Set by Setup and read later by UpdateItem and OnUpgrade.
    /// </summary>
    private ItemInfo itemInfo = null;


    public override void OnActive()
    {
        base.OnActive();
        // The listener is added in OnActive and removed in OnDeactive, so redraws happen only
        // while the panel is active.
        Messenger.AddListener("UpdateItem", UpdateItem);
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
        Messenger.RemoveListener("UpdateItem", UpdateItem);
    }
    
    void UpdateItem()
    {
        if (itemInfo != null)
        {
            Setup(itemInfo);
        }
    }

    public void Setup(ItemInfo info)
    {
        itemInfo = info;

        this.labelItemName.text = Utility.GetItemName(info);
        this.labelPartsName.text = Utility.GetPartsName(info);

        // Only the name and parts labels are written for every item. Types other than the three
        // cases below leave the grade, level and enhance labels, the indicators and the stats from
        // the previously shown item.
        switch ( itemInfo.GetItemType())
        {
            case ItemType.Weapon:
                WeaponInfo winfo = info as WeaponInfo;

                this.labelGrade.text = Localization.Format("grade_text", winfo.grade);
                this.labelLevel.text = Localization.Format("level_text", winfo.level);
                this.labelEnhance.text = Localization.Format("enhance_text", winfo.enhance);
                // spriteUps index 0 is level, 1 is enhance and 2 is grade. Weapons read their
                // flags from the single weapon entry, armor reads the entry for its armor type,
                // and avatars read the avatar entry.
                this.spriteUps[0].SetActive( EquipmentTable.weapon.upgradeLevel);
                this.spriteUps[1].SetActive( EquipmentTable.weapon.upgradeEnhance);
                this.spriteUps[2].SetActive( EquipmentTable.weapon.upgradeGrade);
                this.status.Setup(Utility.GetItemIcon(info), winfo.level, winfo.enhance, winfo.grade, Utility.GetWeaponStat(winfo), null, true);
                this.buttons.SetActive(true);
                break;
            case ItemType.Armor:
                ArmorInfo ainfo = info as ArmorInfo;

                this.labelGrade.text = Localization.Format("grade_text", ainfo.grade);
                this.labelLevel.text = Localization.Format("level_text", ainfo.level);
                this.labelEnhance.text = Localization.Format("enhance_text", ainfo.enhance);
                this.spriteUps[0].SetActive(EquipmentTable.armors[(int)ainfo.type].upgradeLevel);
                this.spriteUps[1].SetActive(EquipmentTable.armors[(int)ainfo.type].upgradeEnhance);
                this.spriteUps[2].SetActive(EquipmentTable.armors[(int)ainfo.type].upgradeGrade);
                this.status.Setup(Utility.GetItemIcon(info), ainfo.level, ainfo.enhance, ainfo.grade, Utility.GetArmorStat(ainfo), null, false);
                this.buttons.SetActive(true);
                break;
            case ItemType.Avatar:
                AvatarInfo ai = info as AvatarInfo;

                this.labelGrade.text = Localization.Format("grade_text", ai.grade);
                this.labelLevel.text = Localization.Format("level_text", ai.level);
                this.labelEnhance.text = Localization.Format("enhance_text", ai.enhance);
                this.spriteUps[0].SetActive(EquipmentTable.avatar.upgradeLevel);
                this.spriteUps[1].SetActive(EquipmentTable.avatar.upgradeEnhance);
                this.spriteUps[2].SetActive(EquipmentTable.avatar.upgradeGrade);
                // Avatars pass 0 as the grade to the status view.
                this.status.Setup(Utility.GetItemIcon(info), ai.level, ai.enhance, 0, Utility.GetAvatarStat(ai), null, false);
                // The upgrade buttons are hidden for avatars, which matches OnUpgrade having no
                // avatar case.
                this.buttons.SetActive(false);
                break;
        }
    }

    public void OnBack()
    {
        UISystem.instance.ShowPanelRewind("Panel CharacterStatus", false);
        Messenger<LobbyCamera.CameraViewType>.Broadcast("ChangeLobbyCamera", LobbyCamera.CameraViewType.Character, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnLevelUp()
    {
        OnUpgrade(UpgradeType.Level);
    }

    public void OnEnhanceUp()
    {
        OnUpgrade(UpgradeType.Enhance);
    }

    public void OnGradeUp()
    {
        OnUpgrade(UpgradeType.Grade);
    }

    public bool Test()
    {
        return false;
    }

    /// <summary>
    /// Does nothing when no item is set. Only weapons and armor open the upgrade panel; other types
    /// fall through with no action.
    /// </summary>
    void OnUpgrade(UpgradeType type)
    {
        if (itemInfo == null)
        {
            return;
        }

        switch (itemInfo.GetItemType())
        {
            case ItemType.Weapon:
                Transform weaponPanel = UISystem.instance.ShowPanel("Panel ItemUpgrade", false);
                weaponPanel.GetComponent<UIPanelItemUpgrade>().SetupWeapon(type, itemInfo as WeaponInfo, EquipmentTable.weapon);
                break;
            case ItemType.Armor:
                ArmorInfo ainfo = itemInfo as ArmorInfo;
                Transform armorPanel = UISystem.instance.ShowPanel("Panel ItemUpgrade", false);
                // Armor uses the upgrade table entry for its own armor type, just as Setup does.
                armorPanel.GetComponent<UIPanelItemUpgrade>().SetupArmor(type, ainfo, EquipmentTable.armors[(int)ainfo.type]);
                break;
        }
    }
}

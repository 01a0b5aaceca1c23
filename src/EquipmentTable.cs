/*
 * Keeps static hint flags for equipment: for the weapon, the avatar and each armor slot, whether a
 * spare item is owned and whether its level, grade or enhancement can be upgraded. UpdateAll
 * recomputes every slot from GameInfo and GameData. UpdateAllPossibility and IsEmpty only read the
 * stored flags, so they reflect the most recent update. Clear resets the flags without touching
 * GameInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentTable
{
    public static EquipmentTableInfo weapon = new EquipmentTableInfo();

    public static EquipmentTableInfo avatar = new EquipmentTableInfo();

    /// <summary>
    /// One entry per ArmorType, each null until the first UpdateAll creates it; readers skip null
    /// entries.
    /// </summary>
    public static EquipmentTableInfo[] armors = new EquipmentTableInfo[(int)ArmorType.Max];


    public static void Clear()
    {
        weapon.Clear();
        avatar.Clear();

        for(int i = 0; i < armors.Length; i++)
        {
            if(armors[i] != null)
            {
                armors[i].Clear();
            }
        }
    }

    public static void UpdateAll()
    {
        //Weapon
        UpdateWeapon(GameInfo.equipWeapon, ref weapon);

        //Avatar
        UpdateAvatar(ref avatar);

        //Armor
        for(int i = 0; i < armors.Length; i++)
        {
            ArmorType type = (ArmorType)i;

            if(armors[i] == null)
            {
                armors[i] = new EquipmentTableInfo();
            }

            // Armor slots are matched by index, so equippedArmors must be ordered by ArmorType.
            UpdateArmor(type, GameInfo.equippedArmors[i], ref armors[i]);
        }
    }

    public static void UpdateWeapon(WeaponInfo currentWeapon, ref EquipmentTableInfo equipmentInfo)
    {
        if(currentWeapon != null)
        {
            var gradeData = GameData.instance.GetWeaponGradeData(currentWeapon.type, (int)currentWeapon.grade);
            var levelData = GameData.instance.GetWeaponLevelData(currentWeapon.type, (int)currentWeapon.level);
            var enchantData = GameData.instance.GetWeaponEnhanceData(currentWeapon.type, (int)currentWeapon.enhance);

            // Each upgrade needs the materials in its requirement plus room to grow: level below
            // the grade's maxLevel, grade value below 10, and enhancement below the grade's
            // maxEnhance.
            equipmentInfo.upgradeLevel = CombinableCheck(levelData.upgradeRequirement) && gradeData.maxLevel > levelData.value;
            equipmentInfo.upgradeGrade = CombinableCheck(gradeData.upgradeRequirement) && gradeData.value < 10;
            equipmentInfo.upgradeEnhance = CombinableCheck(enchantData.upgradeRequirement) && enchantData.value < gradeData.maxEnhance;
        }

        // With no weapon equipped, the three upgrade flags keep their earlier values and only this
        // flag is refreshed.
        equipmentInfo.isEmpty = GameInfo.weaponList.Count > 1;
    }

    public static void UpdateArmor(ArmorType armorType, ArmorInfo armor, ref EquipmentTableInfo equipmentInfo)
    {
        int count = 0;

        if(armor != null)
        {
            count = 1;

            var levelData = GameData.instance.GetArmorLevelData(armor.type, (int)armor.level);
            var gradeData = GameData.instance.GetArmorGradeData(armor.type, (int)armor.grade);
            var enchantData = GameData.instance.GetArmorEnhanceData(armor.type, (int)armor.enhance);

            equipmentInfo.upgradeLevel = CombinableCheck(levelData.upgradeRequirement) && gradeData.maxLevel > levelData.value;
            equipmentInfo.upgradeGrade = CombinableCheck(gradeData.upgradeRequirement) && gradeData.value < 10;
            equipmentInfo.upgradeEnhance = CombinableCheck(enchantData.upgradeRequirement) && enchantData.value < gradeData.maxEnhance;
        }

        List<ArmorInfo> armorList = GameInfo.armorList.FindAll((ArmorInfo a) => a.type == armorType);

        // Owned armors of this type are counted against the one equipped: with none equipped, one
        // owned gives true; with one equipped, it takes two owned.
        equipmentInfo.isEmpty = armorList.Count > count;
    }

    public static void UpdateAvatar(ref EquipmentTableInfo equipmentInfo)
    {
        equipmentInfo.upgradeLevel = false;
        equipmentInfo.upgradeGrade = false;
        equipmentInfo.upgradeEnhance = false;

        // The avatar never reports an upgrade, and neither summary check reads this slot.
        equipmentInfo.isEmpty = GameInfo.avatarList.Count > 1;
    }

    public static bool UpdateAllPossibility()
    {
        // An empty weapon slot counts only when a spare weapon exists; any set upgrade flag also
        // counts.
        if((GameInfo.equipWeapon == null && weapon.isEmpty) ||
            weapon.upgradeEnhance || weapon.upgradeGrade || weapon.upgradeLevel)
        {
            return true;
        }

        for(int i = 0; i < armors.Length; i++)
        {
            if(armors[i] == null)
                continue;

            if((armors[i].isEmpty && GameInfo.equippedArmors[i] == null) ||
                (armors[i].upgradeEnhance || armors[i].upgradeGrade || armors[i].upgradeLevel))
            {
                return true;
            }
        }

        return false;
    }

    public static bool CombinableCheck(UpgradeRequirement requirement)
    {
        return Utility.CombinableCheck(requirement.ids, requirement.counts);
    }

    public static bool IsEmpty()
    {
        // Unlike UpdateAllPossibility, this ignores whether a slot is equipped and reads only
        // isEmpty.
        if(weapon.isEmpty)
            return true;

        for(int i = 0; i < armors.Length; i++)
        {
            if(armors[i] != null && armors[i].isEmpty)
                return true;
        }

        return false;
    }

    public static bool IsEquipped(ItemInfo item)
    {
        switch(item.GetItemType())
        {
        case ItemType.Weapon:
            {
                WeaponInfo wpnInfo = item as WeaponInfo;
                return (GameInfo.equipWeapon != null && GameInfo.equipWeapon.uid == wpnInfo.uid);
            }

        case ItemType.Armor:
            {
                ArmorInfo armorInfo = item as ArmorInfo;
                int typeIndex = (int)armorInfo.type;
                // The armor type selects which equipped slot to compare against; items of any
                // other type fall through and return false.
                return (GameInfo.equippedArmors[typeIndex] != null && armorInfo.uid == GameInfo.equippedArmors[typeIndex].uid);
            }

        case ItemType.Avatar:
            {
                AvatarInfo avatarInfo = item as AvatarInfo;
                return (GameInfo.equipAvatar != null && GameInfo.equipAvatar.uid == avatarInfo.uid);
            }
        }

        return false;
    }


    public class EquipmentTableInfo
    {
        public bool isEmpty;

        public bool upgradeGrade;
        public bool upgradeLevel;
        public bool upgradeEnhance;

        public void Clear()
        {
            isEmpty     = false;
            upgradeGrade    = false;
            upgradeLevel    = false;
            upgradeEnhance  = false;
        }
    }
}

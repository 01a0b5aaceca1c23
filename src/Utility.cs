/*
 * Static helpers shared by UI and gameplay code: signed-angle and rotation math on the XZ plane,
 * builders of sprite names and localization keys from item, skill, currency and product ids, stat
 * totals summed from three GameData tables, transform hierarchy walks, time and percent text, and
 * wrappers that open UISystem panels and message boxes. The class holds no state of its own and
 * reads the GameData.instance and GameInfo singletons. Id-based lookups fetch a GameData row and
 * hand its type and resource number to type-based overloads. GetItemIcon and GetItemName dispatch
 * on ItemType. Purchase checks open YES/NO boxes whose Yes routes through SetLobbyMenuTab, which
 * either broadcasts to a loaded Lobby scene or stores the request in GameInfo and loads that
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Security;

/// <summary>
/// Every member is static, so callers use it without an instance.
/// </summary>
public class Utility
{
    /// <summary>
    /// Get Random Point on Sphere
    /// </summary>
    /// <param name="yAxisAngle">Y axis(0~360)</param>
    /// <param name="xAxisAngle">X Axis(0~360)</param>
    /// <param name="radius">Sphere radius</param>
    /// <returns></returns>
    public static Vector3 GetSphereVector(float yAxisAngle, float xAxisAngle, float radius = 1f)
    {
        // Both angles arrive in degrees and are converted to radians for Mathf. xAxisAngle is the
        // angle down from +Y, since y = radius·cos(x), and yAxisAngle turns around Y starting at
        // +X. Example: x = 90, y = 0, radius 2 gives (2, 0, 0); x = 0 gives (0, 2, 0) whatever y
        // is.
        yAxisAngle *= (Mathf.PI / 180f);
        xAxisAngle *= (Mathf.PI / 180f);

        return new Vector3(radius * Mathf.Sin(xAxisAngle) * Mathf.Cos(yAxisAngle),
                            radius * Mathf.Cos(xAxisAngle),
                            radius * Mathf.Sin(xAxisAngle) * Mathf.Sin(yAxisAngle));
    }

    /// <summary>
    /// Drops the height and keeps x and z, so (3, 5, 7) becomes (3, 7).
    /// </summary>
    public static Vector2 GetVector3ToVector2(Vector3 vec)
    {
        return new Vector2(vec.x, vec.z);
    }

    public static Vector3 GetVectorRotate2D(Vector3 v1, Vector3 v2, Vector3 transVec)
    {
        // The signed angle from v1 to v2 around world up is negated and then used to rotate
        // transVec in the XZ plane. Its y is discarded and the result lies at height 0. Example:
        // v1 = (0,0,1), v2 = (1,0,0) gives +90 degrees, so the radian is −π/2. transVec (1,0,0)
        // then maps to newX = cos(−π/2) = 0 and newZ = sin(−π/2) = −1, which is (0, 0, −1).
        float fAngle = Utility.VectorAngle(v1, v2);
        float fRadian = -fAngle * (Mathf.PI / 180f);

        float newLocalX = transVec.x * Mathf.Cos(fRadian) - transVec.z * Mathf.Sin(fRadian);
        float newLocalZ = transVec.x * Mathf.Sin(fRadian) + transVec.z * Mathf.Cos(fRadian);

        return new Vector3(newLocalX, 0f, newLocalZ);
    }

    /// <summary>
    /// Measures around world up, which suits directions lying in the XZ plane.
    /// </summary>
    public static float VectorAngle(Vector3 d1, Vector3 d2)
    {
        return VectorAngle(d1, d2, Vector3.up);
    }

    public static float VectorAngle(Vector3 d1, Vector3 d2, Vector3 up)
    {
        // Vector3.Angle alone is unsigned, in the range 0 to 180. The sign comes from which side
        // of the plane normal to up the cross product points to, so the result spans −180 to 180.
        // Parallel inputs, or a cross product perpendicular to up, give a dot of 0, and the angle
        // stays positive.
        float fAngle = Vector3.Angle(d1, d2);
        float fDot = Vector3.Dot(Vector3.Cross(d1, d2), up);

        if (fDot < 0f)
        {
            fAngle *= -1f;
        }

        return fAngle;
    }

    public static int NameToInt(string name)
    {
        // Parses the text after the last space. The substring keeps the space, and int.Parse
        // accepts the leading white space, so "Slot 12" gives 12. A name with no space returns −1.
        // A non-numeric tail throws FormatException, and a null name throws before the search.
        int fPos = name.LastIndexOf(' ');

        if (fPos != -1)
        {
            return int.Parse(name.Substring(fPos));
        }
        return -1;
    }

    public static string GetLevelText(int level)
    {
        return "Lv" + level;
    }

    public static string GetEnhanceText(int enhance)
    {
        return "+" + enhance;
    }

    public static string GetWeaponTypeIcon(WeaponType type)
    {
        // The sprite name is the lower-cased enum member name behind a fixed prefix.
        // GetWeaponTypeName feeds the same string to Localization as a key.
        return "weapon_type_" + type.ToString().ToLower();
    }

    public static string GetWeaponTypeName(WeaponType type)
    {
        return Localization.Get("weapon_type_" + type.ToString().ToLower());
    }

    public static string GetSkillIcon(int id)
    {
        return "skill_" + id;
    }

    public static string GetSkillName(int id)
    {
        return Localization.Get("skill_name_" + id);
    }

    public static string GetSkillDesc(int id)
    {
        return Localization.Get("skill_desc_" + id);
    }

    public static string GetSkillDesc2(int id)
    {
        // Reads the "skill_desc1_" key, not "skill_desc_", so the two description helpers return
        // different texts for one id.
        return Localization.Get("skill_desc1_" + id);
    }

    public static string GetProductSpriteName(int id)
    {
        return "product_" + id;
    }

    public static string GetProductName(int id)
    {
        return Localization.Get("product_" + id);
    }

    public static string GetProductRewardName(int id)
    {
        return Localization.Get("product_reward_" + id);
    }

    public static string GetFieldBackgroundSpriteName(int id)
    {
        return "field_" + id;
    }

    public static string GetFieldName(int id)
    {
        // Formats the "difficulty_level" template with the id as its argument, rather than reading
        // a per-field key.
        return Localization.Format("difficulty_level", id);
    }

    public static CharacterStats GetWeaponStat(WeaponInfo info)
    {
        // Narrows the info's level, grade and enhance fields to int and forwards them to the
        // overload below.
        return GetWeaponStat(info.type, (int)info.level, (int)info.grade, (int)info.enhance);
    }

    public static CharacterStats GetWeaponStat(WeaponType type, int level, int grade, int enhance)
    {
        // The result is the sum of one level row, one grade row and one enhance row for the weapon
        // type, using CharacterStats' + operator. A lookup that returns null makes the addition
        // throw, so each of the three values must exist in the tables.
        EquipmentLevelData levelData = GameData.instance.GetWeaponLevelData(type, level);
        EquipmentGradeData gradeData = GameData.instance.GetWeaponGradeData(type, grade);
        EquipmentEnhanceData enhanceData = GameData.instance.GetWeaponEnhanceData(type, enhance);

        return levelData.stats + gradeData.stats + enhanceData.stats;
    }

    public static CharacterStats GetArmorStat(ArmorInfo info)
    {
        return GetArmorStat(info.type, (int)info.level, (int)info.grade, (int)info.enhance);
    }

    public static CharacterStats GetArmorStat(ArmorType type, int level, int grade, int enhance)
    {
        // Same three-table sum as the weapon stats, keyed by armor type.
        EquipmentLevelData levelData = GameData.instance.GetArmorLevelData(type, level);
        EquipmentGradeData gradeData = GameData.instance.GetArmorGradeData(type, grade);
        EquipmentEnhanceData enhanceData = GameData.instance.GetArmorEnhanceData(type, enhance);

        return levelData.stats + gradeData.stats + enhanceData.stats;
    }

    public static CharacterStats GetAvatarStat(AvatarInfo info)
    {
        // Avatar tables are keyed only by number, with no type. The sum order differs from the
        // other helpers, but the result is the same only if CharacterStats addition is
        // commutative.
        EquipmentGradeData gradeData = GameData.instance.GetAvatarGradeData((int)info.grade);
        EquipmentLevelData levelData = GameData.instance.GetAvatarLevelData((int)info.level);
        EquipmentEnhanceData enhanceData = GameData.instance.GetAvatarEnhanceData((int)info.enhance);

        return (levelData.stats + gradeData.stats + enhanceData.stats);
    }

    public static CharacterStats GetAvatarStat(int level, int grade, int enhance)
    {
        EquipmentGradeData gradeData = GameData.instance.GetAvatarGradeData(grade);
        EquipmentLevelData levelData = GameData.instance.GetAvatarLevelData(level);
        EquipmentEnhanceData enhanceData = GameData.instance.GetAvatarEnhanceData(enhance);

        return (levelData.stats + gradeData.stats + enhanceData.stats);
    }

    public static void FieldEnter(int fieldId, bool isInfinite)
    {
        // Ids of zero or below do nothing. Infinite mode opens the infinite-dungeon panel and sets
        // it up with the dungeon at the field's dungeonStartId. Otherwise the dungeon list panel
        // is shown first and the scroll list panel is opened on top of it and set up with the
        // field id.
        if (fieldId > 0)
        {
            if (isInfinite)
            {
                UIPanelInfiniteDungeonEnter panel = UISystem.instance.ShowPanel<UIPanelInfiniteDungeonEnter>("Panel Infinite Dungeon Enter", false);

                if (panel != null)
                {
                    FieldData data = GameData.instance.GetFieldData(fieldId);
                    panel.Setup(GameData.instance.GetDungeonData(data.dungeonStartId));
                }
            }
            else
            {
                UISystem.instance.ShowPanel("Panel Dungeon List", false);

                UIPanelDungeonScroll panel = UISystem.instance.ShowPanel<UIPanelDungeonScroll>("Panel Dungeon Scroll List", false);

                if (panel != null)
                {
                    panel.Setup(fieldId);
                }
            }
        }
    }

    public static int GetNextDungeonId(int currentDungeonId)
    {
        // Returns 0 when GameData has no dungeon after the current one, so callers can treat 0 as
        // "none".
        DungeonData data = GameData.instance.GetNextDungeonData(currentDungeonId);

        if (data != null) 
        { 
            return data.id; 
        }
        return 0;
    }

    /// <summary>
    /// Depth-first, pre-order search that checks the target itself before its children in index
    /// order and returns the first match, or null. Inactive objects are searched too. Example: if a
    /// child at index 0 and a grandchild under index 1 share the name, the index-0 child wins.
    /// </summary>
    public static Transform Search(Transform target, string name)
    {
        if (target.name == name)
        {
            return target;
        }

        for (int i = 0; i < target.childCount; ++i)
        {
            Transform found = Search(target.GetChild(i), name);

            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    public static Transform SearchExcludeInactive(Transform target, string name)
    {
        // An inactive object ends the search for its whole subtree. Its descendants are inactive
        // in the hierarchy as well, so none of them can match.
        if (target.gameObject.activeInHierarchy == false)
        {
            return null;
        }

        if (target.name == name)
        {
            return target;
        }

        for (int i = 0; i < target.childCount; ++i)
        {
            Transform found = SearchExcludeInactive(target.GetChild(i), name);

            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    public static void ChangeLayersRecursively(Transform target, string layerName)
    {
        // Converts the layer name with LayerMask.NameToLayer and applies the number to the target
        // and every descendant.
        ChangeLayersRecursively(target, LayerMask.NameToLayer(layerName));
    }

    public static void ChangeLayersRecursively(Transform target, int layer)
    {
        target.gameObject.layer = layer;
        // Iterating a Transform yields its direct children. The recursion then covers deeper
        // levels, so the whole subtree ends up on the same layer.
        foreach (Transform child in target)
        {
            ChangeLayersRecursively(child, layer);
        }
    }

    public static int ConvertDayOfWeek(DayOfWeek dayofweek)
    {
        // Re-indexes the week to start on Monday: Monday is 0 through Saturday 5, and Sunday,
        // which is 0 in DayOfWeek, moves to 6.
        return (dayofweek == DayOfWeek.Sunday) ? 6 : ((int)dayofweek - 1);
    }

    public static string ConvertTimeString(int seconds)
    {
        // Prints only the minute and second parts of the span. 3725 seconds, which is 1:02:05,
        // gives "02:05", so spans of an hour or more wrap.
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
    }

    public static string ConvertTimeScore(double seconds)
    {
        // Builds "Xm Ys " with a trailing space, and leaves the minutes out when they are zero.
        // 125.4 seconds gives "2m 5s ". As with ConvertTimeString, whole hours are not printed.
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        string timeString = string.Empty;

        if (t.Minutes > 0)
        {
            timeString += string.Format("{0}m ", t.Minutes);
        }

        if (t.Seconds >= 0)
        {
            timeString += string.Format("{0}s ", t.Seconds);
        }

        return timeString;
    }

    public static void SetParent(Transform parent, Transform child, bool changeLayer = false)
    {
        // Parents with a uniform scale of 1.
        SetParent(parent, child, 1f, changeLayer);
    }


    public static void SetParent(Transform parent, Transform child, float scale, bool changeLayer = false)
    {
        // Does nothing when parent is null. Otherwise the child's local position, rotation and
        // scale are reset after reparenting, so its world pose follows the parent exactly. The
        // child may copy the parent's layer, but only on the child itself and not its descendants.
        if (parent != null)
        {
            child.SetParent(parent);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = new Vector3(scale, scale, scale);

            if (changeLayer == true)
            {
                child.gameObject.layer = parent.gameObject.layer;
            }
        }
    }

    public static void UIScrollCheck(UIScrollView sv, float cellSize, int count)
    {
        // Turns scrolling on only when the content is longer than the panel along the scroll axis.
        // Example: cellSize 100 × count 5 = 500 against a view width of 400 enables a horizontal
        // view, and a width of 500 disables it. Other movement modes are left as they were.
        UIPanel panel = sv.panel;
        if (panel != null)
        {
            Vector2 viewSize = panel.GetViewSize();

            /* UIScrollView의 Movement 방향에 따른 size를 체크 */
            if (sv.movement == UIScrollView.Movement.Horizontal) // horizontal
            {
                sv.enabled = ((cellSize * count) > viewSize.x);
            }
            else if (sv.movement == UIScrollView.Movement.Vertical) // vertical
            {
                sv.enabled = ((cellSize * count) > viewSize.y);
            }
        }
    }

    public static bool CombinableCheck(int[] ids, int[] counts)
    {
        // Returns false as soon as the number of empty (0) slots reaches counts.Length, or as soon
        // as any non-empty id is missing from GameInfo.combinableList or owned in a smaller amount
        // than counts[i]. counts must be at least as long as ids wherever an id is non-zero.
        // Example: ids {40001, 0} with counts {3, 0} passes only if 3 or more of 40001 are owned,
        // and ids {0, 0} with counts of length 2 fails.
        for (int i = 0, emptyConut = 0; i < ids.Length; i++)
        {
            if (ids[i] == 0)
            {
                ++emptyConut;

                if (emptyConut == counts.Length)
                {
                    return false;
                }
            }
            else
            {
                // The lambda captures the loop variable i. Find runs right away, so it sees the
                // current index.
                CombinableInfo info = GameInfo.combinableList.Find(c => ids[i] == c.id);

                if (info == null || info.count < counts[i])
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static void SetupItemButtons(List<UIButtonItemInfo> buttonList, List<ItemInfo> itemList)
    {
        // The list overloads call ToArray before the null guard in the array overload runs, so the
        // lists passed here must not be null.
        SetupItemButtons(buttonList.ToArray(), itemList.ToArray());
    }

    public static void SetupItemButtons(List<UIButtonItemInfo> buttonList, ItemInfo[] items)
    {
        SetupItemButtons(buttonList.ToArray(), items);
    }

    public static void SetupItemButtons(UIButtonItemInfo[] buttons, List<ItemInfo> itemList)
    {
        SetupItemButtons(buttons, itemList.ToArray());
    }

    public static void SetupItemButtons(UIButtonItemInfo[] buttons, ItemInfo[] items)
    {
        // The first items.Length buttons are shown and set up with the item at the same index. Any
        // extra buttons are hidden, and items beyond the button count are ignored. Example: 5
        // buttons and 3 items show buttons 0 to 2 and hide 3 and 4.
        if (buttons == null || items == null) { return; }

        for (int i = 0; i < buttons.Length; i++)
        {
            if (i < items.Length)
            {
                buttons[i].gameObject.SetActive(true);
                buttons[i].Setup(items[i]);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
    }

    public static string GetDungeonName(int a_id)
    {
        return Localization.Get("dungeon_name_" + a_id.ToString());
    }


    public static bool IsSatisfyCurrency(CurrencyType currencyType, int price, bool showMsg = true)
    {
        // An amount equal to the price passes. When short, the method returns false whether or not
        // a message was shown. Gold, Cube and Stamina offer a YES/NO box whose Yes opens the
        // matching store tab, AdvancedTicket's Yes opens the Reborn panel, and any other currency
        // shows nothing.
        if (GameInfo.GetCurrencyCount(currencyType) < price)
        {
            if (showMsg)
            {
                switch (currencyType)
                {
                    case CurrencyType.Gold:
                        ShowMessageBox(Localization.Get("not_enough_gold_title"), Localization.Get("not_enough_gold_message"), MessageBoxType.YESNO, () =>
                        {
                            ShowCashStore(ProductType.Gold);
                        });
                    break;
                    case CurrencyType.Cube:
                        ShowMessageBox(Localization.Get("not_enough_cube_title"), Localization.Get("not_enough_cube_message"), MessageBoxType.YESNO, () =>
                        {
                            ShowCashStore(ProductType.Cube);
                        });
                    break;
                    case CurrencyType.AdvancedTicket:
                        ShowMessageBox(Localization.Get("not_enough_key_title"), Localization.Get("not_enough_key_message"), MessageBoxType.YESNO, () =>
                        {
                            ShowPanelReborn();
                        });
                    break;
                    case CurrencyType.Stamina:
                        ShowMessageBox(Localization.Get("not_enough_stamina_title"), Localization.Get("not_enough_stamina_message"), MessageBoxType.YESNO, () =>
                         {
                             ShowCashStore(ProductType.Stamina);
                         });
                    break;
                }                
            }

            return false;
        }

        return true;
    }

    public static ItemType GetItemType(int id)
    {
        // The bounds differ per range and are used as written. Weapon and Armor exclude both ends,
        // so 11000 is None and 11001 is Weapon, while the Currency range includes 93000. No range
        // yields Ability or Exp, so those types must come from the item object.
        if (id > 11000 && id < 13000)
        {
            return ItemType.Weapon;
        }
        else if (id > 20000 && id < 20012)
        {
            return ItemType.Armor;
        }
        else if (id >= 31000 && id < 33000)
        {
            return ItemType.Avatar;
        }
        else if (id >= 40000 && id < 50000)
        {
            return ItemType.Combinable;
        }
        else if (id >= 50000 && id < 60000)
        {
            return ItemType.Consumable;
        }
        else if (id >= 90000 && id <= 93000)
        {
            return ItemType.Currency;
        }
        else
        {
            return ItemType.None;
        }
    }

    public static int GetCurrencyIDFromType(CurrencyType type)
    {
        // This is the inverse of GetCurrencyType(int) for the four currencies. Any other type
        // gives 0.
        switch (type)
        {
            case CurrencyType.Gold:
                return 92000;
            case CurrencyType.Cube:
                return 91000;
            case CurrencyType.AdvancedTicket:
                return 93000;
            case CurrencyType.Stamina:
                return 94000;
        }
        return 0;
    }

    public static string GetItemIcon(int id, ItemType type)
    {
        // Ability and Exp can only arrive here from an ItemInfo's reported type. Exp uses one
        // shared icon and ignores the id. Any type without a case, such as None, returns an empty
        // string.
        switch (type)
        {
            case ItemType.Weapon:
                return GetWeaponIcon(id);
            case ItemType.Armor:
                return GetArmorIcon(id);
            case ItemType.Avatar:
                return GetAvatarIcon(id);
            case ItemType.Combinable:
                return GetCombinableIcon(id);
            case ItemType.Consumable:
                return GetConsumableIcon(id);
            case ItemType.Currency:
                return GetCurrencyIcon(id);
            case ItemType.Ability:
                return GetAbilityItemIcon(id);
            case ItemType.Exp:
                return GetExpItemIcon();
        }
        return string.Empty;
    }

    public static string GetItemIcon(ItemInfo item)
    {
        return GetItemIcon(item.GetItemId(), item.GetItemType());
    }

    public static string GetItemName(ItemInfo item)
    {
        // Casts with "as" after trusting GetItemType. If the reported type does not match the
        // concrete class, the cast yields null and reading id throws. Exp and None return an empty
        // string.
        switch (item.GetItemType())
        {
            case ItemType.Weapon:
                WeaponInfo weapon = item as WeaponInfo;
                return GetWeaponName(weapon.id);
            case ItemType.Armor:
                ArmorInfo armor = item as ArmorInfo;
                return GetArmorName(armor.id);
            case ItemType.Avatar:
                AvatarInfo avatar = item as AvatarInfo;
                return GetAvatarName(avatar.id);
            case ItemType.Combinable:
                CombinableInfo combinable = item as CombinableInfo;
                return GetCombinableName(combinable.id);
            case ItemType.Consumable:
                ConsumableInfo consumable = item as ConsumableInfo;
                return GetConsumableName(consumable.id);
            case ItemType.Currency:
                CurrencyInfo currency = item as CurrencyInfo;
                return GetCurrencyName(currency.id);
            case ItemType.Ability:
                AbilityInfo ability = item as AbilityInfo;
                return GetAbilityItemName(ability.id);            
        }
        return string.Empty;
    }

    public static string GetPartsName(ItemInfo item)
    {
        switch (item.GetItemType())
        {
            case ItemType.Weapon:
                return Localization.Get("main_weapon");
            case ItemType.Avatar:
                return Localization.Get("avatar");
            case ItemType.Armor:
                ArmorInfo info = item as ArmorInfo;
                // The armor slot label is localized from the lower-cased ArmorType member name,
                // the same key GetArmorTypeString uses.
                return Localization.Get(info.type.ToString().ToLower());
        }
        return string.Empty;
    }

    public static string GetGradeIcon(int grade)
    {
        return "grade_" + grade;
    }

    public static string GetWeaponIcon(int id)
    {
        // An unknown id returns an empty string. A known id uses the row's weapon type, the same
        // for every weapon of that type. The name and description helpers below add the row's
        // resourceNumber.
        WeaponData data = GameData.instance.GetWeaponData(id);

        if (data != null)
        {
            return GetWeaponIcon(data.type);
        }
        return string.Empty;
    }

    public static string GetWeaponName(int id)
    {
        WeaponData data = GameData.instance.GetWeaponData(id);

        if (data != null)
        {
            return GetWeaponName(data.type, data.resourceNumber);
        }
        return string.Empty;
    }

    public static string GetWeaponDesc(int id)
    {
        WeaponData data = GameData.instance.GetWeaponData(id);

        if (data != null)
        {
            return GetWeaponDesc(data.type, data.resourceNumber);
        }
        return string.Empty;
    }

    public static string GetArmorIcon(int id)
    {
        ArmorData data = GameData.instance.GetArmorData(id);

        if (data != null)
        {
            return GetArmorIcon(data.type);
        }
        return string.Empty;
    }

    public static string GetArmorName(int id)
    {
        ArmorData data = GameData.instance.GetArmorData(id);

        if (data != null)
        {
            return GetArmorName(data.type, data.resourceNumber);
        }
        return string.Empty;
    }

    public static string GetArmorDesc(int id)
    {
        ArmorData data = GameData.instance.GetArmorData(id);

        if (data != null)
        {
            return GetArmorDesc(data.type, data.resourceNumber);
        }
        return string.Empty;
    }

    /// <summary>
    /// WeaponType.None marks an id that is not in the table. GetArmorType uses ArmorType.Max for
    /// the same purpose.
    /// </summary>
    public static WeaponType GetWeaponType(int id)
    {
        WeaponData data = GameData.instance.GetWeaponData(id);
        if (data != null)
        {
            return  data.type;
        }
        return WeaponType.None;
    }

    public static ArmorType GetArmorType(int id)
    {
	    ArmorData data = GameData.instance.GetArmorData(id);
        if (data != null)
        {
            return data.type;
        }
        return ArmorType.Max;
    }

    public static string GetWeaponIcon(WeaponType type)
    {
        return string.Format("weapon_{0}", type.ToString().ToLower());
    }

    public static string GetWeaponName(WeaponType type, int resourceNumber)
    {
        // The key takes the form "weapon_<lower-cased type>_name_<resourceNumber>". The armor
        // helpers below follow the same pattern with an "armor_" prefix.
        return Localization.Get(string.Format("weapon_{0}_name_{1}", type.ToString().ToLower(), resourceNumber));
    }

    public static string GetWeaponDesc(WeaponType type, int resourceNumber)
    {
        return Localization.Get(string.Format("weapon_{0}_desc_{1}", type.ToString().ToLower(), resourceNumber));
    }

    public static string GetWeaponTypeString(WeaponType type)
    {
        return Localization.Get(string.Format("weapon_type_{0}", type.ToString().ToLower()));
    }

    public static string GetArmorIcon(ArmorType type)
    {
        return string.Format("armor_{0}", type.ToString().ToLower());
    }

    public static string GetArmorName(ArmorType type, int resourceNumber)
    {
        return Localization.Get(string.Format("armor_{0}_name_{1}", type.ToString().ToLower(), resourceNumber));
    }

    public static string GetArmorDesc(ArmorType type, int resourceNumber)
    {
        return Localization.Get(string.Format("armor_{0}_desc_{1}", type.ToString().ToLower(), resourceNumber));
    }

    public static string GetArmorTypeString(ArmorType type)
    {
        return Localization.Get(type.ToString().ToLower());
    }

    public static string GetAvatarIcon(int id)
    {
        return "avatar_" + id.ToString();
    }

    public static string GetAvatarName(int id)
    {
        return Localization.Get("avatar_name_" + id);
    }

    public static string GetAvatarDesc(int id)
    {
        return Localization.Get("avatar_desc_" + id);
    }

    public static string GetAvatarTypeString()
    {
        return Localization.Get("avatar");
    }

    public static string GetCombinableIcon(int id)
    {
        return "combinable_" + id.ToString();
    }

    public static string GetCombinableName(int id)
    {
        return Localization.Get("combinable_name_" + id);
    }

    public static string GetCombinableDesc(int id)
    {
        return Localization.Get("combinable_desc_" + id);
    }

    public static int GetConsumableId(ConsumableType type)
    {
        // Returns 0 when GameData has no consumable of that type.
        // GetConsumableIcon(ConsumableType) returns an empty string in the same case, instead of a
        // "consumable_0" name.
        ConsumableData data = GameData.instance.GetConsumableData(type);
        if (data != null)
        {
            return data.id;
        }
        return 0;
    }

    public static string GetConsumableIcon(int id)
    {
        return "consumable_" + id;
    }

    public static string GetConsumableIcon(ConsumableType type)
    {
        ConsumableData data = GameData.instance.GetConsumableData(type);
        if (data != null)
        {
            return "consumable_" + data.id;
        }

        return string.Empty;
    }

    public static string GetConsumableName(int id)
    {
        return Localization.Get("consumable_name_" + id.ToString());
    }

    public static string GetConsumableDesc(int id)
    {
        return Localization.Get("consumable_desc_" + id.ToString());
    }

    public static CurrencyType GetCurrencyType(BuyType buyType)
    {
        switch (buyType)
        {
            case BuyType.Cube:
            case BuyType.Gold:
            case BuyType.Stamina:
            case BuyType.AdvancedTicket:
                // Works because these BuyType members share their names with CurrencyType members.
                // Enum.Parse converts by name and would throw ArgumentException if a name were
                // missing. Cash, AD and others fall through to None.
                return (CurrencyType)Enum.Parse(typeof(CurrencyType), buyType.ToString());
        }
        return CurrencyType.None;
    }

    public static CurrencyType GetCurrencyType(int id)
    {
        switch (id)
        {
            case 91000:
                return CurrencyType.Cube;
            case 92000:
                return CurrencyType.Gold;
            case 93000:
                return CurrencyType.AdvancedTicket;
            case 94000:
                return CurrencyType.Stamina;
        }

        return CurrencyType.None;
    }

    public static string GetCurrencyIcon(int id)
    {
        return "currency_" + id;
    }

    public static string GetCurrencyName(int id)
    {
        return Localization.Get("currency_name_" + id.ToString());
    }

    public static string GetCurrencyDesc(int id)
    {
        return Localization.Get("currency_desc_" + id.ToString());
    }

    public static string GetCurrencyIcon(CurrencyType type)
    {
        // Goes through the numeric currency id, so Gold yields "currency_92000", the same name as
        // GetCurrencyIcon(92000).
        return "currency_" + GetCurrencyIDFromType(type);
    }

    public static string GetCurrencyName(CurrencyType type)
    {
        return Localization.Get(string.Format("currency_name_{0}", GetCurrencyIDFromType(type).ToString()));
    }

    public static string GetCurrencyPurchaseName(CurrencyType type, int count)
    {
        return GetPurchaseName(count, GetCurrencyName(type));
    }

    public static string GetPurchaseName(int count, string name)
    {
        // "#,#" adds group separators, so 1500 with "Gold" gives "1,500 Gold". A count of 0
        // formats to an empty string under this custom pattern, which leaves just " Gold".
        return string.Format("{0} {1}", count.ToString("#,#"), name);
    }

    public static string GetPurchasePriceName(int productID)
    {
        ProductData data = GameData.instance.GetProductData(productID);

        if (data != null)
        {
            // Cash products pass the numeric cashType as a string, which the string overload
            // parses back. Other buy types pass the stored price, which is shown as it is.
            if (data.buyType == BuyType.Cash)
            {
                return GetPurchasePriceName(data.buyType, ((int)data.cashType).ToString());
            }

            return GetPurchasePriceName(data.buyType, data.price);
        }

        return string.Empty;
    }

    /// <summary>
    /// 가격 텍스트.
    /// </summary>
    /// <param name="type">CashType(BuyType.Cash), BuyType</param>
    /// <param name="value">CashTypeID</param>
    /// <returns></returns>
    public static string GetPurchasePriceName(BuyType type, string value)
    {
        switch (type)
        {
            case BuyType.Cash:
                // Non-negative cash values ask IAPProcessor for the store's localized price of
                // that cash type. Negative values print the AcquireCashType member name. Text that
                // does not parse falls out of the switch and is returned unchanged, as are all
                // other buy types except AD.
                int cashValue = 0;
                if (int.TryParse(value, out cashValue))
                {
                    if (cashValue >= 0)
                    {
                        return Util.MonoSingleton<IAPProcessor>.Instance.GetLocalizePriceByType(cashValue);
                    }
                    else
                    {
                        return ((AcquireCashType)cashValue).ToString();
                    }
                }
                break;
            case BuyType.AD:
                return Localization.Get("ad_reward");
        }

        return value;
    }

    /// <summary>
    /// 가격 아이콘.
    /// </summary>
    /// <param name="type">BuyType</param>
    /// <returns></returns>
    public static string GetPurchasePriceSpriteName(BuyType type)
    {
        // Cash has no sprite and returns empty. AD uses a fixed sprite. The four currencies map
        // through CurrencyType to a currency icon, so Gold gives "currency_92000".
        switch (type)
        {
            /* None */
            case BuyType.Cash:
                break;
            case BuyType.AD:
                return "AD_free";
            /* Currency */
            case BuyType.Cube:
            case BuyType.Gold:
            case BuyType.Stamina:
            case BuyType.AdvancedTicket:
                return GetCurrencyIcon(GetCurrencyType(type));
        }

        return string.Empty;
    }

    public static string GetOwnedItemCountText(int count)
    {
        // The localized "combinable_count" text is itself the format string, so it must contain a
        // {0} placeholder for the count.
        return string.Format(Localization.Get("combinable_count"), count);
    }

    public static string GetPurchaseCountText(int count)
    {
        return string.Format("{0} {1}", Localization.Format("count", count), Localization.Get("purchase"));
    }

    public static string GetAbilityItemIcon(int id)
    {
        return "abilityitem_" + id;
    }

    public static string GetAbilityItemName(int id)
    {
        return Localization.Get("abilityitem_" + id);
    }

    public static string GetAbilityItemDesc(int id, int increaseLevel = 0, int increaseGrade = 0)
    {
        // Each colour is green when its increase is positive, and "All" is green when either one
        // is. The "(Level)", "(Grade)" and "(All)" markers are replaced with six-digit hex without
        // '#', giving "00FF00" for green and "FFFFFF" for white. The localized text then serves as
        // the format string for the stats from PassiveSkill.GetAbilityStats, so its {n}
        // placeholders must fit within that array.
        Color levelColor = increaseLevel > 0 ? Color.green : Color.white;
        Color gradeColor = increaseGrade > 0 ? Color.green : Color.white;
        Color allColor = (increaseLevel > 0 || increaseGrade > 0) ? Color.green : Color.white;

        string text = Localization.Get("abilityitem_desc_" + id);

        text = text.Replace("(Level)", ColorUtility.ToHtmlStringRGB(levelColor));
        text = text.Replace("(Grade)", ColorUtility.ToHtmlStringRGB(gradeColor));
        text = text.Replace("(All)", ColorUtility.ToHtmlStringRGB(allColor));

        object[] param = PassiveSkill.GetAbilityStats(GameInfo.currentPlayer, id, increaseLevel, increaseGrade);

        return string.Format(text, param);
    }

    public static string GetExpItemIcon()
    {
        return "icon_exp_point";
    }

    public static void ShowConneting()
    {
        UISystem.instance.ShowPanel("Panel Connecting", false);
    }

    public static void HideConnecting()
    {
        UISystem.instance.HidePanel("Panel Connecting", false);
    }

    public static Texture GetIconTexture(string iconName)
    {
        // Returns null when the asset is missing or is not a Texture, since the "as" cast yields
        // null.
        UnityEngine.Object asset = ResourceSystem.Load("Texture/Icon/" + iconName, false);

        if (asset != null)
        {
            return asset as Texture;
        }

        return null;
    }

    public static void ShowFieldErrorMessage(int id)
    {
        // Shows a box only if the field, its GameData row and the row's condition field are all
        // found. Otherwise it returns silently. Field indexes are zero-based and are printed plus
        // one, so index 0 appears as 1.
        FieldTable.Field field = FieldTable.FindFieldInfo(id);

        if(field != null)
        {
            FieldData data = GameData.instance.GetFieldData(field.id);

            if (data != null)
            {
                FieldData conditionData = GameData.instance.GetFieldData(data.conditionField);

                if (conditionData != null)
                {
                    FieldTable.Field conditionField = FieldTable.FindFieldInfo(conditionData.id);

                    ShowMessageBox(Localization.Get("popup_title_1"), Localization.Format("popup_message_1", Localization.Get("difficulty_normal"), conditionField.index + 1, Localization.Get("difficulty_normal"), field.index + 1), MessageBoxType.OK);
                }
            }
        }
    }

    public static void ShowErrorMessageBox(Network.ServerErrorType errorType, MessageBoxType a_type, Callback a_onCallbackOk = null, Callback a_onCallbackCancel = null, Callback a_onCallbackDeactive = null)
    {
        ErrorCodeData data = GameData.instance.GetErrorCodeData(errorType);

        // An error with no data or an empty text key shows no box at all.
        if(data != null &&
           string.IsNullOrEmpty(data.textKey) == false)
        {
            string text = Localization.Get(data.textKey);

            if (errorType == Network.ServerErrorType.FailedBlockUser)
            {
                // Blocked users get the remaining time appended. The span is rounded to whole
                // days, so 2.6 days shows 3. A span under half a day rounds to 0 and takes the
                // second branch, which adds one more localized word. The "Error" title is passed
                // as a literal, not localized.
                DateTime now = UnbiasedTime.Instance.Now();

                if (GameInfo.blockTime > now)
                {
                    TimeSpan timeSpan = GameInfo.blockTime - now;

                    int days = Mathf.RoundToInt((float)timeSpan.TotalDays);

                    if (days > 0)
                    {
                        text += string.Format("\n{0}{1} {2}", days, Localization.Get("mailbox_time"), Localization.Get("mailbox_time3"));                        
                    }
                    else
                    {
                        text += string.Format("\n{0}{1}{2} {3}", days, Localization.Get("mailbox_time"), Localization.Get("mailbox_time4"), Localization.Get("mailbox_time3"));
                    }
                }
            }

            ShowMessageBox("Error", text, a_type, a_onCallbackOk, a_onCallbackCancel, a_onCallbackDeactive);
        }
    }
    
    public static void ShowProductBuyPopup(ProductData data, Callback callback = null)
    {
        if (data == null)
        {
            return;
        }

        // AD products skip confirmation and run the callback at once. Gold and Stamina ask for
        // confirmation showing the product's item count, and Package shows the product name. The
        // callback is attached as the Yes action, so it runs only on consent. Every other product
        // type runs the callback directly.
        switch (data.buyType)
        {
            case BuyType.AD:
                if (callback != null)
                {
                    callback();
                }
                return;
        }
        
        switch(data.type)
        {
            /* Gold Item */
            case ProductType.Gold:
                ShowMessageBox(Localization.Get("cashstore_popup_title"), Localization.Format("cashstore_popup_message", data.item.count), MessageBoxType.YESNO, callback);
            break;
            /* Stamina */
            case ProductType.Stamina:
                ShowMessageBox(Localization.Get("stamina_shop_title"), Localization.Format("stamina_shop_message", data.item.count), MessageBoxType.YESNO, callback);
            break;
            /* Package */
            case ProductType.Package:
                ShowMessageBox(Localization.Get("chest_shop_title"), Localization.Format("chest_shop_message", GetProductName(data.id)), MessageBoxType.YESNO, callback);
            break;
            default:
                if (callback != null)
                {
                    callback();
                }
            break;
        }
    }

    public static void ShowMessageBox(string a_title, string a_message, MessageBoxType a_type = MessageBoxType.OK, Callback a_onCallbackOk = null, Callback a_onCallbackCancel = null, Callback a_onCallbackDeactive = null)
    {
        Transform inst = UISystem.instance.ShowMessageBox();
        
        if (inst != null)
        {
            UIPanelMessageBox uiBox = inst.GetComponent<UIPanelMessageBox>();
            if (uiBox != null)
            {
                uiBox.Setup(a_title, a_message, a_type);

                // Every handler is cleared before the new ones are attached, so only callbacks
                // from this call stay on the box. The OK callback also serves as Yes, and the
                // cancel callback also serves as No, so one pair covers both the OK and YES/NO
                // layouts.
                uiBox.onOK = null;
                uiBox.onYes = null;
                uiBox.onNo = null;
                uiBox.onCancel = null;
                uiBox.onDeactive = null;

                if (a_onCallbackOk != null)
                {
                    uiBox.onOK = a_onCallbackOk;
                    uiBox.onYes = a_onCallbackOk;
                }

                if (a_onCallbackCancel != null)
                {
                    uiBox.onNo = a_onCallbackCancel;
                    uiBox.onCancel = a_onCallbackCancel;
                }

                if (a_onCallbackDeactive != null)
                {
                    uiBox.onDeactive = a_onCallbackDeactive;
                }
            }
        }
    }

    public static void ShowMessageBoxCustom(string a_title, string a_message, string a_buttomMessage_1, string a_buttonMessage_2, Callback a_onCallbackButton_1 = null, Callback a_onCallBakcButton_2 = null, Callback a_onCacel = null)
    {
        Transform inst = UISystem.instance.ShowMessageBox();

        if(inst != null)
        {
            UIPanelMessageBox uiBox = inst.GetComponent<UIPanelMessageBox>();
            if(uiBox != null)
            {
                // Unlike ShowMessageBox, the custom buttons and cancel handler are assigned even
                // when null, which also clears them. The remaining standard handlers are nulled.
                uiBox.SetupCustom(a_title, a_message, a_buttomMessage_1, a_buttonMessage_2);

                uiBox.onOK = null;
                uiBox.onYes = null;
                uiBox.onNo = null;
                uiBox.onDeactive = null;
                uiBox.onCustom_1 = a_onCallbackButton_1;
                uiBox.onCustom_2 = a_onCallBakcButton_2;
                uiBox.onCancel = a_onCacel;
            }
        }
    }

    public static string GetRewardTextByGiftType(GiftRewardType type)
    {
        switch(type)
        {
            case GiftRewardType.Event:
                return Localization.Get("reward_popup_message_type1");
            case GiftRewardType.SystemCheck:
                return Localization.Get("reward_popup_message_type2");
            case GiftRewardType.Special:
                return Localization.Get("reward_popup_message_type3");
        }

        return string.Empty;
    }

    public static void ShowRewardPopup(params ItemInfo[] items)
    {
        // Wraps the params array in a list and uses the default reward text with sound index −1
        // and no callback.
        ShowRewardPopup(Localization.Get("reward_popup_message_1"), -1, new List<ItemInfo>(items), null);
    }

    public static void ShowRewardPopup(List<ItemInfo> list, Callback callback = null)
    {
        ShowRewardPopup(Localization.Get("reward_popup_message_1"), -1, list, callback);
    }

    public static void ShowRewardPopup(string text, List<ItemInfo> list, Callback callback = null)
    {
        ShowRewardPopup(text, -1, list, callback);
    }

    public static void ShowRewardPopup(string text, int soundIndex, List<ItemInfo> list, Callback callback = null)
    {
        // The callback is stored as the panel's onDeactive, so it runs when the popup closes, not
        // when it opens.
        UIPanelRewardPopup panel = UISystem.instance.ShowPanel<UIPanelRewardPopup>("Panel Reward Popup", false);
        
        if (panel != null)
        {
            panel.Setup(text, soundIndex, list);
            panel.onDeactive = callback;
        }
    }

    public static void ShowPurchasePopupMessage(string a_title, string a_message, int a_value, BuyType a_buyType, Callback a_onOK = null)
    {
        Transform inst = UISystem.instance.ShowPanel("Panel Purchase Popup", false);

        if (inst != null)
        {
            // The popup is set up with the buy type and value before onOK is assigned. A null
            // a_onOK replaces any earlier handler.
            UIPanelPurchasePopup purchasePopup = inst.GetComponent<UIPanelPurchasePopup>();

            if (purchasePopup != null)
            {
                purchasePopup.SetupMessage(a_buyType, a_value, a_title, a_message);
                purchasePopup.onOK = a_onOK;
            }
        }
    }

    public static void ResetLobbyTab()
    {
        // DONT_REQUIRE_LISTENER lets the broadcast go out even when no lobby tab is listening.
        Messenger.Broadcast("ResetLobbyTab", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public static void SetLobbyMenuTab(UIMenuList.TabType tabType, Callback callback = null)
    {
        // Inside the Lobby scene, the tab is switched by broadcast, but only when tabType is not
        // the enum's default (zero) value. In that case the callback is not run. Outside the
        // lobby, the tab and callback are parked in GameInfo and the lobby scene is loaded.
        if (Util.MonoSingleton<SceneLoad>.Instance.sceneName == "Lobby")
        {
            if (default(UIMenuList.TabType) != tabType)
            {
                Messenger<UIMenuList.TabType, Callback>.Broadcast("SetupLobbyTab", tabType, callback, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
        else
        {
            GameInfo.lobbyTabType = tabType;
            GameInfo.onLobbyEnter = callback;
            Util.MonoSingleton<SceneLoad>.Instance.MoveLobby();
        }
    }

    public static void ShowPanelReborn()
    {
        Utility.SetLobbyMenuTab(UIMenuList.TabType.Character, () => { UISystem.instance.ShowPanel("Panel Reborn", false); });
    }

    public static void ShowCashStore(ProductType a_openType)
    {
        // The store tab switch happens in the callback after the Shop tab opens. It applies only
        // if "Panel ItemStore" exists and is active in the hierarchy at that moment.
        SetLobbyMenuTab(UIMenuList.TabType.Shop, () =>
        {
            Transform transform = UISystem.instance.FindPanel("Panel ItemStore");

            if (transform != null)
            {
                if (transform.gameObject.activeInHierarchy)
                {
                     transform.GetComponent<UIPanelItemStore>().SetupTab(a_openType);
                }
            }
        });
    }

    public static void ShowItemPopup(ItemType type, int id, int grade, int count)
    {
        // Does nothing if the panel or its UIPanelItemPopup component cannot be found.
        Transform transform = UISystem.instance.ShowPanel("Panel ItemPopup", false);

        if (transform != null)
        {
            UIPanelItemPopup popup = transform.GetComponent<UIPanelItemPopup>();

            if (popup != null)
            {
                popup.Setup(type, id, grade, count);
            }
        }
    }

    public static void ShowItemPopup(ItemInfo item)
    {
        Transform transform = UISystem.instance.ShowPanel("Panel ItemPopup", false);

        if (transform != null)
        {
            UIPanelItemPopup popup = transform.GetComponent<UIPanelItemPopup>();

            if (popup != null)
            {
                popup.Setup(item);
            }
        }
    }

    /// <summary>
    /// 스트링 기본 체크 함수.
    /// </summary>
    /// <param name="str">체크할 스트링</param>
    /// <param name="showErrorMessage">에러메세지 보여줄지 여부</param>
    /// <returns>허용된 문자면 true, 실패하면 false</returns>
    public static bool BasicStringCheck(string str, int minLength, int maxLength, bool showErrorMessage = false)
    {
        // Checks run in order, and the first failure decides which message is shown: byte length
        // below minLength, then above maxLength, then a false result from IsSpecialCharacter. Both
        // length bounds are inclusive. Length is measured in bytes by CommonUtility, not in
        // characters.
        int byteLen = CommonUtility.GetStringBytesLength(str);

        if (byteLen < minLength)
        {
            if (showErrorMessage)
            {
                ShowMessageBox(Localization.Get("popup_title_18"), Localization.Get("popup_message_18_2"), MessageBoxType.OK);
            }
            return false;
        }

        if (byteLen > maxLength)
        {
            if (showErrorMessage)
            {
                ShowMessageBox(Localization.Get("popup_title_18"), Localization.Get("popup_message_18_3"), MessageBoxType.OK);
            }
            return false;
        }

        if (CommonUtility.IsSpecialCharacter(str) == false)
        {
            if (showErrorMessage)
            {
                ShowMessageBox(Localization.Get("popup_title_18"), Localization.Get("popup_message_18_4"), MessageBoxType.OK);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// 쿠폰 체크.
    /// </summary>
    /// <param name="input">체크 스트링</param>
    /// <returns></returns>
    public static string CheckCoupon(string input)
    {
        // Removes every character outside ASCII letters and digits. The result must be 1 to 16
        // bytes and at least 12 characters, or an empty string is returned. It is then upper-cased
        // and split into groups with dashes: "abcd1234efgh5678" becomes "ABCD-1234-EFGH-5678". The
        // insert positions count the dashes already added.
        string filteredOutput = System.Text.RegularExpressions.Regex.Replace(input, @"[^0-9a-zA-Z]+", string.Empty, System.Text.RegularExpressions.RegexOptions.Singleline);

        int byteLen = CommonUtility.GetStringBytesLength(filteredOutput);

        if (byteLen <= 0 || byteLen > 16) 
        {
            return string.Empty;
        }

        if (filteredOutput.Length < 12)
        {
            return string.Empty;
        }

        filteredOutput = filteredOutput.ToUpper();

        filteredOutput = filteredOutput.Insert(4, "-");
        filteredOutput = filteredOutput.Insert(9, "-");
        filteredOutput = filteredOutput.Insert(14, "-");

        return filteredOutput;
    }

    public static bool CheckNameMessageBox(string name)
    {
        // The byte length must be 2 to 16, and the string check shows its own message on failure.
        // A banned-word rejection shows a separate message.
        if (Utility.BasicStringCheck(name, 2, 16, true) == false)
        {
            return false;
        }

        if (BannedWord.instance.IsPossibleName(name) == false)
        {
            ShowMessageBox(Localization.Get("popup_title_18"), Localization.Get("popup_message_18_5"), MessageBoxType.OK);
            return false;
        }

        return true;
    }

    public static string GetRankRemainSeasonTime(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        string timeString = string.Empty;

        // Days appear when there is at least one. Hours and minutes appear together when either is
        // non-zero, and seconds appear only if nothing else did. Example: 90061 seconds is 1 d 1 h
        // 1 m 1 s, which gives the day text plus "1h 1m"-style text. 45 seconds gives seconds
        // only, and exactly 86400 gives the day text alone.
        if (t.Days > 0)
        {
            timeString += Localization.Format("time_day", t.Days);
        }

        if (t.Hours > 0 || t.Minutes > 0)
        {
            timeString += string.Format("{0} {1}", Localization.Format("time_h", t.Hours), Localization.Format("time_m", t.Minutes));
        }

        if (string.IsNullOrEmpty(timeString))
        {
            timeString = Localization.Format("time_s", t.Seconds);
        }

        return Localization.Format("ranking_end_time", timeString);
    }

    public static string GetRankGradeText(RankType rank_type, int rank, int count)
    {
        RankRewardData data = GameData.instance.GetRankRewardData(rank_type, rank, count);

        if (data != null)
        {
            return Localization.Get(data.textKey);
        }

        return string.Empty;
    }

    public static string GetRankText(int rank)
    {
        return Localization.Format("rank_number", rank);
    }

    public static float GetPercent(int count, int maxCount)
    {
        // A non-positive count or maximum returns 0 instead of dividing. A count above the maximum
        // gives more than 100. Example: 25 of 200 gives 12.5.
        if (count > 0 && maxCount > 0)
        {
            return ((float)count / (float)maxCount) * 100f;
        }

        return 0f;
    }

    public static int GetPercentInt(int count, int maxCount)
    {
        // Mathf.RoundToInt rounds halves to even, so 12.5 becomes 12 and 13.5 becomes 14.
        return Mathf.RoundToInt(GetPercent(count, maxCount));
    }

    public static string GetRankAndPercentText(int rank, int count)
    {
        // The displayed rank is clamped at 0, but the percent uses the raw rank, so a negative
        // rank shows 0%.
        return string.Format("{0} ({1}%)", GetRankText(Mathf.Max(0, rank)), GetPercentInt(rank, count));
    }


    public static string GetRankScroeText(RankType rankType, int score)
    {
        switch (rankType)
        {
            case RankType.AreaRecord:
                // A score of zero or below gives an empty string for every rank type. Level scores
                // are shown as the level computed from the score, then the raw score with group
                // separators, so 15000 prints as "15,000".
                if (score > 0)
                {
                    return Localization.Format("area_record", score);
                }
                break;
            case RankType.Level:
                if (score > 0)
                {
                    return string.Format("{0} / {1}", GetLevelText(GameData.instance.CalculateLevel(score)), Localization.Format("level_record", score.ToString("#,#")));
                }
                break;
            case RankType.Reborn:
                if (score > 0)
                {
                    return Localization.Format("reborn_record", score);
                }
                break;
        }

        return string.Empty;
    }

    public static string GetRankConditionName(RankConditionType conditionType, int conditionValue)
    {
        // Ranking and Percent conditions format their value into different templates. Any other
        // condition type gives an empty string.
        switch (conditionType)
        {
            case RankConditionType.Ranking:
                return Localization.Format("rank_reward_type", conditionValue);
            case RankConditionType.Percent:
                return Localization.Format("percent_reward_type", conditionValue);
        }
        return string.Empty;
    }
}

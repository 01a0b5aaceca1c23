/*
 * Holds the signed-in player's state in static fields: profile, level and exp, currencies, item
 * lists, equipment, skills, dungeon clears and rank records. Static methods read and change that
 * state. LoadFromAccountData copies AccountData into these fields and finishes with Setup, which
 * rebuilds skills, tables, the current dungeon, level and stats; SaveToAccountData writes them
 * back. Item changes enter through UpdateItem (overwrite) or IncreaseItem (add), which dispatch by
 * item type; equipment is matched by uid, stackables by id. Stamina is forwarded to the
 * Rechargeable singleton instead of currencyList, and exp, ability, ticket and dungeon-score
 * changes also notify missions or rankings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppSecurity;
using Security;
using Common;

/// <summary>
/// Every member is static, so there is one shared player state and nothing here guards concurrent
/// access.
/// </summary>
public class GameInfo
{
    static public bool bCheckViewNotice = true;
    static public bool bCheckViewRecommendPackage = true;
    static public bool bRestorePurchase = true;

    static public bool tutorialClear = false;

    static public string guestID = string.Empty;
    static public string googlePlusID = string.Empty;
    static public int userID = 0;
    static public string userName = string.Empty;

    static public int billingCount = 0;

    /// <summary>
    /// Copied to and from AccountData on load and save; nothing else in this class changes it.
    /// </summary>
    static public ev_int rebornCount = 0;

    static public bool firstLogin = false;

    /// <summary>
    /// Never assigned or read inside this class.
    /// </summary>
    static public DateTime blockTime;

    static public List<GiftRewardData> rewardItemList = new List<GiftRewardData>();

    static public bool refreshSeasonInfo;

    /// <summary>
    /// One record per RankType, returned by GetRankRecordData and replaced wholesale by
    /// LoadFromAccountData.
    /// </summary>
    static public RankRecordData rankKeyAreaRecord = new RankRecordData();
    static public RankRecordData rankKeyLevel = new RankRecordData();
    static public RankRecordData rankKeyReborn = new RankRecordData();

    static public DateTime lastRankingListUpdateTime;

    static public UIMenuList.TabType lobbyTabType = UIMenuList.TabType.None;

    static public Callback onLobbyEnter = null;

    static public List<CurrencyInfo> currencyList = new List<CurrencyInfo>();

    static public int serialNumberCount = 0;

    /// <summary>
    /// Level and exp are only reached through the level and exp properties, which call Get and Set
    /// on these holders; level starts at 1 and exp at 0.
    /// </summary>
    static SecureVar<int> _level = new SecureVar<int>(1);
    static SecureVar<int> _exp = new SecureVar<int>(0);

    /// <summary>
    /// Set by CreatePlayers; IncreaseAbility and UpdateAbility push newly added abilities onto it
    /// while it is not null.
    /// </summary>
    static public ClientActor currentPlayer = null;

    static public WeaponInfo equipWeapon = null;
    static public AvatarInfo equipAvatar = null;
    /// <summary>
    /// Indexed by ArmorType cast to int, one slot per type below Max; a slot stays null until
    /// equipment is loaded.
    /// </summary>
    static public ArmorInfo[] equippedArmors = new ArmorInfo[(int)ArmorType.Max];
    /// <summary>
    /// Replaced as a whole by UpdateStats, so a reference held elsewhere keeps the old values after
    /// a recalculation.
    /// </summary>
    static public CharacterStats currentStats = new CharacterStats();

    static public List<WeaponInfo> weaponList = new List<WeaponInfo>();
    static public List<AvatarInfo> avatarList = new List<AvatarInfo>();
    static public List<ArmorInfo> armorList = new List<ArmorInfo>();
    static public List<CombinableInfo> combinableList = new List<CombinableInfo>();
    static public List<ConsumableInfo> consumableList = new List<ConsumableInfo>();
    static public List<AbilityInfo> abilityList = new List<AbilityInfo>();

    /// <summary>
    /// Skills grouped by the weapon type in their SkillData; AddSkill creates each group on first
    /// use and GetCurrentSkillList picks the group of the equipped weapon.
    /// </summary>
    static public Dictionary<WeaponType, List<SkillInfo>> skillListTable = new Dictionary<WeaponType, List<SkillInfo>>();

    /// <summary>
    /// True once a non-empty userName has been loaded; ResetInfo clears userName, which makes it
    /// false again.
    /// </summary>
    public static bool isExistInfo
    {
        get
        { return !string.IsNullOrEmpty(userName); }
    }

    /// <summary>
    /// Must run after equipment, exp and dungeonClearList are in place: GetLastDungeonId reads the
    /// clear list, UpdateLevel derives level from exp, and UpdateStats reads level and the equipped
    /// items.
    /// </summary>
    static public void Setup()
    {
        // Only Sword skills are seeded, each at level 1; skills of other weapon types get a group
        // only through later AddSkill calls.
        List<SkillData> skillData = GameData.instance.GetSkillList(WeaponType.Sword);

        // Clearing first keeps repeated Setup calls from appending the same skills twice.
        skillListTable.Clear();

        for (int i = 0; i < skillData.Count; ++i)
        {
            AddSkill(new SkillInfo(skillData[i].id, 1));
        }

        FieldTable.Initialize();
        // Changes dungeonId only when it is 0 or below, so a dungeon chosen earlier in the session
        // survives a reload; ResetInfo sets it back to 0.
        dungeonId = GetLastDungeonId();
        AbilityTable.Initialize();

        // Level is recomputed from exp here, so the level value read from AccountData is replaced
        // by whatever CalculateLevel returns.
        UpdateLevel();
        UpdateStats();
    }

    /// <summary>
    /// Clears profile, progress, equipment, skills and the static tables; level goes to 0 rather
    /// than the starting value of 1, and item lists, currencies and dungeon clears are left
    /// untouched.
    /// </summary>
    static public void ResetInfo()
    {
        tutorialClear = false;

        userName = string.Empty;

        level = 0;
        exp = 0;

        billingCount = 0;

        serialNumberCount = 0;

        equipWeapon = null;
        equipAvatar = null;
        // A new array replaces the old one, so each slot is null until the next load.
        equippedArmors = new ArmorInfo[(int)ArmorType.Max];
        
        // Each skill list is emptied before the table is cleared, so any caller still holding a
        // list from GetCurrentSkillList also sees it empty.
        foreach (List<SkillInfo> list in skillListTable.Values)
        {
            list.Clear();
        }
        skillListTable.Clear();

        dungeonId = 0;

        currentStats.Clear();

        AbilityTable.Clear();

        FieldTable.Clear();

        EquipmentTable.Clear();
    }

    /// <summary>
    /// Copies every saved value into the static fields, reloads the Rechargeable, MissionSystem and
    /// AdvertisementView singletons, and ends with Setup, which depends on the fields set above.
    /// </summary>
    static public void LoadFromAccountData()
    {
        AccountData accountData = AccountData.Instance;

        tutorialClear = accountData.tutorialClear;

        userName = accountData.userName;

        rebornCount = accountData.rebornCount;

        level = accountData.level;
        exp = accountData.exp;

        billingCount = accountData.billingCount;

        serialNumberCount = accountData.serialNumberCount;

        // The list is rebuilt from the three saved amounts (coin as Gold, cash as Cube, point as
        // AdvancedTicket); stamina is held by Rechargeable, not here.
        currencyList.Clear();
        currencyList.Add(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), accountData.currency.coin));
        currencyList.Add(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Cube), accountData.currency.cash));
        currencyList.Add(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.AdvancedTicket), accountData.currency.point));


        weaponList = accountData.itemInventory.weaponList;
        armorList = accountData.itemInventory.armorList;
        avatarList = accountData.itemInventory.avatarList;
        combinableList = accountData.itemInventory.combinableList;
        consumableList = accountData.itemInventory.consumableList;
        abilityList = accountData.itemInventory.abilityList;


        // Equipped items are looked up by uid in the lists just loaded; List.Find returns null
        // when a saved uid has no matching item.
        equipWeapon = weaponList.Find( info => info.uid == accountData.equipSlot.equipWeaponUID);
        equipAvatar = avatarList.Find( info => info.uid == accountData.equipSlot.equipAvatarUID);
        // Slots beyond the count of saved armor uids are not touched and keep whatever they held
        // before the load.
        for (int i = 0; i < equippedArmors.Length; ++i)
        {
            if (i < accountData.equipSlot.equipArmorUIDList.Count)
            {
                equippedArmors[i] = armorList.Find( info => info.uid == accountData.equipSlot.equipArmorUIDList[i]);
            }
        }

        rankKeyAreaRecord = accountData.rankRecordInventory.rankKeyAreaRecord;
        rankKeyLevel = accountData.rankRecordInventory.rankKeyLevel;
        rankKeyReborn = accountData.rankRecordInventory.rankKeyReborn;

        // Must be loaded before Setup runs, because GetLastDungeonId picks the starting dungeon
        // from this list.
        dungeonClearList = accountData.dungeonClearInventory.dungeonClearList;

        Singleton<Rechargeable>.Instance.LoadFromAccountData();
        Singleton<MissionSystem>.Instance.LoadFromAccountData();
        Util.MonoSingleton<AdvertisementView>.Instance.LoadFromAccountData();

        Setup();
    }

    /// <summary>
    /// Mirror of LoadFromAccountData. It dereferences equipWeapon, equipAvatar and every armor
    /// slot, so all of them must be set before saving.
    /// </summary>
    static public void SaveToAccountData()
    {
        AccountData accountData = AccountData.Instance;

        accountData.tutorialClear = tutorialClear;

        accountData.userName = userName;

        accountData.rebornCount = rebornCount;

        accountData.level = level;
        accountData.exp = exp;

        accountData.billingCount = billingCount;

        accountData.serialNumberCount = serialNumberCount;

        // Reads currency amounts back through GetCurrencyCount, so a type missing from
        // currencyList is saved as 0.
        accountData.currency.coin = GetCurrencyCount(CurrencyType.Gold);
        accountData.currency.cash = GetCurrencyCount(CurrencyType.Cube);
        accountData.currency.point = GetCurrencyCount(CurrencyType.AdvancedTicket);

        accountData.itemInventory.weaponList = weaponList;
        accountData.itemInventory.armorList = armorList;
        accountData.itemInventory.avatarList = avatarList;
        accountData.itemInventory.combinableList = combinableList;
        accountData.itemInventory.consumableList = consumableList;
        accountData.itemInventory.abilityList = abilityList;

        accountData.equipSlot.equipWeaponUID = equipWeapon.uid;
        accountData.equipSlot.equipAvatarUID = equipAvatar.uid;
        // The uid list is rebuilt in slot order, which is the order LoadFromAccountData uses to
        // fill equippedArmors.
        accountData.equipSlot.equipArmorUIDList.Clear();
        for (int i = 0; i < equippedArmors.Length; ++i)
        {
            accountData.equipSlot.equipArmorUIDList.Add(equippedArmors[i].uid);
        }

        accountData.rankRecordInventory.rankKeyAreaRecord = rankKeyAreaRecord;
        accountData.rankRecordInventory.rankKeyLevel = rankKeyLevel;
        accountData.rankRecordInventory.rankKeyReborn = rankKeyReborn;

        accountData.dungeonClearInventory.dungeonClearList = dungeonClearList;

        Singleton<Rechargeable>.Instance.SaveToAccountData();
        Singleton<MissionSystem>.Instance.SaveToAccountData();
        Util.MonoSingleton<AdvertisementView>.Instance.SaveToAccountData();
    }

    /// <summary>
    /// Runs the healing consumable only if its id was recorded in usedConsumableList, and shows a
    /// heal popup only when hp actually rose; for example hp 40 going to 55 spawns the text "15".
    /// </summary>
    static public void SetupConsumableBattleEnd(ClientActor clientActor, ServerActor serverActor)
    {
        if (usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Healing)))
        {
            int originalHp = clientActor.hp;

            LuaSystem.ApplyConsumable(ConsumableType.Healing, clientActor, serverActor);

            if (clientActor.hp > originalHp)
                clientActor.SpawnText("Text Heal", (clientActor.hp - originalHp).ToString());
        }
    }

    /// <summary>
    /// Consumable selection, purchase and use lists for the current run; usedConsumableList is what
    /// SetupConsumableBattleEnd checks.
    /// </summary>
    static public List<int> selectedConsumableList = new List<int>();
    static public List<int> buyConsumableList = new List<int>();

    static public List<int> usedConsumableList = new List<int>();
    static public bool isAutoActivity = false;
    static public bool isInfinite = false;
    static public bool isAdvanced = false;

    /// <summary>
    /// The current dungeon; fieldId is derived from it, and GetLastDungeonId fills it when it is 0
    /// or below.
    /// </summary>
    static public int dungeonId = 0;
    static public int dungeonDepth = 0;
    static public ev_int reviveCount = 0;

    static public int dungeonRoomId = 0;

    static public List<ItemInfo> treasureList = new List<ItemInfo>();

    /// <summary>
    /// Reports a pending reward when any rank type has a non-empty previous season name that
    /// differs from the season last rewarded; rank types without a record return null and are
    /// skipped.
    /// </summary>
    static public bool IsExistRankReward()
    {
        for (int i = 0; i < (int)RankType.Max; ++i)
		{
            RankRecordData data = GetRankRecordData((RankType)i);
            if (data == null)
                continue;

            // With prev "S2" and lastReward "S1" this is true; when prev is empty, no season has
            // been recorded yet and there is nothing to claim.
            if (data.lastRewardSeasonName != data.prevRecordSeasonName &&
                !string.IsNullOrEmpty(data.prevRecordSeasonName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Maps each RankType to its record field; any other value, including Max, gives null.
    /// </summary>
    static public RankRecordData GetRankRecordData(RankType type)
    {
        switch (type)
        {
            case RankType.AreaRecord: return rankKeyAreaRecord;
            case RankType.Level: return rankKeyLevel;
            case RankType.Reborn: return rankKeyReborn;
            default: return null;
        }
    }

    /// <summary>
    /// Builds a lookup key from the id; id 7 gives "NOTICE_BANNER_ID_7".
    /// </summary>
    static public string GetNoticeBannerURLKey(int id)
    {
        return string.Format("NOTICE_BANNER_ID_{0}", id);
    }

    /// <summary>
    /// All reads and writes go through the SecureVar's Get and Set.
    /// </summary>
    static public int level
    {
        get
        { return _level.Get(); }
        set
        { _level.Set(value); }
    }

    static public int exp
    {
        get
        { return _exp.Get(); }
        set
        { _exp.Set(value); }
    }

    /// <summary>
    /// Builds the actor from the current equipment and stats, so UpdateStats and the equipment
    /// fields must be set first; the result is kept in currentPlayer for later ability updates.
    /// </summary>
    static public ClientActor CreatePlayers()
    {
        currentPlayer = GameHelper.CreatePlayer(equipWeapon, equipAvatar, currentStats);

        currentPlayer.InitializeAbility(abilityList);

        currentPlayer.tag = "Player";

        return currentPlayer;
    }

    /// <summary>
    /// Skill ids with no SkillData are dropped. Nothing checks for duplicates, so adding the same
    /// id twice gives two entries, and FindSkill returns the first.
    /// </summary>
    static public void AddSkill(SkillInfo si)
    {
        SkillData sd = GameData.instance.GetSkillData(si.id);
        if (sd != null)
        {
            List<SkillInfo> sil;
            if (skillListTable.TryGetValue(sd.type, out sil) == false)
            {
                sil = new List<SkillInfo>();
                skillListTable.Add(sd.type, sil);
            }
            sil.Add(si);
        }
    }

    /// <summary>
    /// Requires equipWeapon to be set; returns null when no skill group exists for its weapon type.
    /// </summary>
    static public List<SkillInfo> GetCurrentSkillList()
    {
        List<SkillInfo> skillList;
        skillListTable.TryGetValue(equipWeapon.type, out skillList);
        return skillList;
    }

    /// <summary>
    /// Looks up the SkillData first to learn which weapon-type group to search; an unknown id, or a
    /// type with no group, gives null.
    /// </summary>
    static public SkillInfo FindSkill(int id)
    {
        SkillData sd = GameData.instance.GetSkillData(id);
        if (sd != null)
        {
            List<SkillInfo> sil;
            if (skillListTable.TryGetValue(sd.type, out sil) == true)
            {
                return sil.Find(si => si.id == id);
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as FindSkill(int), but the group key comes straight from the supplied data.
    /// </summary>
    static public SkillInfo FindSkill(SkillData data)
    {
        List<SkillInfo> sil;
        if (skillListTable.TryGetValue(data.type, out sil) == true)
        {
            return sil.Find(si => si.id == data.id);
        }

        return null;
    }

    /// <summary>
    /// Averages the levels of the equipped weapon's skills and rounds a .5 result away from zero;
    /// levels 1 and 2 average to 1.5 and give 2. It returns 0 when there is no group for the weapon
    /// type.
    /// </summary>
    static public int GetSkillLevelAverage()
    {
        int sum = 0;
        int num = 0;
        List<SkillInfo> skillList = GetCurrentSkillList();
        if (skillList == null)
            return 0;
        for (int i = 0; i < skillList.Count; i++)
        {
            sum += skillList[i].level;
            num += 1;
        }
        return (int)System.Math.Round((double)sum / (double)num, 0, System.MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Derives level from the current exp and reports it to the mission system each time, even when
    /// the level did not change.
    /// </summary>
    static public void UpdateLevel()
    {
        level = GameData.instance.CalculateLevel(exp);

        Singleton<MissionSystem>.Instance.UpdateValue(CompleteType.CharacterLevel, level);
    }

    /// <summary>
    /// The condition holds only for a positive value that does not wrap int: with exp 100, a value
    /// of 0 or -5 changes nothing, while 20 sets exp to 120. A change recomputes level and stats
    /// and then reports exp to the Level ranking.
    /// </summary>
    static public void IncreaseExp(int value)
    {
        if (exp + value > exp)
        {
            exp += value;

            UpdateLevel();
            UpdateStats();

            ActionManager.instance.OnUpdateRanking(RankType.Level, exp);
        }
    }

    static public void IncreaseExp(ExpInfo expInfo)
    {
        IncreaseExp(expInfo.value);
    }

    /// <summary>
    /// Rebuilds stats from scratch from level and the current equipment; the array is copied into a
    /// list, so null slots are passed through as null entries.
    /// </summary>
    static public void UpdateStats()
    {
        currentStats = GameData.instance.CalculateStats(level, equipWeapon, equipAvatar, new List<ArmorInfo>(equippedArmors));
    }

    /// <summary>
    /// Returns true only when the reward raised the level; for example level 4 before and 5 after
    /// gives true, and a reward that IncreaseExp ignores gives false.
    /// </summary>
    static public bool UpdateLevelUp(int rewardExp)
    {
        int originalLevel = level;
        IncreaseExp(rewardExp);
        return level > originalLevel;
    }

    /// <summary>
    /// Equipment counts as owned by uid, stackables by id with a count above 0, and currency by a
    /// positive amount; Exp, Ability and any other type return false.
    /// </summary>
    static public bool IsExistItem(ItemInfo item)
    {
        switch (item.GetItemType())
        {
            case ItemType.Weapon: return IsExistWeapon(item as WeaponInfo);
            case ItemType.Armor: return IsExistArmor(item as ArmorInfo);
            case ItemType.Avatar: return IsExistAvatar(item as AvatarInfo);
            case ItemType.Combinable: return IsExistCombinable(item as CombinableInfo);
            case ItemType.Consumable: return IsExistConsumable(item as ConsumableInfo);
            case ItemType.Currency: return IsExistCurrency(item as CurrencyInfo);
        }

        return false;
    }
    private static bool IsExistWeapon(WeaponInfo item)
    {
        return weaponList.Find(info => info.uid == item.uid) != null;
    }
    private static bool IsExistArmor(ArmorInfo item)
    {
        return armorList.Find(info => info.uid == item.uid) != null;
    }
    private static bool IsExistAvatar(AvatarInfo item)
    {
        return avatarList.Find(info => info.uid == item.uid) != null;
    }
    private static bool IsExistCombinable(CombinableInfo item)
    {
        CombinableInfo info = combinableList.Find(i => i.id == item.id);
        return info != null && info.count > 0;
    }
    private static bool IsExistConsumable(ConsumableInfo item)
    {
        ConsumableInfo info = consumableList.Find(i => i.id == item.id);
        return info != null && info.count > 0;
    }
    private static bool IsExistCurrency(CurrencyInfo item)
    {
        return GetCurrencyCount(item.type) > 0;
    }

    /// <summary>
    /// Sets an item to the given state, unlike IncreaseItem, which adds to it. Equipment with a
    /// known uid gets its grade, level and enhance overwritten, stack counts are replaced, and Exp
    /// replaces exp without recomputing level.
    /// </summary>
    static public void UpdateItem(ItemInfo item)
    {
        switch (item.GetItemType())
        {
            case ItemType.Weapon: UpdateWeapon(item as WeaponInfo); break;
            case ItemType.Armor: UpdateArmor(item as ArmorInfo); break;
            case ItemType.Avatar: UpdateAvatar(item as AvatarInfo); break;
            case ItemType.Combinable: UpdateCombinable(item as CombinableInfo); break;
            case ItemType.Consumable: UpdateConsumable(item as ConsumableInfo); break;
            case ItemType.Currency: UpdateCurrency(item as CurrencyInfo); break;
            case ItemType.Exp: UpdateExp(item as ExpInfo); break;
            case ItemType.Ability: UpdateAbility(item as AbilityInfo); break;
        }
    }

    static public void UpdateItems(params ItemInfo[] items)
    {
        for (int i = 0; i < items.Length; ++i)
            UpdateItem(items[i]);
    }

    static public void UpdateItemList(List<ItemInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UpdateItem(list[i]);
        }
    }

    /// <summary>
    /// Adds the item to what is held: equipment is always appended as a new entry, stackable counts
    /// and currency amounts are summed, and Exp goes through IncreaseExp, which also recomputes
    /// level and stats.
    /// </summary>
    static public void IncreaseItem(ItemInfo item)
    {
        switch (item.GetItemType())
        {
            case ItemType.Weapon: IncreaseWeapon(item as WeaponInfo); break;
            case ItemType.Armor: IncreaseArmor(item as ArmorInfo); break;
            case ItemType.Avatar: IncreaseAvatar(item as AvatarInfo); break;
            case ItemType.Combinable: IncreaseCombinable(item as CombinableInfo); break;
            case ItemType.Consumable: IncreaseConsumable(item as ConsumableInfo); break;
            case ItemType.Currency: IncreaseCurrency(item as CurrencyInfo); break;
            case ItemType.Exp: IncreaseExp(item as ExpInfo); break;
            case ItemType.Ability: IncreaseAbility(item as AbilityInfo); break;
        }
    }

    static public void IncreaseItemList(List<ItemInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            IncreaseItem(list[i]);
        }
    }

    static public void IncreaseItems(params ItemInfo[] items)
    {
        for (int i = 0; i < items.Length; ++i)
            IncreaseItem(items[i]);
    }

    static public void RemoveWeapon(WeaponInfo weapon)
    {
        RemoveWeapon(weapon.uid);
    }
    static public void RemoveArmor(ArmorInfo armor)
    {
        RemoveArmor(armor.uid);
    }
    static public void RemoveAvatar(AvatarInfo avatar)
    {
        RemoveAvatar(avatar.uid);
    }

    /// <summary>
    /// Removes the single entry with this uid; an unknown uid leaves the list unchanged.
    /// </summary>
    static public void RemoveWeapon(long uid)
    {
        WeaponInfo info = weaponList.Find(w => w.uid == uid);
        if (info != null)
        {
            weaponList.Remove(info);
            return;
        }
    }
    static public void RemoveArmor(long uid)
    {
        ArmorInfo info = armorList.Find(a => a.uid == uid);
        if (info != null)
        {
            armorList.Remove(info);
            return;
        }
    }
    static public void RemoveAvatar(long uid)
    {
        AvatarInfo info = avatarList.Find(a => a.uid == uid);
        if (info != null)
        {
            avatarList.Remove(info);
            return;
        }
    }

    /// <summary>
    /// Copies only grade, level and enhance onto the existing instance; when no item has this uid,
    /// the given object itself is added to the list.
    /// </summary>
    static public void UpdateWeapon(WeaponInfo info)
    {
        WeaponInfo item = weaponList.Find(w => w.uid == info.uid);
        if (item != null)
        {
            item.grade = info.grade;
            item.level = info.level;
            item.enhance = info.enhance;
            
            return;
        }

        IncreaseWeapon(info);
    }
    static public void UpdateArmor(ArmorInfo info)
    {
        ArmorInfo item = armorList.Find(a => a.uid == info.uid);
        if (item != null)
        {
            item.grade = info.grade;
            item.level = info.level;
            item.enhance = info.enhance;
            
            return;
        }

        IncreaseArmor(info);
    }
    static public void UpdateAvatar(AvatarInfo info)
    {
        AvatarInfo item = avatarList.Find(a => a.uid == info.uid);
        if (item != null)
        {
            item.grade = info.grade;
            item.level = info.level;
            item.enhance = info.enhance;
            
            return;
        }

        IncreaseAvatar(info);
    }
    /// <summary>
    /// Replaces the held count for this id; when the id is new, the given object is added as is, so
    /// later changes to it also change the list entry.
    /// </summary>
    static public void UpdateCombinable(CombinableInfo info)
    {
        CombinableInfo item = combinableList.Find(c => c.id == info.id);
        if (item != null)
        {
            item.count = info.count;
            return;
        }

        combinableList.Add(info);
    }
    static public void UpdateCombinableList(List<CombinableInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UpdateCombinable(list[i]);
        }
    }
    /// <summary>
    /// Appends without checking the uid, so calling this for an item already held creates a
    /// duplicate entry.
    /// </summary>
    static public void IncreaseWeapon(WeaponInfo info)
    {
        weaponList.Add(info);
    }
    static public void IncreaseArmor(ArmorInfo info)
    {
        armorList.Add(info);
    }
    static public void IncreaseAvatar(AvatarInfo info)
    {
        avatarList.Add(info);
    }
    /// <summary>
    /// Merges into the existing stack by id, for example 3 held plus 2 gives 5; otherwise the given
    /// object becomes the stack.
    /// </summary>
    static public void IncreaseCombinable(CombinableInfo info)
    {
        CombinableInfo item = combinableList.Find(c => c.id == info.id);
        if (item != null)
        {
            item.count += info.count;
            return;
        }

        combinableList.Add(info);
    }
    static public void IncreaseCombinableList(List<CombinableInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            IncreaseCombinable(list[i]);
        }
    }
    static public void UpdateConsumable(ConsumableInfo info)
    {
        ConsumableInfo item = consumableList.Find(c => c.id == info.id);
        if (item != null)
        {
            item.count = info.count;
            return;
        }

        consumableList.Add(info);
    }
    /// <summary>
    /// Resolves the type to its id through ConsumableData; a type without data is ignored, and a
    /// new entry is created with the given count.
    /// </summary>
    static public void UpdateConsumable(ConsumableType type, int count)
    {
        ConsumableData cd = GameData.instance.GetConsumableData(type);
        if (cd != null)
        {
            ConsumableInfo item = consumableList.Find(c => c.id == cd.id);
            if (item != null)
            {
                item.count = count;
                return;
            }
            else
            {
                ConsumableInfo info = new ConsumableInfo();
                info.id = cd.id;
                info.count = count;
                consumableList.Add(info);
            }
        }
    }
    static public void UpdateConsumableList(List<ConsumableInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UpdateConsumable(list[i]);
        }
    }

    static public void IncreaseConsumable(ConsumableInfo info)
    {
        ConsumableInfo item = consumableList.Find(c => c.id == info.id);
        if (item != null)
        {
            item.count += info.count;
            return;
        }

        consumableList.Add(info);
    }
    static public void IncreaseConsumableList(List<ConsumableInfo> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            IncreaseConsumable(list[i]);
        }
    }

    /// <summary>
    /// When the held count is not above the requested count, the entry is removed instead of being
    /// subtracted: holding 5 and using 2 leaves 3, while holding 3 and using 3 or 5 drops the
    /// entry.
    /// </summary>
    static public void DecreaseCombinable(int id, int count = 1)
    {
        CombinableInfo info = combinableList.Find(c => c.id == id);
        if (info != null)
        {
            if (info.count > count)
            {
                info.count -= (ev_int)count;
            }
            else
            {
                combinableList.Remove(info);
            }
        }
    }

    /// <summary>
    /// Removes one unit; a stack of 1 or less is taken out of the list rather than left at 0.
    /// </summary>
    static public void DecreaseConsumable(int id)
    {
        ConsumableInfo info = consumableList.Find(c => c.id == id);
        if (info != null)
        {
            if (info.count > 1)
            {
                --info.count;
            }
            else
            {
                consumableList.Remove(info);
            }
        }
        
    }

    static public void DecreaseConsumableList(List<int> consumableList)
    {
        for (int i = 0; i < consumableList.Count; ++i)
        {
            DecreaseConsumable(consumableList[i]);
        }
    }

    /// <summary>
    /// Stamina is routed to Rechargeable; any other type overwrites the stored amount, or adds this
    /// object when the type is not yet in the list.
    /// </summary>
    static public void UpdateCurrency(CurrencyInfo ci)
    {
        if (ci.type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => ci.type == i.type);
            if (info != null)
            {
                info.value = ci.value;
                return;
            }
            else
            {
                currencyList.Add(ci);
            }
        }
        else
        {
            Singleton<Rechargeable>.Instance.UpdateValue(ci.value);
        }
    }

    /// <summary>
    /// Unlike the CurrencyInfo overload, an absent type is not added, so this only changes
    /// currencies already in the list.
    /// </summary>
    static public void UpdateCurrency(CurrencyType type, int value)
    {
        if (type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => type == i.type);
            if (info != null)
            {
                info.value = value;
            }
        }
        else
        {
            Singleton<Rechargeable>.Instance.UpdateValue(value);
        }
    }

    /// <summary>
    /// Sets exp directly without UpdateLevel or UpdateStats, so level and stats keep their old
    /// values until one of those runs.
    /// </summary>
    static public void UpdateExp(int value)
    {
        exp = value;
    }
    static public void UpdateExp(ExpInfo ei)
    {
        UpdateExp(ei.value);
    }

    /// <summary>
    /// A new ability id counts once toward the mission's ability-type total and is pushed onto
    /// currentPlayer while it exists; a known id only has its count increased.
    /// </summary>
    static public void IncreaseAbility(AbilityInfo ai)
    {
        AbilityInfo info = abilityList.Find(i => ai.id == i.id);
        if (info != null)
        {
            info.count += ai.count;
        }
        else
        {
            Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.AbilityStatsTypeCount, 1);
            abilityList.Add(ai);
            if (currentPlayer != null)
            {
                currentPlayer.AddAbility(ai);
            }
        }
    }

    static public void DecreaseAbility(AbilityInfo ai)
    {
        DecreaseAbility(ai.id, (int)ai.count);
    }
    /// <summary>
    /// Subtracts and then clamps at 0: a count of 3 minus 5 ends at 0. The entry stays in the list,
    /// unlike consumables.
    /// </summary>
    static public void DecreaseAbility(int id, int count)
    {
        AbilityInfo info = abilityList.Find(i => id == i.id);
        if (info != null)
        {
            info.count -= (ev_int)count;

            if (info.count <= 0)
                info.count = 0;
        }
    }

    /// <summary>
    /// Same new-ability handling as IncreaseAbility, but for a known id the count is replaced
    /// rather than added to.
    /// </summary>
    static public void UpdateAbility(AbilityInfo ai)
    {
        AbilityInfo info = abilityList.Find(i => ai.id == i.id);
        if (info != null)
        {
            info.count = ai.count;
        }
        else
        {
            Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.AbilityStatsTypeCount, 1);
            abilityList.Add(ai);
            if (currentPlayer != null)
            {
                currentPlayer.AddAbility(ai);
            }
        }
    }

    static public void UpdateCurrencyList(List<CurrencyInfo> currencyList)
    {
        for (int i = 0; i < currencyList.Count; ++i)
        {
            UpdateCurrency(currencyList[i]);
        }
    }

    /// <summary>
    /// Amounts are summed per type, and a missing type adds the given object itself. Adding
    /// AdvancedTicket also raises the mission counter by the added amount.
    /// </summary>
    static public void IncreaseCurrency(CurrencyInfo ci)
    {
        if (ci.type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => ci.type == i.type);
            if (info != null)
            {
                info.value += ci.value;
            }
            else
            {
                currencyList.Add(ci);
            }

            if (ci.type == CurrencyType.AdvancedTicket)
            {
                Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.AddAdvancedTicketCount, ci.value);
            }
        }
        else
        {
            Singleton<Rechargeable>.Instance.IncreaseValue(ci.value);
        }
    }

    /// <summary>
    /// Same as the CurrencyInfo overload, but a missing type gets a new entry whose id comes from
    /// Utility.GetCurrencyIDFromType.
    /// </summary>
    static public void IncreaseCurrency(CurrencyType type, int value)
    {
        if (type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => type == i.type);
            if (info != null)
            {
                info.value += value;
            }
            else
            {
                CurrencyInfo newInfo = new CurrencyInfo();
                newInfo.id = Utility.GetCurrencyIDFromType(type);
                newInfo.type = type;
                newInfo.value = value;
                currencyList.Add(newInfo);
            }

            if (type == CurrencyType.AdvancedTicket)
            {
                Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.AddAdvancedTicketCount, value);
            }
        }
        else
        {
            Singleton<Rechargeable>.Instance.IncreaseValue(value);
        }
    }

    /// <summary>
    /// Clamps at 0 instead of going negative, for example 30 minus 50 leaves 0; a type not in the
    /// list is ignored, and Stamina goes to Rechargeable.
    /// </summary>
    static public void DecreaseCurrency(CurrencyType type, int value)
    {
        if (type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => type == i.type);
            if (info != null)
            {
                info.value -= value;

                if (info.value < 0)
                    info.value = 0;
            }
        }
        else
        {
            Singleton<Rechargeable>.Instance.DecreaseValue(value);
        }
    }

    static public void DecreaseCurrency(CurrencyInfo ci)
    {
        DecreaseCurrency(ci.type, ci.value);
    }

    static public void DecreaseCurrencyList(List<CurrencyInfo> currencyList)
    {
        for (int i = 0; i < currencyList.Count; ++i)
        {
            DecreaseCurrency(currencyList[i]);
        }
    }

    static public void IncreaseCurrencyList(List<CurrencyInfo> currencyList)
    {
        for (int i = 0; i < currencyList.Count; ++i)
        {
            IncreaseCurrency(currencyList[i]);
        }
    }

    /// <summary>
    /// Counts the instances that share a template id, since each weapon is held as its own uid
    /// entry.
    /// </summary>
    static public int GetWeaponCount(int id)
    {
        int count = 0;

        for (int i = 0; i < weaponList.Count; ++i)
        {
            if (weaponList[i].id == id)
            {
                ++count;
            }
        }

        return count;
    }
    static public int GetArmorCount(int id)
    {
        int count = 0;

        for (int i = 0; i < armorList.Count; ++i)
        {
            if (armorList[i].id == id)
            {
                ++count;
            }
        }

        return count;
    }
    static public int GetAvatarCount(int id)
    {
        int count = 0;

        for (int i = 0; i < avatarList.Count; ++i)
        {
            if (avatarList[i].id == id)
            {
                ++count;
            }
        }

        return count;
    }
    static public int GetCombinableCount(int id)
    {
        CombinableInfo info = combinableList.Find(c => c.id == id);
        if (info != null)
        {
            return (int)info.count;
        }
        return 0;
    }
    static public int GetConsumableCount(int id)
    {
        ConsumableInfo info = consumableList.Find(c => c.id == id);
        if (info != null)
        {
            return (int)info.count;
        }
        return 0;
    }
    static public int GetConsumableCount(ConsumableType type)
    {
        ConsumableData cd = GameData.instance.GetConsumableData(type);
        if (cd != null)
        {
            ConsumableInfo info = consumableList.Find(c => c.id == cd.id);
            if (info != null)
            {
                return (int)info.count;
            }
        }
        return 0;
    }

    /// <summary>
    /// Converts the id to its CurrencyType, so Stamina ids read from Rechargeable just like the
    /// type overload.
    /// </summary>
    static public int GetCurrencyCount(int id)
    {
        return GetCurrencyCount(Utility.GetCurrencyType(id));
    }

    /// <summary>
    /// Stamina is read from Rechargeable's total; any other type missing from the list gives 0.
    /// </summary>
    static public int GetCurrencyCount(CurrencyType type)
    {
        if (type != CurrencyType.Stamina)
        {
            CurrencyInfo info = currencyList.Find(i => type == i.type);
            if (info != null)
            {
                return info.value;
            }
        }
        else
        {
            return Singleton<Rechargeable>.Instance.currentTotalCount;
        }

        return 0;
    }

    static public int GetAbilityCount(int id)
    {
        AbilityInfo info = abilityList.Find(i => i.id == id);
        if (info != null)
        {
            return (int)info.count;
        }

        return 0;
    }

    static public AbilityInfo GetAbilityInfo(int id)
    {
        return abilityList.Find(i => id == i.id);
    }

    /// <summary>
    /// Adds up what the player has spent on upgrades and turns it into a weighted reborn score.
    /// Every armor slot and the weapon must be set.
    /// </summary>
    static public float GetExpectedRebornPoint()
    {
        int expectedGold = 0;
        int expectedEquipmentCount = 0;

        // The loop runs one step past the armor slots: indices below Length are armor, and the
        // final index stands for the equipped weapon.
        for (int i = 0; i < equippedArmors.Length + 1; ++i)
        {
            EquipmentInfo equipmentInfo = null;

            if (i < equippedArmors.Length)
                equipmentInfo = equippedArmors[i];
            else
                equipmentInfo = equipWeapon;

            // Sums the requirements of each level already passed, so a piece at level 3 adds the
            // data for levels 1 and 2, and a piece at level 1 adds nothing.
            for (ev_int n = 1; n < equipmentInfo.level; ++n)
            {
                EquipmentLevelData levelData = GameData.instance.GetEquipmentLevelData(equipmentInfo, n);
                // Only the first requirement count is included.
                expectedEquipmentCount += levelData.upgradeRequirement.counts[0];
                expectedGold += levelData.upgradeRequirement.gold;
            }
        }

        int expectedAbilityCount = 0;

        for (int i = 0; i < abilityList.Count; ++i)
        {
            AbilityData abilityData = GameData.instance.GetAbilityData(abilityList[i].id);
            // Each ability level passed adds the ability's combinable count and its price for that
            // level; level 1 adds nothing.
            for (ev_int n = 1; n < abilityList[i].level; ++n)
            {
                expectedAbilityCount += abilityData.combinableCount;
                expectedGold += AbilityTable.GetPrice(abilityData.id, n);
            }
        }

        // Each total is weighted by its own GlobalValues factor; level is included directly, so a
        // fresh character still scores level times the character factor.
        return level * GlobalValues.rebornCharacterRevision
            + expectedEquipmentCount * GlobalValues.rebornEquipCombinableRevision
            + expectedAbilityCount * GlobalValues.rebornAbilityCombinableRevision
            + expectedGold * GlobalValues.rebornGoldRevision;
    }

    static public int GetRebornPointToRebornGrade()
    {
        return GameData.instance.CalculateRebornGrade(GetExpectedRebornPoint());
    }

    /// <summary>
    /// Derived from dungeonId each time it is read, so it follows any change to the current
    /// dungeon.
    /// </summary>
    static public int fieldId
    {
        get
        { return FieldTable.GetDungeonIdToFieldId(dungeonId); }
    }

    static public int GetLastDungeonId()
    {
        // Only fills in dungeonId when it is not set yet; a positive id is returned unchanged.
        // With clears recorded, it picks the dungeon after the last entry in the clear list, or
        // that entry itself when no next one exists. With no clears, it falls back to the first
        // dungeon in the data list.
        if ( dungeonId <= 0 )
        {
            if ( dungeonClearList.Count > 0 )
            {
                int nextDungeonId = Utility.GetNextDungeonId(dungeonClearList[dungeonClearList.Count-1].id);
                if ( nextDungeonId > 0 )
                {
                    dungeonId = nextDungeonId;
                }else
                {
                    dungeonId = dungeonClearList[dungeonClearList.Count-1].id;
                }
            }else
            {
                List<DungeonData> dungeonList = GameData.instance.GetDungeonDataList();
                if ( dungeonList.Count > 0 )
                {
                    dungeonId = dungeonList[0].id;
                }
            }
        }
        return dungeonId;
    }

    /// <summary>
    /// One entry per dungeon ever cleared, in the order of first clear; GetLastDungeonId treats the
    /// final entry as the latest progress.
    /// </summary>
    static public  List<DungeonClearInfo> dungeonClearList = new List<DungeonClearInfo>();

    static public DungeonClearInfo GetDungeonClearInfo(int dungeonId)
    {
        return dungeonClearList.Find(ci => ci.id == dungeonId);
    }

    /// <summary>
    /// Creates a zero-score entry on first clear, then keeps only the best score: with 80 stored, a
    /// new 70 changes nothing, while 90 replaces it and reports the new total to the AreaRecord
    /// ranking. FieldTable.Update runs in every case.
    /// </summary>
    static public void UpdateDungeonClear(int id, int score)
    {
        DungeonClearInfo cleard = GetDungeonClearInfo(id);
        if ( cleard == null )
        {
            cleard = new DungeonClearInfo();
            cleard.id = id;
            cleard.score = 0;
            dungeonClearList.Add(cleard);
        }

        if ( (ev_int)score > cleard.score )
        {
            cleard.score = score;
            ActionManager.instance.OnUpdateRanking(RankType.AreaRecord, GetScoreSum());
        }

        FieldTable.Update();
    }

    /// <summary>
    /// Scores are zeroed but the entries stay, so clear progress and the starting dungeon are kept;
    /// the result is saved at once.
    /// </summary>
    static public void ResetDungeonScore()
    {
        for ( int i = 0; i < dungeonClearList.Count; ++i )
        {
            dungeonClearList[i].score = 0;
        }

        GameSave.Save(false);
    }

    /// <summary>
    /// Total of the best score of each cleared dungeon; this is the value sent to the AreaRecord
    /// ranking.
    /// </summary>
    static public int GetScoreSum()
    {
        int sum = 0;
        for ( int i = 0; i < dungeonClearList.Count; ++i )
        {
            sum += dungeonClearList[i].score;
        }

        return sum;
    }

    /// <summary>
    /// The empty check keeps the division below from dividing by zero.
    /// </summary>
    static public int GetAverageDungeonScore()
    {
        if ( dungeonClearList.Count == 0 )
            return 0;

        return UnityEngine.Mathf.RoundToInt(GetScoreSum() / dungeonClearList.Count);
    }

    /// <summary>
    /// Adds the best scores of dungeon indexes 0 to dungeonMaxCount-1 in the field; a dungeon not
    /// yet cleared adds 0. FindFieldInfo must return a field for this id.
    /// </summary>
    static public float GetFieldBestScore(int fieldId)
    {
        FieldTable.Field fieldInfo = FieldTable.FindFieldInfo(fieldId);
        float sum = 0;
        for ( int i = 0; i < fieldInfo.dungeonMaxCount; ++i )
        {
            sum += GetDungeonBestScore(FieldTable.GetFieldIdToDungeonId(fieldId, i));
        }

        return sum;
    }

    /// <summary>
    /// Returns the stored best score, or 0 when the dungeon has no clear entry.
    /// </summary>
    static public float GetDungeonBestScore(int dungeonId)
    {
        float sum = 0;

        DungeonClearInfo data = GetDungeonClearInfo(dungeonId);
        if ( data != null )
        {
            sum = (float)data.score;
        }

        return sum;
    }

    static public DungeonResultInfo dungeonResultInfo = new DungeonResultInfo();
}

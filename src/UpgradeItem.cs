/// <summary>
/// The upgrade preview of one equipment item for one upgrade track (level, grade or enhance).
/// Subclasses fill the fields for weapons or armour; this class answers the panel.
/// </summary>
public abstract class UpgradeItem
{
	protected UpgradeType upgradeType;
	protected EquipmentTable.EquipmentTableInfo equipmentInfo;

	protected string iconName;
	protected int level;
	protected int enhance;
	protected int grade;
	protected CharacterStats currentStats;
	protected CharacterStats nextStats;
	protected UpgradeRequirement requirement;
	protected string textNotice;

	/// <summary>
	/// Whether the parts for this track are in hand (and the track is not at its cap).
	/// </summary>
	protected CallbackResult<bool> IsAbundanceCombinable;

	public ItemInfo item;
	public bool isWeapon;
	public bool isMaxium;
	public bool isAbundanceGold;

	public bool isUpgradeable
	{
		get { return !isMaxium && isAbundanceGold && IsAbundanceCombinable(); }
	}

	public virtual void Setup(UpgradeType type, ItemInfo info, EquipmentTable.EquipmentTableInfo equipmentInfo)
	{
		this.upgradeType = type;
		this.item = info;
		this.equipmentInfo = equipmentInfo;
	}

	public abstract void Resetup();

	public abstract void UpdateStatusInfo();

	public void UpdateAsset()
	{
		isAbundanceGold = GameInfo.GetCurrencyCount(CurrencyType.Gold) >= requirement.gold;
	}

	public string GetTitle()
	{
		return Utility.GetItemName(item);
	}

	public string GetPartsName()
	{
		return Utility.GetPartsName(item);
	}

	public string GetNotice()
	{
		return textNotice;
	}

	public string GetIconName()
	{
		return iconName;
	}

	public int GetLevel()
	{
		return level;
	}

	public int GetEnhance()
	{
		return enhance;
	}

	public int GetGrade()
	{
		return grade;
	}

	public CharacterStats GetCurrentStats()
	{
		return currentStats;
	}

	public CharacterStats GetNextStats()
	{
		return nextStats;
	}

	public UpgradeRequirement GetRequirement()
	{
		return requirement;
	}

	public UpgradeType GetUpgradeType()
	{
		return upgradeType;
	}

	/// <summary>
	/// The extra enhance success chance, in percent, that failed attempts have built up (the same
	/// rule as ActionManager.UpgradeEquipment).
	/// </summary>
	public float GetEnhancePercent()
	{
		EquipmentInfo info = item as EquipmentInfo;
		EquipmentEnhanceData data = GameData.instance.GetEquipmentEnhanceData(info);
		if (data == null)
			return 0f;

		float successRate = data.enhanceChance * 0.001f;
		return successRate * (int)info.enhanceFailCount * GlobalValues.enhanceFailAdvantagePercent * 100f;
	}
}

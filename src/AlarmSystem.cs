/// <summary>
/// The notification badges (UIAlarm). Update recomputes the equipment and ability upgrade flags and
/// broadcasts "UpdateAlarm"; while listening it updates whenever items, currencies, exp or missions
/// change.
/// </summary>
public static class AlarmSystem
{
	public enum AlaramType
	{
		// An equipped weapon or armor can be upgraded, or an empty slot has a piece to equip.
		Character,
		// Spare weapons or armor are owned.
		Inventory,
		// An owned ability can be upgraded.
		Ability,
		// A daily, weekly or achievement reward can be taken.
		Mission,
	}

	private static readonly string[] updateEvents = { "UpdateItem", "UpdateAssetInfo", "UpdateExp", "UpdateMissionPanel" };

	public static void AddListener()
	{
		foreach (string eventType in updateEvents)
		{
			Messenger.AddListener(eventType, Update);
		}
	}

	public static void RemoveListener()
	{
		foreach (string eventType in updateEvents)
		{
			Messenger.RemoveListener(eventType, Update);
		}
	}

	public static void Update()
	{
		EquipmentTable.UpdateAll();
		AbilityTable.UpdateAll();

		Messenger.Broadcast("UpdateAlarm", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public static bool GetAlarm(AlaramType type)
	{
		switch (type)
		{
			case AlaramType.Character:
				return EquipmentTable.UpdateAllPossibility();
			case AlaramType.Inventory:
				return EquipmentTable.IsEmpty();
			case AlaramType.Ability:
				return AbilityTable.isUpgradeable;
			case AlaramType.Mission:
				MissionSystem missionSystem = Singleton<MissionSystem>.Instance;
				return missionSystem.isRewardDailyMission || missionSystem.isRewardWeeklyMission || missionSystem.isRewardAchievement;
		}
		return false;
	}
}

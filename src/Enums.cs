using System;

// CSV tables, saves and server messages hold these enums by name; renaming a member breaks that data.

public enum ItemType
{
	None,
	Weapon,
	Armor,
	Avatar,
	Combinable,
	Consumable,
	Currency,
	Exp,
	Ability,
	Max,
}

public enum WeaponType
{
	None,
	Sword,
}

/// <summary>
/// The eight armour slots; each name is also a PartsType name, and the CSV files
/// Armor/&lt;name&gt;Grade|Level|Enhance are named after them.
/// </summary>
public enum ArmorType
{
	Headgear,
	Shoulder,
	Chest,
	Gloves,
	Belt,
	Pants,
	Boots,
	Cloak,
	Max,
}

/// <summary>
/// The armour slots in ArmorType's order (index = equippedArmors slot), then weapon and avatar.
/// </summary>
public enum PartsType
{
	Headgear,
	Shoulder,
	Chest,
	Gloves,
	Belt,
	Pants,
	Boots,
	Cloak,
	Weapon,
	Avatar,
}

public enum AbilityType
{
	Attack,
	Defence,
	Special,
}

public enum ConsumableType
{
	Attack,
	Defence,
	Healing,
	Experience,
}

public enum CurrencyType
{
	None,
	Gold,
	Cube,
	Stamina,
	AdvancedTicket,
	FREE,
}

public enum BuyType
{
	Gold,
	Cube,
	Stamina,
	AdvancedTicket,
	Cash,
	AD,
}

public enum PriceType
{
	Free,
	Paid,
}

/// <summary>
/// The store's tabs.
/// </summary>
public enum ProductType
{
	// No tab: UIPanelItemStore starts at the default value and builds a tab only when it differs.
	None,
	Package,
	Stamina,
	Cube,
	Gold,
	AD,
}

/// <summary>
/// A cash product's index in IAPProcessor's product id list; None (-1) is what IndexOf gives for
/// an unknown id.
/// </summary>
public enum AcquireCashType
{
	None = -1,
	product_91001_3300,
	product_91002_5500,
	product_91003_11000,
	product_91004_33000,
	product_91005_55000,
	product_91006_110000,
}

public enum UpgradeType
{
	None,
	Level,
	Grade,
	Enhance,
}

public enum UpgradeResultType
{
	Success,
	Fail,
}

public enum MissionType
{
	Daily,
	Weekly,
}

public enum CompleteType
{
	CharacterLevel,
	LevelUp,
	ConnectTime,
	StageClear,
	PVEPlayCount,
	PVEClearCount,
	AdvancedPlayCount,
	MonsterKillCount,
	CounterAttackCount,
	DefenceCount,
	RebornCount,
	TreasureBoxCount,
	AdvancedTreasureBoxCount,
	ConsumableUseCount,
	GoldUseCount,
	CubeUseCount,
	GoldBuyCount,
	StaminaBuyCount,
	AddAdvancedTicketCount,
	ViewAdCount,
	DailyMissionClearCount,
	WeeklyMissionClearCount,
	ArmsLevelUp,
	ArmsGradeUp,
	ArmsUpgrade,
	ArmsEnhanceCount,
	ArmsEnhanceGrade,
	NormalGradeArm,
	AbilityStatsTypeCount,
	AbilityStatsLevelUpCount,
	AbilityStatsGradeUpCount,
}

/// <summary>
/// Indices 0 to 2 are also the positions of the server's ranking lists.
/// </summary>
public enum RankType
{
	AreaRecord,
	Level,
	Reborn,
	Max,
}

public enum RankConditionType
{
	Ranking,
	Percent,
}

public enum GiftRewardType
{
	Event,
	Special,
	SystemCheck,
}

public enum ClearType
{
	Clear,
	Fail,
}

public enum GameMode
{
	PVE,
}

public enum TeamType
{
	None,
	Red,
	Blue,
}

[Flags]
public enum DamageType
{
	None = 0,
	Physics = 1 << 0,
	Pure = 1 << 1,
	Critical = 1 << 2,
	Miss = 1 << 3,
	Defence = 1 << 4,
	PerfectDefence = 1 << 5,
	Penetration = 1 << 6,
	Dot = 1 << 7,
	Invincible = 1 << 8,
	Fake = 1 << 9,
}

public enum EffectType
{
	Buff,
	Debuff,
}

/// <summary>
/// Save slots of SaveStats: each value is an index into a three-element array.
/// </summary>
public enum StatsType
{
	Base,
	Effect,
	Ability,
}

/// <summary>
/// A room's four portal directions, in portal order (North is portals[0]); the opposite of a
/// direction is two steps on.
/// </summary>
public enum EnterDirection
{
	None,
	North,
	East,
	South,
	West,
}

public enum PortalType
{
	None,
	Back,
	Next,
}

public enum DungeonState
{
	Open,
	Locked,
}

public enum InteractionType
{
	Treasure,
}

/// <summary>
/// PlayerCamera.ChangeMode indexes its settings (six by default) by value, so the modes the code
/// passes come first; PVP, which nothing passes, is last. Max is a mode too: the camera stands still.
/// </summary>
public enum CameraViewType
{
	Default,
	Battle,
	BattleRun,
	Relative,
	Back,
	Max,
	PVP,
}

public enum SceneLayerType
{
	None,
	Lobby,
	CheckPoint,
	SafetyRoom,
	BattleRoom,
}

public enum SequenceType
{
	ActiveObject,
	DeactiveObject,
	Transform,
	Aniamtion,
	Particle,
	Sound,
	Tween,
	Callback,
}

public enum SoundType
{
	None,
	Master,
	Music,
	Fx,
}

public enum MessageBoxType
{
	OK,
	OKCANCEL,
	YESNO,
}

/*
 * Loads the game's static tables from CSV resources into in-memory dictionaries and lists once,
 * then answers lookups and stat calculations from them. The lazily created singleton runs
 * Initialize, which reads each table with CsvFileReader, skips its header row and parses every row
 * by position, passing one column cursor by ref through small Read helpers for stats, upgrade
 * costs and items. Several tables are indexed twice, by id and by name, type or group, and both
 * indexes hold the same objects. No method here writes to the tables after loading, and most
 * getters return null, 0 or -1 for an unknown key rather than throwing. The stat calculators add
 * up CharacterStats from the level table and the equipment grade, level and enhance tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class GameData
{
	/// <summary>
	/// Backing field for the singleton; it stays null until the first access and is set back to
	/// null when a load fails.
	/// </summary>
	static GameData _instance;

	/// <summary>
	/// Created and loaded lazily on first access. There is no locking, so this must first be
	/// touched from a single thread; a failed load is logged and returns the tables read so far,
	/// and the next access loads them again.
	/// </summary>
	public static GameData instance {
		get {
			// The field is read into a local so that the caller still gets the object being built
			// even after a failed Initialize has cleared the field.
			GameData data = _instance;
			if (data == null) {
				// The field is assigned before Initialize runs, so any access to instance made
				// during loading sees this same half-filled object instead of starting a second
				// load.
				_instance = data = new GameData ();
				data.Initialize ();
			}
			return data;
		}
	}

	Stream GetCsvStream (string path)
	{
		// Wraps the bytes that ResourceSystem.LoadCSV returns for a table path, such as "Level" or
		// "Weapon/SwordGrade", in a memory stream for the CSV reader.
		return new MemoryStream (ResourceSystem.LoadCSV (path));
	}

	/// <summary>
	/// Level rows keyed by their level column; CalculateLevel depends on these entries being
	/// enumerated in the order the rows were read.
	/// </summary>
	Dictionary<int, LevelData> levelDatas = new Dictionary<int, LevelData> ();
	Dictionary<int, MonsterData> monsterDatas = new Dictionary<int, MonsterData> ();
	Dictionary<int, SkillData> skillDatas = new Dictionary<int, SkillData> ();
	/// <summary>
	/// Second index over the same SkillData objects, keyed by the name column; a name that appears
	/// twice makes loading stop.
	/// </summary>
	Dictionary<string, SkillData> skillDatasByName = new Dictionary<string, SkillData> ();
	Dictionary<int, EffectData> effectDatas = new Dictionary<int, EffectData> ();
	/// <summary>
	/// Same objects as effectDatas, keyed by name; names must be unique across the Effect table.
	/// </summary>
	Dictionary<string, EffectData> effectDatasByName = new Dictionary<string, EffectData> ();
	Dictionary<int, AbilityData> abilityDatas = new Dictionary<int, AbilityData> ();
	Dictionary<int, RebornData> rebornDatas = new Dictionary<int, RebornData> ();

	Dictionary<int, WeaponData> weaponDatas = new Dictionary<int, WeaponData> ();
	Dictionary<int, ArmorData> armorDatas = new Dictionary<int, ArmorData> ();
	/// <summary>
	/// Item ids grouped by weapon type in file order; GetWeaponId treats a position in this list as
	/// an index.
	/// </summary>
	Dictionary<WeaponType, List<int>> weaponIdDatas = new Dictionary<WeaponType, List<int>> ();
	Dictionary<ArmorType, List<int>> armorIdDatas = new Dictionary<ArmorType, List<int>> ();
	Dictionary<int, AvatarData> avatarDatas = new Dictionary<int, AvatarData> ();
	Dictionary<int, CombinableData> combinableDatas = new Dictionary<int, CombinableData> ();
	/// <summary>
	/// One consumable per type; this is the index used by GetConsumableData(ConsumableType),
	/// alongside the by-id table below.
	/// </summary>
	Dictionary<ConsumableType, ConsumableData> consumableDatasByType = new Dictionary<ConsumableType, ConsumableData> ();
	Dictionary<int, ConsumableData> consumableDatas = new Dictionary<int, ConsumableData> ();

	List<StaminaPriceData> staminaPriceDatas = new List<StaminaPriceData> ();
	/// <summary>
	/// Outer key is the weapon type and inner key is the row's value column, the grade, level or
	/// enhance step the row describes; the Level and Enhance tables below use the same layout.
	/// </summary>
	Dictionary<WeaponType, Dictionary<int, EquipmentGradeData>> weaponGradeDatas = new Dictionary<WeaponType, Dictionary<int, EquipmentGradeData>> ();
	Dictionary<WeaponType, Dictionary<int, EquipmentLevelData>> weaponLevelDatas = new Dictionary<WeaponType, Dictionary<int, EquipmentLevelData>> ();
	Dictionary<WeaponType, Dictionary<int, EquipmentEnhanceData>> weaponEnhanceDatas = new Dictionary<WeaponType, Dictionary<int, EquipmentEnhanceData>> ();
	Dictionary<ArmorType, Dictionary<int, EquipmentGradeData>> armorGradeDatas = new Dictionary<ArmorType, Dictionary<int, EquipmentGradeData>> ();
	Dictionary<ArmorType, Dictionary<int, EquipmentLevelData>> armorLevelDatas = new Dictionary<ArmorType, Dictionary<int, EquipmentLevelData>> ();
	Dictionary<ArmorType, Dictionary<int, EquipmentEnhanceData>> armorEnhanceDatas = new Dictionary<ArmorType, Dictionary<int, EquipmentEnhanceData>> ();
	/// <summary>
	/// The avatar tables have no type dimension and are keyed only by the value column.
	/// </summary>
	Dictionary<int, EquipmentGradeData> avatarGradeDatas = new Dictionary<int, EquipmentGradeData> ();
	Dictionary<int, EquipmentLevelData> avatarLevelDatas = new Dictionary<int, EquipmentLevelData> ();
	Dictionary<int, EquipmentEnhanceData> avatarEnhanceDatas = new Dictionary<int, EquipmentEnhanceData> ();
	/// <summary>
	/// Products in file order; productDatasByType holds the same objects grouped by ProductType.
	/// </summary>
	List<ProductData> productDatas = new List<ProductData> ();
	Dictionary<ProductType, List<ProductData>> productDatasByType = new Dictionary<ProductType, List<ProductData>> ();
	Dictionary<int, StageData> stageDatas = new Dictionary<int, StageData> ();

	Dictionary<int, FieldData> fieldDatas = new Dictionary<int, FieldData> ();
	Dictionary<int, DungeonData> dungeonDatas = new Dictionary<int, DungeonData> ();
	Dictionary<int, DungeonRoomData> dungeonRoomDatas = new Dictionary<int, DungeonRoomData> ();

	/// <summary>
	/// A reward id maps to all of its rows, in file order, since one reward id can span several
	/// slots.
	/// </summary>
	Dictionary<int, List<RewardData>> rewardDatas = new Dictionary<int, List<RewardData>> ();

	Dictionary<int, MissionData> missionDatas = new Dictionary<int, MissionData> ();
	Dictionary<CompleteType, List<MissionData>> missionDatasByType = new Dictionary<CompleteType, List<MissionData>> ();

	/// <summary>
	/// An achievement id maps to its phases: the rows with that id in file order, so list[0] is
	/// phase 1.
	/// </summary>
	Dictionary<int, List<AchievementData>> achievementDatas = new Dictionary<int, List<AchievementData>> ();
	/// <summary>
	/// Holds the same list objects as achievementDatas, keyed by the complete type of each id's
	/// first row.
	/// </summary>
	Dictionary<CompleteType, List<AchievementData>> achievementDatasByType = new Dictionary<CompleteType, List<AchievementData>> ();

	/// <summary>
	/// Per rank type, sorted by ascending grade once the table is read; the rank reward lookups
	/// scan in that order.
	/// </summary>
	Dictionary<RankType, List<RankRewardData>> rankRewardDatas = new Dictionary<RankType, List<RankRewardData>> ();

	/// <summary>
	/// One row per server error type; when a type appears more than once, the first row read is
	/// kept.
	/// </summary>
	Dictionary<Network.ServerErrorType, ErrorCodeData> errorCodeDatas = new Dictionary<Network.ServerErrorType, ErrorCodeData> ();
	
	/// <summary>
	/// Resolves an enum member by its exact name. Enum.IsDefined with a string argument checks
	/// names only, so a numeric string is treated as undefined. An undefined name returns a boxed
	/// 0, which callers cast to the enum's zero value, or null when returnNull is set so the caller
	/// can tell a miss from a real value.
	/// </summary>
	object EnumParse (Type type, string str, bool returnNull = false)
	{
		if (Enum.IsDefined (type, str)) {
			return Enum.Parse (type, str);
		} else {
			if (returnNull) {
				return null;
			} else {
				return 0;
			}
		}
	}

	/// <summary>
	/// Loads every table in a fixed order inside one try block. Any parse failure, duplicate key or
	/// missing file stops loading at that point: the exception is logged, the tables read so far
	/// stay filled and all later ones stay empty, and the instance is dropped so that the next
	/// access loads again.
	/// </summary>
	void Initialize ()
	{
		try {
			
			{
				// Every table block follows the same pattern: the first ReadRow discards the
				// header row, then each later row is parsed left to right while pos advances one
				// column per field read.
				List<string> columns = new List<string> ();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Level"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						LevelData data = new LevelData();
						data.level = int.Parse(columns[pos++]);
						data.exp = int.Parse(columns[pos++]);
						// Consumes the eight stat columns that follow level and exp, so one Level
						// row has ten columns in all.
						data.stats = this.ReadCharacterStat(columns, ref pos);
						// A repeated level throws on Add, which ends the whole load inside the
						// surrounding try.
						this.levelDatas.Add(data.level, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Avatar"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						AvatarData data = new AvatarData();
						data.id = int.Parse(columns[pos++]);
						// The prefab column holds a bare name; the "Character/" folder prefix is
						// added here, so the stored path is ready to load.
						data.prefab = "Character/" + columns[pos++];
						this.avatarDatas.Add(data.id, data);
					}

				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Monster"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						MonsterData data = new MonsterData();
						data.id = int.Parse(columns[pos++]);
						data.name = columns[pos++];
						data.prefab = "Character/" + columns[pos++];
						data.weaponId = int.Parse(columns[pos++]);
						data.script = "Monster/" + columns[pos++];
						// Only the exact value 1 gives true; 0 or any other number gives false.
						data.hasAppearance = (int.Parse(columns[pos++]) == 1);
						data.level = int.Parse(columns[pos++]);
						data.difficulty = int.Parse(columns[pos++]);
						data.type = int.Parse(columns[pos++]);
						// Stats begin after the nine fixed columns, so a Monster row has seventeen
						// columns.
						data.stats = this.ReadCharacterStat(columns, ref pos);
						this.monsterDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Skill"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						SkillData data = new SkillData();
						data.id = int.Parse(columns[pos++]);
						data.name = columns[pos++];
						// A weapon type name that is not defined becomes the enum's zero value
						// here and does not skip the row.
						data.type = (WeaponType)this.EnumParse(typeof(WeaponType), columns[pos++]);
						data.slot = int.Parse(columns[pos++]);
						data.requireLevel = int.Parse(columns[pos++]);
						data.learnPrice = int.Parse(columns[pos++]);
						data.upgradePrice = int.Parse(columns[pos++]);
						// Three item requirement triples of id, base count and upgrade count, nine
						// columns in all, follow the seven fixed columns.
						for (int i = 0; i < 3; i++) {
							data.itemIds[i] = int.Parse(columns[pos++]);
							data.itemBaseCount[i] = int.Parse(columns[pos++]);
							data.itemUpgradeCount[i] = int.Parse(columns[pos++]);
						}
						// One column is read for each slot of the effects array that SkillData
						// creates, so the row width follows that array's length.
						for (int i = 0; i < data.effects.Length; i++) {
							data.effects[i] = int.Parse(columns[pos++]);
						}
						this.skillDatas.Add(data.id, data);
						// The name key is interned; a repeated name throws here after the id entry
						// has already been added.
						this.skillDatasByName.Add(string.Intern(data.name), data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Effect"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EffectData data = new EffectData();
						data.id = int.Parse(columns[pos++]);
						data.name = columns[pos++];
						data.type = (EffectType)this.EnumParse(typeof(EffectType), columns[pos++]);
						data.isVisible = (int.Parse(columns[pos++]) == 1);
						this.effectDatas.Add(data.id, data);
						this.effectDatasByName.Add(string.Intern(data.name), data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Ability"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						AbilityData data = new AbilityData();
						data.id = int.Parse(columns[pos++]);
						// Undefined ability type names fall back to the enum's zero value, as in
						// the other EnumParse calls without returnNull.
						data.abilityType = (AbilityType)this.EnumParse(typeof(AbilityType), columns[pos++]);
						data.combinableId = int.Parse(columns[pos++]);
						data.combinableCount = int.Parse(columns[pos++]);
						data.basePrice = int.Parse(columns[pos++]);
						data.upgradePrice = int.Parse(columns[pos++]);
						data.gradeValue = int.Parse(columns[pos++]);
						data.gradeUpValue = int.Parse(columns[pos++]);
						this.abilityDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Stage"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						StageData data = new StageData();
						data.id = int.Parse(columns[pos++]);
						data.prefab_dayTime = columns[pos++];
						data.prefab_night = columns[pos++];
						this.stageDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Field"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						FieldData data = new FieldData();
						data.id = int.Parse(columns[pos++]);
						data.conditionField = int.Parse(columns[pos++]);
						data.enterLimit = int.Parse(columns[pos++]);
						data.dungeonStartId = int.Parse(columns[pos++]);
						data.dungeonEndId = int.Parse(columns[pos++]);
						this.fieldDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Dungeon"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						DungeonData data = new DungeonData();
						data.id = int.Parse(columns[pos++]);
						data.enterRoomId = int.Parse(columns[pos++]);
						data.enterAdvancedRoomId = int.Parse(columns[pos++]);
						data.enterCost = int.Parse(columns[pos++]);
						// Only dungeon prefabs get the "Background/" prefix; the stage and room
						// prefab columns are stored as written.
						data.prefab = "Background/" + columns[pos++];
						data.nextId = int.Parse(columns[pos++]);
						data.rewardExp = int.Parse(columns[pos++]);
						data.rewardGold = int.Parse(columns[pos++]);
						this.dungeonDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("DungeonRoom"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						DungeonRoomData data = new DungeonRoomData();
						data.id = int.Parse(columns[pos++]);
						data.prefab = columns[pos++];
						data.monsterId = int.Parse(columns[pos++]);
						// One portal id per slot of DungeonRoomData.portals, read in order;
						// rewardId comes right after them.
						for (int i = 0; i < data.portals.Length; i++) {
							data.portals[i] = int.Parse(columns[pos++]);
						}
						
						data.rewardId = int.Parse(columns[pos++]);
						this.dungeonRoomDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				// Advanced rooms go into the same dictionary as normal rooms, so their ids must
				// not repeat any id from the DungeonRoom table or Add throws and loading stops.
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("AdvanceDungeonRoom"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					
					while (f.ReadRow(columns)) {
						int pos = 0;
						DungeonRoomData data = new DungeonRoomData();
						data.id = int.Parse(columns[pos++]);
						data.prefab = columns[pos++];
						data.monsterId = int.Parse(columns[pos++]);
						
						for (int i = 0; i < data.portals.Length; i++) {
							data.portals[i] = int.Parse(columns[pos++]);
						}
						
						data.rewardId = int.Parse(columns[pos++]);
						this.dungeonRoomDatas.Add(data.id, data);
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("ArmorItem"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						
						int pos = 0;

						int id = int.Parse(columns[pos++]);

						// Unlike most tables, a row whose armor type name is not defined is
						// skipped entirely through returnNull, so it appears in neither armorDatas
						// nor armorIdDatas.
						object objType = this.EnumParse(typeof(ArmorType), columns[pos++], true);
						if (objType == null) {
							continue;
						}

						ArmorType type = (ArmorType)objType;

						ArmorData data = new ArmorData();
						data.id = id;
						data.type = type;
						data.resourceNumber = int.Parse(columns[pos++]);
						
						// Item ids must be unique; a repeat throws before the id is added to its
						// type list.
						armorDatas.Add(data.id, data);
						
						List<int> ids;
						// Ids are appended per type in file order; for example, armor rows 10, 11
						// and 12 of one type give GetArmorId(type, 1) == 11.
						if (armorIdDatas.TryGetValue(data.type, out ids)) {
							ids.Add(data.id);
						} else {
							ids = new List<int>();
							ids.Add(data.id);
							armorIdDatas.Add(type, ids);
						}
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("WeaponItem"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						
						int pos = 0;
						int id = int.Parse(columns[pos++]);

						// Rows with an undefined weapon type are skipped, the same way as the
						// armor table above.
						object objType = this.EnumParse(typeof(WeaponType), columns[pos++], true);
						if (objType == null) {
							continue;
						}

						WeaponData data = new WeaponData();
						data.id = id;
						data.type = (WeaponType)objType;
						data.resourceNumber = int.Parse(columns[pos++]);

						weaponDatas.Add(data.id, data);
						List<int> ids;
						if (weaponIdDatas.TryGetValue(data.type, out ids)) {
							ids.Add(data.id);
						} else {
							ids = new List<int>();
							ids.Add(data.id);
							weaponIdDatas.Add(data.type, ids);
						}
					}
				}
			}

			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Combinable"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						CombinableData data = new CombinableData();
						data.id = int.Parse(columns[pos++]);
						// One dungeon id per slot of CombinableData.dungeons.
						for (int i = 0; i < data.dungeons.Length; i++) {
							data.dungeons[i] = int.Parse(columns[pos++]);
						}

						this.combinableDatas.Add(data.id, data);
					}
				}
			}

			// 소모품.
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Consumable"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						ConsumableData data = new ConsumableData();
						data.id = int.Parse(columns[pos++]);
						data.type = (ConsumableType)this.EnumParse(typeof(ConsumableType), columns[pos++]);
						data.priceType = (CurrencyType)this.EnumParse(typeof(CurrencyType), columns[pos++]);
						data.price = int.Parse(columns[pos++]);

						this.consumableDatas.Add(data.id, data);
						// Only one consumable per type may appear; a second row of the same type
						// throws here, after the id entry was added.
						this.consumableDatasByType.Add(data.type, data);
					}
				}
			}
			
			// 장비강화데이터. 
			{
				// Only the Sword grade, level and enhance tables are loaded, so the weapon lookups
				// return null for every other weapon type.
				WeaponType type = WeaponType.Sword;
				Dictionary<int, EquipmentGradeData> gradeDatas = new Dictionary<int, EquipmentGradeData>();
				weaponGradeDatas.Add(type, gradeDatas);
				List<string> columns = new List<string>();
				// The file name comes from the enum member name, so Sword reads
				// "Weapon/SwordGrade".
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Weapon/{0}Grade", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentGradeData data = this.ReadEquipmentGradeData(columns, ref pos);
						// Keyed by the row's value column, so GetWeaponGradeData(Sword, 3) finds
						// the row whose first column is 3.
						gradeDatas.Add(data.value, data);
					}
				}
			}
			
			{
				WeaponType type = WeaponType.Sword;
				Dictionary<int, EquipmentLevelData> levelDatas = new Dictionary<int, EquipmentLevelData>();
				weaponLevelDatas.Add(type, levelDatas);
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Weapon/{0}Level", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentLevelData data = this.ReadEquipmentLevelData(columns, ref pos);
						levelDatas.Add(data.value, data);
					}
				}
			}
			
			{
				WeaponType type = WeaponType.Sword;
				Dictionary<int, EquipmentEnhanceData> enhanceDatas = new Dictionary<int, EquipmentEnhanceData>();
				weaponEnhanceDatas.Add(type, enhanceDatas);
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Weapon/{0}Enhance", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentEnhanceData data = this.ReadEquipmentEnhanceData(columns, ref pos);
						enhanceDatas.Add(data.value, data);
					}
				}
			}
			
			{
				// Loads the Grade files for every ArmorType from 0 up to, but not including, Max,
				// naming each file after the enum member; a missing file for any type stops the
				// load there.
				for (int a = 0; a < (int)ArmorType.Max; ++a) {
					ArmorType type = (ArmorType)a;
					Dictionary<int, EquipmentGradeData> gradeDatas = new Dictionary<int, EquipmentGradeData>();
					armorGradeDatas.Add(type, gradeDatas);
					List<string> columns = new List<string>();
					using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Armor/{0}Grade", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
						f.ReadRow(columns);
						while (f.ReadRow(columns)) {
							int pos = 0;
							EquipmentGradeData data = this.ReadEquipmentGradeData(columns, ref pos);
							gradeDatas.Add(data.value, data);
						}
					}
				}
				
				// Same loop for the Level files; each type gets its own dictionary even if its
				// file has only a header.
				for (int a = 0; a < (int)ArmorType.Max; ++a) {
					ArmorType type = (ArmorType)a;
					Dictionary<int, EquipmentLevelData> levelDatas = new Dictionary<int, EquipmentLevelData>();
					armorLevelDatas.Add(type, levelDatas);
					List<string> columns = new List<string>();
					using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Armor/{0}Level", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
						f.ReadRow(columns);
						while (f.ReadRow(columns)) {
							int pos = 0;
							EquipmentLevelData data = this.ReadEquipmentLevelData(columns, ref pos);
							levelDatas.Add(data.value, data);
						}
					}
				}
				
				// Same loop for the Enhance files; after these three loops every armor type below
				// Max has an entry in all three armor tables.
				for (int a = 0; a < (int)ArmorType.Max; ++a) {
					ArmorType type = (ArmorType)a;
					Dictionary<int, EquipmentEnhanceData> enhanceDatas = new Dictionary<int, EquipmentEnhanceData>();
					armorEnhanceDatas.Add(type, enhanceDatas);
					List<string> columns = new List<string>();
					using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream(string.Format("Armor/{0}Enhance", type)), CsvFile.EmptyLineBehavior.NoColumns)) {
						f.ReadRow(columns);
						while (f.ReadRow(columns)) {
							int pos = 0;
							EquipmentEnhanceData data = this.ReadEquipmentEnhanceData(columns, ref pos);
							enhanceDatas.Add(data.value, data);
						}
					}
				}
			}
		
			{
				List<string> columns = new List<string>();
				// The avatar grade, level and enhance tables use the same row layouts as the
				// weapon and armor ones, but each is a single file with no type split.
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Avatar/AvatarGrade"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentGradeData data = this.ReadEquipmentGradeData(columns, ref pos);
						avatarGradeDatas.Add(data.value, data);
					}
				}
			}
			
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Avatar/AvatarLevel"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentLevelData data = this.ReadEquipmentLevelData(columns, ref pos);
						avatarLevelDatas.Add(data.value, data);
					}
				}
			}
			
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Avatar/AvatarEnhance"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						EquipmentEnhanceData data = this.ReadEquipmentEnhanceData(columns, ref pos);
						avatarEnhanceDatas.Add(data.value, data);
					}
				}
			}
			
			// 상품 데이터.
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Product"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						ProductData data = new ProductData();
						data.id = int.Parse(columns[pos++]);
						data.type = (ProductType)this.EnumParse(typeof(ProductType), columns[pos++]);
						data.period = int.Parse(columns[pos++]);
						data.buyType = (BuyType)this.EnumParse(typeof(BuyType), columns[pos++]);
						// Price is kept as the raw text of its column and is not parsed as a
						// number.
						data.price = columns[pos++];
						
						data.sortNo = int.Parse(columns[pos++]);

						// The cash type column is trimmed first; a blank or undefined value
						// becomes AcquireCashType.None instead of the enum's zero value.
						object cashTypeObj = this.EnumParse (typeof(AcquireCashType), columns [pos++].Trim (), true);
						if (cashTypeObj != null) {
							data.cashType = (AcquireCashType)cashTypeObj;
						} else {
							data.cashType = AcquireCashType.None;
						}

						data.rewardID = int.Parse(columns[pos++]);
						// Item data takes the next four columns: type, id, grade and count.
						data.item = this.ReadItemData(columns, ref pos);
						
						List<ProductData> list;
						// Each product is placed in its type's list and in the flat list, both in
						// file order.
						if (!productDatasByType.TryGetValue(data.type, out list)) {
							list = new List<ProductData>();
							productDatasByType.Add(data.type, list);
						}
						list.Add(data);
						this.productDatas.Add(data);
					}
					
				}
			}

			// 반복 미션
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("RepeatMission"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						MissionData data = new MissionData();
						data.id = int.Parse(columns[pos++]);
						data.missionType = (MissionType)this.EnumParse(typeof(MissionType), columns[pos++]);
						data.completeType = (CompleteType)this.EnumParse(typeof(CompleteType), columns[pos++]);
						data.completeValue = int.Parse(columns[pos++]);
						data.minLevel = int.Parse(columns[pos++]);
						data.maxLevel = int.Parse(columns[pos++]);
						data.rewardExp = int.Parse(columns[pos++]);
						data.supersedeGold = int.Parse(columns[pos++]);
						// The reward items fill the rest of the row, four columns for each slot of
						// the rewardItems array.
						for (int i = 0; i < data.rewardItems.Length; i++) {
							data.rewardItems[i] = this.ReadItemData(columns, ref pos);
						}
						
						missionDatas.Add(data.id, data);
						List<MissionData> list;
						// Missions are grouped by complete type so that
						// GetMissionDataList(CompleteType) can return every mission that completes
						// the same way.
						if (missionDatasByType.TryGetValue(data.completeType, out list)) {
							list.Add(data);
						} else {
							list = new List<MissionData>();
							list.Add(data);
							missionDatasByType.Add(data.completeType, list);
						}
					}
				}
			}

			// 업적
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Achievements"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						AchievementData data = new AchievementData();
						data.id = int.Parse(columns[pos++]);
						data.completeType = (CompleteType)this.EnumParse(typeof(CompleteType), columns[pos++]);
						data.phase = int.Parse(columns[pos++]);
						data.completeValue = int.Parse(columns[pos++]);
						for (int i = 0; i < data.rewardItems.Length; i++) {
							data.rewardItems[i] = this.ReadItemData(columns, ref pos);
						}
						
						List<AchievementData> list;
						// Rows that share an id become that id's phases in file order; phase is
						// read from its column but not used for placement.
						if (achievementDatas.TryGetValue(data.id, out list)) {
							list.Add(data);
						} else {
							list = new List<AchievementData>();
							list.Add(data);
							this.achievementDatas.Add(data.id, list);
							// The type index is written only when an id is first seen, and it
							// stores the same list object, so later phases of that id appear
							// through both indexes. Two different ids whose first rows share a
							// complete type make this Add throw and stop the load.
							achievementDatasByType.Add(data.completeType, list);
						}
					}
				}
			}

			// 스테미나 구매
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("StaminaPrice"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						StaminaPriceData data = new StaminaPriceData();
						data.staminaPurchaseCount = int.Parse(columns[pos++]);
						data.staminaCubePrice = int.Parse(columns[pos++]);
						// Rows are kept in file order; GetStaminaPriceData returns the first one
						// whose purchase count matches.
						staminaPriceDatas.Add(data);
					}
				}
			}

			// 보상
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Reward"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						RewardData data = new RewardData();
						data.id = int.Parse(columns[pos++]);
						data.slot = int.Parse(columns[pos++]);
						data.item = this.ReadItemData(columns, ref pos);
						data.ratio = int.Parse(columns[pos++]);

						List<RewardData> list;
						// Rows with the same reward id are collected into one list, one entry per
						// slot.
						if (rewardDatas.TryGetValue(data.id, out list)) {
							list.Add(data);
						} else {
							list = new List<RewardData>();
							list.Add(data);
							rewardDatas.Add(data.id, list);
						}
					}
				}
			}

			// 환생
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("Reborn"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						RebornData data = new RebornData();
						data.grade = int.Parse(columns[pos++]);
						data.point = int.Parse(columns[pos++]);
						data.buyType = (BuyType)this.EnumParse(typeof(BuyType), columns[pos++]);
						data.price = int.Parse(columns[pos++]);
						
						for (int i = 0; i < data.rewardItems.Length; i++) {
							data.rewardItems[i] = this.ReadItemData(columns, ref pos);
						}

						// Only the first row of each grade is kept; later rows with the same grade
						// are dropped without an error.
						if (!rebornDatas.ContainsKey(data.grade)) {
							rebornDatas.Add(data.grade, data);
						}
					}
				}
			}

			// 랭킹 보상.
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("RankReward"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						RankRewardData data = new RankRewardData();
						data.rankType = (RankType)this.EnumParse(typeof(RankType), columns[pos++]);
						data.grade = int.Parse(columns[pos++]);
						data.textKey = columns[pos++];
						data.conditionType = (RankConditionType)this.EnumParse(typeof(RankConditionType), columns[pos++]);
						data.conditionValue = int.Parse(columns[pos++]);

						for (int i = 0; i < data.rewardItems.Length; i++) {
							data.rewardItems[i] = this.ReadItemData(columns, ref pos);
						}

						List<RankRewardData> list;
						if (!rankRewardDatas.TryGetValue(data.rankType, out list)) {
							list = new List<RankRewardData>();
							rankRewardDatas.Add(data.rankType, list);
						}
						list.Add(data);
					}

					// Sorting happens once, after all rows are read, so the rows do not need to be
					// in grade order in the file. List.Sort is not stable, so rows that share a
					// grade may end up in any order.
					foreach (List<RankRewardData> list in rankRewardDatas.Values) {
						list.Sort((a, b) => a.grade.CompareTo(b.grade));
					}
				}
			}
			// 서버 통신 에러 코드.
			{
				List<string> columns = new List<string>();
				using (CsvFile.CsvFileReader f = new CsvFile.CsvFileReader(GetCsvStream("ErrorCode"), CsvFile.EmptyLineBehavior.NoColumns)) {
					f.ReadRow(columns);
					while (f.ReadRow(columns)) {
						int pos = 0;
						ErrorCodeData data = new ErrorCodeData();
						// An undefined error name maps to the enum's zero value, so such rows all
						// share that key and only the first is kept by the check below.
						data.errorType = (Network.ServerErrorType)this.EnumParse(typeof(Network.ServerErrorType), columns[pos++]);
						data.textKey = columns[pos++];
						
						if (!errorCodeDatas.ContainsKey(data.errorType)) {
							errorCodeDatas.Add(data.errorType, data);
						}
					}
				}
			}
		} catch (Exception e) {
			// Catches any failure from the blocks above, including a missing resource, a parse
			// error, a short row or a duplicate key.
			Debug.LogException (e);
			_instance = null;
		}
	}
	
	/// <summary>
	/// Reads eight consecutive stat columns in a fixed order and leaves pos just past them; every
	/// table with stats relies on this width.
	/// </summary>
	CharacterStats ReadCharacterStat (List<string> columns, ref int pos)
	{
		CharacterStats result = new CharacterStats();
		result.attackPower = int.Parse(columns[pos++]);
		result.penetration = int.Parse(columns[pos++]);
		result.critical = int.Parse(columns[pos++]);
		result.accuracy = int.Parse(columns[pos++]);
		result.hp = int.Parse(columns[pos++]);
		result.defence = int.Parse(columns[pos++]);
		result.criticalDefence = int.Parse(columns[pos++]);
		result.evasion = int.Parse(columns[pos++]);
		return result;
	}

	/// <summary>
	/// Reads gold followed by four id and count pairs, nine columns in all.
	/// </summary>
	UpgradeRequirement ReadUpgradeRequirement (List<string> columns, ref int pos)
	{
		UpgradeRequirement result = new UpgradeRequirement();
		result.gold = int.Parse(columns[pos++]);
		for (int i = 0; i < 4; ++i) {
			result.ids[i] = int.Parse(columns[pos++]);
			result.counts[i] = int.Parse(columns[pos++]);
		}
		return result;
	}
	
	/// <summary>
	/// Row layout: value, 8 stats, 9 upgrade columns, max level and max enhance, 20 columns in all.
	/// </summary>
	EquipmentGradeData ReadEquipmentGradeData (List<string> columns, ref int pos)
	{
		EquipmentGradeData result = new EquipmentGradeData();
		result.value = int.Parse(columns[pos++]);
		result.stats = this.ReadCharacterStat(columns, ref pos);
		result.upgradeRequirement = this.ReadUpgradeRequirement(columns, ref pos);
		result.maxLevel = int.Parse(columns[pos++]);
		result.maxEnhance = int.Parse(columns[pos++]);
		return result;
	}
	
	/// <summary>
	/// Row layout: value, 8 stats and 9 upgrade columns, 18 columns in all.
	/// </summary>
	EquipmentLevelData ReadEquipmentLevelData (List<string> columns, ref int pos)
	{
		EquipmentLevelData result = new EquipmentLevelData();
		result.value = int.Parse(columns[pos++]);
		result.stats = this.ReadCharacterStat(columns, ref pos);
		result.upgradeRequirement = this.ReadUpgradeRequirement(columns, ref pos);
		return result;
	}
	
	/// <summary>
	/// Row layout: value, 8 stats, 9 upgrade columns and enhance chance, 19 columns in all.
	/// </summary>
	EquipmentEnhanceData ReadEquipmentEnhanceData (List<string> columns, ref int pos)
	{
		EquipmentEnhanceData result = new EquipmentEnhanceData();
		result.value = int.Parse(columns[pos++]);
		result.stats = this.ReadCharacterStat(columns, ref pos);
		result.upgradeRequirement = this.ReadUpgradeRequirement(columns, ref pos);
		result.enhanceChance = int.Parse(columns[pos++]);
		return result;
	}

	/// <summary>
	/// Undefined item type names become the enum's zero value and do not skip the reward.
	/// </summary>
	ItemData ReadItemData (List<string> columns, ref int pos)
	{
		ItemData result = new ItemData();
		result.type = (ItemType)this.EnumParse(typeof(ItemType), columns[pos++]);
		result.itemId = int.Parse(columns[pos++]);
		result.grade = int.Parse(columns[pos++]);
		result.count = int.Parse(columns[pos++]);
		return result;
	}
	
	/// <summary>
	/// Counts Level rows in load order until the first row whose exp is above the given exp. With
	/// rows 1:0, 2:100 and 3:300, exp 150 gives 2, and an exp below the first row's value gives 0.
	/// The result is a count of rows and does not read the level column itself.
	/// </summary>
	public int CalculateLevel (int exp)
	{
		int level = 0;
		foreach (LevelData data in levelDatas.Values) {
			if (data.exp <= exp) {
				level++;
			} else {
				break;
			}
		}
		return level;
	}
	
	/// <summary>
	/// Builds starter stats from the level 1 row, the given weapon type at grade 1, level 1 and
	/// enhance 0, and every armor type at the same grade, level and enhance; missing rows add
	/// nothing.
	/// </summary>
	public CharacterStats CalculateTutorialStats (WeaponType weaponType)
	{
		CharacterStats stats = new CharacterStats ();
		
		LevelData levelData = this.GetLevelData(1);
		if (levelData != null) {
			stats += levelData.stats;
		}
		
		this.AddEquipmentDataStats(this.GetWeaponGradeData(weaponType, 1), ref stats);
		this.AddEquipmentDataStats(this.GetWeaponLevelData(weaponType, 1), ref stats);
		this.AddEquipmentDataStats(this.GetWeaponEnhanceData(weaponType, 0), ref stats);
		
		// Covers every armor type below Max, which matches the types loaded in Initialize.
		for (int i = 0; i < (int)ArmorType.Max; ++i) {
			this.AddEquipmentDataStats(this.GetArmorGradeData((ArmorType)i, 1), ref stats);
			this.AddEquipmentDataStats(this.GetArmorLevelData((ArmorType)i, 1), ref stats);
			this.AddEquipmentDataStats(this.GetArmorEnhanceData((ArmorType)i, 0), ref stats);
		}
		return stats;
	}
	
	/// <summary>
	/// Totals the player's stats from the level table plus each piece of equipment's grade, level
	/// and enhance rows. armorList must not be null; null entries in it are skipped.
	/// </summary>
	public CharacterStats CalculateStats (int level, WeaponInfo weapon, AvatarInfo avatar, List<ArmorInfo> armorList)
	{
		CharacterStats stats = new CharacterStats ();
		
		// The level stats are added only when a weapon is given; with a null weapon the total is
		// made from armor and avatar rows alone.
		if (weapon != null) {
			LevelData levelData = this.GetLevelData(level);
			if (levelData != null) {
				stats += levelData.stats;
			}
			
			this.AddEquipmentDataStats(this.GetWeaponGradeData(weapon.type, weapon.grade), ref stats);
			this.AddEquipmentDataStats(this.GetWeaponLevelData(weapon.type, weapon.level), ref stats);
			this.AddEquipmentDataStats(this.GetWeaponEnhanceData(weapon.type, weapon.enhance), ref stats);
		} 

		for (int i = 0; i < armorList.Count; ++i) {
			if (armorList[i] != null) {
				this.AddEquipmentDataStats(this.GetArmorGradeData(armorList[i].type, armorList[i].grade), ref stats);
				this.AddEquipmentDataStats(this.GetArmorLevelData(armorList[i].type, armorList[i].level), ref stats);
				this.AddEquipmentDataStats(this.GetArmorEnhanceData(armorList[i].type, armorList[i].enhance), ref stats);
			}
		}
		
		// The avatar rows are added in enhance, grade, level order, unlike the weapons and armor;
		// this makes no difference only if the CharacterStats + operator gives the same sum in any
		// order.
		if (avatar != null) {
			this.AddEquipmentDataStats(this.GetAvatarEnhanceData(avatar.enhance), ref stats);
			this.AddEquipmentDataStats(this.GetAvatarGradeData(avatar.grade), ref stats);
			this.AddEquipmentDataStats(this.GetAvatarLevelData(avatar.level), ref stats);
		}

		return stats;
	}
	
	/// <summary>
	/// A missing table row or a row without stats leaves the total unchanged, so callers can pass
	/// lookup results directly without checking them.
	/// </summary>
	public void AddEquipmentDataStats (EquipmentData data, ref CharacterStats stats)
	{
		if (data != null && data.stats != null) {
			stats = stats + data.stats;
		}
	}

	/// <summary>
	/// Returns 0 for a level that has no row.
	/// </summary>
	public int GetExp (int level)
	{
		LevelData data = this.GetLevelData(level);
		if (data != null) {
			return data.exp;
		}
		return 0;
	}

	public LevelData GetLevelData (int level)
	{
		LevelData result;
		this.levelDatas.TryGetValue(level, out result);
		return result;
	}
	
	public AvatarData GetAvatarData (int id)
	{
		AvatarData result;
		this.avatarDatas.TryGetValue(id, out result);
		return result;
	}
	
	public List<int> GetAvatarIdList ()
	{
		// Returns a fresh copy of the keys, so callers may change it without affecting the table.
		return new List<int>(this.avatarDatas.Keys);
	}
	
	public MonsterData GetMonsterData (int id)
	{
		MonsterData result;
		this.monsterDatas.TryGetValue(id, out result);
		return result;
	}
	
	public SkillData GetSkillData (int id)
	{
		SkillData result;
		this.skillDatas.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Exact, case-sensitive name match, because the dictionary uses the default string comparer.
	/// </summary>
	public SkillData GetSkillDataByName (string name)
	{
		SkillData result;
		this.skillDatasByName.TryGetValue(name, out result);
		return result;
	}

	/// <summary>
	/// Linear scan over all skills on each call; the returned list is new.
	/// </summary>
	public List<SkillData> GetSkillList (WeaponType type)
	{
		return new List<SkillData>(skillDatas.Values).FindAll(s => s.type == type);
	}

	/// <summary>
	/// Refills the caller's list in place with skills of the given type whose slot modulo 5 equals
	/// slot; for example, slots 2 and 7 both match slot 2. A slot of 5 or more never matches.
	/// </summary>
	public void SetSkillList (WeaponType type, int slot, ref List<SkillData> skillList)
	{
		skillList.Clear();
		foreach (KeyValuePair<int, SkillData> pair in skillDatas) {
			if (pair.Value.type == type && pair.Value.slot % 5 == slot) {
				skillList.Add(pair.Value);

			}
		}
	}

	public EffectData GetEffectData (int id)
	{
		EffectData result;
		this.effectDatas.TryGetValue(id, out result);
		return result;
	}

	public EffectData GetEffectDataByName (string name)
	{
		EffectData result;
		this.effectDatasByName.TryGetValue(name, out result);
		return result;
	}

	public StageData GetStageData (int id)
	{
		StageData result;
		this.stageDatas.TryGetValue(id, out result);
		return result;
	}
	
	public FieldData GetFieldData (int id)
	{
		FieldData result;
		this.fieldDatas.TryGetValue(id, out result);
		return result;
	}
	
	public List<FieldData> GetFieldDataList ()
	{
		return new List<FieldData>(this.fieldDatas.Values);
	}
	
	public DungeonData GetDungeonData (int id)
	{
		DungeonData result;
		this.dungeonDatas.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Follows the dungeon's nextId column to the next dungeon; returns null when either the
	/// dungeon or its next id is not in the table.
	/// </summary>
	public DungeonData GetNextDungeonData (int id)
	{
		DungeonData data = this.GetDungeonData (id);
		if (data != null) {
			return this.GetDungeonData (data.nextId);
		}
		return null;
	}
	
	public List<DungeonData> GetDungeonDataList ()
	{
		return new List<DungeonData>(this.dungeonDatas.Values);
	}
	
	public DungeonRoomData GetDungeonRoomData (int id)
	{
		DungeonRoomData result;
		this.dungeonRoomDatas.TryGetValue(id, out result);
		return result;
	}
	
	public List<DungeonRoomData> GetDungeonRoomDataList ()
	{
		return new List<DungeonRoomData>(this.dungeonRoomDatas.Values);
	}
	
	public WeaponData GetWeaponData (int id)
	{
		WeaponData result;
		this.weaponDatas.TryGetValue(id, out result);
		return result;
	}
	
	/// <summary>
	/// The index is a position within the type's id list in file order; it returns 0 when the type
	/// has no list or the index is past its end.
	/// </summary>
	public int GetWeaponId (WeaponType type, int index)
	{
		List<int> list = this.GetWeaponIdList(type);
		if (list != null && index < list.Count) {
			return list[index];
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the stored list itself, so changes a caller makes to it alter what later lookups
	/// see.
	/// </summary>
	public List<int> GetWeaponIdList (WeaponType type)
	{
		List<int> result;
		this.weaponIdDatas.TryGetValue(type, out result);
		return result;
	}
	
	public ArmorData GetArmorData (int id)
	{
		ArmorData result;
		this.armorDatas.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Same position-based lookup as GetWeaponId, over armor ids.
	/// </summary>
	public int GetArmorId (ArmorType type, int index)
	{
		List<int> list = this.GetArmorIdList(type);
		if (list != null && index < list.Count) {
			return list[index];
		}
		return 0;
	}

	public List<int> GetArmorIdList (ArmorType type)
	{
		List<int> result;
		this.armorIdDatas.TryGetValue(type, out result);
		return result;
	}

	public CombinableData GetCombinableData (int id)
	{
		CombinableData result;
		this.combinableDatas.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Looks up by type in the type index; the overload below looks up by id.
	/// </summary>
	public ConsumableData GetConsumableData (ConsumableType type)
	{
		ConsumableData result;
		this.consumableDatasByType.TryGetValue(type, out result);
		return result;
	}

	public ConsumableData GetConsumableData(int id)
	{
		ConsumableData result;
		this.consumableDatas.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Works out the equipment kind by trying the weapon, armor and avatar casts in that order and
	/// uses the info's own enhance value; anything else, or null, gives null.
	/// </summary>
	public EquipmentEnhanceData GetEquipmentEnhanceData (EquipmentInfo item)
	{
		if (item == null) {
			return null;
		}
		
		WeaponInfo weaponInfo = item as WeaponInfo;
		if (weaponInfo != null) {
			return this.GetWeaponEnhanceData(weaponInfo.type, weaponInfo.enhance);
		}
		
		ArmorInfo armorInfo = item as ArmorInfo;
		if (armorInfo != null) {
			return this.GetArmorEnhanceData(armorInfo.type, armorInfo.enhance);
		}
		
		AvatarInfo avatarInfo = item as AvatarInfo;
		if (avatarInfo != null) {
			return this.GetAvatarEnhanceData(avatarInfo.enhance);
		}
		
		return null;
	}
	
	/// <summary>
	/// Two-level lookup: null when the weapon type has no table (every type but Sword) or the grade
	/// has no row.
	/// </summary>
	public EquipmentGradeData GetWeaponGradeData (WeaponType type, int grade)
	{
		if (this.weaponGradeDatas.TryGetValue(type, out Dictionary<int, EquipmentGradeData> result)) {
			result.TryGetValue(grade, out EquipmentGradeData data);
			return data;
		}
		return null;
	}
	
	public EquipmentLevelData GetWeaponLevelData (WeaponType type, int level)
	{
		if (this.weaponLevelDatas.TryGetValue(type, out Dictionary<int, EquipmentLevelData> result)) {
			result.TryGetValue(level, out EquipmentLevelData data);
			return data;
		}
		return null;
	}
	
	public EquipmentEnhanceData GetWeaponEnhanceData (WeaponType type, int enhance)
	{
		if (this.weaponEnhanceDatas.TryGetValue(type, out Dictionary<int, EquipmentEnhanceData> result)) {
			result.TryGetValue(enhance, out EquipmentEnhanceData data);
			return data;
		}
		return null;
	}
	
	public EquipmentGradeData GetArmorGradeData (ArmorType type, int grade)
	{
		if (this.armorGradeDatas.TryGetValue(type, out Dictionary<int, EquipmentGradeData> result)) {
			result.TryGetValue(grade, out EquipmentGradeData data);
			return data;
		}
		return null;
	}
	
	public EquipmentLevelData GetArmorLevelData (ArmorType type, int level)
	{
		if (this.armorLevelDatas.TryGetValue(type, out Dictionary<int, EquipmentLevelData> result)) {
			result.TryGetValue(level, out EquipmentLevelData data);
			return data;
		}
		return null;
	}
	
	public EquipmentEnhanceData GetArmorEnhanceData (ArmorType type, int enhance)
	{
		if (this.armorEnhanceDatas.TryGetValue(type, out Dictionary<int, EquipmentEnhanceData> result)) {
			result.TryGetValue(enhance, out EquipmentEnhanceData data);
			return data;
		}
		return null;
	}
	
	/// <summary>
	/// The avatar lookups index a single table by value and return null on a miss.
	/// </summary>
	public EquipmentGradeData GetAvatarGradeData (int grade)
	{
		this.avatarGradeDatas.TryGetValue(grade, out EquipmentGradeData result);
		return result;
	}
	
	public EquipmentLevelData GetAvatarLevelData (int level)
	{
		this.avatarLevelDatas.TryGetValue(level, out EquipmentLevelData result);
		return result;
	}
	
	public EquipmentEnhanceData GetAvatarEnhanceData (int enhance)
	{
		this.avatarEnhanceDatas.TryGetValue(enhance, out EquipmentEnhanceData result);
		return result;
	}

	/// <summary>
	/// Picks the table from upgradeType and reads the matching current value from info, so a Grade
	/// request uses info.grade; other UpgradeType values give null.
	/// </summary>
	public EquipmentData GetEquipmentData(EquipmentInfo info, UpgradeType upgradeType)
	{
		switch (upgradeType) {
		case UpgradeType.Level:
			{
				return this.GetEquipmentLevelData(info, info.level);
			}
		case UpgradeType.Grade:
			{
				return this.GetEquipmentGradeData(info, info.grade);
			}
		case UpgradeType.Enhance:
			{
				return this.GetEquipmentEnhanceData(info, info.enhance);
			}
		default:
			{
				return null;
			}
		}
	}
	
	/// <summary>
	/// Dispatches on info.GetPartsType(): Weapon and Avatar go to their tables, and any other parts
	/// type is handled as armor. The level comes from the argument, not from info, so callers can
	/// look up a row other than the current one, such as the next level.
	/// </summary>
	public EquipmentLevelData GetEquipmentLevelData(EquipmentInfo info, int level)
	{
		switch (info.GetPartsType())
		{
		case PartsType.Weapon:
			{
				WeaponInfo weapon = info as WeaponInfo;
				return this.GetWeaponLevelData(weapon.type, level);
			}
		case PartsType.Avatar:
			{
				AvatarInfo avatarInfo = info as AvatarInfo;
				// The avatar table has no type split, so only the level is passed; the cast result
				// is not used.
				return this.GetAvatarLevelData(level);
			}
		default:
			{
				ArmorInfo armor = info as ArmorInfo;
				return this.GetArmorLevelData(armor.type, level);
			}
		}	
	}
	
	/// <summary>
	/// Same dispatch as GetEquipmentLevelData, over the grade tables.
	/// </summary>
	public EquipmentGradeData GetEquipmentGradeData(EquipmentInfo info, int grade)
	{
		switch (info.GetPartsType())
		{
		case PartsType.Weapon:
			{
				WeaponInfo weapon = info as WeaponInfo;
				return this.GetWeaponGradeData(weapon.type, grade);
			}
		case PartsType.Avatar:
			{
				AvatarInfo avatarInfo = info as AvatarInfo;
				return this.GetAvatarGradeData(grade);
			}
		default:
			{
				ArmorInfo armor = info as ArmorInfo;
				return this.GetArmorGradeData(armor.type, grade);
			}
		}	
	}
	
	/// <summary>
	/// Same dispatch again, over the enhance tables; it differs from the single-argument overload
	/// by taking the enhance step as an argument.
	/// </summary>
	public EquipmentEnhanceData GetEquipmentEnhanceData(EquipmentInfo info, int enhance)
	{
		switch (info.GetPartsType())
		{
		case PartsType.Weapon:
			{
				WeaponInfo weapon = info as WeaponInfo;
				return this.GetWeaponEnhanceData(weapon.type, enhance);
			}
		case PartsType.Avatar:
			{
				AvatarInfo avatarInfo = info as AvatarInfo;
				return this.GetAvatarEnhanceData(enhance);
			}
		default:
			{
				ArmorInfo armor = info as ArmorInfo;
				return this.GetArmorEnhanceData(armor.type, enhance);
			}
		}	
	}
	
	/// <summary>
	/// Returns the stored product list itself, in file order, not a copy.
	/// </summary>
	public List<ProductData> GetProductDatas ()
	{
		return productDatas;
	}

	/// <summary>
	/// Linear search for the first product with this id; null if none.
	/// </summary>
	public ProductData GetProductData (int a_id)
	{
		return this.productDatas.Find (delegate(ProductData data) {
			return (data.id == a_id);
		});
	}
	
	public List<ProductData> GetProductDataList (ProductType type)
	{
		List<ProductData> result;
		this.productDatasByType.TryGetValue(type, out result);
		return result;
	}
	
	/// <summary>
	/// Returns the first product in file order with the given cash type; None always gives null,
	/// even though products without a cash type are stored as None.
	/// </summary>
	public ProductData GetProductData (AcquireCashType cashType)
	{
		if (cashType != AcquireCashType.None) {
			return this.productDatas.Find(f => f.cashType == cashType);
		} else {
			return null;
		}
	}

	public MissionData GetMissionData (int id)
	{
		MissionData result;
		this.missionDatas.TryGetValue(id, out result);
		return result;
	}
	
	public List<MissionData> GetMissionDataList ()
	{
		// Returns a fresh list of all missions; the per-type overload below returns the stored
		// list.
		return new List<MissionData>(this.missionDatas.Values);
	}
	
	public List<MissionData> GetMissionDataList (CompleteType type)
	{
		List<MissionData> result;
		this.missionDatasByType.TryGetValue(type, out result);
		return result;
	}

	/// <summary>
	/// Phase counts from 1, so phase 1 returns list[0]; a phase past the id's count, or an unknown
	/// id, gives null.
	/// </summary>
	public AchievementData GetAchievementData (int id, int phase)
	{
		int index = phase - 1;
		this.achievementDatas.TryGetValue(id, out List<AchievementData> list);
		if (list != null && index < list.Count) {
			return list[index];
		}
		return null;
	}
	
	/// <summary>
	/// Same phase indexing over the list reached through the complete type, which is the list of
	/// the first id loaded with that type.
	/// </summary>
	public AchievementData GetAchievementData (CompleteType type, int phase)
	{
		int index = phase - 1;
		this.achievementDatasByType.TryGetValue(type, out List<AchievementData> list);
		if (list != null && index < list.Count) {
			return list[index];
		}
		return null;
	}

	public List<AchievementData> GetAchievementDataList (int id)
	{
		List<AchievementData> list;
		this.achievementDatas.TryGetValue(id, out list);
		return list;
	}
	
	public List<AchievementData> GetAchievementDataList (CompleteType type)
	{
		List<AchievementData> list;
		this.achievementDatasByType.TryGetValue(type, out list);
		return list;
	}
	
	public List<int> GetAchievementIdList ()
	{
		return new List<int>(this.achievementDatas.Keys);
	}
	
	/// <summary>
	/// The number of phases stored for the id, or -1 when the id is unknown.
	/// </summary>
	public int GetAchievementMaxPhase (int id)
	{
		List<AchievementData> list;
		if (achievementDatas.TryGetValue(id, out list)) {
			return list.Count;
		}
		return -1;
	}

	/// <summary>
	/// The phase count of the list registered for the type, or -1 when no achievement uses that
	/// type.
	/// </summary>
	public int GetAchievementMaxPhase (CompleteType type)
	{
		List<AchievementData> list;
		if (achievementDatasByType.TryGetValue(type, out list)) {
			return list.Count;
		}
		return -1;
	}

	/// <summary>
	/// Returns the first row whose purchase count matches exactly, or null; there is no fallback to
	/// the nearest row.
	/// </summary>
	public StaminaPriceData GetStaminaPriceData (int purchaseCount)
	{
		return staminaPriceDatas.Find(data => data.staminaPurchaseCount == purchaseCount);
	}

	/// <summary>
	/// All slot rows for the reward id in file order, as the stored list, or null.
	/// </summary>
	public List<RewardData> GetRewardDataList (int id)
	{
		List<RewardData> result;
		this.rewardDatas.TryGetValue(id, out result);
		return result;
	}
	
	public AbilityData GetAbilityData (int id)
	{
		AbilityData result;
		this.abilityDatas.TryGetValue(id, out result);
		return result;
	}
	
	public List<AbilityData> GetAbilityDataList ()
	{
		return new List<AbilityData>(this.abilityDatas.Values);
	}

	public RebornData GetRebornData (int grade)
	{
		this.rebornDatas.TryGetValue(grade, out RebornData result);
		return result;
	}

	/// <summary>
	/// Walks the grades in load order and keeps the last one whose point threshold the given point
	/// reaches, starting from 1. With rows 1:0, 2:100 and 3:250, point 180 gives 2. Because the
	/// last match wins, this gives the highest grade reached only when the Reborn rows are in
	/// ascending point order.
	/// </summary>
	public int CalculateRebornGrade (float point)
	{
		int grade = 1;
		
		foreach (RebornData data in rebornDatas.Values) {
			if (point >= data.point) {
				grade = data.grade;
			}
		}
		return grade;
	}

	/// <summary>
	/// Exact grade match within the rank type's sorted list; null if the type or grade is missing.
	/// </summary>
	public RankRewardData GetRankRewardData(RankType rankType, int grade)
	{
		List<RankRewardData> list = this.GetRankRewardDataList(rankType);
		if (list != null) {
			return list.Find(data => data.grade == grade);
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the lowest-grade entry whose condition the player meets, or null when rank or count
	/// is not positive or nothing matches. With grade 1 Ranking 1, grade 2 Ranking 10 and grade 3
	/// Percent 50, rank 5 returns the grade 2 entry.
	/// </summary>
	public RankRewardData GetRankRewardData(RankType rankType, int rank, int count)
	{
		List<RankRewardData> list = this.GetRankRewardDataList(rankType);
		
		if (list != null && rank > 0 && count > 0) {
			for (int i = 0; i < list.Count; i++) {
				RankRewardData data = list[i];
				
				// Entries whose condition type is neither Ranking nor Percent never match and are
				// passed over.
				switch (data.conditionType) {
				case RankConditionType.Ranking:
					if (rank <= data.conditionValue) {
						return data;
					}
					break;
				case RankConditionType.Percent:
					// Compares the value Utility.GetPercentInt derives from rank and count against
					// the row's threshold.
					if (Utility.GetPercentInt(rank, count) <= data.conditionValue) {
						return data;
					}
					break;
				}
			}
		}
		
		return null;
	}
	
	public List<RankRewardData> GetRankRewardDataList(RankType rankType)
	{
		List<RankRewardData> result;
		this.rankRewardDatas.TryGetValue(rankType, out result);
		return result;
	}
	

	/// <summary>
	/// Returns null for an error type that has no row, so callers need a fallback message.
	/// </summary>
	public ErrorCodeData GetErrorCodeData(Network.ServerErrorType errorType)
	{
		ErrorCodeData result;
		this.errorCodeDatas.TryGetValue(errorType, out result);
		return result;
	}
}

/*
 * Sets up a one-on-one fight between a player built from inspector-set values and a single
 * monster, with skill and ability levels read from PlayerPrefs. Awake puts the local game into PVE
 * mode before Start runs, so Start can create actors in it; Update advances it every frame and
 * OnDestroy clears it. Start builds skill, weapon, avatar and ability data and computes stats. It
 * then spawns the Red player and the Blue monster, wires the main panel to both, places the player
 * facing the monster, sets targeting, and starts either the monster's appearance or the battle
 * event coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class Colosseum : GameStage
{
	/// <summary>
	/// 플레이어의 레벨
	/// </summary>
	[HideInInspector]
	public int playerLevel = 0;

	/// <summary>
	/// 플레이어의 아바타 아이디
	/// </summary>
	[HideInInspector]
	public int avatarId = 0;

	/// <summary>
	/// 플레이어의 스탯
	/// </summary>
	[HideInInspector]
	public AbilityInfo abilityStats = new AbilityInfo();

	/// <summary>
	/// 봇 여부 (배틀위원회 전용)
	/// </summary>
	[HideInInspector]
	public bool isBot = false;

	/// <summary>
	/// 무기 타입
	/// </summary>
	[HideInInspector]
	public WeaponType weaponType = WeaponType.Sword;

	/// <summary>
	/// 아이디 인덱스
	/// </summary>
	[HideInInspector]
	public int weaponIdIndex = 0;

	/// <summary>
	/// 무기 등급
	/// </summary>
	[HideInInspector]
	public int weaponGrade = 0;

	/// <summary>
	/// 무기 레벨
	/// </summary>
	[HideInInspector]
	public int weaponLevel = 0;

	/// <summary>
	/// 무기 강화
	/// </summary>
	[HideInInspector]
	public int weaponEnhance = 0;

	/// <summary>
	/// 몬스터 아이디
	/// </summary>
	[HideInInspector]
	public int monsterId = 0;

	/// <summary>
	/// 몬스터 스탯
	/// </summary>
	private MonsterData monsterData = null;

	private void Awake()
	{
		localGame.Initialize(GameMode.PVE);
		GameSettings.instance.Apply();
	}

	void OnDestroy()
	{
		localGame.Clear();
	}

	void Start()
	{
		try
		{
			// The room found in the scene supplies the monster's spawn point and rotation; if none
			// exists, the spawn lines below throw and the catch only logs it.
			dungeonRoom = Object.FindObjectOfType<DungeonRoom>();

			// 스킬 정보 만들기
			List<SkillInfo> skillInfos = new List<SkillInfo>();
			List<SkillData> skillList = GameData.instance.GetSkillList(weaponType);
			// A null skill list leaves the player with an empty skill list instead of failing.
			if(null != skillList)
			{
				for(int i = 0; i < skillList.Count; i++)
				{
					// Levels are saved per skill id, so skill id 5 reads key colosseum_skill_5; a
					// skill with no saved key starts at level 1.
					int level = PlayerPrefs.GetInt(string.Format("colosseum_skill_{0}", skillList[i].id), 1);

					SkillInfo skillInfo = new SkillInfo();
					skillInfo.id = skillList[i].id;
					skillInfo.level = level;

					skillInfos.Add(skillInfo);
				}
			}

			// 무기 정보 만들기
			WeaponInfo weaponInfo = new WeaponInfo();
			weaponInfo.id = GameData.instance.GetWeaponId(weaponType, weaponIdIndex);
			weaponInfo.type = weaponType;
			weaponInfo.grade = weaponGrade;
			weaponInfo.level = weaponLevel;
			weaponInfo.enhance = weaponEnhance;

			// 아바타 정보 만들기
			AvatarInfo avatarInfo = new AvatarInfo();
			avatarInfo.id = avatarId;
			// Avatar grade and level are fixed at 1; only the id comes from the inspector.
			avatarInfo.grade = 1;
			avatarInfo.level = 1;

			// 특성 정보 만들기
			List<AbilityInfo> abilityInfos = new List<AbilityInfo>();
			List<AbilityData> abilityList = GameData.instance.GetAbilityDataList();
			for(int i = 0; i < abilityList.Count; i++)
			{
				// Each ability is created at level 0 and then given its saved grade and level,
				// both defaulting to 1; abilities the factory returns null for are dropped.
				AbilityInfo abilityInfo = CreateSystem.CreateAbility(abilityList[i].id, 0);
				if(null != abilityInfo)
				{
					abilityInfo.grade = PlayerPrefs.GetInt(string.Format("colosseum_ability_grade_{0}", abilityInfo.id), 1);
					abilityInfo.level = PlayerPrefs.GetInt(string.Format("colosseum_ability_level_{0}", abilityInfo.id), 1);

					abilityInfos.Add(abilityInfo);
				}
			}

			// 스텟 구하기
			CharacterStats stats = GameData.instance.CalculateStats(playerLevel, weaponInfo, avatarInfo, new List<ArmorInfo>());

			// 플레이어 생성
			clientPlayer = localGame.CreatePlayer(TeamType.Red, playerLevel, weaponInfo.id, avatarId, stats, skillInfos, abilityInfos, new List<int>(), isBot);
			clientPlayer.tag = "Player";
			// The server-side actor is looked up by the client actor's remoteId, and its isPlayer
			// flag is copied so both sides agree.
			serverPlayer = localGame.GetServerActor(clientPlayer.remoteId);
			serverPlayer.isPlayer = clientPlayer.isPlayer;

			// 플레이어 카메라 생성
			playerCamera = GameHelper.CreatePlayerCamera(clientPlayer, PlayerCameraSystem.CameraViewType.Default, false);

			// 몬스터 아바타 생성
			monsterData = GameData.instance.GetMonsterData(monsterId);
			clientEnemy = localGame.CreateMonster(TeamType.Blue, monsterData);
			clientEnemy.cachedTransform.position = dungeonRoom.GetEnemySpawnPoint();
			clientEnemy.cachedTransform.rotation = dungeonRoom.GetEnemySpawnRotation();
			clientEnemy.tag = "Enemy";

			// UI 띄우기
			UISystem.instance.ShowPanel("Panel InGame", false);

			Transform tm = UISystem.instance.ShowPanel("Panel Main", false);
			mainPanel = tm.GetComponent<UIPanelMain>();
			mainPanel.ChangeLayer(SceneLayerType.BattleRoom, true);
			mainPanel.SetActiveChangeState(true);
			mainPanel.SetActiveTreasureCount(false);
			mainPanel.SetupPlayer(clientPlayer);
			mainPanel.SetupJoystick(clientPlayer, null);
			mainPanel.SetupSkillController(clientPlayer);
			mainPanel.SetupEnemy(Localization.Get(monsterData.name), monsterData.level, string.Empty, clientEnemy);
			mainPanel.SetupPlayerState(serverPlayer);

			// Places the player ahead of the monster along its forward axis, with a gap of both
			// collision radii plus 6; radii 0.5 and 1.5 put the player 8 units ahead.
			clientPlayer.cachedTransform.position = clientEnemy.cachedTransform.position + clientEnemy.cachedTransform.forward * (clientPlayer.collisionRadius + clientEnemy.collisionRadius + 6.0f);
			// Turns the player against the monster's forward direction, so the two face each
			// other.
			clientPlayer.cachedTransform.rotation = Quaternion.LookRotation(-clientEnemy.forward);

			// targeting 세팅
			localGame.SetupTarget();

			// Monsters flagged with an appearance play it first; the others go straight to the
			// battle event using battleMoveDirection.
			if(monsterData.hasAppearance)
			{
				StartCoroutine(PlayAppearance(monsterData, SceneLayerType.BattleRoom));
			}
			else
			{
				StartCoroutine(BattleEvent(battleMoveDirection));
			}
		}
		catch(System.Exception e)
		{
			// Any exception skips the rest of the setup and is only logged, so the scene can be
			// left partly built.
			Debug.LogException(e);
		}
	}

	void Update()
	{
		localGame.Update(GameTime.deltaTime);
	}
}

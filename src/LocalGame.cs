/*
 * Runs a battle locally by driving a ServerSimulator and a ClientSimulator side by side. Server
 * events reach the client simulator through callbacks, and every actor is created in both
 * simulators so that the client copy carries the server copy's remoteId. Initialize must be called
 * first to wire those callbacks. After that, Update steps the server before the client, and most
 * lifecycle calls such as SetupTarget, ReadyBattle and StartBattle also go to the server first.
 * OnEnable and OnDisable subscribe to and unsubscribe from skill reservation requests sent through
 * the Messenger.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalGame
{
	/// <summary>
	/// Raised after the client simulator has applied the damage, with the target's remoteId, the
	/// damage type and the amount.
	/// </summary>
	public Callback<int, DamageType, int> onTakeDamage;
	public Callback<BattleResult> onFinishBattle;

	ClientSimulator clientSimulator = new ClientSimulator();
	ServerSimulator serverSimulator = new ServerSimulator();

	public void Initialize(GameMode gameMode)
	{
		// ClientSimulator와 ServerSimulator의 동기
		serverSimulator.onChangeTarget = clientSimulator.ChangeTarget;
		serverSimulator.onChangeState = clientSimulator.ChangeState;
		serverSimulator.onHeal = clientSimulator.Heal;
		serverSimulator.onAttachEffect = clientSimulator.AttachEffect;
		serverSimulator.onDetachEffect = clientSimulator.DetachEffect;
		serverSimulator.onChangeStance = clientSimulator.OnChangeStance;
		// Damage is applied to the client actor before outside listeners hear of it, so they see
		// the updated state.
		serverSimulator.onDamage = delegate(int remoteId, DamageType damageType, int amount)
		{
			clientSimulator.Damage(remoteId, damageType, amount);

			if(onTakeDamage != null)
				onTakeDamage(remoteId, damageType, amount);
		};
		// The client simulator finishes first, and then the result is passed on.
		serverSimulator.onFinishBattle = delegate(BattleResult result)
		{
			clientSimulator.FinishBattle();

			if(onFinishBattle != null)
				onFinishBattle(result);
		};
		// The callbacks are wired before either simulator initializes.
		serverSimulator.Initialize(gameMode);
		clientSimulator.Initialize(gameMode);

		SaveStats.SetLocalGame(this);
	}

	public void Clear()
	{
		serverSimulator.Clear();
		clientSimulator.Clear();
	}

	public void OnEnable()
	{
		Messenger<int>.AddListener("RequestReserveSkill", RequestReserveSkill);
	}

	public void OnDisable()
	{
		Messenger<int>.RemoveListener("RequestReserveSkill", RequestReserveSkill);
	}

	public void Update(float deltaTime)
	{
		serverSimulator.Update(deltaTime);
		clientSimulator.Update(deltaTime);
	}

	public void SetupGameMode(GameMode gameMode)
	{
		clientSimulator.gameMode = gameMode;
		serverSimulator.gameMode = gameMode;
	}

	public ClientActor CreatePlayer(TeamType teamType, int level, int weaponId, int avatarId, CharacterStats stats, List<SkillInfo> skillList, List<AbilityInfo> abilityList, List<int> usedConsumableList, bool isBot = false)
	{
		// The two simulators take their arguments in different orders, and only the client
		// receives avatarId.
		var clientActor = clientSimulator.CreatePlayer(teamType, level, weaponId, avatarId, stats, skillList, usedConsumableList, abilityList);
		var serverActor = serverSimulator.CreatePlayer(teamType, level, weaponId, stats, skillList, usedConsumableList, abilityList, isBot);

		clientActor.tag = "Player";
		// isPlayer flows from client to server and remoteId from server to client, which pairs the
		// two actors under one id.
		serverActor.isPlayer = clientActor.isPlayer;
		clientActor.remoteId = serverActor.remoteId;
		// Rage is on for any level of 1 or more, so a level of 0 leaves it off on both actors.
		var isEnableRage = level >= 1;
		clientActor.isEnableRage = isEnableRage;
		serverActor.isEnableRage = isEnableRage;

		return clientActor;
	}

	public ClientActor CreatePlayer(TeamType teamType, CharacterStats stats, List<int> usedConsumableList, bool isBot = false)
	{
		// Same as the overload above, but level, weapon, avatar, skills and abilities come from
		// GameInfo, and each simulator gets its own GetCurrentSkillList call.
		var clientActor = clientSimulator.CreatePlayer(teamType, GameInfo.level, GameInfo.equipWeapon.id, GameInfo.equipAvatar.id, stats, GameInfo.GetCurrentSkillList(), usedConsumableList, GameInfo.abilityList);
		var serverActor = serverSimulator.CreatePlayer(teamType, GameInfo.level, GameInfo.equipWeapon.id, stats, GameInfo.GetCurrentSkillList(), usedConsumableList, GameInfo.abilityList, isBot);

		clientActor.tag = "Player";
		serverActor.isPlayer = clientActor.isPlayer;
		clientActor.remoteId = serverActor.remoteId;
		var isEnableRage = GameInfo.level >= 1;
		clientActor.isEnableRage = isEnableRage;
		serverActor.isEnableRage = isEnableRage;

		return clientActor;
	}

	public ClientActor CreateMonster(TeamType teamType, MonsterData data)
	{
		var clientActor = clientSimulator.CreateMonster(teamType, data);
		var serverActor = serverSimulator.CreateMonster(teamType, data);

		serverActor.isPlayer = clientActor.isPlayer;
		clientActor.remoteId = serverActor.remoteId;
		// Monsters start facing Vector3.back, and unlike players they get no "Player" tag.
		clientActor.cachedTransform.rotation = Quaternion.LookRotation(Vector3.back);

		return clientActor;
	}

	public ClientActor CreateMonster(TeamType teamType, MonsterData data, CharacterStats stats)
	{
		var clientActor = clientSimulator.CreateMonster(teamType, data, stats);
		var serverActor = serverSimulator.CreateMonster(teamType, data, stats);

		serverActor.isPlayer = clientActor.isPlayer;
		clientActor.remoteId = serverActor.remoteId;
		clientActor.cachedTransform.rotation = Quaternion.LookRotation(Vector3.back);

		return clientActor;
	}

	public ClientActor CreateMonster(TeamType teamType, int monsterId)
	{
		var monsterData = GameData.instance.GetMonsterData(monsterId);

		return CreateMonster(teamType, monsterData);
	}

	public void AddEnemy(ClientActor clientActor, ServerActor serverActor)
	{
		clientSimulator.AddActor(clientActor);
		serverSimulator.AddActor(serverActor);
	}

	public void RemoveEnemy(ClientActor actor)
	{
		// Array라서 삭제하면 삭제한 인덱스 이후의 Actor들의 RemoteId를 재할당해줘야 한다
		clientSimulator.RemoveEnemy(actor);
		// Uses the remoteId the actor had before the renumbering below.
		serverSimulator.RemoveActor(actor.remoteId);

		// Relies on both simulators keeping their actors in the same order, so that index i names
		// the same actor on each side.
		for(int i=0; i<serverSimulator.GetActorListCount(); ++i)
		{
			var actorInfo = serverSimulator.FindActorByIndex(i);

			if(actorInfo != null)
			{
				var clientActorInfo = clientSimulator.FindActorByIndex(i);
				// For example, removing actor 1 from ids 0, 1 and 2 leaves the old actor 2 at
				// index 1, and both copies of it are given id 1.
				actorInfo.remoteId = i;
				clientActorInfo.remoteId = actorInfo.remoteId;
			}
		}
	}

	public ServerActor GetServerActor(int remoteId)
	{
		return serverSimulator.FindActor(remoteId);
	}

	public ClientActor GetClientActor(int remoteId)
	{
		return clientSimulator.FindActor(remoteId);
	}

	public void PlayAppearance()
	{
		clientSimulator.PlayAppearance();
	}

	public void ClearActorResult()
	{
		serverSimulator.ClearActorResult();
	}

	public void ClearBattleTime()
	{
		serverSimulator.ClearBattleTime();
	}

	public void SetupTarget()
	{
		serverSimulator.SetupTarget();
		clientSimulator.SetupTarget();
	}

	public void ReadyBattle()
	{
		serverSimulator.ReadyBattle();
		clientSimulator.ReadyBattle();
	}

	public void StartBattle()
	{
		serverSimulator.StartBattle();
		clientSimulator.StartBattle();
	}

	void RequestReserveSkill(int slot)
	{
		// The first argument is 0 for every request, whatever the slot.
		serverSimulator.RequestReserveSkill(0, slot);
	}

	public void ResetSkillCooldown()
	{
		clientSimulator.RemoveCooldownAll();
		serverSimulator.RemoveCooldownAll();
	}

	public void RevivalActor(bool isAD, int remoteId)
	{
		// The client simulator is revived before the server, the reverse of most other paired
		// calls.
		clientSimulator.RevivalActor(isAD, remoteId);
		serverSimulator.RevivalActor(isAD, remoteId);
	}
}

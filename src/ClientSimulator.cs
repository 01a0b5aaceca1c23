/*
 * Tracks the actors in a client-side battle. Each actor goes into a red or blue team list and also
 * into one combined list, and its position there becomes its remoteId. Initialize publishes this
 * instance to the client Lua state as the global "Game", and Clear removes it, so Lua scripts can
 * call these methods only between those two calls. Network handlers look actors up by remoteId and
 * forward damage, heal, state, effect and stance changes, and they skip ids that match no actor.
 * Spawned objects get numbers from a counter and are updated every frame until they are despawned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NLua;
using JsonFx.Json;

public class ClientSimulator
{
	/// <summary>
	/// Set in Initialize; ApplyConsumable fetches the client Lua state again on its own rather than
	/// using this field.
	/// </summary>
	private Lua lua;

	public GameMode gameMode;
	public bool isPlayBattle;
	public float battleTime;

	/// <summary>
	/// Pre-incremented in SpawnObject, so the first spawned object gets id 1.
	/// </summary>
	private int objectCounter = 0;

	private List<ClientActor> redList = new List<ClientActor>();
	private List<ClientActor> blueList = new List<ClientActor>();
	/// <summary>
	/// Holds the actors of both teams in the order they were added; FindActorByIndex reads this
	/// order directly.
	/// </summary>
	private List<ClientActor> actorList = new List<ClientActor>();
	private List<ClientObject> objectList = new List<ClientObject>();

	public ClientSimulator()
	{
	}

	public void Initialize(GameMode mode)
	{
		try
		{
			lua = LuaSystem.GetClientLua();
			lua["Game"] = this;

			gameMode = mode;
			isPlayBattle = false;
		}
		catch (Exception e)
		{
		}
	}

	public void Clear()
	{
		try
		{
			lua["Game"] = null;
		}
		catch (Exception e)
		{
		}
	}

	public void Update(float deltaTime)
	{
		for (int i = 0; i < objectList.Count; ++i)
		{
			objectList[i].Update(deltaTime);
		}
	}

	/// <summary>
	/// Returns null when the avatar data or the instantiated prefab is missing. Current HP starts
	/// at stats.hp, and the Attack or Defence consumable buff runs only if its id is in
	/// usedConsumableList. The Lua script comes from the bot flag and the weapon type, e.g.
	/// "PlayerAI/&lt;type&gt;" for a bot and "Player/&lt;type&gt;" otherwise.
	/// </summary>
	public ClientActor CreatePlayer(TeamType teamType, int level, int weaponId, int avatarId, CharacterStats stats, List<SkillInfo> skillList, List<int> usedConsumableList, List<AbilityInfo> abilityList, bool isBot=false)
	{
		AvatarData avatarData = GameData.instance.GetAvatarData(avatarId);
		if (avatarData != null)
		{
			GameObject prefab = GameHelper.Instantiate(avatarData.prefab) as GameObject;
			if (prefab != null)
			{
				ClientActor actor = prefab.AddComponent<ClientActor>();
				actor.team = teamType;
				actor.level = level;
				actor.ChangeWeapon(weaponId);
				actor.UpdateBaseStats(stats);
				actor.UpdateHp(stats.hp);
				if (usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Attack)))
					ApplyConsumable(actor, ConsumableType.Attack);
				if (usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Defence)))
					ApplyConsumable(actor, ConsumableType.Defence);
				actor.InitializeAbility(abilityList);
				if (isBot)
					actor.InitializeLua(string.Format("PlayerAI/{0}", Utility.GetWeaponType(weaponId)));
				else
					actor.InitializeLua(string.Format("Player/{0}", Utility.GetWeaponType(weaponId)));
				actor.skillController.Initialize(skillList);
				AddActor(actor);
				return actor;
			}
		}
		return null;
	}

	public ClientActor CreateMonster(TeamType teamType, MonsterData data)
	{
		ClientActor actor = GameHelper.CreateMonster(teamType, data);
		if (actor != null)
		{
			AddActor(actor);
			return actor;
		}
		return null;
	}

	public ClientActor CreateMonster(TeamType teamType, MonsterData data, CharacterStats stats)
	{
		ClientActor actor = GameHelper.CreateMonster(teamType, data, stats);
		if (actor != null)
		{
			AddActor(actor);
			return actor;
		}
		return null;
	}

	public ClientActor CreateMonster(TeamType teamType, int monsterId)
	{
		return CreateMonster(teamType, GameData.instance.GetMonsterData(monsterId));
	}

	public void AddActor(ClientActor actor)
	{
		// Every team other than Red goes into blueList.
		if (actor.team == TeamType.Red)
		{
			redList.Add(actor);
		}
		else
		{
			blueList.Add(actor);
		}
		// The remoteId is the actor's index at the time it is added, so the third actor added gets
		// 2.
		actor.remoteId = actorList.Count;
		actorList.Add(actor);
	}

	public void RemoveEnemy(ClientActor actor)
	{
		blueList.Remove(actor);
		actorList.Remove(actor);
	}

	public void PlayAppearance()
	{
		for (int i = 0; i < redList.Count; ++i)
		{
			redList[i].ActiveMesh(false);
		}

		for (int i = 0; i < blueList.Count; ++i)
		{
			blueList[i].ChangeState("appearance");
		}
	}

	public void SetupTarget()
	{
		// If either team is empty, no targets change. Otherwise every red actor targets the first
		// blue actor and every blue actor targets the first red actor.
		if (redList.Count > 0 && blueList.Count > 0)
		{
			for (int i = 0; i < redList.Count; ++i)
			{
				redList[i].target = blueList[0];
			}
			for (int i = 0; i < blueList.Count; ++i)
			{
				blueList[i].target = redList[0];
			}
		}
	}

	public void ReadyBattle()
	{
		for (int i = 0; i < actorList.Count; ++i)
		{
			actorList[i].ChangeState("ready");
		}
	}

	public void StartBattle()
	{
		for (int i = 0; i < actorList.Count; ++i)
		{
			actorList[i].StartBattle();
		}
	}

	public void FinishBattle()
	{
		for (int i = 0; i < actorList.Count; ++i)
		{
			actorList[i].FinishBattle();
		}
	}

	//
	// network message
	//

	public ClientActor FindActor(int remoteId)
	{
		for (int i = 0; i < actorList.Count; ++i)
		{
			if (actorList[i].remoteId == remoteId)
				return actorList[i];
		}
		return null;
	}

	public ClientActor FindActorByIndex(int index)
	{
		// An index at or beyond the count yields null.
		if (index < actorList.Count)
			return actorList[index];
		return null;
	}

	public void ChangeTarget(int remoteId, int targetId)
	{
	}

	public void ChangeState(int remoteId, string key, params object[] parameters)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			actor.ChangeState(key, parameters);
		}
	}

	public void OnChangeStance(int remoteId, int stanceNumber)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			actor.SetNumber("stance", stanceNumber);

			if (actor.isPlayer)
			{
				string curState = actor.currentStateName;
				// Rage drops when a stance change happens during a strong_attack state while
				// isPlayBattle is set, or during any attack_up, attack_left or attack_right state.
				if ((actor.isPlayBattle && actor.currentStateName.Contains("strong_attack")) ||
					actor.currentStateName.Contains("attack_up") ||
					actor.currentStateName.Contains("attack_left") ||
					actor.currentStateName.Contains("attack_right"))
				{
					actor.MinusRagePoint(GlobalValues.stanceTransStamina);
				}
			}
		}
	}

	public void Damage(int remoteId, DamageType damageType, int amount)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			actor.TakeDamage(damageType, amount);
		}
	}

	public void Heal(int remoteId, int amount)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			actor.TakeHeal(amount);
		}
	}

	//
	// object
	//

	public void SpawnObject(ClientActor actor, string script, params object[] parameters)
	{
		ClientObject obj = new ClientObject();
		if (obj != null)
		{
			// Enter gets the parameters before the object joins objectList, so its first Update
			// comes on the next simulator Update.
			obj.Initialize(actor, script, ++objectCounter);
			obj.Enter(parameters);
			objectList.Add(obj);
		}
	}

	public void DespawnObject(ClientObject obj)
	{
		// Exit runs only when the object was in the list, so despawning the same object twice
		// calls Exit once.
		if (objectList.Remove(obj))
		{
			obj.Exit();
		}
	}

	//
	// effect
	//

	public void AttachEffect(int casterId, int targetId, string key, params object[] parameters)
	{
		ClientActor caster = FindActor(casterId);
		ClientActor target = FindActor(targetId);
		// Both ids must resolve. The effect goes on the target, and the caster is passed along
		// with it.
		if (caster != null && target != null)
		{
			target.AttachEffect(caster, key, parameters);
		}
	}

	public void DetachEffect(int remoteId, string key)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			actor.DetachEffect(key);
		}
	}

	//
	// skill
	//

	public void RemoveCooldownAll()
	{
		for (int i = 0; i < actorList.Count; ++i)
		{
			actorList[i].skillController.RemoveCooldownAll();
		}
	}

	//
	// condition
	//

	public void RevivalActor(bool isAD, int remoteId)
	{
		ClientActor actor = FindActor(remoteId);
		if (actor != null)
		{
			// An isAD revival restores half of max HP using integer division, e.g. 101 becomes 50.
			// Any other revival restores full HP.
			actor.hp = isAD ? (actor.maxHp / 2) : actor.maxHp;
			actor.animationController.SetPlayAutomatically(true);
			actor.EnableCollider();
		}

		// Every actor is reset to depth 0 and forced into "ready", even when remoteId matched no
		// actor.
		for (int i = 0; i < actorList.Count; ++i)
		{
			actorList[i].depth = 0;
			actorList[i].ChangeStateForce("ready");
		}
	}

	//
	// Items
	//

	public void ApplyConsumable(ClientActor actor, ConsumableType consumableType)
	{
		if (actor != null)
		{
			Lua lua = LuaSystem.GetClientLua();
			if (lua != null)
			{
				// The function name comes from the lowercased enum name, e.g.
				// ConsumableType.Attack looks up "consumable_attack". A missing function does
				// nothing, and exceptions from the Lua call are logged rather than passed on.
				LuaFunction func = lua.GetFunction("consumable_" + consumableType.ToString().ToLower());
				if (func != null)
				{
					try
					{
						func.Call(actor);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}
}

/*
 * Runs one battle encounter on the local side: it owns the actors of both teams, the spawned
 * script objects and per-actor damage and healing totals, and reports events outward only through
 * the delegate fields. A caller calls Initialize, then creates players and monsters, then calls
 * SetupTarget, ReadyBattle and StartBattle, and drives Update each frame. Update ticks every actor
 * and object, advances the battle clock and ends the battle once a team has no living member. Lua
 * scripts reach back through methods such as Damage, LogDamage, SpawnObject and ChangeState. A
 * remoteId is an actor's position in actorList at creation and also indexes resultList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerSimulator : System.IDisposable
{
    /// <summary>
    /// Each callback below is invoked only when it is non-null, so an unset field drops that event.
    /// </summary>
    public delegate void OnChangeTarget(int remoteId, int targetId);
    public delegate void OnChangeState(int remoteId, string key, params object[] parameters);
    public delegate void OnDamage(int remoteId, DamageType damageType, int amount);
    public delegate void OnHeal(int remoteId, int amount);
    public delegate void OnAttachEffect(int casterId, int targetId, string key, params object[] parameters);
    public delegate void OnDetachEffect(int remoteId, string key);
    public delegate void OnSpawnObject(int remoteId, int objectId, string key, params object[] parameters);
    public delegate void OnDespawnObject(int objectId);
    public delegate void OnFinishBattle(BattleResult result);
    public delegate void OnChangeStance(int remoteId, int stanceNumber);

    public OnChangeTarget   onChangeTarget   = null;
    public OnChangeState    onChangeState    = null;
    public OnDamage         onDamage         = null;
    public OnHeal           onHeal           = null;
    public OnAttachEffect   onAttachEffect   = null;
    public OnDetachEffect   onDetachEffect   = null;
    public OnSpawnObject    onSpawnObject    = null;
    public OnDespawnObject  onDespawnObject  = null;
    public OnFinishBattle   onFinishBattle   = null;
    public OnChangeStance   onChangeStance   = null;

    /// <summary>
    /// redList and blueList split actorList by team; AddActor puts every team other than Red,
    /// including None, into blueList.
    /// </summary>
    private List<ServerActor> redList   = new List<ServerActor>();
    private List<ServerActor> blueList  = new List<ServerActor>();
    private List<ServerActor> actorList = new List<ServerActor>();
    private List<ServerObject> objectList = new List<ServerObject>();
    /// <summary>
    /// Indexed by remoteId. Entries are added with each actor and dropped only by Initialize, so
    /// RemoveActor leaves them in place.
    /// </summary>
    private List<ActorResult> resultList = new List<ActorResult>();

    /// <summary>
    /// Pre-incremented in SpawnObject, so object ids start at 1. Initialize resets it while
    /// objectList is kept, so ids restart at 1 in each encounter.
    /// </summary>
    private int objectCounter = 0;
    private bool disposed = false;

    public GameMode gameMode;
    /// <summary>
    /// Gates the battle clock and the annihilation check in Update. StartBattle sets it and
    /// FinishBattle clears it.
    /// </summary>
    public bool isPlayBattle = false;
    public float battleTime = 0.0f;

    /// <summary>
    /// Shared Lua state fetched from LuaSystem in Initialize. Actors, objects, PvP stats and
    /// consumables all run through it.
    /// </summary>
    private NLua.Lua lua = null;

    public ServerSimulator()
    {
    }
    /// <summary>
    /// Resets counters, team lists and results for a new encounter. objectList is kept.
    /// </summary>
    public void Initialize(GameMode mode)
    {
        // Any exception skips the remaining steps without notice. For example, lua then keeps its
        // earlier value.
        try
        {
            gameMode = mode;
            isPlayBattle = false;
            battleTime = 0.0f;
            objectCounter = 0;
            redList.Clear();
            blueList.Clear();
            actorList.Clear();
            resultList.Clear();
            // The Lua state is fetched before this simulator is handed to LuaSystem. Clear later
            // hands null back.
            lua = LuaSystem.GetServerLua();
            LuaSystem.SetServerLua(this);
        }
        catch (System.Exception)
        {
        }
    }
    public void Clear()
    {
        try
        {
            LuaSystem.SetServerLua(null);
        }
        catch (System.Exception)
        {
        }
    }
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// disposed guards against a second run. Only the managed path drops the Lua reference, and no
    /// native resources are held here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                // The Lua state is shared through LuaSystem, so only this simulator lets go of it.
                lua = null;
            }

            disposed = true;
        }
    }

    public void Update(float deltaTime)
    {
        // Actors tick first, then objects, then the end check, so a death caused during this tick
        // ends the battle in the same tick.
        for (int i = 0; i < actorList.Count; ++i)
        {
            actorList[i].Update(deltaTime);
        }

        for (int i = 0; i < objectList.Count; ++i)
        {
            objectList[i].Update(deltaTime);
        }

        if (isPlayBattle)
        {
            battleTime += deltaTime;

            // A team with no members also counts as annihilated, because the loop finds no living
            // actor.
            bool redAnnihilation = IsAnnihilationRed();
            bool blueAnnihilation = IsAnnihilationBlue();

            if (redAnnihilation || blueAnnihilation)
            {
                BattleResult result = new BattleResult();
                result.playTime = battleTime;

                // Both teams down in the same tick, for example the last red and the last blue
                // trading fatal hits, gives a draw with TeamType.None.
                if (redAnnihilation && blueAnnihilation)
                {
                    result.winningTeam = TeamType.None;
                }
                else
                {
                    // Only red annihilated means Blue wins. Only blue annihilated means Red wins.
                    result.winningTeam = redAnnihilation ? TeamType.Blue : TeamType.Red;
                }

                result.actorResultList = resultList;

                // FinishBattle clears isPlayBattle, so the result is reported once and the clock
                // stops.
                FinishBattle(result);
            }
        }
    }

    /// <summary>
    /// Setup order: base stats and full hp, then Lua consumable buffs, then abilities, then the
    /// weapon-type script, then skills. Bots load "PlayerAI/&lt;weapon type&gt;" and players load
    /// "Player/&lt;weapon type&gt;". For example, a weapon whose type is Sword gives
    /// "Player/Sword".
    /// </summary>
    public ServerActor CreatePlayer(TeamType teamType, int level, int weaponId, CharacterStats stats, List<SkillInfo> skillList, List<int> usedConsumableList, List<AbilityInfo> abilityList, bool isBot = false)
    {
        ServerActor actor = new ServerActor(this);

        if (actor != null)
        {
            // The new actor's remoteId is the list length before it is added. It is therefore its
            // index in actorList and in resultList.
            int remoteId = actorList.Count;

            actor.team = teamType;
            actor.remoteId = remoteId;
            actor.level = level;
            actor.UpdateBaseStats(stats);
            actor.UpdateHp(stats.hp);

            // Each consumable applies only if its id is in usedConsumableList. A duplicate id in
            // that list still applies the consumable once.
            if (usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Attack)))
            {
                ApplyConsumable(actor, ConsumableType.Attack);
            }

            if (usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Defence)))
            {
                ApplyConsumable(actor, ConsumableType.Defence);
            }

            actor.InitializeAbility(abilityList);

            if (isBot)
            {
                actor.Initialize(lua, string.Format("PlayerAI/{0}", Utility.GetWeaponType(weaponId).ToString()));
            }
            else
            {
                actor.Initialize(lua, string.Format("Player/{0}", Utility.GetWeaponType(weaponId).ToString()));
            }

            actor.skillController.Initialize(skillList);

            // The result entry is added at the same moment as the actor, which keeps
            // resultList[remoteId] aligned with the actor.
            resultList.Add(new ActorResult(remoteId));

            AddActor(actor);

            return actor;
        }

    

        return null;
    }

    /// <summary>
    /// Registers a monster shell with team, id, type and difficulty but no stats or script. The
    /// public CreateMonster overloads fill those in. Null data gives null.
    /// </summary>
    ServerActor CreateMonsterBase(TeamType teamType, MonsterData data)
    {
        if (data != null)
        {
            ServerActor actor = new ServerActor(this);

            if (actor != null)
            {
                int remoteId = actorList.Count;

                actor.team = teamType;
                actor.remoteId = remoteId;
                actor.type = data.type;
                actor.difficulty = data.difficulty;

                resultList.Add(new ActorResult(remoteId));

                AddActor(actor);

                return actor;
            }
        }



        return null;
    }
    

    /// <summary>
    /// Uses the stats stored in the monster data. The overload below takes separately computed
    /// stats, for example the output of CalculatePvpStats.
    /// </summary>
    public ServerActor CreateMonster(TeamType teamType, MonsterData data)
    {
        ServerActor actor = CreateMonsterBase(teamType, data);
        if (actor != null)
        {

            actor.UpdateBaseStats(data.stats);
            actor.UpdateHp(data.stats.hp);
          
            actor.Initialize(lua, data.script);

            return actor;
        }

        return null;
    }

    public ServerActor CreateMonster(TeamType teamType, MonsterData data, CharacterStats stats)
    {
        ServerActor actor = CreateMonsterBase(teamType, data);

        if (actor != null)
        {
            actor.UpdateBaseStats(stats);
            actor.UpdateHp(stats.hp);
            
            actor.Initialize(lua, data.script);

            return actor;
        }

        return null;
    }


    /// <summary>
    /// If GetMonsterData returns null for an unknown id, CreateMonsterBase returns null and so does
    /// this method.
    /// </summary>
    public ServerActor CreateMonster(TeamType teamType, int monsterId)
    {
        return CreateMonster(teamType, GameData.instance.GetMonsterData(monsterId));
    }


    public void AddActor(ServerActor actor)
    {
        if (actor.team == TeamType.Red)
        {
            redList.Add(actor);
        }
        else
        {
            blueList.Add(actor);
        }

        actorList.Add(actor);
    }

    /// <summary>
    /// Only zeroes hp. The annihilation check in the next Update picks the death up, and the
    /// actor's state machine ignores ChangeState requests while hp is 0.
    /// </summary>
    public void KillActor(int remoteId)
    {
        ServerActor actor = FindActor(remoteId);

        if (actor != null)
        {
            actor.hp = 0;
        }
    }

    /// <summary>
    /// The actor leaves the team lists and actorList, but its resultList entry stays. Later
    /// remoteIds then no longer match positions in actorList, and the index-based request methods
    /// address by position.
    /// </summary>
    public void RemoveActor(int remoteId)
    {
        ServerActor actor = FindActor(remoteId);

        if (actor != null)
        {
            actorList.Remove(actor);
            redList.Remove(actor);
            blueList.Remove(actor);
        }
    }

    public int GetActorListCount()
    {
        return actorList.Count;
    }

    /// <summary>
    /// Every red actor targets the first blue actor and every blue actor targets the first red.
    /// Nothing changes if either team is empty.
    /// </summary>
    public void SetupTarget()
    {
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

    /// <summary>
    /// Requests the ready state for every actor through each actor's own ChangeState.
    /// </summary>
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

        isPlayBattle = true;
    }

    public void FinishBattle(BattleResult result)
    {
        isPlayBattle = false;
        
        for (int i = 0; i < actorList.Count; ++i)
        {
            actorList[i].FinishBattle();
        }



        if (onFinishBattle != null)
        {
            onFinishBattle(result);
        }
    }

    /// <summary>
    /// True when no red actor has hp above 0. This includes an empty red list.
    /// </summary>
    bool IsAnnihilationRed()
    {
        for (int i = 0; i < redList.Count; ++i)
        {
            if (redList[i].hp > 0)
            {
                return false;
            }
        }

        return true;
    }

    bool IsAnnihilationBlue()
    {
        for (int i = 0; i < blueList.Count; ++i)
        {
            if (blueList[i].hp > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Treats remoteId as an index into actorList, the same way the other Request and ChangeState
    /// methods here do.
    /// </summary>
    public void RequestReserveSkill(int remoteId, int slot)
    {
        if (remoteId < actorList.Count)
        {
            actorList[remoteId].skillController.ReserveSkill(slot);
        }
    }

    public void RequestAddRagePoint(int remoteId, float ragePoint)
    {
        if (remoteId < actorList.Count)
        {
            actorList[remoteId].AddRagePoint(ragePoint);
        }
    }

    /// <summary>
    /// The state is only queued by the state machine, which ignores an unknown key or an actor with
    /// hp 0. onChangeState fires in either case.
    /// </summary>
    public void ChangeState(int remoteId, string key, params object[] parameters)
    {
        if (remoteId < actorList.Count)
        {
            actorList[remoteId].stateMachine.ChangeState(key, parameters);

            if (onChangeState != null)
            {
                onChangeState(remoteId, key, parameters);
            }
        }
    }

    /// <summary>
    /// For a non-player the stance is always set and reported. For a player the rules below decide
    /// whether the change goes through and whether the actor returns to idle.
    /// </summary>
    public void ChangeStance(int remoteId, int stanceNumber)
    {
        if (remoteId < actorList.Count)
        {
            ServerActor actor = FindActor(remoteId);

            if (actor.isPlayer)
            {
                // By default the change goes through only if the stance differs. This also holds
                // outside battle and in states that are neither idle nor attacks.
                bool canChange = actor.GetNumber("stance") != stanceNumber;
                bool shouldIdle = false;

                if (actor.isPlayBattle)
                {
                    // In an idle state a real change also forces idle again, so that the new
                    // stance takes effect.
                    if (actor.currentStateName.Contains("idle"))
                    {
                        shouldIdle = canChange;
                    }

                    else if (actor.currentStateName.Contains("strong_attack") || actor.currentStateName.Contains("attack_up")
                            || actor.currentStateName.Contains("attack_left") || actor.currentStateName.Contains("attack_right"))
                    {
                        // During an attack, a stance change costs stanceTransStamina rage. It goes
                        // through even for the same stance and interrupts the attack into idle.
                        // With too little rage it is refused.
                        if (actor.ragePoint >= GlobalValues.stanceTransStamina)
                        {
                            canChange = true;
                            shouldIdle = true;

                            actor.MinusRagePoint(GlobalValues.stanceTransStamina);
                        }
                        else
                        {
                            canChange = false;
                        }
                    }
                }

                if (canChange)
                {
                    actor.SetNumber("stance", stanceNumber);

                    if (onChangeStance != null)
                    {
                        onChangeStance(remoteId, stanceNumber);
                    }

                    if (UIChangeState.current != null)
                    {
                        // The UI is indexed from 0 while stance numbers start at 1, so stance 2
                        // selects UI entry 1.
                        UIChangeState.current.ChangeUI(stanceNumber - 1);
                    }
                }

                if (shouldIdle)
                {
                    ChangeState(remoteId, "idle");
                }
            }
            else
            {
                actor.SetNumber("stance", stanceNumber);

                if (onChangeStance != null)
                {
                    onChangeStance(remoteId, stanceNumber);
                }
            }
        }
    }

    /// <summary>
    /// Only notifies the listener; hp is not changed here. Both ids must be below the actor count,
    /// and nothing happens when no listener is set.
    /// </summary>
    public void Damage(int casterId, int targetId, DamageType damageType, int amount)
    {
        if (casterId < actorList.Count && targetId < actorList.Count && onDamage != null)
        {
            onDamage(targetId, damageType, amount);
        }
    }

    public void Heal(int casterId, int targetId, int amount)
    {
        if (casterId < actorList.Count && targetId < actorList.Count && onHeal != null)
        {
            onHeal(targetId, amount);
        }
    }

    /// <summary>
    /// Adds amount to the caster's dealt total and the target's taken total. For example, 30 damage
    /// from actor 0 to actor 2 adds 30 to resultList[0].damageDealt and 30 to
    /// resultList[2].damageTaken.
    /// </summary>
    public void LogDamage(int casterId, int targetId, int amount)
    {
        if (casterId < actorList.Count && targetId < actorList.Count)
        {
            resultList[casterId].damageDealt += amount;
            resultList[targetId].damageTaken += amount;
        }
    }

    /// <summary>
    /// Credits the target's healingDone only; the caster's entry is not touched.
    /// </summary>
    public void LogHeal(int casterId, int targetId, int amount)
    {
        if (casterId < actorList.Count && targetId < actorList.Count)
        {
            resultList[targetId].healingDone += amount;
        }
    }

    /// <summary>
    /// The object receives the next id and runs its enter step before it joins objectList.
    /// onSpawnObject therefore reports an already-entered object.
    /// </summary>
    public void SpawnObject(ServerActor actor, string script, params object[] parameters)
    {
        ServerObject serverObject = new ServerObject();

        if (serverObject != null)
        {
            serverObject.Initialize(lua, actor, script, ++objectCounter);
            serverObject.Enter(parameters);

            objectList.Add(serverObject);

            if (onSpawnObject != null)
            {
                onSpawnObject(actor.remoteId, serverObject.id, script, parameters);
            }
        }
    }

    /// <summary>
    /// Exit and the callback run only if the object was still in the list, so a second despawn of
    /// the same object does nothing.
    /// </summary>
    public void DespawnObject(ServerObject serverObject)
    {
        if (objectList.Remove(serverObject))
        {
            serverObject.Exit();

            if (onDespawnObject != null)
            {
                onDespawnObject(serverObject.id);
            }
        }
    }

    public void AttachEffect(int casterId, int targetId, string key, params object[] parameters)
    {
        if (onAttachEffect != null)
        {
            onAttachEffect(casterId, targetId, key, parameters);
        }
    }

    public void DetachEffect(int remoteId, string key)
    {
        if (onDetachEffect != null)
        {
            onDetachEffect(remoteId, key);
        }
    }

    /// <summary>
    /// Zeroes the totals but keeps the entries, so each remoteId stays valid.
    /// </summary>
    public void ClearActorResult()
    {
        for (int i = 0; i < resultList.Count; ++i)
        {
            resultList[i].damageDealt = 0;
            resultList[i].damageTaken = 0;
            resultList[i].healingDone = 0;
        }
    }

    public void ClearBattleTime()
    {
        battleTime = 0.0f;
    }

    /// <summary>
    /// Linear search by remoteId, which stays correct after RemoveActor shifts positions. Returns
    /// null when no actor matches.
    /// </summary>
    public ServerActor FindActor(int remoteId)
    {
        for (int i=0; i<actorList.Count; ++i)
        {
            if (actorList[i].remoteId == remoteId)
            {
                return actorList[i];
            }
        }

        return null;
    }

    public ServerActor FindActorByIndex(int index)
    {
        if (index < actorList.Count)
        {
            return actorList[index];
        }

        return null;
    }

    public void RemoveCooldownAll()
    {
        for (int i = 0; i < actorList.Count; ++i)
        {
            actorList[i].skillController.RemoveCooldownAll();
        }
    }

    /// <summary>
    /// Revives the given actor at half of maxHp when isAD is set, otherwise at full maxHp. Every
    /// actor, revived or not, then has depth reset and is forced into ready.
    /// </summary>
    public void RevivalActor(bool isAD, int remoteId)
    {
        var actor = FindActor(remoteId);

        if (actor != null)
        {
            actor.hp = isAD ? (actor.maxHp / 2) : actor.maxHp;
        }
        for (int i = 0; i < actorList.Count; ++i)
        {
            actorList[i].depth = 0;
            actorList[i].ChangeStateForce("ready");
        }
    }

    /// <summary>
    /// Calls the global Lua function CalculatePvpStats with stats. It does nothing if the function
    /// is missing, and script errors are swallowed.
    /// </summary>
    public void CalculatePvpStats(CharacterStats stats)
    {
        if (lua != null)
        {
            NLua.LuaFunction func = lua.GetFunction("CalculatePvpStats");

            if (func != null)
            {
                try
                {
                    func.Call(stats);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }

    public void ApplyConsumable(ServerActor actor, ConsumableType consumableType)
    {
        if (actor != null && lua != null)
        {
            // The Lua function name comes from the lowercased enum name. For example,
            // ConsumableType.Defence calls "consumable_defence".
            NLua.LuaFunction func = lua.GetFunction(string.Format("consumable_{0}", consumableType.ToString().ToLower()));

            if (func != null)
            {
                try
                {
                    func.Call(actor);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}

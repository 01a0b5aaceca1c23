/*
 * Simulates one combatant on the server. It holds stats, hp, rage, active effects, animation
 * timing and a per-actor key-value store, and hands behaviour to a Lua script, a state machine and
 * a skill controller. The constructor wires the state machine to receive animation frame events,
 * and Initialize must then load the script whose returned functions serve as hooks for update,
 * battle start and finish, dealing damage and taking damage. Each Update first advances hit stop,
 * animation time and frame events. Only while in battle does it then tick rage, effects, skills
 * and the script update, and it always ends with the state machine. Damage, heals and effect
 * changes are applied here and reported to the simulator by remoteId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NLua;

public class ServerActor
{
	/// <summary>
	/// Receives reports of state and stance changes, damage, heals and effect attach or detach,
	/// keyed by remoteId.
	/// </summary>
	private ServerSimulator simulator;

    public ServerStateMachine stateMachine;
    public ServerSkillController skillController;

    /// <summary>
    /// Filled by InitializeAbility and searched by id through GetAbility.
    /// </summary>
    private List<AbilityStats> abilityStatsList = new List<AbilityStats>();
    /// <summary>
    /// Active effects on this actor, at most one per name, because AttachEffect reapplies an
    /// existing name instead of adding a second entry.
    /// </summary>
    private List<ServerEffect> effectList = new List<ServerEffect>();

    /// <summary>
    /// Read by canPlayAutoAttack, which requires it to be non-null and above 0 hp.
    /// </summary>
    public ServerActor target;
    /// <summary>
    /// Gates TakeDamage, TakeHeal and the battle-only part of Update; StartBattle sets it and
    /// FinishBattle clears it.
    /// </summary>
    public bool isPlayBattle;
    public TeamType team;

    /// <summary>
    /// Identifies this actor in every call to the simulator, both as caster and as target.
    /// </summary>
    public int remoteId;
    public int type;
    public int difficulty;
    public bool isPlayer;
    public bool isAutoAttack;
    /// <summary>
    /// When false, rage neither regenerates in Update nor changes through AddRagePoint or
    /// MinusRagePoint.
    /// </summary>
    public bool isEnableRage;

    public int level = 1;
    /// <summary>
    /// Each stat is split into Base, Effect and Ability parts, stored separately and summed by the
    /// combined getters below; all of them are read and written only through Get and Set.
    /// </summary>
    AppSecurity.SecureVar<int> _hp = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _maxHp = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _attackPowerBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _accuracyBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _evasionBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _penetrationBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _defenceBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalDefenceBase = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _attackPowerEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _accuracyEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _evasionEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _penetrationEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _defenceEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalDefenceEffect = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _attackPowerAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _accuracyAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _evasionAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _penetrationAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _defenceAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalAbility = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _criticalDefenceAbility = new AppSecurity.SecureVar<int>(0);
    /// <summary>
    /// Multipliers starting at 1. The Attack factor scales attack power, accuracy, penetration and
    /// critical, and the Defence factor scales evasion, defence and critical defence; the Heal
    /// factor is not read in this class.
    /// </summary>
    AppSecurity.SecureVar<float> _consumableFactorAttack = new AppSecurity.SecureVar<float>(1);
    AppSecurity.SecureVar<float> _consumableFactorDefence = new AppSecurity.SecureVar<float>(1);
    AppSecurity.SecureVar<float> _consumableFactorHeal = new AppSecurity.SecureVar<float>(1);
    AppSecurity.SecureVar<float> _attackFactor = new AppSecurity.SecureVar<float>(1);
    AppSecurity.SecureVar<float> _damageFactor = new AppSecurity.SecureVar<float>(1);
    AppSecurity.SecureVar<float> _ragePoint = new AppSecurity.SecureVar<float>(0);
    AppSecurity.SecureVar<int> _depth = new AppSecurity.SecureVar<int>(0);

    /// <summary>
    /// Kept as counters rather than flags so several sources can stack. AttachEffect refuses new
    /// effects while invincibleCount is non-zero, and refuses new debuffs while ignoreDebuffCount
    /// is positive.
    /// </summary>
    AppSecurity.SecureVar<int> _invincibleCount = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _ignoreDebuffCount = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _stunnedCount = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<int> _defensivePostureCount = new AppSecurity.SecureVar<int>(0);
    AppSecurity.SecureVar<float> _regenerationRate = new AppSecurity.SecureVar<float>(1f);

    /// <summary>
    /// Seconds into the current animation, scaled by animationSpeed; reset to 0 when a different
    /// animation starts or animation stops.
    /// </summary>
    public float animationTime;

    /// <summary>
    /// eventIndex is the next entry of eventFrameList to fire. changedEvent is raised by
    /// ClearAnimationEvent so the event loop in Update can tell that a handler replaced the
    /// animation or its events.
    /// </summary>
    private int eventIndex;
    private bool changedEvent;

    public delegate void OnAnimationEvent(int frame);
    /// <summary>
    /// The constructor sets this to the state machine's handler; Update skips frame events while it
    /// is null.
    /// </summary>
    public OnAnimationEvent onAnimationEvent;

    /// <summary>
    /// Name of the state machine's current state, or an empty string when no state is active.
    /// </summary>
    public string currentStateName
    {
        get 
        {
            if (stateMachine.currentState != null)
            {
                return stateMachine.currentState.name;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The combined value is (base + effect + ability) times the attack consumable factor,
    /// truncated toward zero. For example, base 100, effect 20, ability 30 and factor 1.1 give 165.
    /// The setter writes only the base part.
    /// </summary>
    public int attackPower
    {
        get { return (int)((attackPowerBase + attackPowerEffect + attackPowerAbility) * consumableFactorAttack); }
        set { attackPowerBase = value; }
    }

    public int accuracy
    {
        get { return (int)((accuracyBase + accuracyEffect + accuracyAbility) * consumableFactorAttack); }
        set { accuracyBase = value; }
    }

    /// <summary>
    /// The defensive stats (evasion, defence, critical defence) scale by consumableFactorDefence,
    /// while the offensive ones scale by consumableFactorAttack; each setter writes only the base
    /// part.
    /// </summary>
    public int evasion
    {
        get { return (int)((evasionBase + evasionEffect + evasionAbility) * consumableFactorDefence); }
        set { evasionBase = value; }
    }

    public int penetration
    {
        get { return (int)((penetrationBase + penetrationEffect + penetrationAbility) * consumableFactorAttack); }
        set { penetrationBase = value; }
    }

    public int defence
    {
        get { return (int)((defenceBase + defenceEffect + defenceAbility) * consumableFactorDefence); }
        set { defenceBase = value; }
    }

    public int critical
    {
        get { return (int)((criticalBase + criticalEffect + criticalAbility) * consumableFactorAttack); }
        set { criticalBase = value; }
    }

    public int criticalDefence
    {
        get { return (int)((criticalDefenceBase + criticalDefenceEffect + criticalDefenceAbility) * consumableFactorDefence); }
        set { criticalDefenceBase = value; }
    }

    /// <summary>
    /// Never stored below 0; a negative assignment becomes 0.
    /// </summary>
    public int hp
    {
        get { return _hp.Get(); }
        set { _hp.Set(Mathf.Max(0, value)); }
    }

    public int maxHp
    {
        get { return _maxHp.Get(); }
        set { _maxHp.Set(Mathf.Max(0, value)); }
    }

    /// <summary>
    /// Every base, effect and ability part is clamped at 0 on write, so these parts can only add to
    /// a combined stat.
    /// </summary>
    public int attackPowerBase
    {
        get { return _attackPowerBase.Get(); }
        set { _attackPowerBase.Set(Mathf.Max(0, value)); }
    }

    public int accuracyBase
    {
        get { return _accuracyBase.Get(); }
        set { _accuracyBase.Set(Mathf.Max(0, value)); }
    }

    public int evasionBase
    {
        get { return _evasionBase.Get(); }
        set { _evasionBase.Set(Mathf.Max(0, value)); }
    }

    public int penetrationBase
    {
        get { return _penetrationBase.Get(); }
        set { _penetrationBase.Set(Mathf.Max(0, value)); }
    }

    public int defenceBase
    {
        get { return _defenceBase.Get(); }
        set { _defenceBase.Set(Mathf.Max(0, value)); }
    }

    public int criticalBase
    {
        get { return _criticalBase.Get(); }
        set { _criticalBase.Set(Mathf.Max(0, value)); }
    }

    public int criticalDefenceBase
    {
        get { return _criticalDefenceBase.Get(); }
        set { _criticalDefenceBase.Set(Mathf.Max(0, value)); }
    }

    public int attackPowerEffect
    {
        get { return _attackPowerEffect.Get(); }
        set { _attackPowerEffect.Set(Mathf.Max(0, value)); }
    }

    public int accuracyEffect
    {
        get { return _accuracyEffect.Get(); }
        set { _accuracyEffect.Set(Mathf.Max(0, value)); }
    }

    public int evasionEffect
    {
        get { return _evasionEffect.Get(); }
        set { _evasionEffect.Set(Mathf.Max(0, value)); }
    }

    public int penetrationEffect
    {
        get { return _penetrationEffect.Get(); }
        set { _penetrationEffect.Set(Mathf.Max(0, value)); }
    }

    public int defenceEffect
    {
        get { return _defenceEffect.Get(); }
        set { _defenceEffect.Set(Mathf.Max(0, value)); }
    }

    public int criticalEffect
    {
        get { return _criticalEffect.Get(); }
        set { _criticalEffect.Set(Mathf.Max(0, value)); }
    }

    public int criticalDefenceEffect
    {
        get { return _criticalDefenceEffect.Get(); }
        set { _criticalDefenceEffect.Set(Mathf.Max(0, value)); }
    }

    public int attackPowerAbility
    {
        get { return _attackPowerAbility.Get(); }
        set { _attackPowerAbility.Set(Mathf.Max(0, value)); }
    }

    public int accuracyAbility
    {
        get { return _accuracyAbility.Get(); }
        set { _accuracyAbility.Set(Mathf.Max(0, value)); }
    }

    public int evasionAbility
    {
        get { return _evasionAbility.Get(); }
        set { _evasionAbility.Set(Mathf.Max(0, value)); }
    }

    public int penetrationAbility
    {
        get { return _penetrationAbility.Get(); }
        set { _penetrationAbility.Set(Mathf.Max(0, value)); }
    }

    public int defenceAbility
    {
        get { return _defenceAbility.Get(); }
        set { _defenceAbility.Set(Mathf.Max(0, value)); }
    }

    public int criticalAbility
    {
        get { return _criticalAbility.Get(); }
        set { _criticalAbility.Set(Mathf.Max(0, value)); }
    }

    public int criticalDefenceAbility
    {
        get { return _criticalDefenceAbility.Get(); }
        set { _criticalDefenceAbility.Set(Mathf.Max(0, value)); }
    }

    /// <summary>
    /// Clamped at 0 so a combined stat cannot turn negative through its factor.
    /// </summary>
    public float consumableFactorAttack
    {
        get { return _consumableFactorAttack.Get(); }
        set { _consumableFactorAttack.Set(Mathf.Max(0.0f, value)); }
    }

    public float consumableFactorDefence
    {
        get { return _consumableFactorDefence.Get(); }
        set { _consumableFactorDefence.Set(Mathf.Max(0.0f, value)); }
    }

    public float consumableFactorHeal
    {
        get { return _consumableFactorHeal.Get(); }
        set { _consumableFactorHeal.Set(Mathf.Max(0.0f, value)); }
    }

    /// <summary>
    /// Unlike the stat parts, attackFactor, damageFactor, ragePoint, depth, the status counters and
    /// regenerationRate are stored without clamping.
    /// </summary>
    public float attackFactor
    {
        get { return _attackFactor.Get(); }
        set { _attackFactor.Set(value); }
    }

    public float damageFactor
    {
        get { return _damageFactor.Get(); }
        set { _damageFactor.Set(value); }
    }

    public float ragePoint
    {
        get { return _ragePoint.Get(); }
        set { _ragePoint.Set(value); }
    }

    public int depth
    {
        get { return _depth.Get(); }
        set { _depth.Set(value); }
    }

    public int invincibleCount
    {
        get { return _invincibleCount.Get(); }
        set { _invincibleCount.Set(value); }
    }

    public int ignoreDebuffCount
    {
        get { return _ignoreDebuffCount.Get(); }
        set { _ignoreDebuffCount.Set(value); }
    }

    public int stunnedCount
    {
        get { return _stunnedCount.Get(); }
        set { _stunnedCount.Set(value); }
    }

    public int defensivePostureCount
    {
        get { return _defensivePostureCount.Get(); }
        set { _defensivePostureCount.Set(value); }
    }

    public float regenerationRate
    {
        get { return _regenerationRate.Get(); }
        set { _regenerationRate.Set(value); }
    }

    /// <summary>
    /// True only when a target exists with hp above 0, auto attack is on, and the state machine has
    /// no next state pending.
    /// </summary>
    public bool canPlayAutoAttack
    {
        get { return target != null && target.hp > 0 && isAutoAttack && !stateMachine.hasNextState; }
    }

    /// <summary>
    /// Converts seconds to frames at 60 per second, so 0.5 s gives frame 30. Event frames are
    /// compared against this value.
    /// </summary>
    public float animationFrame
    {
        get { return this.animationTime * 60f; }
    }

    public string currentAnimation = string.Empty;
    public float animationSpeed = 1.0f;

    private List<int> eventFrameList = new List<int>();
    /// <summary>
    /// Remaining seconds of hit stop. While it is positive, Update counts it down and restores
    /// animationSpeed to 1 when it runs out.
    /// </summary>
    private float hitStopTime = 0f;

    /// <summary>
    /// The interpreter passed to Initialize; the same instance is handed to each effect this actor
    /// creates.
    /// </summary>
    Lua lua;

	/// <summary>
	/// Script hooks taken from the actor chunk's return values. A hook stays null if loading failed
	/// before it was assigned, and each caller checks for null first.
	/// </summary>
	LuaFunction update;
    LuaFunction onStartBattle;
	LuaFunction onFinishBattle;
    LuaFunction onHitDamage;
	LuaFunction onTakeDamage;

    /// <summary>
    /// Per-actor key-value store written and read by SetNumber/GetNumber and SetString/GetString.
    /// </summary>
    Dictionary<string,double> _numberTable = new Dictionary<string,double>();
    Dictionary<string,string> _stringTable = new Dictionary<string,string>();

    /// <summary>
    /// Creates the skill controller and state machine with this actor as owner, then routes
    /// animation frame events to the state machine. Initialize still has to run before any script
    /// hook exists.
    /// </summary>
    public ServerActor(ServerSimulator simulator)
    {
        this.simulator = simulator;
        this.skillController = new ServerSkillController(this);
        this.stateMachine = new ServerStateMachine(this);

        this.onAnimationEvent = stateMachine.OnAnimationEvent;
    }

	public Lua GetLua()
	{
		return this.lua;
	}

    /// <summary>
    /// Replaces the ability list with stats taken from each entry; an empty list just clears it.
    /// </summary>
    public void InitializeAbility(List<AbilityInfo> list)
    {
        this.abilityStatsList.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            this.abilityStatsList.Add(list[i].GetAbilityStats());
        }
    }

	/// <summary>
	/// Runs the chunk loaded for script + "/actor", which must return six functions in this order:
	/// initialize, update, battle start, battle finish, hit damage and take damage. Initialize is
	/// then called with this actor. Any failure, including a missing or non-function result, is
	/// logged and leaves the hooks assigned so far in place.
	/// </summary>
	public void Initialize(Lua inLua, string script)
	{
        try
        {
            this.lua = inLua;

            object[] results = lua.DoString(ResourceSystem.GetLua(script + "/actor"), "chunk");
    		LuaFunction initialize = (LuaFunction)results[0];
            this.update = (LuaFunction)results[1];
            this.onStartBattle = (LuaFunction)results[2];
            this.onFinishBattle = (LuaFunction)results[3];
            this.onHitDamage = (LuaFunction)results[4];
            this.onTakeDamage = (LuaFunction)results[5];

    		initialize.Call(this);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
	}

	/// <summary>
	/// The order matters. Hit stop and animation time come first so frame events see the current
	/// frame, battle logic runs next, and the state machine updates last, even outside battle.
	/// </summary>
	public void Update(float deltaTime)
	{
        // Hit stop freezes animation by holding animationSpeed at 0, as set in PlayHitStop, until
        // this timer runs out.
        if (this.hitStopTime > 0.0f)
        {
            this.hitStopTime -= deltaTime;

            if (this.hitStopTime <= 0.0f)
            {
                this.animationSpeed = 1.0f;
            }
        }

        this.animationTime += (this.animationSpeed * deltaTime);

        // Fires every event frame reached this tick in ascending order; with frames 10 and 30 and
        // the frame now at 30, both fire in one Update. If a handler clears or replaces the
        // events, changedEvent comes back true and the loop stops, since eventIndex has already
        // been reset to 0 for the new list.
        if (this.onAnimationEvent != null)
        {
            while (this.eventIndex < this.eventFrameList.Count)
            {
                if (this.eventFrameList[this.eventIndex] <= this.animationFrame)
                {
                    // Lowered before each call so that only a change made by this handler is
                    // detected.
                    this.changedEvent = false;
                    onAnimationEvent(this.eventFrameList[this.eventIndex]);

                    if (this.changedEvent)
                    {
                        this.changedEvent = false;
                        break;
                    }
                    ++this.eventIndex;
                    continue;
                }
                break;
            }
        }

        if (this.isPlayBattle)
        {
            // Regenerates rage at rageRecoveryAmount per second, capped at rageMax.
            if (this.isEnableRage && this.ragePoint < GlobalValues.rageMax)
            {
                this.ragePoint = System.Math.Min(this.ragePoint + deltaTime * GlobalValues.rageRecoveryAmount, GlobalValues.rageMax);
            }

            // Effects tick before skills and the script update.
            for (int i = 0; i < this.effectList.Count; ++i)
            {
                this.effectList[i].Update(deltaTime);
            }

            this.skillController.Update(deltaTime);

    		if (this.update != null)
    		{
                // Script errors are caught here, so the state machine below still updates this
                // tick.
                try
                {
    				this.update.Call(new object[]{ deltaTime });
                }
                catch (Exception e)
                {
                }
    		}
        }

        this.stateMachine.Update(deltaTime);
	}

    /// <summary>
    /// Opens the battle gate before the script hook runs, so damage or heals dealt from the hook
    /// are accepted.
    /// </summary>
    public void StartBattle()
    {
        this.isPlayBattle = true;

        if (this.onStartBattle != null)
        {
            try
            {
                this.onStartBattle.Call();
            }
            catch (Exception e)
            {
            }
        }
    }

	/// <summary>
	/// Closes the battle gate first, then clears effects: a survivor keeps only the effects it cast
	/// on itself, while a dead actor loses them all.
	/// </summary>
	public void FinishBattle()
	{
        this.isPlayBattle = false;

        if (this.hp > 0)
        {
            // Walks backward because DetachEffect removes entries from effectList; each removal is
            // also reported to the simulator.
            for (int i = this.effectList.Count - 1; i >= 0; --i)
            {
                if (this.effectList[i].caster != this)
                {
                    this.DetachEffect(this.effectList[i].name);
                }
            }
        }
        else
        {
            // Calls each effect's Exit and clears the list in one pass, without going through
            // DetachEffect.
            this.DetachEffectAll();
        }

        if (this.onFinishBattle != null)
		{
            try
            {
			    this.onFinishBattle.Call();
            }
            catch (Exception e)
            {
            }
		}
	}

    /// <summary>
    /// Sets the maximum and refills current hp to it; 0 or a negative value gives 0 for both.
    /// </summary>
    public void UpdateHp(int hp)
    {
        this.maxHp = hp;
        this.hp = this.maxHp;
    }

    /// <summary>
    /// Overwrites each base part from the given stats; negative values become 0.
    /// </summary>
    public void UpdateBaseStats(CharacterStats stats)
    {
        this.attackPowerBase = stats.attackPower;
        this.penetrationBase = stats.penetration;
        this.criticalBase = stats.critical;
        this.accuracyBase = stats.accuracy;
        this.defenceBase = stats.defence;
        this.criticalDefenceBase = stats.criticalDefence;
        this.evasionBase = stats.evasion;
    }

    /// <summary>
    /// Same for the effect parts; the values replace the previous ones rather than adding to them.
    /// </summary>
    public void UpdateEffectStats(CharacterStats stats)
    {
        this.attackPowerEffect = stats.attackPower;
        this.penetrationEffect = stats.penetration;
        this.criticalEffect = stats.critical;
        this.accuracyEffect = stats.accuracy;
        this.defenceEffect = stats.defence;
        this.criticalDefenceEffect = stats.criticalDefence;
        this.evasionEffect = stats.evasion;
    }

    /// <summary>
    /// Same for the ability parts, replacing the previous values.
    /// </summary>
    public void UpdateAbilityStats(CharacterStats stats)
    {
        this.attackPowerAbility = stats.attackPower;
        this.penetrationAbility = stats.penetration;
        this.criticalAbility = stats.critical;
        this.accuracyAbility = stats.accuracy;
        this.defenceAbility = stats.defence;
        this.criticalDefenceAbility = stats.criticalDefence;
        this.evasionAbility = stats.evasion;
    }

    public ServerSkill FindSkill(string key)
    {
        return this.skillController.FindSkill(key);
    }

    /// <summary>
    /// Adds rage up to rageMax; ignored when rage is disabled.
    /// </summary>
    public void AddRagePoint(float value)
    {
        if (this.isEnableRage)
        {
            this.ragePoint = System.Math.Min(this.ragePoint + value, GlobalValues.rageMax);
        }
    }

    /// <summary>
    /// Subtracts rage, stopping at 0; ignored when rage is disabled.
    /// </summary>
    public void MinusRagePoint(float value)
    {
        if (this.isEnableRage)
        {
            this.ragePoint = System.Math.Max(this.ragePoint - value, 0);
        }
    }

	/// <summary>
	/// Asking for the animation already playing does nothing, so its time and pending events are
	/// kept. A different name resets time to 0 and drops all event frames, which must then be set
	/// again with SetAnimationEvent.
	/// </summary>
	public void PlayAnimation(string name)
	{
        if (this.currentAnimation != string.Empty && this.currentAnimation.Equals(name))
        {
            return;
        }

		this.currentAnimation = name;
        this.animationTime = 0;
        this.ClearAnimationEvent();
	}

    /// <summary>
    /// Empties the animation name, so the next PlayAnimation call, even with the previous name,
    /// starts fresh.
    /// </summary>
    public void StopAnimation()
    {
        this.currentAnimation = string.Empty;
        this.animationTime = 0;
        this.ClearAnimationEvent();
    }

    /// <summary>
    /// Same effect on time and event frames as PlayAnimation.
    /// </summary>
    public void PlayAnimationFade(string name, float fadeLength)
    {
        if (this.currentAnimation != string.Empty && this.currentAnimation.Equals(name))
        {
            return;
        }

        this.currentAnimation = name;
        this.animationTime = 0;
        this.ClearAnimationEvent();
    }

    /// <summary>
    /// Replaces the event frames with the given ones, sorted ascending so the Update loop can stop
    /// at the first frame not yet reached; duplicate frames each fire. Passing nothing just clears
    /// them.
    /// </summary>
    public void SetAnimationEvent(params int[] parameters)
    {
        this.ClearAnimationEvent();

        if (parameters != null)
        {
            for (int i = 0; i < parameters.Length; ++i)
            {
                this.eventFrameList.Add(parameters[i]);
            }
            this.eventFrameList.Sort();
        }
    }

    /// <summary>
    /// Also raises changedEvent, which tells the Update event loop that a handler replaced the
    /// events.
    /// </summary>
    public void ClearAnimationEvent()
    {
        this.eventFrameList.Clear();
        this.eventIndex = 0;
        this.changedEvent = true;
    }

    public ServerState RegisterState(string key, string script)
    {
        return this.stateMachine.RegisterState(key, script);
    }

    public void UnregisterState(string key)
    {
        this.stateMachine.UnregisterState(key);
    }

	/// <summary>
	/// Goes through the simulator by remoteId, whereas ChangeStateForce goes straight into the
	/// state machine.
	/// </summary>
	public void ChangeState(string key, params object[] parameters)
	{
        this.simulator.ChangeState(this.remoteId, key, parameters);
	}

	public void ChangeStateForce(string key, params object[] parameters)
	{
        this.stateMachine.ChangeStateForce(key, parameters);
	}

    public void ChangeStance(int stanceNumber)
    {
        this.simulator.ChangeStance(this.remoteId, stanceNumber);
    }

    /// <summary>
    /// Ignored outside battle. Non-fake damage lowers hp. realDamage, the part that actually
    /// removed hp, goes to the damage log, while the full amount goes to the simulator's damage
    /// report and to the hooks. The actor is forced into the "death" state when hp ends at 0.
    /// </summary>
    public void TakeDamage(ServerActor caster, DamageType damageType, int amount)
	{
        if (this.isPlayBattle == false)
        {
            return;
        }

        int realDamage = amount;

		// Fake damage skips the hp change but is still reported, logged and passed to the hooks.
		if (BlueEnum.Has(DamageType.Fake, damageType) == false)
        {
            int newHp = this.hp;
	        newHp -= amount;

            // MEMO: 도트 데미지의 경우 0이 되면 치사를 하지 않고 1로 내린다
	        if (BlueEnum.Has(damageType, DamageType.Dot))
	        {
	            // Example: hp 5 taking 8 dot damage gives newHp -3, so realDamage becomes 8 + (-3
	            // - 1) = 4 and hp stays at 1.
	            if (newHp < 1)
	            {
	                realDamage += (newHp - 1);
	                newHp = 1;
	            }
	        }
	        else if (newHp < 0)
	        {
	            // Example: hp 5 taking 8 normal damage gives newHp -3, so realDamage becomes 5 and
	            // hp becomes 0.
	            realDamage += newHp;
	            newHp = 0;
	        }

            this.hp = newHp;
        }

        this.simulator.Damage(caster.remoteId, this.remoteId, damageType, amount);
        this.simulator.LogDamage(caster.remoteId, this.remoteId, realDamage);

        // The caster's hit hook runs before the state machine and this actor's take-damage hook.
        caster.OnHitDamage(damageType, amount);
        this.stateMachine.OnTakeDamage(damageType, amount);

		if (this.onTakeDamage != null)
		{
            try
            {
			    this.onTakeDamage.Call(damageType, amount);
            }
            catch (Exception e)
            {
            }
        }

        if (this.hp <= 0)
        {
            this.stateMachine.ChangeStateForce("death");
        }
	}

    /// <summary>
    /// Ignored outside battle. Raises hp up to maxHp; for example, hp 90, max 100 and a heal of 20
    /// give hp 100 and realHeal 10. The simulator receives the full amount and the log receives
    /// realHeal.
    /// </summary>
    public void TakeHeal(ServerActor caster, int amount)
    {
        if (this.isPlayBattle == false)
        {
            return;
        }

        int newHp = this.hp;
        newHp += amount;

        int realHeal = amount;

        if (newHp > this.maxHp)
        {
            realHeal -= (newHp - this.maxHp);
            newHp = this.maxHp;
        }

        this.hp = newHp;

        this.simulator.Heal(caster.remoteId, this.remoteId, amount);
        this.simulator.LogHeal(caster.remoteId, this.remoteId, realHeal);
    }

	public void OnHitDamage(DamageType damageType, int amount)
	{
		if (this.onHitDamage != null)
		{
            try
            {
			    this.onHitDamage.Call(damageType, amount);
            }
            catch (Exception e)
            {
            }
        }
	}

    public void AttachEffect(ServerActor caster, string key, params object[] parameters)
	{
        // An actor at 0 hp takes no new or reapplied effects.
        if (this.hp <= 0)
        {
            return;
        }

        ServerEffect effect = this.effectList.Find(delegate (ServerEffect e) { return e.name == key; });

        // An effect already present under this name is reapplied and reported again, with no
        // invincibility or debuff check.
        if (effect != null)
		{     
            effect.Reapply(parameters);
            this.simulator.AttachEffect(caster.remoteId, this.remoteId, key, parameters);
		}
		else
		{
			EffectData data = GameData.instance.GetEffectDataByName(key);

            if (data != null)
			{
                // New effects are blocked while invincible, and new debuffs are also blocked while
                // debuffs are ignored; an unknown key does nothing.
                if (this.invincibleCount == 0)
                {
                    if (this.ignoreDebuffCount <= 0 || data.type != EffectType.Debuff)
                    {
				        effect = new ServerEffect();
				        // The effect's script runs in Initialize before Enter, and the effect
				        // joins the list only after Enter returns.
				        effect.Initialize(this.lua, caster, this, data);
				        effect.Enter(parameters);

                        this.effectList.Add(effect);
                        this.simulator.AttachEffect(caster.remoteId, this.remoteId, key, parameters);
                    }
                }
			}
		}
	}

	/// <summary>
	/// Finds the effect by name, runs its Exit hook, removes it and reports the removal; unknown
	/// names are ignored.
	/// </summary>
	public void DetachEffect(string key)
	{
		ServerEffect effect = this.effectList.Find(delegate (ServerEffect e) { return e.name == key; });
		
		if (effect != null)
		{
			effect.Exit();
			this.effectList.Remove(effect);
			this.simulator.DetachEffect(this.remoteId, key);
		}
	}

	public void DetachEffectAll()
	{
		for (int i = 0; i < effectList.Count; ++i)
		{
			effectList[i].Exit();
		}
		
		effectList.Clear();
	}

	public void DetachBuff()
	{
		// Collects the buffs first so that removals do not disturb the search, then detaches each
		// one by name through DetachEffect.
		List<ServerEffect> buffList = this.effectList.FindAll(delegate (ServerEffect e) { return e.type == EffectType.Buff; });

		for (int i = 0; i < buffList.Count; ++i)
		{
			this.DetachEffect(buffList[i].name);
		}
	}

	public void DetachDebuff()
	{
		// Same as DetachBuff, for debuffs.
		List<ServerEffect> debuffList = this.effectList.FindAll(delegate (ServerEffect e) { return e.type == EffectType.Debuff; });

		for (int i = 0; i < debuffList.Count; ++i)
		{
			this.DetachEffect(debuffList[i].name);
		}
	}

    public ServerEffect FindEffect(string key)
    {
        return this.effectList.Find(delegate(ServerEffect e) { return e.name == key; });
    }

    /// <summary>
    /// Freezes animation for 0.15 s, and Update restores speed 1 when the timer runs out. A second
    /// call restarts the full 0.15 s.
    /// </summary>
    public void PlayHitStop()
    {
        this.hitStopTime = 0.15f;
        this.animationSpeed = 0.0f;
    }

    public void ActiveMesh(bool value)
    {
    }

    /// <summary>
    /// Inserts or overwrites the value for the key.
    /// </summary>
    public void SetNumber(string key, double value)
    {
        if (this._numberTable.ContainsKey(key))
        {
            this._numberTable[key] = value;
        }
        else
        {
            this._numberTable.Add(key, value);
        }
    }

    public void SetString(string key, string value)
    {
        if (this._stringTable.ContainsKey(key))
        {
            this._stringTable[key] = value;
        }
        else
        {
            this._stringTable.Add(key, value);
        }
    }

    /// <summary>
    /// Returns 0 for a missing key, so an unset number reads the same as a stored 0.
    /// </summary>
    public double GetNumber(string key)
    {
        double value;

        if (this._numberTable.TryGetValue(key, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// Returns an empty string for a missing key.
    /// </summary>
    public string GetString(string key)
    {
        string value;

        if (this._stringTable.TryGetValue(key, out value))
        {
            return value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first ability with this id, or null.
    /// </summary>
    public AbilityStats GetAbility(int id)
    {
        return this.abilityStatsList.Find(delegate (AbilityStats f) { return f.id == id; });
    }

    /// <summary>
    /// Returns -1 when the actor has no ability with this id.
    /// </summary>
    public int GetAbilityLevel(int id)
    {
        AbilityStats abilityStats = this.GetAbility(id);

        if (abilityStats != null)
        {
            return abilityStats.level;
        }

        return -1;
    }

    /// <summary>
    /// Returns -1 when the actor has no ability with this id.
    /// </summary>
    public int GetAbilityGrade(int id)
    {
        AbilityStats abilityStats = this.GetAbility(id);

        if (abilityStats != null)
        {
            return abilityStats.grade;
        }

        return -1;
    }
}

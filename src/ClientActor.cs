/*
 * Drives one combat character in a Unity scene. It holds the character's layered stats, hit
 * points, rage and timed effects, runs the per-frame battle update, and passes state changes to a
 * state machine and skill controller created in Awake. Scripted behaviour comes from a Lua chunk
 * loaded by InitializeLua, whose functions run each frame and on battle start, battle end, hits
 * dealt and damage taken. StartBattle must run before damage, heals and the per-frame battle work
 * take effect, since all of them are gated on isPlayBattle, and FinishBattle turns them off again.
 * Incoming damage goes through TakeDamage, which updates hp, floating text and the status UI,
 * notifies the current target, the state machine and Lua, and forces the death state when hp
 * reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NLua;

/// <summary>
/// Unity adds these two components automatically when this one is added; AvatarController, which
/// Awake also fetches, is not covered by these attributes.
/// </summary>
[RequireComponent(typeof(AnimationController))]
[RequireComponent (typeof(CharacterController))]
public class ClientActor : MonoBehaviour
{
    [HideInInspector]
    public Transform cachedTransform;

    [HideInInspector]
    public CharacterController characterController;

    [HideInInspector]
    public AnimationController animationController;

    [HideInInspector]
    public AvatarController avatarController;

    [HideInInspector]
    public ClientSkillController skillController;

    ClientStateMachine stateMachine;

    /// <summary>
    /// Current opponent, used for distances, facing, start placement and the target mark, and as
    /// the actor told of damage in TakeDamage.
    /// </summary>
    [HideInInspector]
    public ClientActor target;
    public bool isPlayBattle;

    public TeamType team;
    public int remoteId;
    public int type;
    public int level = 1;
    public int difficulty;

    public int initMaxHp;
    public int hp;
    public int maxHp;
    public int depth;

    /// <summary>
    /// Three stat layers that the combined stat getters add together: base is filled by
    /// UpdateBaseStats, effect by UpdateEffectStats and ability by UpdateAbilityStats.
    /// </summary>
    private CharacterStats statsBase = new CharacterStats();
    private CharacterStats statsEffect = new CharacterStats();
    private CharacterStats statsAbility = new CharacterStats();
    /// <summary>
    /// Filled by InitializeAbility, which replaces the whole list, or by AddAbility, which skips
    /// ids already present; looked up by id.
    /// </summary>
    private List<AbilityStats> abilityStatsList = new List<AbilityStats>();

    /// <summary>
    /// Combined stats add the three layers, scale the sum by a consumable factor and truncate to
    /// int. For example, 100 + 20 + 10 at factor 1.5 gives 195, and a sum of 101 at 1.25 gives 126.
    /// The setter writes only the base layer. accuracy, penetration and critical use the attack
    /// factor; evasion, defence and criticalDefence use consumableFactorDefence.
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
    /// Each layer accessor clamps a negative write to 0, so setting -5 stores 0. UpdateStats writes
    /// the layers directly and does not apply this clamp.
    /// </summary>
    public int attackPowerBase
    {
        get { return statsBase.attackPower; }
        set { statsBase.attackPower = Mathf.Max(0, value); }
    }

    public int accuracyBase
    {
        get { return statsBase.accuracy; }
        set { statsBase.accuracy = Mathf.Max(0, value); }
    }

    public int evasionBase
    {
        get { return statsBase.evasion; }
        set { statsBase.evasion = Mathf.Max(0, value); }
    }

    public int penetrationBase
    {
        get { return statsBase.penetration; }
        set { statsBase.penetration = Mathf.Max(0, value); }
    }

    public int defenceBase
    {
        get { return statsBase.defence; }
        set { statsBase.defence = Mathf.Max(0, value); }
    }

    public int criticalBase
    {
        get { return statsBase.critical; }
        set { statsBase.critical = Mathf.Max(0, value); }
    }

    public int criticalDefenceBase
    {
        get { return statsBase.criticalDefence; }
        set { statsBase.criticalDefence = Mathf.Max(0, value); }
    }

    public int attackPowerEffect
    {
        get { return statsEffect.attackPower; }
        set { statsEffect.attackPower = Mathf.Max(0, value); }
    }

    public int accuracyEffect
    {
        get { return statsEffect.accuracy; }
        set { statsEffect.accuracy = Mathf.Max(0, value); }
    }

    public int evasionEffect
    {
        get { return statsEffect.evasion; }
        set { statsEffect.evasion = Mathf.Max(0, value); }
    }

    public int penetrationEffect
    {
        get { return statsEffect.penetration; }
        set { statsEffect.penetration = Mathf.Max(0, value); }
    }

    public int defenceEffect
    {
        get { return statsEffect.defence; }
        set { statsEffect.defence = Mathf.Max(0, value); }
    }

    public int criticalEffect
    {
        get { return statsEffect.critical; }
        set { statsEffect.critical = Mathf.Max(0, value); }
    }

    public int criticalDefenceEffect
    {
        get { return statsEffect.criticalDefence; }
        set { statsEffect.criticalDefence = Mathf.Max(0, value); }
    }

    public int attackPowerAbility
    {
        get { return statsAbility.attackPower; }
        set { statsAbility.attackPower = Mathf.Max(0, value); }
    }

    public int accuracyAbility
    {
        get { return statsAbility.accuracy; }
        set { statsAbility.accuracy = Mathf.Max(0, value); }
    }

    public int evasionAbility
    {
        get { return statsAbility.evasion; }
        set { statsAbility.evasion = Mathf.Max(0, value); }
    }

    public int penetrationAbility
    {
        get { return statsAbility.penetration; }
        set { statsAbility.penetration = Mathf.Max(0, value); }
    }

    public int defenceAbility
    {
        get { return statsAbility.defence; }
        set { statsAbility.defence = Mathf.Max(0, value); }
    }

    public int criticalAbility
    {
        get { return statsAbility.critical; }
        set { statsAbility.critical = Mathf.Max(0, value); }
    }

    public int criticalDefenceAbility
    {
        get { return statsAbility.criticalDefence; }
        set { statsAbility.criticalDefence = Mathf.Max(0, value); }
    }

    public bool isPlayer
    {
        get { return gameObject.tag == "Player"; }
    }

    /// <summary>
    /// Empty string when the state machine has no current state.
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
    /// Multipliers applied by the combined stat getters; the default of 1 leaves the layer sum
    /// unchanged.
    /// </summary>
    public float consumableFactorAttack = 1f;
    public float consumableFactorDefence = 1f;
    public float consumableFactorHeal = 1f;
    public float regenerationRate = 1f;
    public float attackFactor = 1f;
    public float damageFactor = 1f;

    public Vector3 forward { get { return cachedTransform.forward; } }
    public Vector3 back { get { return -cachedTransform.forward; } }
    public Vector3 left { get { return -cachedTransform.right; } }
    public Vector3 right { get { return cachedTransform.right; } }
    public Vector3 up { get { return Vector3.up; } }

    /// <summary>
    /// Ground-plane position in which Vector2.y maps to world z; the setter keeps the current
    /// height.
    /// </summary>
    public Vector2 positionXZ { get { return new Vector2(cachedTransform.position.x, cachedTransform.position.z); } 
        set { cachedTransform.position = new Vector3(value.x, cachedTransform.position.y, value.y); } }
    /// <summary>
    /// Horizontal distance to the target, ignoring height; 0 when there is no target.
    /// </summary>
    public float targetDistance { get {
            if (target != null)
            {
                return Vector2.Distance(positionXZ, target.positionXZ);
            }

            return 0f;
        } }

    /// <summary>
    /// Gap between the two collision edges. A target 3 units away, with both radii at 0.5, gives 2;
    /// overlapping actors give a negative value. It is also 0 when there is no target, so a value
    /// of 0 does not by itself mean the actors touch.
    /// </summary>
    public float targetCollisionDistance { get
        {
            if (target != null)
                return targetDistance - collisionRadius - target.collisionRadius;
            
            return 0f;
        } }

    public float collisionRadius { get { return characterController.radius; } }
    public float collisionHeight { get { return characterController.height; } }
    /// <summary>
    /// Reports the collider radius, not a diameter.
    /// </summary>
    public float collisionWidth { get { return collisionRadius; } }

    public float animationTime { get { return animationController.time; } }
    public float animationFrame { get { return animationController.frame; } }
    public float animationLength { get { return animationController.length; } }

    public float animationSpeed { get { return animationController.speed; } set { animationController.speed = value; } }

    public bool isEnableRage = false;
    public bool isMoving = false;

    /// <summary>
    /// AttachEffect refuses new effects while invincibleCount is non-zero, and refuses new debuffs
    /// while ignoreDebuffCount is positive.
    /// </summary>
    public int invincibleCount = 0;
    public int ignoreDebuffCount = 0;
    public int stunnedCount = 0;
    public int defensivePostureCount = 0;

    public Vector3 startPosition = Vector3.zero;
    public Vector3 moveDirection = Vector3.zero;
    public Vector3 camRotDirection = Vector3.forward;
    /// <summary>
    /// Facing that the battle update eases toward; set by StartBattle, RotateToTarget and
    /// LookAtTarget.
    /// </summary>
    private Quaternion targetRotation = Quaternion.identity;

    /// <summary>
    /// Seconds of hit stop left; Update counts it down.
    /// </summary>
    private float hitStopTime = 0f;
    public float ragePoint;

    /// <summary>
    /// Hooks returned by the Lua actor chunk. Any of them can stay null if loading fails, and every
    /// call site checks for null first.
    /// </summary>
    private LuaFunction update;
    private LuaFunction onStartBattle;
    private LuaFunction onFinishBattle;
    private LuaFunction onHitDamage;
    private LuaFunction onTakeDamage;

    /// <summary>
    /// Created by the first SetTargetMark that has a target, then reused.
    /// </summary>
    private Transform targetMark;    
    private List<ClientEffect> effectList = new List<ClientEffect>();

    public UIActorStatus statusUI;

	/// <summary>
	/// String-keyed values written and read through SetNumber, SetString, GetNumber and GetString.
	/// </summary>
	private Dictionary<string, double> numberTable = new Dictionary<string, double>();
	private Dictionary<string, string> stringTable = new Dictionary<string, string>();

	/// <summary>
	/// Components are fetched before the state machine and skill controller are built, because both
	/// are constructed with this actor.
	/// </summary>
	void Awake()
    {
        cachedTransform = transform;
        characterController = GetComponent<CharacterController>();
        animationController = GetComponent<AnimationController>();
        avatarController = GetComponent<AvatarController>();

        stateMachine = new ClientStateMachine(this);
        skillController = new ClientSkillController(this);

        // From here on, animation events go to the state machine.
        animationController.onAnimationEvent = stateMachine.OnAnimationEvent;
    }

    /// <summary>
    /// Replaces the ability list with one entry per info, in input order. Unlike AddAbility, this
    /// does not filter duplicate ids.
    /// </summary>
    public void InitializeAbility(List<AbilityInfo> list)
    {
        abilityStatsList.Clear();

        for (int i = 0; i < list.Count; ++i)
        {
            abilityStatsList.Add(list[i].GetAbilityStats());
        }
    }

    /// <summary>
    /// Runs the chunk stored at script + "/actor" in the shared client Lua state. The chunk must
    /// return six functions in this order: initialize, update, onStartBattle, onFinishBattle,
    /// onHitDamage, onTakeDamage. initialize is called once with this actor. Any exception is
    /// logged, and hooks assigned before the failure stay set.
    /// </summary>
    public void InitializeLua(string script)
    {
        try
        {
            var lua = LuaSystem.GetClientLua();
            var results = lua.DoString(ResourceSystem.GetLua(script + "/actor"), "chunk");

            LuaFunction initialize = (LuaFunction)results[0];
            update = (LuaFunction)results[1];
            onStartBattle = (LuaFunction)results[2];
            onFinishBattle = (LuaFunction)results[3];
            onHitDamage = (LuaFunction)results[4];
            onTakeDamage = (LuaFunction)results[5];

            initialize.Call(this);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Places the actor on the line from the target through itself, so their edges are 1 unit
    /// apart. With both radii at 0.5, it ends 2 units from the target. Height is kept, and the
    /// result becomes startPosition, which the side-step limits measure from.
    /// </summary>
    public void SetupStartPosition()
    {
        if (target != null)
        {
            moveDirection = Vector3.zero;

            // Unity's Normalize yields a zero vector when the two positions coincide, which puts
            // the actor on the target's position.
            Vector2 dir = positionXZ - target.positionXZ;
            dir.Normalize();

            positionXZ = target.positionXZ + dir * (1f + collisionRadius + target.collisionRadius);
            startPosition = cachedTransform.position;
        }
    }

    /// <summary>
    /// Order each frame: hit stop countdown, battle-only work, the Lua update hook, then the state
    /// machine.
    /// </summary>
    void Update()
    {
        if (hitStopTime > 0f)
        {
            hitStopTime -= GameTime.deltaTime;

            if (hitStopTime <= 0f)
            {
                // Speed returns to exactly 1 once the timer passes zero, whatever it was before
                // PlayHitStop.
                animationSpeed = 1f;
            }
        }

        if (isPlayBattle)
        {
            // Rage refills at rageRecoveryAmount per second of game time and is capped at rageMax.
            if (isEnableRage && 
                ragePoint < GlobalValues.rageMax)
            {
                ragePoint = Math.Min(ragePoint + GameTime.deltaTime * GlobalValues.rageRecoveryAmount, GlobalValues.rageMax);
            }

            for (int i = 0;i < effectList.Count;++i)
                effectList[i].Update(GameTime.deltaTime);

            skillController.Update(GameTime.deltaTime);

            // Using deltaTime as the lerp fraction closes that share of the remaining angle each
            // frame, so turning slows as the actor nears targetRotation.
            cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, targetRotation, GameTime.deltaTime);
        }

        // Runs in or out of battle. Exceptions from the script are discarded so the state machine
        // update below still runs.
        if (update != null)
        {
            try
            {
                update.Call(GameTime.deltaTime);
            }
            catch (Exception)
            {
            }
        }

        stateMachine.Update(GameTime.deltaTime);
    }

    /// <summary>
    /// Applies a constant downward move of 9.8 units per second while the controller is enabled;
    /// speed does not build up as a fall would. Inside FixedUpdate, Time.deltaTime is the fixed
    /// timestep.
    /// </summary>
    public void FixedUpdate()
    {
        if (characterController.enabled)
        {
            characterController.Move(Vector3.down * (9.8f) * Time.deltaTime);
        }
    }

    public void SetSpawnPosition(Vector3 position)
    {
        cachedTransform.position = position;
    }

    public void SetSpawnLocalPosition(Vector3 position)
    {
        cachedTransform.localPosition = position;
    }

    /// <summary>
    /// Moves by amount along the actor's current facing; facing is changed separately through
    /// UpdateRotate.
    /// </summary>
    public void UpdateMove(Vector3 direction, float amount)
    {
        Vector3 rotDir = Utility.GetVectorRotate2D(Vector3.forward, camRotDirection, direction);
        characterController.Move(this.forward * amount);
    }

    /// <summary>
    /// Turns the input direction relative to camRotDirection using Utility.GetVectorRotate2D, then
    /// blends toward that facing by amount: 0 keeps the rotation, 1 snaps to it.
    /// </summary>
    public void UpdateRotate(Vector3 direction, float amount)
    {
        Vector3 rotDir = Utility.GetVectorRotate2D(Vector3.forward, camRotDirection, direction);
        cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.LookRotation(rotDir), amount);
    }

    /// <summary>
    /// Side-step around the target. It steps speed units along local left and clamps world x at
    /// startPosition.x + limit, returning true once clamped. It then places the actor on the way
    /// from the target toward that point, at most the two radii plus 1 from the target. For
    /// example, with start x at 0 and limit at -3, a step reaching x -3.2 is held at -3 and returns
    /// true.
    /// </summary>
    public bool UpdateMoveLeft(float speed, float limit)
    {
        bool end = false;

        Vector3 pos = cachedTransform.position + (-cachedTransform.right) * speed;
        
        if (pos.x <= startPosition.x + limit)
        {
            pos.x = startPosition.x + limit;
            end = true;
        }

        cachedTransform.position = Vector3.MoveTowards(target.transform.position, pos, collisionRadius + target.collisionRadius + 1f);
        // Sets only the goal facing; the battle update in Update turns the actor over the
        // following frames.
        RotateToTarget();

        return end;
    }

    /// <summary>
    /// Mirror of UpdateMoveLeft: steps along local right and stops once x reaches startPosition.x +
    /// limit or beyond.
    /// </summary>
    public bool UpdateMoveRight(float speed, float limit)
    {
        bool end = false;

        Vector3 pos = cachedTransform.position + cachedTransform.right * speed;

        if (pos.x >= startPosition.x + limit)
        {
            pos.x = startPosition.x + limit;
            end = true;
        }

        cachedTransform.position = Vector3.MoveTowards(target.transform.position, pos, collisionRadius + target.collisionRadius + 1f);
        RotateToTarget();

        return end;
    }

    public void StartBattle()
    {
        // Copying the current facing first keeps the per-frame lerp from swinging the actor toward
        // an older targetRotation.
        targetRotation = cachedTransform.rotation;
        isPlayBattle = true;

        if (onStartBattle != null)
        {
            try
            {
                onStartBattle.Call();
            }
            catch (Exception)
            {
            }
        }
    }

    public void FinishBattle()
    {
        isPlayBattle = false;

        // Survivors keep the effects they cast on themselves and lose the rest; a dead actor loses
        // every effect.
        if (hp > 0)
        {
            // Runs backward because DetachEffect removes entries from effectList during the loop.
            for (int i = effectList.Count - 1;i >= 0;--i)
                if (effectList[i].caster != this)
                    DetachEffect(effectList[i].name);
        }
        else
        {
            DetachEffectAll();
        }

        if (onFinishBattle != null)
        {
            try
            {
                onFinishBattle.Call();
            }
            catch (Exception)
            {
            }
        }
    }

    public ClientSkill FindSkill(string key)
    {
        return skillController.FindSkill(key);
    }

    /// <summary>
    /// Works only while rage is enabled, and caps at rageMax; MinusRagePoint below floors at 0
    /// instead.
    /// </summary>
    public void AddRagePoint(float value)
    {
        if (isEnableRage)
        {
            ragePoint = Math.Min(ragePoint + value, GlobalValues.rageMax);
        }
    }

    public void MinusRagePoint(float value)
    {
        if (isEnableRage)
        {
            ragePoint = Math.Max(ragePoint - value, 0);
        }
    }

    public ClientState RegisterState(string key, string script)
    {
        return stateMachine.RegisterState(key, script);
    }

    public void UnregisterState(string key)
    {
        stateMachine.UnregisterState(key);
    }

    public void ChangeState(string key, params object[] parameters)
    {
        stateMachine.ChangeState(key, parameters);
    }

    public void ChangeStateForce(string key, params object[] parameters)
    {
        stateMachine.ChangeStateForce(key, parameters);
    }

    /// <summary>
    /// Outside battle, damage is ignored completely, including notifications and the death check.
    /// </summary>
    public void TakeDamage(DamageType damageType, int amount)
    {
        if (isPlayBattle == false)
            return;

        // Fake damage skips hp, text and UI, but still reaches the notifications and the death
        // check below.
        if (BlueEnum.Has(damageType, DamageType.Fake))
        {

        }
        else if (BlueEnum.Has(damageType, DamageType.Invincible))
        {
            SpawnText("Text Invincible", Localization.Get("invincible"));
        }
        else
        {
            if (BlueEnum.Has(damageType, DamageType.Dot))
            {
                // Damage over time stops at 1 hp, so it cannot bring hp to zero by itself. With hp
                // 5, a dot of 8 leaves 1, while the same amount as direct damage leaves 0.
                hp = Math.Max(hp - amount, 1);
            }
            else
            {
                hp = Math.Max(hp - amount, 0);
            }

            // The damage panel appears only for the player, and only when the hit is neither
            // defended nor perfectly defended.
            if (isPlayer &&
                BlueEnum.Has(damageType, DamageType.PerfectDefence) == false &&
                BlueEnum.Has(damageType, DamageType.Defence) == false)
            {
                UISystem.instance.ShowPanel("Panel Damage", true);
            }

            // Only the first flag matched in this order picks the text, so Critical combined with
            // Penetration shows penetration text.
            if (BlueEnum.Has(damageType, DamageType.Penetration))
            {
                SpawnText("Text Penetration", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.PerfectDefence))
            {
                SpawnText("Text Perfect Defence", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Defence))
            {
                SpawnText("Text Defence", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Critical))
            {
                SpawnText("Text Critical Damage", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Miss))
            {
                SpawnText("Text Miss Damage", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Physics))
            {
                SpawnText("Text Physics Damage", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Pure))
            {
                SpawnText("Text Pure Damage", amount.ToString());
            }
            else if (BlueEnum.Has(damageType, DamageType.Dot))
            {
                SpawnText("Text Dot", amount.ToString());
            }

            // Flash only on positive damage that is not over time.
            if (amount > 0 && BlueEnum.Has(damageType, DamageType.Dot) == false)
            {
                PlayHitFlash();
            }

            if (statusUI != null)
            {
                statusUI.UpdateHealth(this);
            }
        }

        // The current target hears of the hit first, then the state machine, then the Lua hook,
        // all before the death check.
        target.OnHitDamage(damageType, amount);

        stateMachine.OnTakeDamage(damageType, amount);

        if (onTakeDamage != null)
        {
            try
            {
                onTakeDamage.Call(damageType, amount);
            }
            catch (Exception)
            {
            }
        }

        // Checked on every call that reaches here, including fake and invincible hits; death is
        // entered through ChangeStateForce.
        if (hp <= 0)
        {
            stateMachine.ChangeStateForce("death");
            
            animationController.SetPlayAutomatically(false);
        }
    }

    /// <summary>
    /// Ignored outside battle. hp is capped at maxHp, but the text shows the requested amount: with
    /// hp 90 of 100, a heal of 30 gives hp 100 and the text "30".
    /// </summary>
    public void TakeHeal(int amount)
    {
        if (isPlayBattle == false)
            return;

        hp = Mathf.Min(hp + amount, maxHp);
        SpawnText("Text Heal", amount.ToString());

        if (statusUI != null)
        {
            statusUI.UpdateHealth(this);
        }
    }

    /// <summary>
    /// Called on the attacking actor by the victim's TakeDamage; it only forwards to the Lua hook.
    /// </summary>
    public void OnHitDamage(DamageType damageType, int amount)
    {
        if (onHitDamage != null)
        {
            try
            {
                onHitDamage.Call(damageType, amount);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Dead actors receive nothing. An effect with the same name gets Reapply with the new
    /// parameters, even while invincible. Otherwise a new effect is created only if its data
    /// exists, the actor is not invincible, and it is not a debuff while debuffs are ignored. Since
    /// only this method adds to effectList, names stay unique, which FindEffect and DetachEffect
    /// rely on.
    /// </summary>
    public void AttachEffect(ClientActor caster, string key, params object[] parameters)
    {
        if (hp <= 0)
            return;

        ClientEffect effect = effectList.Find(e => e.name == key);

        if (effect != null)
        {
            effect.Reapply(parameters);
        }
        else
        {
            var effectData = GameData.instance.GetEffectDataByName(key);

            if (effectData != null && 
                invincibleCount == 0)
            {
                if (ignoreDebuffCount <= 0 ||
                    effectData.type != EffectType.Debuff)
                {
                    effect = new ClientEffect();
                    effect.Initialize(caster, this, effectData);
                    // Enter runs before the effect joins the list, so the battle update only ticks
                    // effects that have already been entered.
                    effect.Enter(parameters);

                    effectList.Add(effect);

                    if (effectData.isVisible && statusUI != null)
                    {
                        statusUI.AttachEffect(effect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls Exit before removing the effect; an unknown key does nothing. The status UI is updated
    /// only for visible effects.
    /// </summary>
    public void DetachEffect(string key)
    {
        ClientEffect effect = effectList.Find(e => e.name == key);

        if (effect != null)
        {
            effect.Exit();
            effectList.Remove(effect);

            if (effect.isVisible && statusUI != null)
            {
                statusUI.DetachEffect(effect);
            }
        }
    }

    public ClientEffect FindEffect(string key)
    {
        return effectList.Find(e => e.name == key);
    }

    /// <summary>
    /// Every effect gets Exit before the list and the status UI are cleared.
    /// </summary>
    public void DetachEffectAll()
    {
        for (int i = 0;i < effectList.Count;++i)
        {
            effectList[i].Exit();
        }

        effectList.Clear();

        if (statusUI != null)
        {
            statusUI.DetachEffectAll();
        }
    }

    public void PlayHitFlash()
    {
        avatarController.PlayHitFlash();
    }

    /// <summary>
    /// Freezes the animation for 0.15 seconds; a repeated call restarts the timer rather than
    /// adding to it.
    /// </summary>
    public void PlayHitStop()
    {
        hitStopTime = 0.15f;
        animationSpeed = 0;
    }

    public void RotateToTarget()
    {
        if (target != null)
        {
            targetRotation = Quaternion.LookRotation(target.transform.position - cachedTransform.position);
        }
    }

    /// <summary>
    /// Snaps to face the target and copies that into targetRotation, so the battle lerp holds the
    /// new facing instead of turning back.
    /// </summary>
    public void LookAtTarget()
    {
        if (target != null)
        {
            cachedTransform.rotation = Quaternion.LookRotation(target.transform.position - cachedTransform.position);
            targetRotation = this.cachedTransform.rotation;
        }
    }

    public void PlayAnimation(string name)
    {
        this.animationController.Play(name);
    }

    public void PlayAnimationFade(string name, float fadeLength)
    {
        this.animationController.CrossFade(name, fadeLength);
    }

    public void StopAnimation()
    {
        this.animationController.Stop();
    }

    public bool IsPlayingAnimation()
    {
        return this.animationController.isPlaying;
    }

    public void SetAnimationEvent(params int[] parameters)
    {
        this.animationController.SetAnimationEvent(parameters);
    }

    /// <summary>
    /// Shows a marker parented under the current target's transform, or hides it when there is no
    /// target. If instantiation gives no object, no mark is shown.
    /// </summary>
    public void SetTargetMark()
    {
        if (target != null)
        {
            if (targetMark == null)
            {
                var obj = GameHelper.Instantiate("Character/target") as GameObject;
                if (obj != null)
                {
                    targetMark = obj.transform;
                }
            }

            if (targetMark != null)
            {
                targetMark.gameObject.SetActive(true);
                Utility.SetParent(target.cachedTransform, targetMark, false);
            }
        }
        else if (targetMark != null)
        {
            targetMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs the "UpperHead_Point" transform found by Search; if it is missing, or the pool returns
    /// nothing, no text appears.
    /// </summary>
    public void SpawnText(string name, string text)
    {
        Transform point = cachedTransform.Search("UpperHead_Point");

        if (point != null)
        {
            Transform obj = PoolSystem.SpawnUI(name);

            if (obj != null)
            {
                obj.GetComponent<UIFloatingText>().SetupText(point, text);
            }
        }
    }

    /// <summary>
    /// Returns null when the head point or pooled object is missing. Local position and scale are
    /// reset before the object starts following the head point and the timer is set up.
    /// </summary>
    public Transform SpawnAttackTimer(float time)
    {
        Transform point = cachedTransform.Search("UpperHead_Point");

        if (point != null)
        {
            Transform obj = PoolSystem.SpawnUI("AttackTimer");

            if (obj != null)
            {
                obj.localPosition = Vector3.zero;
                obj.localScale = Vector3.one;
                obj.GetComponent<UIFollowPosition>().Follow(point);
                obj.GetComponent<UIAttackTimer>().Setup(time);

                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Same placement as SpawnAttackTimer, without the timer setup, for any pooled UI name.
    /// </summary>
    public Transform SpawnUI(string name)
    {
        Transform point = cachedTransform.Search("UpperHead_Point");

        if (point != null)
        {
            Transform obj = PoolSystem.SpawnUI(name);
            if (obj != null)
            {
                obj.localPosition = Vector3.zero;
                obj.localScale = Vector3.one;
                obj.GetComponent<UIFollowPosition>().Follow(point);

                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds a FollowPosition to the given object and sets it to track this actor; a null transform
    /// is ignored.
    /// </summary>
    public void FollowMe(Transform tm)
    {
        if (tm != null)
        {
            FollowPosition follow = GameHelper.AddComponent<FollowPosition>(tm.gameObject);
            
            if (follow != null)
            {
                follow.Setup(cachedTransform);
            }
        }
    }

    /// <summary>
    /// Copies the actor's position and rotation once and does not parent the particle here, so it
    /// does not follow later movement.
    /// </summary>
    public Transform SpawnParticle(string name)
    {
        var particle = PoolSystem.SpawnParticle(name);
        
        if (particle != null)
        {
            particle.position = cachedTransform.position;
            particle.rotation = cachedTransform.rotation;
        }

        return particle;
    }

    /// <summary>
    /// Parents the particle under the named child transform. Returns null when that child is
    /// missing, and whatever the pool returned otherwise.
    /// </summary>
    public Transform SpawnParticleBone(string name, string prefab)
    {
        var point = cachedTransform.Search(name);
        if (point != null)
        {
            var particle = PoolSystem.SpawnParticle(prefab);
            
            if (particle != null)
            {
                Utility.SetParent(point, particle, false);
            }

            return particle;
        }

        return null;
    }

    public void ActiveChild(string childName)
    {
        Transform child = cachedTransform.Search(childName);

        if (child != null)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void DeactiveChild(string childName)
    {
        Transform child = cachedTransform.Search(childName);

        if (child != null)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the mesh and the collider on or off together.
    /// </summary>
    public void ActiveMesh(bool value)
    {
        if (value)
        {
            EnableMesh();
        }
        else
        {
            DisableMesh();
        }
        
        characterController.enabled = value;
    }

    public void EnableMesh()
    {
        avatarController.ActiveMesh(true);
    }

    public void DisableMesh()
    {
        avatarController.ActiveMesh(false);
    }

    public void EnableCollider()
    {
        characterController.enabled = true;
    }

    public void DisableCollider()
    {
        characterController.enabled = false;
    }

    /// <summary>
    /// Does nothing when no weapon data exists for the id.
    /// </summary>
    public void ChangeWeapon(int weaponId)
    {
        var weaponData = GameData.instance.GetWeaponData(weaponId);

        if (weaponData != null)
        {
            ChangeWeapon(weaponData.type, weaponData.resourceNumber);
        }
    }

    private void ChangeWeapon(WeaponType type, int resourceNumber)
    {
        // The state machine is cleared before the avatar and animation switch to the new weapon
        // type.
        this.stateMachine.Clear();
        this.avatarController.ChangeWeapon(type, resourceNumber);
        this.animationController.ChangeWeapon(type);
    }

    /// <summary>
    /// Sets both maximum and current hp, so this also refills health.
    /// </summary>
    public void UpdateHp(int hp)
    {
        this.maxHp = hp;
        this.hp = maxHp;
    }

    public void UpdateBaseStats(CharacterStats stats)
    {
        UpdateStats(statsBase, stats);

        // maxHp comes from stats.hp while current hp is left as it is; use UpdateHp to refill.
        maxHp = stats.hp;
    }

    public void UpdateEffectStats(CharacterStats stats)
    {
        UpdateStats(statsEffect, stats);
    }

    public void UpdateAbilityStats(CharacterStats stats)
    {
        UpdateStats(statsAbility, stats);
    }

    /// <summary>
    /// Copies the seven combat stat fields; hp is not copied into the layer.
    /// </summary>
    void UpdateStats(CharacterStats updateStats, CharacterStats stats)
    {
        updateStats.attackPower = stats.attackPower;
        updateStats.penetration = stats.penetration;
        updateStats.critical = stats.critical;
        updateStats.accuracy = stats.accuracy;
        updateStats.defence = stats.defence;
        updateStats.criticalDefence = stats.criticalDefence;
        updateStats.evasion = stats.evasion;
    }

	/// <summary>
	/// Inserts a new key or overwrites an existing one; SetString works the same way.
	/// </summary>
	public void SetNumber(string key, double value)
	{
		if (numberTable.ContainsKey(key) == true)
		{
			numberTable[key] = value;
		}
		else
		{
			numberTable.Add(key, value);
		}
	}

	public void SetString(string key, string value)
	{
		if (stringTable.ContainsKey(key) == true)
		{
			stringTable[key] = value;
		}
		else
		{
			stringTable.Add(key, value);
		}
	}

	/// <summary>
	/// A missing key returns 0, so an absent key and a stored 0 look the same; GetString returns an
	/// empty string instead.
	/// </summary>
	public double GetNumber(string key)
	{
		double value;
		if (numberTable.TryGetValue(key, out value) == true)
		{
			return value;
		}

		return 0;
	}

	public string GetString(string key)
	{
		string value;
		if (stringTable.TryGetValue(key, out value) == true)
		{
			return value;
		}

		return string.Empty;
    }

    /// <summary>
    /// Ignores null and any ability whose id is already in the list.
    /// </summary>
    public void AddAbility(AbilityInfo info)
    {
        if (info != null)
        {
            var ability = GetAbility(info.id);
            if (ability == null)
            {
                abilityStatsList.Add(info.GetAbilityStats());
            }
        }
    }

    public AbilityStats GetAbility(int id)
    {
        return abilityStatsList.Find(f => f.id == id);
    }

    /// <summary>
    /// Returns -1 when no ability has this id; GetAbilityGrade does the same.
    /// </summary>
    public int GetAbilityLevel(int id)
    {
        var ability = GetAbility(id);
        if (ability != null)
        {
            return ability.level;
        }

        return -1;
    }

    public int GetAbilityGrade(int id)
    {
        var ability = GetAbility(id);
        if (ability != null)
        {
            return ability.grade;
        }

        return -1;
    }
}

/*
 * Holds one actor's skill: its cooldown and its rage requirement. Initialize registers a state
 * under "Skill/<type>/<name>" and binds this skill to it. Setup stores the cooldown but starts it
 * at zero, so the skill is ready right away. ResetCooldown restarts the countdown, and Update
 * counts it down and turns the skill slot on or off based on the owner's rage.
 */
using UnityEngine;

public class ClientSkill
{
	public ClientActor owner;
	public SkillData data;

	public float initCooldown;
	public float cooldown;

	public int level = 1;
	public int requireRagePoint;
	public bool isImmediate;

	public ClientSkill(ClientActor actor)
	{
		owner = actor;
	}

	public bool isReady
	{
		get { return cooldown <= 0; }
	}

	public void Initialize(SkillData data)
	{
		this.data = data;

		ClientState state = owner.RegisterState(data.name, string.Format("Skill/{0}/{1}", data.type, data.name));
		if (state != null)
		{
			state.InitSkill(this);
		}
	}

	public void Setup(float cooldown, int requireRagePoint, bool isImmediate)
	{
		initCooldown = cooldown;
		this.requireRagePoint = requireRagePoint;
		this.isImmediate = isImmediate;
		this.cooldown = 0;
	}

	public void Update(float deltaTime)
	{
		if (cooldown > 0)
		{
			cooldown -= deltaTime;
		}

		// When no rage is required, Update never changes the slot.
		if (requireRagePoint > 0)
		{
			if (owner.ragePoint >= requireRagePoint)
			{
				owner.skillController.ActiveSlot(data.slot);
			}
			else
			{
				owner.skillController.InactiveSlot(data.slot);
			}
		}
	}

	public void ResetCooldown()
	{
		cooldown = initCooldown;
	}
}

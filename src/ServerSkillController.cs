/*
 * Owns an actor's skills and ten slots, and turns slot requests into skill plays. Initialize
 * builds the skills from the given list and binds each to its slot. The slot's visible and active
 * flags, together with the controller lock, decide whether ReserveSkill reaches ServerSkill.Play.
 * Cooldown helpers look skills up by name and change the same values that ServerSkill.Update
 * counts down.
 */
using System.Collections.Generic;

public class ServerSkillController
{
    private ServerActor owner = null;

    private bool isLocked = false;

    private List<ServerSkill> skillList = new List<ServerSkill>();
    /// <summary>
    /// Exactly ten slots are created in the constructor. Slot indices 0 to 9 are valid everywhere
    /// below.
    /// </summary>
    private List<ServerSkillSlot> slotList = new List<ServerSkillSlot>(10);

    public ServerSkillController(ServerActor actor)
    {
        owner = actor;

        for (int i = 0; i < 10; ++i)
        {
            slotList.Add(new ServerSkillSlot());
        }
    }

    /// <summary>
    /// Skills are added before slots 5 to 9 are hidden. Any skill bound to those slots ends up
    /// hidden until VisibleSlot or a skill's rage check shows it.
    /// </summary>
    public void Initialize(List<SkillInfo> initSkillList)
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].level = 1;
        }

        for (int i = 0; i < initSkillList.Count; ++i)
        {
            AddSkill(GameData.instance.GetSkillData(initSkillList[i].id), initSkillList[i].level);
        }

        for (int i = 5; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(false);
        }
    }

    public void Update(float deltaTime)
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            skillList[i].Update(deltaTime);
        }
    }

    public void AddSkill(string key, int level)
    {
        AddSkill(GameData.instance.GetSkillDataByName(key), level);
    }

    /// <summary>
    /// Unknown data and a name already present are ignored. A slot number of 10 or more keeps the
    /// skill usable by name but binds no slot.
    /// </summary>
    void AddSkill(SkillData data, int level)
    {
        if (data != null)
        {
            ServerSkill skill = FindSkill(data.name);

            if (skill == null)
            {
                skill = new ServerSkill(owner);
                skill.level = level;
                skill.Initialize(data);
                skillList.Add(skill);

                if (data.slot < 10)
                {
                    slotList[data.slot].SetupSkill(skill);
                }
            }
        }
    }

    public void EnableSkill(string key)
    {
        ServerSkill skill = FindSkill(key);

        if (skill != null)
        {
            // Takes the slot modulo 10, so a skill with slot 13 is bound to slot 3.
            slotList[skill.data.slot % 10].SetupSkill(skill);
        }
    }

    public void ActiveSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetActive(true);
        }
    }

    public void InactiveSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetActive(false);
        }
    }

    public void VisibleSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetVisible(true);
        }
    }

    public void InvisibleSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetVisible(false);
        }
    }

    public void ActiveSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetActive(true);
        }
    }

    public void InactiveSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetActive(false);
        }
    }

    public void VisibleSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(true);
        }
    }

    public void InvisibleSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(false);
        }
    }

    public bool HasSkill(string key)
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            if (skillList[i].data.name == key)
            {
                return true;
            }
        }

        return false;
    }

    public ServerSkill FindSkill(string key)
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            if (skillList[i].data.name == key)
            {
                return skillList[i];
            }
        }

        return null;
    }

    public void Lock()
    {
        isLocked = true;
    }

    public void Unlock()
    {
        isLocked = false;
    }

    public float GetRemainCooldown(string key)
    {
        ServerSkill skill = FindSkill(key);
        
        if (skill != null)
        {
            return skill.cooldown;
        }

        return 0.0f;
    }

    public void ResetCooldown(string key)
    {
        ServerSkill skill = FindSkill(key);

        if (skill != null)
        {
            skill.ResetCooldown();
        }
    }

    public void RemoveCooldown(string key)
    {
        ServerSkill skill = FindSkill(key);

        if (skill != null)
        {
            skill.cooldown = 0;
        }
    }

    public void RemoveCooldownAll()
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            skillList[i].cooldown = 0;
        }
    }

    public void DecreaseCooldown(string key, float time)
    {
        ServerSkill skill = FindSkill(key);

        if (skill != null)
        {
            skill.cooldown -= time;
        }
    }

    public void DecreaseCooldownAll(float time)
    {
        for (int i = 0; i < skillList.Count; ++i)
        {
            skillList[i].cooldown -= time;
        }
    }

    /// <summary>
    /// While locked, only slots whose skill is flagged immediate can play. Out-of-range slots are
    /// ignored.
    /// </summary>
    public void ReserveSkill(int slot)
    {
        if (slot >= 0 && slot < slotList.Count)
        {
            if (!isLocked || slotList[slot].isImmediate)
            {
                slotList[slot].Play();
            }
        }
    }

    /// <summary>
    /// Only slots 0 to 4 report a level. Any index of 5 or more returns 0.
    /// </summary>
    public int GetSkillSlotLevel(int index)
    {
        if (index < 5)
        {
            return slotList[index].level;
        }
        else
            return 0;
    }
}

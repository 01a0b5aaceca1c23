/*
 * Holds an actor's skills in a list and ten fixed slots, binds each skill to the slot named by its
 * data, and raises callbacks when a slot's skill, activity or visibility changes. Skills are
 * looked up by their data name, and cooldown operations act on the ClientSkill objects directly.
 * Update advances every skill each frame, while the slot methods only change flags and notify
 * listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClientSkillController
{
    ClientActor owner;
    List<ClientSkill> skillList = new List<ClientSkill>();
    /// <summary>
    /// Ten slots are created up front and never removed, so indexes 0 to 9 are always backed by an
    /// object.
    /// </summary>
    List<ClientSkillSlot> slotList = new List<ClientSkillSlot>(10);

    /// <summary>
    /// Listeners are optional; each is invoked only when non-null, and only after the slot state
    /// has already changed.
    /// </summary>
    public Callback<int, ClientSkill> onEnableSkill = null;
    public Callback<int> onActiveSlot = null;
    public Callback<int> onInactiveSlot = null;
    public Callback<int> onVisibleSlot = null;
    public Callback<int> onInvisibleSlot = null;
    public Callback<int, string> onChangeIcon = null;

    public ClientSkillController(ClientActor actor)
    {
        owner = actor;
        for(int i = 0; i < 10; ++i)
        {
            slotList.Add(new ClientSkillSlot());
        }
    }

    public void Initialize(List<SkillInfo> initSkillList)
    {
        for(int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].level = 1;
        }

        for(int i = 0; i < initSkillList.Count; ++i)
        {
            // Initial skills are looked up by id, while the public AddSkill looks them up by name.
            AddSkill(GameData.instance.GetSkillData(initSkillList[i].id), initSkillList[i].level);
        }

        // Hiding runs after the skills are added because SetupSkill makes a slot visible; a skill
        // bound to slot 7 ends up hidden but still active, so its slot is not enabled.
        for(int i = 5; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(false);
        }
    }

    public void Update(float deltaTime)
    {
        for(int i = 0; i < skillList.Count; ++i)
        {
            skillList[i].Update(deltaTime);
        }
    }

    public void AddSkill(string key, int level)
    {
        AddSkill(GameData.instance.GetSkillDataByName(key), level);
    }

    void AddSkill(SkillData data, int level)
    {
        if (data != null)
        {
            // A skill whose name is already present is ignored along with its level, so adding it
            // twice neither duplicates nor upgrades it.
            ClientSkill skill = FindSkill(data.name);
            if (skill == null)
            {
                skill = new ClientSkill(owner);
                skill.level = level;
                skill.Initialize(data);

                skillList.Add(skill);

                // Skills with slot 10 or more are still updated and searchable, but they get no
                // slot and raise no callback.
                if (data.slot < 10)
                {
                    slotList[data.slot].SetupSkill(skill);

                    if (onEnableSkill != null)
                    {
                        onEnableSkill(data.slot, skill);
                    }
                }
            }
        }
    }

    public void EnableSkill(string key)
    {
        ClientSkill skill = FindSkill(key);
        if (skill != null)
        {
            // The slot number wraps into range here: a skill with slot 13 is bound to slot 3.
            int slotIndex = skill.data.slot % 10;
            slotList[slotIndex].SetupSkill(skill);

            if (onEnableSkill != null)
            {
                onEnableSkill(slotIndex, skill);
            }
        }
    }

    public void ActiveSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetActive(true);

            if (onActiveSlot != null)
            {
                onActiveSlot(index);
            }
        }
    }

    public void InactiveSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetActive(false);

            if (onInactiveSlot != null)
            {
                onInactiveSlot(index);
            }
        }
    }

    public void VisibleSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetVisible(true);

            if (onVisibleSlot != null)
            {
                onVisibleSlot(index);
            }
        }
    }

    public void InvisibleSlot(int index)
    {
        if (index < slotList.Count)
        {
            slotList[index].SetVisible(false);

            if (onInvisibleSlot != null)
            {
                onInvisibleSlot(index);
            }
        }
    }

    public void ActiveSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetActive(true);

            if (onActiveSlot != null)
            {
                onActiveSlot(i);
            }
        }
    }

    public void InactiveSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetActive(false);

            if (onInactiveSlot != null)
            {
                onInactiveSlot(i);
            }
        }
    }

    public void VisibleSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(true);

            if (onVisibleSlot != null)
            {
                onVisibleSlot(i);
            }
        }
    }

    public void InvisibleSlotAll()
    {
        for (int i = 0; i < slotList.Count; ++i)
        {
            slotList[i].SetVisible(false);

            if (onInvisibleSlot != null)
            {
                onInvisibleSlot(i);
            }
        }
    }

    public void Lock()
    {

    }

    public void Unlock()
    {

    }

    public void ResetCooldown(string key)
    {
        ClientSkill skill = FindSkill(key);
        if(skill != null)
        {
            skill.ResetCooldown();
        }
    }

    public void RemoveCooldown(string key)
    {
        ClientSkill skill = FindSkill(key);
        if(skill != null)
        {
            skill.cooldown = 0;
        }
    }

    public void RemoveCooldownAll()
    {
        for(int i = 0; i < skillList.Count; ++i)
        {
            // Sets zero outright, unlike DecreaseCooldownAll, which subtracts from each current
            // value.
            skillList[i].cooldown = 0.0f;
        }
    }

    public void DecreaseCooldown(string key, float time)
    {
        ClientSkill skill = FindSkill(key);
        if(skill != null)
        {
            // No lower bound is applied here; a cooldown of 1.5 decreased by 2 passes -0.5 to the
            // skill.
            skill.cooldown -= time;
        }
    }

    public void DecreaseCooldownAll(float time)
    {
        for(int i = 0; i < skillList.Count; ++i)
        {
            skillList[i].cooldown -= time;
        }
    }

    public int GetSkillSlotLevel(int index)
    {
        return slotList[index].level;
    }

    public List<ClientSkill> GetSkillList()
    {
        // Returns the live list itself, so callers that modify it change the controller's skills.
        return skillList;
    }

    public bool HasSkill(string key)
    {
        return FindSkill(key) != null;
    }

    public ClientSkill FindSkill(string key)
    {
        for(int i = 0; i < skillList.Count; ++i)
        {
            // Linear scan by data name; the first match wins.
            if(skillList[i].data.name == key)
            {
                return skillList[i];
            }
        }

        return null;
    }

    public float GetRemainCooldown(string key)
    {
        ClientSkill skill = FindSkill(key);
        if(skill != null)
        {
            return skill.cooldown;
        }

        // An unknown key reads as 0, the same as a skill whose cooldown is 0.
        return 0.0f;
    }

    public void ChangeIcon(int index, string name)
    {
        // Only notifies listeners; no slot or skill state is changed here.
        if(onChangeIcon != null)
        {
            onChangeIcon(index, name);
        }
    }
}

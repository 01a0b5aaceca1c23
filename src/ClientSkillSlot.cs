/*
 * Tracks one skill slot: the bound skill, a level, and visible and active flags that must both be
 * true for the slot to count as enabled.
 */
using UnityEngine;

public class ClientSkillSlot
{
    ClientSkill skill;

    bool isVisible;
    bool isActive;

    public int level = 0;

    public ClientSkillSlot()
    {
    }

    public bool isEnable
    {
        get { return isVisible && isActive; }
    }

    public bool isImmediate
    {
        // An empty slot reports false.
        get { return skill != null ? skill.isImmediate : false; }
    }

    public void SetupSkill(ClientSkill skill)
    {
        this.skill = skill;
        SetVisible(true);
        SetActive(true);
    }

    public void SetVisible(bool value)
    {
        isVisible = value;
    }

    public void SetActive(bool value)
    {
        isActive = value;
    }
}

using UnityEngine;

/// <summary>
/// isEnable needs both visible and active; SetupSkill turns both on.
/// </summary>
public class ClientSkillSlot
{
    ClientSkill skill;

    bool isVisiable;
    bool isActive;

    public int level = 0;

    public ClientSkillSlot()
    {
    }

    public bool isEnable
    {
        get { return isVisiable && isActive; }
    }

    public bool isImmediate
    {
        get { return skill != null ? skill.isImmediate : false; }
    }

    public void SetupSkill(ClientSkill skill)
    {
        this.skill = skill;
        SetVisiable(true);
        SetActive(true);
    }

    public void SetVisiable(bool value)
    {
        isVisiable = value;
    }

    public void SetActive(bool value)
    {
        isActive = value;
    }
}

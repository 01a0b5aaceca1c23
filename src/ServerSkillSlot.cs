/// <summary>
/// A slot fires its skill only when it is both visible and active.
/// </summary>
public class ServerSkillSlot
{
    private ServerSkill skill = null;

    private bool isVisiable = false;
    private bool isActive = false;


    public int level = 0;

    public ServerSkillSlot()
    {
    }

    public bool isEnable
    {
        get
        {
            return isVisiable && isActive;
        }
    }

    public bool isImmediate
    {
        get
        {
            if (skill != null)
            {
                return skill.isImmediate;
            }

            return false;
        }
    }

    /// <summary>
    /// Assigning a skill always makes the slot visible and usable.
    /// </summary>
    public void SetupSkill(ServerSkill skill)
    {
        this.skill = skill;

        SetVisiable(true);
        SetActive(true);
    }

    public bool Play()
    {
        if (isEnable && skill != null)
        {
            return skill.Play();
        }

        return false;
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

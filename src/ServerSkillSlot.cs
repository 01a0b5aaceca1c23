/// <summary>
/// Holds at most one skill and two flags. A play goes through only when the slot is both visible
/// and active, and SetupSkill binds a skill and turns both flags on. Without a skill, isImmediate
/// reads false and Play returns false.
/// </summary>
public class ServerSkillSlot
{
    private ServerSkill skill = null;

    private bool isVisible = false;
    private bool isActive = false;


    public int level = 0;

    public ServerSkillSlot()
    {
    }

    public bool isEnable
    {
        get
        {
            return isVisible && isActive;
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

    public void SetupSkill(ServerSkill skill)
    {
        this.skill = skill;

        SetVisible(true);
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

    public void SetVisible(bool value)
    {
        isVisible = value;
    }

    public void SetActive(bool value)
    {
        isActive = value;
    }
}

/// <summary>
/// One skill owned by an actor: Initialize registers a state named after the skill from the script
/// "Skill/&lt;type&gt;/&lt;name&gt;" and hands this skill to that script's initSkill hook. Setup
/// stores cooldown, rage cost and the immediate flag, with the cooldown starting at 0 so the skill
/// is ready at once. Update counts the cooldown down and shows or hides its slot by rage. Play
/// switches the owner into the skill's state but leaves the cooldown alone; ResetCooldown starts
/// it.
/// </summary>
public class ServerSkill
{
    private ServerActor owner = null;

    public SkillData    data            = null;
    public int          level           = 1;
    public float        initCooldown    = 0.0f;
    public float        cooldown        = 0.0f;
    public int          requireRagePoint   = 0;
    public bool         isImmediate     = false;

    public ServerSkill(ServerActor actor)
    {

        owner = actor;
    }

    public void Initialize(SkillData data)
    {
        this.data = data;

        ServerState state = owner.RegisterState(data.name, string.Format("Skill/{0}/{1}", data.type, data.name));

        if(state != null)
        {
            state.InitSkill(this);
        }
    }

    public void Setup(float cooldown, int requireRagePoint, bool isImmediate)
    {
        this.initCooldown = cooldown;
        this.requireRagePoint = requireRagePoint;
        this.isImmediate = isImmediate;
        this.cooldown = 0.0f;
    }

    public void Update(float deltaTime)
    {
        // The cooldown can drop below 0, and Play treats any value of 0 or less as ready.
        if (cooldown > 0.0f)
        {
            cooldown -= deltaTime;
        }

        if (requireRagePoint > 0)
        {
            if (owner.ragePoint >= requireRagePoint)
            {
                owner.skillController.VisibleSlot(data.slot);
            }
            else
            {
                owner.skillController.InvisibleSlot(data.slot);
            }
        }
    }

    public bool Play()
    {
        if (cooldown <= 0.0f)
        {
            owner.ChangeState(data.name);

            return true;
        }

        return false;
    }

    public void ResetCooldown()
    {
        cooldown = initCooldown;
    }
}

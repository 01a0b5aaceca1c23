/// <summary>
/// Plain data holder; abilityType defaults to empty rather than null.
/// </summary>
public class AbilityLogData
{
    public int count;
    public int level;
    public int grade;
    public string abilityType = string.Empty;

    public AbilityLogData()
    {
    }
}

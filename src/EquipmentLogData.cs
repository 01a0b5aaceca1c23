/// <summary>
/// Holds an equipment level, grade, enchant and type name, the name defaulting to empty.
/// </summary>
public class EquipmentLogData
{
    public int level;
    public int grade;
    public int enchant;
    public string equipmentType = string.Empty;

    public EquipmentLogData()
    {
    }
}

/*
 * Represents an armor item that adds an ArmorType to EquipmentInfo's data and reports
 * ItemType.Armor. Its parts type is the PartsType member with the same name as its armor type.
 * Loading and saving run the base class first, then read or write the type as its enum name.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class ArmorInfo : EquipmentInfo
{
    public ArmorType type;

    public ArmorInfo()
    {
    }

    public override ItemType GetItemType()
    {
        return ItemType.Armor;
    }

    public override PartsType GetPartsType()
    {
        // Throws ArgumentException if PartsType has no member named like the current ArmorType
        // value.
        return (PartsType)Enum.Parse(typeof(PartsType), type.ToString());
    }

    public override void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            base.LoadFromJsonData(jdata);

            if (jdata["type"] != null)
            {
                type = (ArmorType)Enum.Parse(typeof(ArmorType), (string)jdata["type"]);
            }
        }
    }

    public override JsonData SaveToJsonData()
    {
        JsonData data = base.SaveToJsonData();

        data["type"] = type.ToString();
        return data;
    }
}

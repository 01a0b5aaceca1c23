/*
 * Represents a weapon item that adds a WeaponType to EquipmentInfo's data. It reports
 * ItemType.Weapon and PartsType.Weapon whatever its type. Loading and saving go to the base class
 * first, then handle the type as its enum name. Enum.Parse throws on an unknown name.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class WeaponInfo : EquipmentInfo
{
    public WeaponType type;

    public WeaponInfo()
    {
    }

    public override ItemType GetItemType()
    {
        return ItemType.Weapon;
    }

    public override PartsType GetPartsType()
    {
        return PartsType.Weapon;
    }

    public override void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            base.LoadFromJsonData(jdata);

            if (jdata["type"] != null)
            {
                type = (WeaponType)Enum.Parse(typeof(WeaponType), (string)jdata["type"]);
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

/*
 * Represents a currency amount with a CurrencyType, an id and a value, reported through ItemInfo
 * as ItemType.Currency with the value as its count. It starts at CurrencyType.None with zero id
 * and value. Loading replaces only the fields whose JSON entry is non-null, and saving writes the
 * type as its enum name.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class CurrencyInfo : ItemInfo
{
    public CurrencyType type;
    public int id;
    public int value;

    public CurrencyInfo()
    {
        type = CurrencyType.None;
        value = 0;
        id = 0;
    }

    public override ItemType GetItemType()
    {
        return ItemType.Currency;
    }

    public override int GetItemId()
    {
        return id;
    }

    public override int GetItemCount()
    {
        return value;
    }

    public override void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["type"] != null)
            {
                // Enum.Parse throws ArgumentException on a name that is no CurrencyType member.
                type = (CurrencyType)Enum.Parse(typeof(CurrencyType), (string)jdata["type"]);
            }

            if (jdata["id"] != null)
            {
                id = (int)jdata["id"];
            }

            if (jdata["value"] != null)
            {
                value = (int)jdata["value"];
            }
        }
    }

    public override JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["type"] = type.ToString();
        data["id"] = id;
        data["value"] = value;
        return data;
    }
}

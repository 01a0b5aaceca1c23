/*
 * Represents a consumable item made of an id and an ev_int count, which ItemInfo reports as
 * ItemType.Consumable with that id and count. Clone builds a new instance with the same two
 * values. LoadFromJsonData keeps any field whose entry is null, and SaveToJsonData writes both
 * fields, casting count to int.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class ConsumableInfo : ItemInfo
{
    public int id;
    public ev_int count = 0;

    public ConsumableInfo()
    {
    }

    public ConsumableInfo Clone()
    {
        return new ConsumableInfo { id = id, count = count };
    }

    public override ItemType GetItemType()
    {
        return ItemType.Consumable;
    }

    public override int GetItemId()
    {
        return id;
    }

    public override int GetItemCount()
    {
        return (int)count;
    }

    public override void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["id"] != null)
            {
                id = (int)jdata["id"];
            }

            if (jdata["count"] != null)
            {
                count = (int)jdata["count"];
            }
        }
    }

    public override JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["id"] = id;
        data["count"] = (int)count;
        return data;
    }
}

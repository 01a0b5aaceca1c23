/*
 * Represents a stackable item with an id and a count held in ev_int, exposed through ItemInfo as
 * ItemType.Combinable. Clone copies both fields into a new instance. Loading overwrites only the
 * fields whose JSON entry is non-null, and saving writes both fields, with count cast to a plain
 * int.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class CombinableInfo : ItemInfo
{
    public int id;
    public ev_int count = 0;

    public CombinableInfo()
    {
    }

    public CombinableInfo Clone()
    {
        return new CombinableInfo { id = id, count = count };
    }

    public override ItemType GetItemType()
    {
        return ItemType.Combinable;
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

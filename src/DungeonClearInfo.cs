/*
 * Pairs an id with a score held in ev_int and reads or writes both as LitJson fields. A null entry
 * leaves its field as it was, and the score is saved as a plain int.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class DungeonClearInfo
{
    public int id;
    public ev_int score = 0;

    public DungeonClearInfo()
    {
    }

    public void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["id"] != null)
            {
                id = (int)jdata["id"];
            }

            if (jdata["score"] != null)
            {
                score = (int)jdata["score"];
            }
        }
    }

    public JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["id"] = id;
        data["score"] = (int)score;
        return data;
    }
}

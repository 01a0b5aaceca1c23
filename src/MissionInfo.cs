/*
 * Stores a mission's id, MissionType, progress value and reward flag, with the last two held in
 * ev_ wrapper types, and converts them to and from LitJson. Loading skips any key whose entry is
 * null and leaves that field unchanged. Saving writes all four fields, the type as its enum name
 * and the wrappers cast to int and bool.
 */
using System;
using Security;
using LitJson;


[Serializable]
public class MissionInfo
{
    public int id;
    public MissionType missionType;
    public ev_int value = 0;
    public ev_bool isReward = false;

    public MissionInfo()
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

            if (jdata["missionType"] != null)
            {
                // Throws ArgumentException if the string is not a MissionType member name.
                missionType = (MissionType)Enum.Parse(typeof(MissionType), (string)jdata["missionType"]);
            }

            if (jdata["value"] != null)
            {
                value = (int)jdata["value"];
            }

            if (jdata["isReward"] != null)
            {
                isReward = (bool)jdata["isReward"];
            }
        }
    }

    public JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["id"] = id;
        data["missionType"] = missionType.ToString();
        data["value"] = (int)value;
        data["isReward"] = (bool)isReward;
        return data;
    }
}

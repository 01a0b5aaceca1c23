/*
 * Stores one achievement's id, completion type, progress value, phase and reward flag, and moves
 * them to and from LitJson objects. Loading replaces a field only when its JSON entry is non-null,
 * so any other field keeps its current value. Saving writes all five fields, with the enum as its
 * name string and the ev_ wrapped fields cast back to plain int and bool.
 */
using System;
using Security;
using LitJson;


[Serializable]
public class AchievementInfo
{
    public int id;
    public CompleteType completeType;
    public ev_int value = 0;
    public ev_int phase = 0;
    public ev_bool isReward = false;

    public AchievementInfo()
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

            if (jdata["completeType"] != null)
            {
                // Enum.Parse throws ArgumentException if the stored string names no CompleteType
                // member.
                completeType = (CompleteType)Enum.Parse(typeof(CompleteType), (string)jdata["completeType"]);
            }

            if (jdata["value"] != null)
            {
                value = (int)jdata["value"];
            }

            if (jdata["phase"] != null)
            {
                phase = (int)jdata["phase"];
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
        data["completeType"] = completeType.ToString();
        data["value"] = (int)value;
        data["phase"] = (int)phase;
        data["isReward"] = (bool)isReward;
        return data;
    }
}

/*
 * Holds a user id and name as a key. Reset sets them back to zero and empty, and Copy takes both
 * from another instance. It reads and writes both as LitJson fields and keeps a field when its
 * entry is null. RankListData is a separate plain record with a user id, level, score and name.
 */
using Security;
using LitJson;


public class RankRecordKeyData
{
    public int userID;
    public string name = string.Empty;

    public RankRecordKeyData()
    {
    }

    public void Reset()
    {
        userID = 0;
        name = string.Empty;
    }

    public void Copy(RankRecordKeyData data)
    {
        // The data argument must not be null.
        userID = data.userID;
        name = data.name;
    }

    public void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["userID"] != null)
            {
                userID = (int)jdata["userID"];
            }

            if (jdata["name"] != null)
            {
                name = (string)jdata["name"];
            }
        }
    }

    public JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["userID"] = userID;
        data["name"] = name;

        return data;
    }
}

public class RankListData
{
    public int userID;
    public int level;
    public int score;
    public string name = string.Empty;

    public RankListData()
    {
    }
}

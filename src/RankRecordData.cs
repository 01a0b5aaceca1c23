/*
 * Keeps three season names as ev_string values, all starting empty, with helpers to copy, reset
 * and serialize them. Copy takes all three names from another instance, LoadToDefault empties
 * them, and BackupToPrev moves the last record name into the previous slot without touching the
 * others. Loading reads a name only when its entry is non-null, and saving casts each ev_string
 * back to string.
 */
using Security;
using LitJson;


public class RankRecordData
{
    public ev_string lastRecordSeasonName = string.Empty;
    public ev_string prevRecordSeasonName = string.Empty;
    public ev_string lastRewardSeasonName = string.Empty;

    public RankRecordData()
    {
    }

    public void Copy(RankRecordData data)
    {
        // The data argument must not be null, since its fields are read directly.
        lastRecordSeasonName = data.lastRecordSeasonName;
        prevRecordSeasonName = data.prevRecordSeasonName;
        lastRewardSeasonName = data.lastRewardSeasonName;
    }

    public void BackupToPrev()
    {
        // This keeps the earlier name only if it runs before lastRecordSeasonName is replaced. If
        // last is "S1", prev becomes "S1", and a later record can then set last to "S2". Called
        // afterwards, it would make both slots equal.
        prevRecordSeasonName = lastRecordSeasonName;
    }

    public void LoadToDefault()
    {
        // lastRewardSeasonName is cleared as well, unlike in BackupToPrev, which leaves it alone.
        lastRecordSeasonName = string.Empty;
        prevRecordSeasonName = string.Empty;
        lastRewardSeasonName = string.Empty;
    }

    public void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["lastRecordSeasonName"] != null)
            {
                lastRecordSeasonName = (string)jdata["lastRecordSeasonName"];
            }

            if (jdata["prevRecordSeasonName"] != null)
            {
                prevRecordSeasonName = (string)jdata["prevRecordSeasonName"];
            }

            if (jdata["lastRewardSeasonName"] != null)
            {
                lastRewardSeasonName = (string)jdata["lastRewardSeasonName"];
            }
        }
    }

    public JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        // Each ev_string is cast to string because JsonData is given plain strings.
        data["lastRecordSeasonName"] = (string)lastRecordSeasonName;
        data["prevRecordSeasonName"] = (string)prevRecordSeasonName;
        data["lastRewardSeasonName"] = (string)lastRewardSeasonName;

        return data;
    }
}

/*
 * Tracks when an ad product can next be viewed, taking the current time from UnbiasedTime, and
 * converts that state to and from a small serializable record. AdvertisementSaveData holds the
 * product id and the ready time as a string. AdvertisementInfo keeps the ready time as a DateTime
 * plus an isViewEnable flag. The flag is recomputed after loading, after AddCoolTime and, while it
 * is still false, on each Update. GetSaveData writes the time in round-trip form, which the
 * loading constructor parses back.
 */
using System;
using LitJson;

[Serializable]
public class AdvertisementSaveData
{
    public int productId;
    public string viewEnableTime;

    public AdvertisementSaveData()
    {

    }

    public void LoadFromJsonData(JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["productId"] != null)
            {
                productId = (int)jdata["productId"];
            }

            if (jdata["viewEnableTime"] != null)
            {
                viewEnableTime = (string)jdata["viewEnableTime"];
            }
        }
    }

    public JsonData SaveToJsonData()
    {
        JsonData data = new JsonData();

        data["productId"] = productId;
        data["viewEnableTime"] = viewEnableTime;
        return data;
    }
}

public class AdvertisementInfo
{
    public int productId;
    public bool isViewEnable = false;
    public DateTime viewEnableTime = new DateTime();

    public AdvertisementInfo(int productId)
    {
        // The ready time is set to now, but the flag is not recomputed here, so isViewEnable stays
        // false until the first Update or AddCoolTime.
        this.productId = productId;
        this.viewEnableTime = UnbiasedTime.Instance.Now();
    }

    public AdvertisementInfo(AdvertisementSaveData saveData)
    {
        this.productId = saveData.productId;
        // An empty or missing saved time makes the ad viewable at once, because the time becomes
        // now before UpdateIsViewEnable runs.
        if (String.IsNullOrEmpty(saveData.viewEnableTime))
        {
            this.viewEnableTime = UnbiasedTime.Instance.Now();
        }
        else
        {
            // Reads the string written by GetSaveData: DateTime.Parse with the current culture
            // reads its round-trip form under any culture, and a time saved earlier in the
            // device's culture.
            this.viewEnableTime = DateTime.Parse(saveData.viewEnableTime);
        }
        UpdateIsViewEnable();
    }

    public void Update()
    {
        // Update only ever turns the flag on. Only AddCoolTime, or a new instance, can make it
        // false again.
        if (isViewEnable == false)
        {
            UpdateIsViewEnable();
        }
    }

    public void AddCoolTime(float time)
    {
        DateTime now = UnbiasedTime.Instance.Now();
        // The ready time is capped at the start of the next day. With now at 23:50 and time at
        // 1200 seconds, the result of 00:10 the next day is cut back to 00:00.
        DateTime maxTime = now.Date.AddDays(1).Date;
        viewEnableTime = now.AddSeconds(time);
        if (viewEnableTime >= maxTime)
        {
            viewEnableTime = maxTime;
        }
        UpdateIsViewEnable();
    }

    public int GetCoolTime()
    {
        if (isViewEnable == false)
        {
            // Returns the seconds left, truncated toward zero. This can be zero or negative if the
            // ready time has passed since the flag was last updated.
            return (int)(viewEnableTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        }
        return 0;
    }

    private void UpdateIsViewEnable()
    {
        // Equal times count as viewable.
        isViewEnable = viewEnableTime <= UnbiasedTime.Instance.Now();
    }

    public AdvertisementSaveData GetSaveData()
    {
        return new AdvertisementSaveData()
        {
            productId = productId,
            viewEnableTime = viewEnableTime.ToString("o"),
        };
    }
}

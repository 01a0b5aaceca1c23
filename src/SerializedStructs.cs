using System;
using Security;

/// <summary>
/// 캐릭터 업그레이드 필요량
/// </summary>
[Serializable]
public class UpgradeRequirement
{
    public int gold;                    // 필요 골드
    /// <summary>
    /// ids and counts are paired by index, four of each.
    /// </summary>
    public int[] ids = new int[4];      // 필요 조각 id
    public int[] counts = new int[4];   // 필요 조각 수량
}

/// <summary>
/// 아이템 정보
/// </summary>
[Serializable]
public class ItemInfo
{
    public ItemInfo()
    {

    }

    /// <summary>
    /// 아이템 종류를 리턴한다.
    /// </summary>
    public virtual ItemType GetItemType()
    {
        return ItemType.None;
    }

    /// <summary>
    /// 아이템 아이디를 리턴한다.
    /// </summary>
    public virtual int GetItemId()
    {
        return 0;
    }

    /// <summary>
    /// 아이템의 수량을 리턴한다.
    /// </summary>
    public virtual int GetItemCount()
    {
        return 0;
    }

    /// <summary>
    /// 아이템 장착 여부를 리턴한다.
    /// </summary>
    public bool IsEquipable()
    {
        switch (GetItemType())
        {
            case ItemType.Weapon:
            case ItemType.Armor:
            case ItemType.Avatar:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Json 데이터로 부터 읽는다.
    /// </summary>
    public virtual void LoadFromJsonData(LitJson.JsonData jdata)
    {

    }

    /// <summary>
    /// Json 데이터로 저장한다.
    /// </summary>
    public virtual LitJson.JsonData SaveToJsonData()
    {
        return null;
    }
}

/// <summary>
/// 능력 정보
/// </summary>
[Serializable]
public class AbilityInfo : ItemInfo
{
    public int id = 0;
    public AbilityType type;
    public ev_int count = 0;
    public ev_int grade = 1;
    public ev_int level = 1;

    public AbilityInfo()
    {

    }

    public override ItemType GetItemType()
    {
        return ItemType.Ability;
    }

    public override int GetItemId()
    {
        return id;
    }

    public override int GetItemCount()
    {
        return count;
    }

    public AbilityStats GetAbilityStats()
    {
        return new AbilityStats() { id = id, level = level, grade = grade };
    }

    public override void LoadFromJsonData(LitJson.JsonData jdata)
    {
        if (jdata != null)
        {
            // A missing key throws in LitJson rather than returning null, so each field in the
            // source JSON must be present.
            if (jdata["id"] != null)
            {
                id = (int)jdata["id"];
            }
            if (jdata["count"] != null)
            {
                count = (int)jdata["count"];
            }
            if (jdata["type"] != null)
            {
                // The type must be stored by enum name; an unknown name throws.
                type = (AbilityType)System.Enum.Parse(typeof(AbilityType), (string)jdata["type"]);
            }
            if (jdata["grade"] != null)
            {
                grade = (int)jdata["grade"];
            }
            if (jdata["level"] != null)
            {
                level = (int)jdata["level"];
            }
        }
    }

    public override LitJson.JsonData SaveToJsonData()
    {
        LitJson.JsonData jdata = new LitJson.JsonData();

        jdata["id"] = id;
        // The ev_ fields are written as plain ints, so the JSON shows their real values.
        jdata["count"] = (int)count;
        jdata["type"] = type.ToString();
        jdata["grade"] = (int)grade;
        jdata["level"] = (int)level;

        return jdata;
    }
}

/// <summary>
/// 경험치 정보
/// </summary>
[Serializable]
public class ExpInfo : ItemInfo
{
    public int value = 0;

    public ExpInfo()
    {

    }

    /// <summary>
    /// 아이템 종류를 리턴한다.
    /// </summary>
    public override ItemType GetItemType()
    {
        return ItemType.Exp;
    }

    /// <summary>
    /// 아이템의 수량을 리턴한다.
    /// </summary>
    public override int GetItemCount()
    {
        return value;
    }

    /// <summary>
    /// Json 데이터로 부터 읽는다.
    /// </summary>
    public override void LoadFromJsonData(LitJson.JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["value"] != null)
            {
                value = (int)jdata["value"];
            }
        }
    }

    /// <summary>
    /// Json 데이터로 저장한다.
    /// </summary>
    public override LitJson.JsonData SaveToJsonData()
    {
        LitJson.JsonData jdata = new LitJson.JsonData();

        jdata["value"] = value;

        return jdata;
    }
}

/// <summary>
/// 장비 정보
/// </summary>
[Serializable]
public class EquipmentInfo : ItemInfo
{
    public int uid = 0;                 // 고유 아이디
    public int id = 0;                  // 장비 아이디
    public ev_int grade = 0;            // 등급
    public ev_int level = 0;            // 강화 단계
    public ev_int enhance = 0;          // 강화 레벨
    public ev_ushort enhanceFailCount = 0;   // 강화 실패 횟수

    public EquipmentInfo()
    {

    }

    /// <summary>
    /// 아이템 아이디를 리턴한다.
    /// </summary>
    public override int GetItemId()
    {
        return id;
    }

    /// <summary>
    /// 파츠 종류를 리턴한다.
    /// </summary>
    public virtual PartsType GetPartsType()
    {
        return PartsType.Headgear;
    }

    /// <summary>
    /// Json 데이터로 부터 읽는다.
    /// </summary>
    public override void LoadFromJsonData(LitJson.JsonData jdata)
    {
        if (jdata != null)
        {
            if (jdata["uid"] != null)
            {
                uid = (int)jdata["uid"];
            }
            if (jdata["id"] != null)
            {
                id = (int)jdata["id"];
            }
            if (jdata["grade"] != null)
            {
                grade = (int)jdata["grade"];
            }
            if (jdata["level"] != null)
            {
                level = (int)jdata["level"];
            }
            if (jdata["enhance"] != null)
            {
                enhance = (int)jdata["enhance"];
            }
            if (jdata["enhanceFailCount"] != null)
            {
                // The value is read as an int and narrowed to ushort, so out-of-range values wrap,
                // for example 65536 becomes 0.
                enhanceFailCount = (ushort)((int)jdata["enhanceFailCount"]);
            }
        }
    }

    /// <summary>
    /// Json 데이터로 저장한다.
    /// </summary>
    public override LitJson.JsonData SaveToJsonData()
    {
        LitJson.JsonData jdata = new LitJson.JsonData();

        jdata["uid"] = uid;
        jdata["id"] = id;
        jdata["grade"] = (int)grade;
        jdata["level"] = (int)level;
        jdata["enhance"] = (int)enhance;
        jdata["enhanceFailCount"] = (int)(ushort)enhanceFailCount;

        return jdata;
    }
}

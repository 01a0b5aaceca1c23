/*
 * Represents an avatar item that reports ItemType.Avatar and PartsType.Avatar. It adds no fields,
 * so loading and saving pass straight to EquipmentInfo.
 */
using System;
using Security;
using LitJson;

[Serializable]
public class AvatarInfo : EquipmentInfo
{
    public AvatarInfo()
    {
    }

    public override ItemType GetItemType()
    {
        return ItemType.Avatar;
    }

    public override PartsType GetPartsType()
    {
        return PartsType.Avatar;
    }

    public override void LoadFromJsonData(JsonData jdata)
    {
        base.LoadFromJsonData(jdata);
    }

    public override JsonData SaveToJsonData()
    {
        return base.SaveToJsonData();
    }
}

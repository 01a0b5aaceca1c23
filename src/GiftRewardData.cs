/*
 * Pairs a GiftRewardType with a list of ItemData that starts empty rather than null.
 */
using System.Collections.Generic;

public class GiftRewardData
{
    public GiftRewardType rewardType;
    public List<ItemData> rewardItemList = new List<ItemData>();

    public GiftRewardData()
    {
    }
}

using System;

#region Item
/// <summary>
/// An item as tables and server replies name it.
/// </summary>
[Serializable]
public class ItemData
{
	public ItemType type;
	public int itemId;
	public int grade;
	public int count;
}
#endregion

#region Reward
/// <summary>
/// One entry of a reward list: per slot one entry is rolled, weighted by ratio.
/// </summary>
[Serializable]
public class RewardData
{
	public int id;
	public int slot;
	public ItemData item;
	public int ratio;
}
#endregion

#region Product
[Serializable]
public class ProductData
{
	public int id;
	public ProductType type;
	public int period;
	public BuyType buyType;
	/// <summary>
	/// Text; a number for game-money buys.
	/// </summary>
	public string price;
	public int sortNo;
	public AcquireCashType cashType;
	public int rewardID;
	public ItemData item;
}
#endregion

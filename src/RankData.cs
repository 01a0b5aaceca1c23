using System;

/// <summary>
/// The player's place in one ranking, as the ranking server sends it: rank of count players.
/// </summary>
[Serializable]
public class RankData
{
	public RankType type;
	public int rank;
	public int count;
	public int score;
}

[Serializable]
public class RankRewardData
{
	public RankType rankType;
	public int grade;
	public string textKey;
	public RankConditionType conditionType;
	public int conditionValue;
	public ItemData[] rewardItems = new ItemData[2];
}

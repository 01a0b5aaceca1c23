using System;

/// <summary>
/// One phase of an achievement.
/// </summary>
[Serializable]
public class AchievementData
{
	public int id;
	public CompleteType completeType;
	public int phase;
	public int completeValue;
	public ItemData[] rewardItems = new ItemData[2];
}

/*
 * Rank reward row. Init creates two item buttons under the grid. Setup fills the title, the rank
 * condition text and those buttons from a RankRewardData, and hides the row when given null.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonRankReward : MonoBehaviour
{
    [SerializeField] private UILabel label_title_ = null;
    [SerializeField] private UILabel label_rank_ = null;
    [SerializeField] private UIGrid grid_ = null;

    private List<UIButtonItemData> buttonList = new List<UIButtonItemData>();

    public void Init()
    {
        // Setup reads rewardItems at these same indices, so Init must run first and rewardItems
        // needs at least two entries.
        for(int i = 0; i < 2; ++i)
        {
            buttonList.Add(UIButtonItemData.CreateButton<UIButtonItemData>(grid_.transform, 1f));
        }

		grid_.Reposition();
    }

    public void Setup(RankRewardData data)
    {
        if(data == null)
        {
            // Only hides the row; a later Setup with data does not show it again.
            gameObject.SetActive(false);
            return;
        }
        label_title_.text = Localization.Get(data.textKey);
        label_rank_.text = Utility.GetRankConditionName(data.conditionType, data.conditionValue);

        for(int i = 0 ; i < buttonList.Count ; ++i)
            buttonList[i].Setup(data.rewardItems[i]);
    }
}

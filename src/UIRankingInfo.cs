/*
 * Fills one ranking entry's title, rank, grade and score labels. The userID overload finds the
 * user's entry in RankingManager. It forwards the entry's rank, the group's entry count and the
 * entry's score to the second overload. If either the group or the entry is missing, the labels
 * stay as they are.
 */
using UnityEngine;

public class UIRankingInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel label_title_;

    [SerializeField]
    private UILabel label_rank_;

    [SerializeField]
    private UILabel label_grade_;

    [SerializeField]
    private UILabel label_score_;
    
    public void Setup(RankType rank_type, int userID)
    {
        var rank_item_group = RankingManager.Instance.GetRankItemGroupByType(rank_type);
        if (rank_item_group == null)
        {
            return;
        }

        var rank_item = rank_item_group.GetRankItemByUserID(userID);
        if (rank_item == null)
        {
            return;
        }

        Setup(rank_type, rank_item.rank, rank_item_group.GetCountOfRankItem(), rank_item.score);
    }

    public void Setup(RankType rank_type, int rank, int count, int score)
    {
        // The title key is the lower-cased enum name followed by "_ranking".
        label_title_.text = Localization.Get(string.Format("{0}_ranking", rank_type.ToString().ToLower()));
        label_rank_.text = Utility.GetRankAndPercentText(rank, count);
        label_grade_.text = Utility.GetRankGradeText(rank_type, rank, count);
        label_score_.text = Utility.GetRankScroeText(rank_type, score);
    }
}

/*
 * Ranking row that writes the rank, the name and a score text formatted for the rank type, or
 * hides itself when the item is null.
 */
using UnityEngine;

public class UIButtonRanking : MonoBehaviour
{
    [SerializeField] private UILabel label_rank_ = null;
    [SerializeField] private UILabel label_score_ = null;
    [SerializeField] private UILabel label_name_ = null;

    public void Setup(RankType type, RankItem item)
    {
        if(item == null)
        {
            gameObject.SetActive(false);
            return;
        }

        label_rank_.text = Utility.GetRankText(item.rank);
        label_name_.text = item.name;
        label_score_.text = Utility.GetRankScroeText(type, item.score);
    }
}

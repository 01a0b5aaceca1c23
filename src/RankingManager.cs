/*
 * Keeps a leaderboard for each RankType. RankingManager.LoadFromServerData clears all groups, then
 * for each type from AreaRecord to Reborn fills a RankItemGroupImpl from the server list and
 * applies the caller's own record. UpdateMyRankData later changes the caller's score locally. Each
 * group keeps items in a dictionary keyed by user ID for lookup, and in a list that RefreshRank
 * sorts by descending score and renumbers from 1.
 */
using System;
using System.Collections.Generic;

public interface RankItem
{
    int userID { get; }
    int rank { get; }
    int score { get; }
    string name { get; }
}

public interface RankItemGroup
{
    int GetCountOfRankItem();
    RankItem GetRankItemByIndex(int index);
    RankItem GetRankItemByUserID(int user_id);
}

/// <summary>
/// A mutable RankItem, so groups can rewrite rank and score in place.
/// </summary>
public class RankItemImpl : RankItem
{
    private int user_id_;
    private int rank_;
    private int score_;
    private string name_ = string.Empty;

    public int userID
    {
        get { return user_id_; }
        set { user_id_ = value; }
    }
    public int rank
    {
        get { return rank_; }
        set { rank_ = value; }
    }

    public int score
    {
        get { return score_; }
        set { score_ = value; }
    }

    public string name
    {
        get { return name_; }
        set { name_ = value; }
    }
};

public class RankItemGroupImpl : RankItemGroup
{
    private RankType rank_type_;
    private int rank_user_count_;
    /// <summary>
    /// The dictionary and the list hold the same item objects: one for lookup by user ID, the other
    /// for sorted order.
    /// </summary>
    private Dictionary<int, RankItemImpl> rank_item_dict_ = new Dictionary<int, RankItemImpl>();
    private List<RankItemImpl> rank_item_list_ = new List<RankItemImpl>();
    /// <summary>
    /// The caller's own record. It is the dictionary's object when the user is listed, otherwise a
    /// separate item kept in neither collection.
    /// </summary>
    private RankItemImpl my_rank_item_;

    public void Init()
    {

    }

    public void UnInit()
    {
        rank_item_list_.Clear();
        rank_item_dict_.Clear();
    }

    public RankType rankType { get { return rank_type_; } set { rank_type_ = value; } }
    public int rankUserCount { get { return rank_user_count_; } set { rank_user_count_ = value; } }

    public int GetCountOfRankItem()
    {
        return rank_item_list_.Count;
    }

    public RankItem GetRankItemByIndex(int index)
    {
        if (index < rank_item_list_.Count)
        {
            return rank_item_list_[index];
        }

        return null;
    }

    public RankItem GetRankItemByUserID(int user_id)
    {
        RankItemImpl item = null;

        // 내 기록 순위가 있으면 내 기록 리턴.
        if(my_rank_item_ != null && my_rank_item_.userID == user_id)
        {
            return my_rank_item_;
        }

        // 순위표에 있는 사용자면 리턴.
        if(rank_item_dict_.TryGetValue(user_id, out item))
        {
            return item;
        }


        return null;
    }

    /// <summary>
    /// 마이랭킹 데이터를 갱신함.
    /// </summary>
    /// <param name="user_id"></param>
    /// <param name="name"></param>
    /// <param name="score"></param>
    public void UpdateMyRankData(int user_id, string name, int score, int rank)
    {
        // 기존에 dictionary 에 경우라면 여기서 업데이트 해줌.
        if(rank_item_dict_.TryGetValue(user_id, out my_rank_item_) == false)
        {
            // 없다면 new 해줌.
            my_rank_item_ = new RankItemImpl();
            // On a miss TryGetValue has set my_rank_item_ to null, so a fresh item is made; it is
            // not added to the dictionary or list.
            my_rank_item_.userID = user_id;
        }

        my_rank_item_.name = name;
        my_rank_item_.score = score;
        
        // 서버에서 받은 rank 가 유효 한 경우.
        if(rank != -2)
        {
            // A value of -2 keeps the current rank; RankingManager.UpdateMyRankData always passes
            // -2.
            my_rank_item_.rank = rank;
        }
        
        // RefreshRank renumbers only listed items, so a listed own record gets its list position,
        // while an unlisted one keeps the rank set above.
        RefreshRank();
    }

    public void LoadFromServerData(int my_user_id, string name, List<RankListData> rank_list_data)
    {

        for (int i = 0; i < rank_list_data.Count; ++i)
        {
            RankListData data = rank_list_data[i];

            RankItemImpl item = null;

            // Existing IDs are updated in place, so duplicate user IDs in one server list yield a
            // single item holding the later entry's data.
            if (rank_item_dict_.TryGetValue(data.userID, out item) == false)
            {
                item = new RankItemImpl();
                rank_item_dict_.Add(data.userID, item);
            }

            item.userID = data.userID;
            // Rank is reset to 0 here and then assigned by position in RefreshRank.
            item.rank = 0;
            item.name = data.name;
            item.score = data.score;
        }

        // The list is not cleared here; RankingManager.LoadFromServerData builds new groups on
        // each load.
        rank_item_list_.AddRange(rank_item_dict_.Values);

        RefreshRank();
    }

    /// <summary>
    /// 새로 고침
    /// </summary>
    public void RefreshRank()
    {
        rank_item_list_.Sort((RankItemImpl lhs, RankItemImpl rhs) =>
            {
                // Sorts by descending score. For example, scores 50, 80, 80 become 80, 80, 50 with
                // ranks 1, 2, 3, so tied scores get different ranks, and List.Sort does not keep
                // their relative order.
                return rhs.score.CompareTo(lhs.score); // 점수로 내림차순
            });

        for (int i = 0; i < rank_item_list_.Count; ++i)
        {
            rank_item_list_[i].rank = i + 1;
        }
    }
}

/// <summary>
/// 랭킹
/// </summary>
public class RankingManager
{
    private static RankingManager instance_ = null;
    public static RankingManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new RankingManager();
            }

            return instance_;
        }
    }

    private DateTime finish_time_;

    public DateTime finishTime
    {
        get { return finish_time_; }
        set { finish_time_ = value; }
    }

    Dictionary<RankType, RankItemGroupImpl> rank_group_dict_ = new Dictionary<RankType, RankItemGroupImpl>();
    List<RankItemGroupImpl> rank_group_list_ = new List<RankItemGroupImpl>();

    public void Init()
    {

    }

    public void UnInit()
    {
        rank_group_dict_.Clear();
        rank_group_list_.Clear();
    }

    public RankItemGroup GetRankItemGroupByType(RankType rank_type)
    {
        RankItemGroupImpl group = null;

        if(rank_group_dict_.TryGetValue(rank_type, out group))
        {
            return group;
        }

        return null;
    }

    /// <summary>
    /// 몇 명 중%d위
    /// </summary>
    /// <param name="rank_type"></param>
    /// <returns></returns>
    public int GetUserCountOfRanking(RankType rank_type)
    {
        RankItemGroupImpl group = null;

        if(rank_group_dict_.TryGetValue(rank_type, out group))
        {
            return group.rankUserCount;
        }

        // Returns -1 when no group is loaded for this type.
        return -1;
    }

    /// <summary>
    /// 마이 랭킹 데이터를 갱신함.
    /// </summary>
    /// <param name="rank_type"></param>
    /// <param name="user_id"></param>
    /// <param name="name"></param>
    /// <param name="score"></param>
    public void UpdateMyRankData(RankType rank_type, int user_id, string name, int score)
    {
        RankItemGroupImpl group = null;

        if(rank_group_dict_.TryGetValue(rank_type, out group))
        {
            // Passes -2, so the rank is kept unless the own record is listed, in which case
            // RefreshRank re-sorts it using the new score.
            group.UpdateMyRankData(user_id, name, score, -2);
        }
    }

    /// <summary>
    /// 서버에서 받은 데이터로 로드함.
    /// </summary>
    /// <param name="my_user_id"></param>
    /// <param name="name"></param>
    /// <param name="ack"></param>
    public void LoadFromServerData(int my_user_id, string name, Network.Packets.DownloadRankingDataAck ack)
    {
        // 랭킹 데이터 언로드
        UnInit();

        // Loads types from AreaRecord up to Reborn; ack.rankList and ack.rankData must hold an
        // entry for each of these indexes.
        for (RankType rank_type = RankType.AreaRecord; rank_type <= RankType.Reborn; ++rank_type)
        {
            RankItemGroupImpl group = null;

            // UnInit has emptied the dictionary, so each type gets a new group here.
            if (rank_group_dict_.TryGetValue(rank_type, out group) == false)
            {
                group = new RankItemGroupImpl();
                group.rankType = rank_type;

                rank_group_dict_.Add(rank_type, group);
            }

            // Server lists are indexed by the enum's integer value.
            group.LoadFromServerData(my_user_id, name, ack.rankList[(int)rank_type]);


            // 자신의 순위를 업데이트 해줌. 최종 데이터.
            RankData rankData = ack.rankData[(int)rank_type];

            group.rankUserCount = rankData.count;
            // The own record is applied after the list so it can be found in the dictionary. The
            // server rank survives only if the user is not listed, because RefreshRank renumbers
            // listed items.
            group.UpdateMyRankData(my_user_id, name, rankData.score, rankData.rank);
        }

        rank_group_list_.AddRange(rank_group_dict_.Values);
    }
}

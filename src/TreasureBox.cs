/*
 * A dungeon treasure box interaction. Setup stores the room id and hooks OnEvent as the
 * interaction handler. OnEvent rolls the room's reward, records the first item, plays the opening
 * object and shows the reward popup.
 */
using UnityEngine;

public class TreasureBox : InteractionRoom
{
    [SerializeField]
    GameObject openSequence;    // bobing 연출.

    int id;

    /// <summary>
    /// True while the collider is still enabled, which means the box has not been opened yet; with
    /// no collider it also reports true.
    /// </summary>
    public bool isReward
    {
        get
        {
            if (col != null)
                return col.enabled;

            return true;
        }
    }

	protected override void Awake()
	{
		base.Awake();

		type = InteractionType.Treasure;
        // openSequence is used here without a check, so it must be assigned.
        openSequence.SetActive(false);
	}

    public void Setup(int dungeonRoomId)
    {
        id = dungeonRoomId;
        onEvent = OnEvent;
    }

    void OnEvent()
    {
        DungeonRoomData room_data = GameData.instance.GetDungeonRoomData(id);

        if (col == null || room_data == null)
            return;

        System.Collections.Generic.List<ItemInfo> rewardItemList = CreateSystem.GetRandomItemList(room_data.rewardId);
        // If the roll yields nothing, the box stays closed and can be triggered again; otherwise
        // only the first rolled item is awarded.
        if ( rewardItemList != null && rewardItemList.Count > 0) 
        {
            col.enabled = false;

            ItemInfo rewardInfo = rewardItemList[0];
            GameInfo.treasureList.Add(rewardInfo);

            openSequence.SetActive(true);
            InteractionDeActive();

            UIPanelTreasurePopup panel = UISystem.instance.ShowPanel<UIPanelTreasurePopup>("Panel Treasure Popup", false);

            if (panel != null)
                panel.Setup(rewardInfo);

            Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}

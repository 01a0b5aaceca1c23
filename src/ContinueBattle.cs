/*
 * Runs the checks before entering a dungeon in infinite mode: enough stamina, then buying with
 * gold any selected consumables that are out of stock, and finally the dungeon entry.
 * StartProcessor queues the two checks on a SequenceProcessor. Each check calls either NextProcess
 * or FailProcess, and OnJoinDungeon receives a success flag at the end. Failures show a message
 * box whose OK button calls onExitDungeon.
 */
using UnityEngine;

public class ContinueBattle : Util.MonoSingleton<ContinueBattle>
{
    SequenceProcessor processor = new SequenceProcessor();

    int dungeonId;

    Callback onExitDungeon;

    public void Init()
    {
    }

    public void UnInit()
    {
    }

    public void StartProcessor(int id, Callback onExitDungeon = null)
    {
        dungeonId = id;

        this.onExitDungeon = onExitDungeon;

        processor.Clear();

        processor.Add(OnStaminaCheck);
        processor.Add(OnConsumableCheck);

        processor.Start(OnJoinDungeon);
    }

    void OnStaminaCheck()
    {
        // Fewer than three recharge points fails the run; a total of 2, for example, stops here.
        if(Singleton<Rechargeable>.Instance.currentTotalCount < 3)
        {
            FailProcess(() => Utility.ShowMessageBox(Localization.Get("infinity_mode"), Localization.Get("infinity_mode_msg5"), MessageBoxType.OK, onExitDungeon));
        }
        else
        {
            processor.NextProcess();
        }
    }

    void OnConsumableCheck()
    {
        int totalGold = 0;

        // The shared purchase list is rebuilt on each run; an id that is selected twice with none
        // owned is priced and queued twice.
        GameInfo.buyConsumableList.Clear();

        for(int i = 0; i < GameInfo.selectedConsumableList.Count; i++)
        {
            if(GameInfo.GetConsumableCount(GameInfo.selectedConsumableList[i]) <= 0)
            {
                int consumableId = GameInfo.selectedConsumableList[i];

                var consumableData = GameData.instance.GetConsumableData(consumableId);

                // Example: two missing consumables priced 100 and 50 give a total of 150. With 120
                // gold the run fails; with 200 gold the purchase goes ahead and NextProcess runs
                // as its callback.
                totalGold += consumableData.price;

                GameInfo.buyConsumableList.Add(consumableData.id);
            }
        }

        if(GameInfo.buyConsumableList.Count <= 0)
        {
            processor.NextProcess();
        }
        else if(GameInfo.GetCurrencyCount(CurrencyType.Gold) < totalGold)
        {
            FailProcess(() => Utility.ShowMessageBox(Localization.Get("infinity_mode"), Localization.Get("infinity_mode_msg6"), MessageBoxType.OK, onExitDungeon));
        }
        else
        {
            ActionManager.instance.BuyConsumable(GameInfo.buyConsumableList, totalGold, processor.NextProcess);
        }
    }

    void OnJoinDungeon(bool isSuccess)
    {
        var dungeonData = GameData.instance.GetDungeonData(dungeonId);

        if(isSuccess && dungeonData != null)
        {
            ActionManager.instance.PVEGameEnter(dungeonData.id, false, GameInfo.selectedConsumableList, () =>
            {
                // These steps run only inside the entry callback, and the flag is set before the
                // scene changes.
                GameInfo.isInfinite = true;

                UISystem.instance.SetInputState(false);

                SceneLoad.Instance.MoveScene("Dungeon", "Spawn Default");
            });
        }
        else
        {
            if(onExitDungeon != null)
                onExitDungeon();
        }
    }

    void FailProcess(Callback onShowMessageBox = null)
    {
        // The processor is failed before the message box appears, and UpdateContinueBattle is
        // broadcast afterwards; no listener has to be registered.
        processor.FailProcess();

        if(onShowMessageBox != null)
            onShowMessageBox();

        Messenger.Broadcast("UpdateContinueBattle", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public override void ResetInfo()
    {
        UnInit();
    }
}

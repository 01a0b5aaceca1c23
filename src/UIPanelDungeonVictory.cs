/*
 * Result screen after a dungeon clear. Setup fills the score, time, gold and item labels and
 * grids, and starts the exp slider. When onAutoNextGame is set, Update counts autoRegameTime down
 * and calls Exit once it reaches zero. Every exit path goes through OnExit, which runs
 * onAutoNextGame, then onExit, then the scene move. OnAds plays a video and grants random reward
 * items when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelDungeonVictory : UIPanelBase
{
    public UILabel labelDungeonName = null;
    public UILabel labelScore = null;
    public UILabel labelBattleTime = null;
    public UILabel labelBestScroe = null;
    public UILabel labelExp = null;
    public UILabel labelGold = null;

    public UIGrid rewardGrid = null;
    public UIGrid treasureGrid = null;

    public UIExpSlider expSlider = null;

    public GameObject rootReward = null;
    public GameObject rootTreasure = null;
    public GameObject bestRecord = null;
    public GameObject buttonAds;

    private List<UIButtonItemInfo> rewardButtonList = null;
    private List<UIButtonItemInfo> treasureButtonList = null;

    public Callback onAutoNextGame = null;
    public Callback onExit = null;
    private float autoRegameTime;
    public Sequence sequence_1;
    public Sequence sequence_2;

    public override void Awake()
    {
        base.Awake();

        Transform trlist = rewardGrid.transform;
        // Five item buttons per grid are built once here. Setup reuses them, so Setup depends on
        // Awake having run.
        rewardButtonList = UIButtonItemBase.CreateButtonList<UIButtonItemInfo>(trlist, 5, 1f);
        trlist = treasureGrid.transform;
        treasureButtonList = UIButtonItemBase.CreateButtonList<UIButtonItemInfo>(trlist, 5, 1f);
    }

    public void Setup(string dungeonName, float dungeonScore, float dungeonBestScore, float battleTime, int exp, int gold, List<ItemInfo> rewardItemList, List<ItemInfo> treasureItemList)
    {
        // Setup restarts the auto-regame countdown from the global value.
        autoRegameTime = GlobalValues.autoRegameTime;
        // sequence_2 stays hidden until the exp slider reports completion, and it is then shown
        // whether or not a level-up happened.
        sequence_2.gameObject.SetActive(false);

        expSlider.Setup(exp, (isLevelUp) => {            
            sequence_2.gameObject.SetActive(true);                        
        });

        // The "#,0" format renders 0 as "0" and 12345 as "12,345".
        this.labelGold.text = gold.ToString("#,0");
        this.labelDungeonName.text = dungeonName;
        this.labelScore.text = dungeonScore.ToString();
        this.labelBattleTime.text = Utility.ConvertTimeScore(battleTime);
        this.labelBestScroe.text = dungeonBestScore.ToString();
        // The best-record marker shows only when the score exactly equals the best score passed
        // in.
        this.bestRecord.SetActive(dungeonScore == dungeonBestScore);

        // A null or empty reward list hides the whole reward section instead of showing empty
        // buttons.
        if (rewardItemList != null && rewardItemList.Count > 0)
        {
            rootReward.SetActive(true);
            Utility.SetupItemButtons(rewardButtonList, rewardItemList);
            rewardGrid.repositionNow = true;
        }
        else
        {
            rootReward.SetActive(false);
        }

        if(treasureItemList != null && treasureItemList.Count > 0)
        {
            rootTreasure.SetActive(true);
            Utility.SetupItemButtons(treasureButtonList, treasureItemList);
            treasureGrid.repositionNow = true;
        }
        else
        {
            rootTreasure.SetActive(false);
        }        
    }
    
    private void Update()
    {
        if (onAutoNextGame != null)
        {
            // The countdown runs only when onAutoNextGame is set. At zero or below, Exit runs once
            // and the auto-next callback is cleared.
            if (autoRegameTime > 0f)
            {
                autoRegameTime -= GameTime.deltaTime;
            }
            else
            {
                Exit();
                // Clearing the callback after Exit stops Update from exiting again on later
                // frames.
                onAutoNextGame = null;
            }
        }
    }

    public void MoveLobby()
    {
        OnExit(Util.MonoSingleton<SceneLoad>.Instance.MoveLobby);        
    }

    public void Exit()
    {
        OnExit(Util.MonoSingleton<SceneLoad>.Instance.MoveCheckpoint);
    }

    /// <summary>
    /// Order matters: the auto-next callback runs first, then onExit, then the scene move.
    /// MoveLobby also fires onAutoNextGame if it is still set.
    /// </summary>
    void OnExit(Callback onMove)
    {
        if( onAutoNextGame != null)
        {
            onAutoNextGame.Invoke();    
        }

        if (onExit != null)
        {
            onExit.Invoke();
        }

        if (onMove != null)
        {
            onMove();
        }
    }

    public void OnAds()
    {
        // The ad button is hidden and the reward rolled only inside the video-finished callback.
        // If the roll returns null, nothing is granted, but the button stays hidden.
        Util.MonoSingleton<AdvertisementView>.Instance.ShowVideo(() => {
            buttonAds.SetActive(false);

            List<ItemInfo> items = CreateSystem.GetRandomItemList(GlobalValues.advertiseRewardId);

            if( items != null)
            {
                GameInfo.IncreaseItemList(items);
                Utility.ShowRewardPopup(items, null);
            }            
        });
    }
}

/*
 * Drives the lead-in to a fight in a dungeon stage. It auto-moves toward targets in the current
 * room, closes in on an enemy, snaps both actors into facing positions, and can play an appearance
 * sequence first. BattleStart and PlayAppearance both end by starting BattleEvent. BattleEvent
 * charges the player to within 1 unit of its target, then starts the local game's battle and calls
 * OnStartBattle. The auto-activity and appearance flags are set by messages registered in OnEnable
 * and removed in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStage : StageBase
{
    protected ClientActor clientEnemy;
    protected ServerActor serverPlayer;
    protected ServerActor serverEnemy;
    protected DungeonRoom dungeonRoom;

    protected LocalGame localGame = new LocalGame();

    private bool _isInBattle = false;
    private bool _isAutoActivity = false;
    private bool isPlayingAppearance = false;

    protected Coroutine battleStartCoroutine;
    protected Coroutine battleEventCoroutine;
    protected Coroutine battleAppearCoroutine;

    /// <summary>
    /// This is a flat unit vector from player to enemy, with height zeroed so facing rotations stay
    /// level, and it falls back to -forward when either actor is missing. For example, a player at
    /// (0,0,0) and an enemy at (3,2,4) give (0.6,0,0.8).
    /// </summary>
    protected Vector3 battleMoveDirection
    {
        get
        {
            if (clientPlayer != null && clientEnemy != null)
            {
                var dir = clientEnemy.cachedTransform.position - clientPlayer.cachedTransform.position;
                dir.y = 0;

                return dir.normalized;
            }

            return -Vector3.forward;
        }
    }

    public bool isInBattle
    {
        get { return _isInBattle; }
    }

    protected virtual void OnEnable()
    {
        Messenger.AddListener("SkipAppearance", SkipAppearance);
        Messenger<bool>.AddListener("ToggleAutoActivity", ToggleAutoActivity);
        localGame.OnEnable();
    }

    protected virtual void OnDisable()
    {
        Messenger.RemoveListener("SkipAppearance", SkipAppearance);
        Messenger<bool>.RemoveListener("ToggleAutoActivity", ToggleAutoActivity);
        localGame.OnDisable();
    }

    protected override void SpawnBackground(string prefab)
    {
        base.SpawnBackground(prefab);

        // Cleared first so that a background without a DungeonRoom component leaves no stale room
        // for SearchTarget to read.
        dungeonRoom = null;

        if (background != null)
        {
            dungeonRoom = background.GetComponent<DungeonRoom>();
        }
    }

    public void SetBattleState(bool state)
    {
        _isInBattle = state;
    }

    protected void ToggleAutoActivity(bool isEnable)
    {
        _isAutoActivity = isEnable;

        // Auto attack follows the flag at once, but auto movement is only started or stopped
        // outside battle.
        serverPlayer.isAutoAttack = _isAutoActivity;

        if (!_isInBattle)
        {
            if (_isAutoActivity)
                UpdateAutoMoving();
            else
                StopAutoMoving();
        }
    }

    protected void UpdateAutoMoving()
    {
        if (_isAutoActivity)
        {
            SearchTarget();
            StartAutoMoving();
        }
    }

    protected override void SearchTarget()
    {
        base.SearchTarget();

        // The treasure box and next portal are added after the base targets, and both are skipped
        // when there is no room.
        if (dungeonRoom != null)
        {
            AddTarget(dungeonRoom.GetTreasureBox());
            AddTarget(dungeonRoom.GetNextPortal());
        }
    }

    void SkipAppearance()
    {
        isPlayingAppearance = false;
    }

    public IEnumerator PlayAppearance(MonsterData monsterData, SceneLayerType sceneLayer = SceneLayerType.BattleRoom)
    {
        isPlayingAppearance = true;

        playerCamera.SetOwner(clientEnemy);
        clientPlayer.ActiveMesh(false);
        clientEnemy.ChangeState("appearance");

        mainPanel.ChangeLayer(SceneLayerType.None, false);
        var tm = UISystem.instance.ShowPanel("Panel Appearance", false);
        tm.GetComponent<UIPanelAppearance>().Setup(monsterData);

        // Only the SkipAppearance message clears this flag in this class, so the sequence waits
        // here until that message arrives.
        while (isPlayingAppearance)
        {
            yield return null;
        }

        yield return ScreenFade.instance.StartFadeOut(0.5f);

        UISystem.instance.HidePanel(tm, false);
        mainPanel.ChangeLayer(sceneLayer, false);
        mainPanel.SetActiveChangeState(true);
        mainPanel.SetupSkillController(clientPlayer);
        mainPanel.SetupEnemy(Localization.Get(monsterData.name), monsterData.level, string.Empty, clientEnemy);
        mainPanel.SetupPlayerState(serverPlayer);

        playerCamera.StopAnimation();
        playerCamera.SetOwner(clientPlayer);

        clientPlayer.ActiveMesh(true);
        clientEnemy.ChangeState("ready");

        // The charge starts before the fade-in, so the player is already moving toward the enemy
        // when the screen returns.
        StartCoroutine(BattleEvent(battleMoveDirection));

        yield return null;

        yield return ScreenFade.instance.StartFadeIn(0.5f);
    }

    public IEnumerator BattleStart(MonsterData monsterData)
    {
        bool playReady = false;

        // Polls once per frame. Beyond 10 units the enemy sheathes, but only after it has been put
        // into ready at least once. Within 10 units it goes ready, and at 5.5 or less the loop
        // ends.
        while (true)
        {
            if (clientPlayer.targetCollisionDistance > 10f)
            {
                if (!clientEnemy.currentStateName.Contains("sheathe") && playReady)
                {
                    clientEnemy.ChangeState("sheathe");
                }
            }
            else
            {
                if (!clientEnemy.currentStateName.Contains("ready"))
                {
                    playReady = true;

                    clientEnemy.ChangeState("ready");
                }

                if (clientPlayer.targetCollisionDistance <= 5.5f)
                    break;
            }

            yield return null;
        }

        if (PlayerJoystick.current != null)
        {
            PlayerJoystick.current.Release();
        }
        else
        {
            clientPlayer.moveDirection = Vector3.zero;
            clientPlayer.ChangeState("nonbattle_idle");
        }

        clientPlayer.camRotDirection = Vector3.forward;
        mainPanel.HideJoystick();

        clientEnemy.cachedTransform.rotation = Quaternion.LookRotation(-battleMoveDirection);

        // The enemy was just turned to face -battleMoveDirection, so its forward points back
        // toward the player. This places the player 5.5 units out on that side, matching the
        // loop's exit distance and raised 0.1 upward.
        clientPlayer.cachedTransform.position = clientEnemy.cachedTransform.position + new Vector3(0, 0.1f, 0) + clientEnemy.cachedTransform.forward * 5.5f;
        clientPlayer.cachedTransform.rotation = Quaternion.LookRotation(battleMoveDirection);

        mainPanel.ChangeLayer(SceneLayerType.BattleRoom, true);
        mainPanel.SetActiveChangeState(true);
        mainPanel.SetActiveTreasureCount(false);
        mainPanel.SetupSkillController(clientPlayer);
        mainPanel.SetupEnemy(Localization.Get(monsterData.name), monsterData.level, string.Empty, clientEnemy);
        mainPanel.SetupPlayerState(serverPlayer);

        battleEventCoroutine = StartCoroutine(BattleEvent(battleMoveDirection));
    }

    public IEnumerator BattleEvent(Vector3 moveDirection)
    {
        StopAutoMoving();

        playerCamera.ChangeMode(CameraViewType.BattleRun);
        clientPlayer.moveDirection = moveDirection;

        serverPlayer.ChangeState("charge");

        // The player keeps moving along the direction set above until within 1 unit of its target.
        while (clientPlayer.targetCollisionDistance > 1f)
        {
            yield return null;
        }

        playerCamera.ChangeMode(CameraViewType.Battle);
        localGame.StartBattle();

        OnStartBattle();
    }

    /// <summary>
    /// A hook for subclasses, called once BattleEvent has started the local battle; it does nothing
    /// here.
    /// </summary>
    public virtual void OnStartBattle()
    {
    }
}

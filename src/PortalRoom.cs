/*
 * Checkpoint battle portal. On entry in infinite mode it starts the continue-battle process for
 * the current dungeon, with a callback that moves to the checkpoint. Otherwise it opens the
 * dungeon-enter panel filled with that dungeon's data. Leaving the trigger hides that panel.
 */
using DarkTonic.MasterAudio;

public class PortalRoom : PortalDefault
{
    protected override void OnEnter()
    {
        base.OnEnter();

        if(GameInfo.isInfinite)
        {
            ContinueBattle.Instance.StartProcessor(GameInfo.dungeonId, () =>
                {
                    SceneLoad.Instance.MoveCheckpoint();
                });
        }
        else
        {
            var panel = UISystem.instance.ShowPanel<UIPanelDungeonEnter>("Panel Dungeon Enter");
            
            if (panel != null)
            {
                DungeonData dungeonData = GameData.instance.GetDungeonData(GameInfo.dungeonId);
                panel.Setup(dungeonData);
            }
        }
    }

    protected override void OnExit()
    {
        base.OnExit();

        UISystem.instance.HidePanel("Panel Dungeon Enter");
    }

    protected override string GetResourcePath()
    {
        // The prefab name comes from PortalSetting and is loaded under Background by
        // PortalDefault.Start.
        return "Background/" + PortalSetting.instance.checkpointRoomSourceObject.name;
    }

    protected override UnityEngine.Vector3 GetAddPosition()
    {
        return PortalSetting.instance.checkpointRoomAddPosition;
    }
}

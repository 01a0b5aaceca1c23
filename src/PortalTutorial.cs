/*
 * Tutorial portal whose prefab and offset are chosen by its type. Its enter and exit hooks run
 * inspector-assigned EventDelegate lists; with isOnce set, each list runs only on the first enter
 * or the first exit. Entering also releases the joystick.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortalTutorial : PortalDefault
{
    public enum PortalType
    {
        DungeonRoom = 0,
        CheckpointSave = 1,
        CheckpointRoom = 2
    }

    public bool isOnce;
    public PortalType type;

    public List<EventDelegate> onEnter = new List<EventDelegate>();
    public List<EventDelegate> onExit = new List<EventDelegate>();

    /// <summary>
    /// Enter and exit are latched separately, so with isOnce an exit still fires once after the
    /// enter has been used.
    /// </summary>
    private bool isCollisionEnter;
    private bool isCollisionExit;

    protected override void OnEnter()
    {
        if(isCollisionEnter == false)
        {
            if(isOnce)
            {
                // The latch is set before Execute, so an entry triggered again from inside a
                // delegate does not rerun the list.
                isCollisionEnter = true;
            }

            EventDelegate.Execute(onEnter);

            if (PlayerJoystick.current != null)
            {
                PlayerJoystick.current.Release();
            }
        }
    }

    protected override void OnExit()
    {
        if (isCollisionExit == false)
        {
            if (isOnce)
            {
                isCollisionExit = true;
            }

            EventDelegate.Execute(onExit);
        }
    }

    protected override string GetResourcePath()
    {
        string sourceObjectName = string.Empty;

        switch (type)
        {
            case PortalType.DungeonRoom :
                sourceObjectName = PortalSetting.instance.battleSourceObject.name;
                break;

            case PortalType.CheckpointSave:
                sourceObjectName = PortalSetting.instance.saveSourceObject.name;
                break;

            case PortalType.CheckpointRoom:
                sourceObjectName = PortalSetting.instance.checkpointRoomSourceObject.name;
                break;
        }

        return "Background/" + sourceObjectName;
    }

    protected override Vector3 GetAddPosition()
    {
        Vector3 position = Vector3.zero;

        switch (type)
        {
            case PortalType.DungeonRoom:
                // DungeonRoom reuses slot 2, the third of the four portalObjectSpawnPositions.
                position = PortalSetting.instance.portalObjectSpawnPositions[2];
                break;

            case PortalType.CheckpointSave:
                position = PortalSetting.instance.saveAddPosition;
                break;

            case PortalType.CheckpointRoom:
                position = PortalSetting.instance.checkpointRoomAddPosition;
                break;
        }

        // The base returns Vector3.zero, so the result equals the chosen offset.
        return base.GetAddPosition() + position;
    }
}

/*
 * Base dungeon-entry panel: Awake hands Enter to the required UIDungeonInfo as its callback, and
 * Setup stores the dungeon data. The base Enter and OnBack do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIDungeonInfo))]
public class UIPanelDungeonEnter : UIPanelBase
{
    protected DungeonData data;
    protected UIDungeonInfo dungeonInfo;

    public override void Awake()
    {
        base.Awake();

        dungeonInfo = GetComponent<UIDungeonInfo>();
        // Enter is virtual, so UIDungeonInfo's callback reaches a subclass override.
        dungeonInfo.Initialize(Enter);
    }
    public virtual void Setup(DungeonData dungeonData)
    {
        data = dungeonData;
    }
    public virtual void Enter(bool isAdvanced, List<int> selectedConsumableList)
    {
    }
    public virtual void OnBack()
    {
    }
}

/*
 * Shows the dungeon map for the current field and lets the player pick one of its dungeons. Each
 * time the panel is enabled, it hides the previous map. It then shows the map sprite for
 * GameInfo.fieldId, creating it only once per field id and caching it in maps. Each child
 * transform of that map is bound to a pooled UIDungeonState, and dungeon id 0 is selected. While
 * enabled, the panel listens for "DungeonChoice". SetDungeon moves the toggle to the matching
 * state and opens "Panel Dungeon Enter" with that dungeon's data.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelDungeonList : UIPanelBase
{
    private UISavePosition currentMap = null;
    private UIDungeonState currentDungeon = null;

    private List<UIDungeonState> dungeonStateList = new List<UIDungeonState>();
    private Dictionary<int, UISavePosition> maps = new Dictionary<int, UISavePosition>();

    private void OnEnable()
    {
        Messenger<int>.AddListener("DungeonChoice" , SetDungeon);

        // The previously shown map is hidden and forgotten first, so that only the current field's
        // map stays visible when the field changes.
        if (currentMap != null)
        {
            currentMap.gameObject.SetActive(false);
            currentMap = null;
        }

        // A field's map is instantiated only the first time it is shown, and later enables reuse
        // it from the dictionary and show it again.
        if( !maps.TryGetValue(GameInfo.fieldId, out currentMap) )
        {
            GameObject map = GameHelper.Instantiate(string.Format("UI/Dungeon/sprite_{0}", GameInfo.fieldId)) as GameObject;

            if (map != null)
            {
                Utility.SetParent(this.transform, map.transform, false);
                map.SetActive(true);
                currentMap = map.GetComponent<UISavePosition>();
                currentMap.Initialize();
                maps.Add(GameInfo.fieldId, currentMap);
            }
        }

        if(currentMap != null)
        {
            currentMap.gameObject.SetActive(true);

            // Child index i becomes the dungeon id FieldTable.GetFieldIdToDungeonId(fieldId, i).
            // Every state starts untoggled before the selection below is applied.
            for (int i = 0; i < currentMap.childTransforms.Length; i++)
            {
                Transform child = currentMap.childTransforms[i];
                UIDungeonState state = GetDungeonState(i);
                state.Setup( child, FieldTable.GetFieldIdToDungeonId( GameInfo.fieldId, i ) );
                state.SetToggle(false);
            }

            SetDungeon(0);
        }
    }

    private void OnDisable()
    {        
        Messenger<int>.RemoveListener("DungeonChoice", SetDungeon);
    }

    private void SetDungeon( int id)
    {
        if( currentDungeon != null)
        {
            currentDungeon.SetToggle(false);
        }

        // Find returns the first state whose dungeonId equals id, or null. With no match, the old
        // toggle has already been cleared above, and no enter panel is shown.
        currentDungeon = dungeonStateList.Find( s => id == s.dungeonId);

        if( currentDungeon != null)
        {
            currentDungeon.SetToggle(true);

            UIPanelDungeonEnter panel = UISystem.instance.ShowPanel<UIPanelDungeonEnter>("Panel Dungeon Enter", false);

            if( panel != null)
            {
                panel.Setup(GameData.instance.GetDungeonData(currentDungeon.dungeonId));
            }
        }
    }

    /// <summary>
    /// States are pooled by index and shared across fields. An index past the pool instantiates a
    /// new prefab and appends it, so callers go through indices in order from 0. New objects are
    /// named from idx + 1, so index 0 is "Waypoint_1".
    /// </summary>
    UIDungeonState GetDungeonState(int idx)
    {
        if( idx < dungeonStateList.Count) {
            return dungeonStateList[idx];
        }

        GameObject go = GameHelper.Instantiate("UI/Dungeon State") as GameObject;

        if (go != null)
        {
            Utility.SetParent(this.transform, go.transform, false);
            go.name = "Waypoint_" + (idx + 1);
            UIDungeonState item = go.GetComponent<UIDungeonState>();
            dungeonStateList.Add(item);
            return item;
        }

        return null;
    }
}

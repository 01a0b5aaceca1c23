/*
 * Waits each frame until UICamera.mainCamera exists, then refreshes dungeon state and sets the
 * sibling Interaction's onEvent to OnEnter.
 */
using System.Collections;
using UnityEngine;

public class PortalDungeon : MonoBehaviour
{
    IEnumerator Start()
    {
        while (UICamera.mainCamera == null)
        {
            yield return null;
        }

        UpdateDungeonState();

        Interaction interaction = GetComponent<Interaction>();
        interaction.onEvent = OnEnter;
    }

    void UpdateExp()
    {
        UpdateDungeonState();
    }

    void UpdateDungeonState()
    {
    }

    void OnEnter()
    {
    }
}

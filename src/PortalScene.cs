/*
 * Spawns the door prefab under this object, 1.4 units below its origin. When the player enters the
 * trigger, it loads sceneName at the "Spawn Default" spawn point.
 */
using UnityEngine;

public class PortalScene : MonoBehaviour
{
    public string sceneName;
    
    void Start()
    {
        GameObject portalObject = GameHelper.Instantiate("Background/Door_Q") as GameObject;

        if(portalObject != null)
        {
            portalObject.transform.parent = transform;
            portalObject.transform.localPosition = new Vector3(0, -1.4f, 0);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            SceneLoad.Instance.MoveScene(sceneName, "Spawn Default");
        }
    }
}

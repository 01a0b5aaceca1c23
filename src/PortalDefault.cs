/*
 * Base class for trigger portals. Start spawns a prefab from the path a subclass supplies, parents
 * it to this object and offsets it. Player enter and exit trigger events, ignored during loading
 * or while the screen is not visible, are forwarded to the overridable OnEnter and OnExit hooks.
 */
using System;
using UnityEngine;

public class PortalDefault : MonoBehaviour
{
    protected GameObject portalObject;

    protected virtual void Start()
    {
        portalObject = GameHelper.Instantiate(GetResourcePath()) as GameObject;
        if(portalObject != null)
        {
            portalObject.transform.SetParent(this.transform);
            portalObject.transform.localPosition = Vector3.zero;
            // The offset is added in world space after the local position is zeroed, so this
            // object's rotation does not turn it.
            portalObject.transform.position += GetAddPosition();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.CompareTo("Player") == 0 && Loading.isLoading == false && ScreenFade.instance.isVisible)
        {
            OnEnter();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag.CompareTo("Player") == 0 && Loading.isLoading == false && ScreenFade.instance.isVisible)
        {
            OnExit();
        }
    }

    protected virtual void OnEnter()
    {
    }

    protected virtual void OnExit()
    {
    }

    protected virtual string GetResourcePath()
    {
        return string.Empty;
    }

    protected virtual Vector3 GetAddPosition()
    {
        return Vector3.zero;
    }
}

/*
 * Per-actor status widget. Setup registers it on the actor, and it relays health updates and
 * effect attach or detach calls to its health bar and effect list; each call is skipped when the
 * matching child is not assigned.
 */
using UnityEngine;

public class UIActorStatus : MonoBehaviour
{
    public UIHealthPoint healthPoint;
    public UIEffectList effectList;

    public void Setup(ClientActor actor)
    {
        actor.statusUI = this;

        if (healthPoint != null)
            healthPoint.Setup(actor);
    }

    public void UpdateHealth(ClientActor actor)
    {
        if (healthPoint != null)
            healthPoint.UpdateHealth(actor);
    }

    public void AttachEffect(ClientEffect effect)
    {
        if (effectList != null)
            effectList.AttachEffect(effect);
    }

    public void DetachEffect(ClientEffect effect)
    {
        if (effectList != null)
            effectList.DetachEffect(effect);
    }

    public void DetachEffectAll()
    {
        if (effectList != null)
            effectList.DetachEffectAll();
    }
}

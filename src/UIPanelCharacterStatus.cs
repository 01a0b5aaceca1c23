/*
 * On enable, fills the attached UIStatusPopup with the Player-tagged ClientActor and the current
 * stats; ShowReborn opens "Panel Reborn".
 */
using UnityEngine;

public class UIPanelCharacterStatus : UIPanelBase
{
    protected ClientActor actor;
    protected UIStatusPopup status;

	public override void Awake()
	{
		base.Awake();

		status = GetComponent<UIStatusPopup>();
	}

	void OnEnable()
    {
        // The actor is cached after the first find; if none is found, the popup is skipped and the
        // next enable searches again.
        if (null == actor)
        {
            GameObject go = GameObject.FindGameObjectWithTag("Player");
            if (null != go)
            {
                actor = go.GetComponent<ClientActor>();
            }
        }

        if (null != actor)
        {
            status.Setup(actor, GameInfo.currentStats);
        }
    }

    public void ShowReborn()
    {
        UISystem.instance.ShowPanel("Panel Reborn", false);
    }
}

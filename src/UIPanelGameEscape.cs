/*
 * Exit confirmation panel: OnEscape quits the application, and OnClose hides the panel.
 */
using UnityEngine;

public class UIPanelGameEscape : UIPanelBase
{
    public void OnEscape()
    {
        Application.Quit();
    }

    public void OnClose()
    {
        UISystem.instance.HidePanel(this.cachedTransform, false);
    }
}

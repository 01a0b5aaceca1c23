/*
 * Opens the pause panel on a click or on a ShowPause broadcast, but only when no loading is in
 * progress and the screen fade reports visible. It listens for the broadcast only while enabled.
 */
using UnityEngine;

public class UIButtonOpenPause : MonoBehaviour 
{
    void OnEnable()
    {
        Messenger.AddListener("ShowPause", OnClick);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("ShowPause", OnClick);
    }

    void OnClick()
    {
        if(Loading.isLoading == false && ScreenFade.instance.isVisible)
            UISystem.instance.ShowPanel("Panel Pause");
    }
}

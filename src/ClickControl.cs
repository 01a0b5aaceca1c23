/*
 * Turns off UI input through the UI system whenever this object receives a click message.
 */
using UnityEngine;

public class ClickControl : MonoBehaviour 
{
    private void OnClick()
    {
        UISystem.instance.SetInputState(false);
    }
}

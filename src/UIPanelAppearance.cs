/*
 * Shows a monster's localized name during its appearance and keeps activeObject hidden until
 * "SkipAppearanceText" arrives. Skip broadcasts "SkipAppearance" for other listeners.
 */
using UnityEngine;

public class UIPanelAppearance : UIPanelBase
{
    [SerializeField]
    UILabel labelName = null;
    [SerializeField]
    GameObject activeObject = null;

    public override void OnActive()
    {
        base.OnActive();

        Messenger.AddListener("SkipAppearanceText", new Callback(ShowText));
        // Hidden on every activation, so each appearance starts without the text.
        activeObject.SetActive(false);
    }
    public override void OnDeactive()
    {
        base.OnDeactive();

        Messenger.RemoveListener("SkipAppearanceText", new Callback(ShowText));
    }
    public void Setup(MonsterData data)
    {
        labelName.text = Localization.Get(data.name);
    }
    public void ShowText()
    {
        activeObject.SetActive(true);
    }
    public void Skip()
    {
        Messenger.Broadcast("SkipAppearance", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}

/*
 * One avatar entry. Index 0 can be selected at once; every other index shows an ad button and gets
 * its selection toggle only after the video's completion callback runs.
 */
using UnityEngine;

public class UIAvatarSelect : MonoBehaviour
{
    [HideInInspector]
    public int id;
    public UILabel labelName;
    public UIToggleDefault toggleCheck;
    public GameObject buttonAds;

    public void Setup(int id, int index)
    {
        this.id = id;
        buttonAds.SetActive(index != 0);
        toggleCheck.gameObject.SetActive(index == 0);
        toggleCheck.startsActive = index == 0;
        labelName.text = Utility.GetAvatarName(id);
    }

    public void ShowAds()
    {
        Util.MonoSingleton<AdvertisementView>.Instance.ShowVideo(() =>
        {
            buttonAds.SetActive(false);
            toggleCheck.gameObject.SetActive(true);
        });
    }
}

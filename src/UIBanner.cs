/*
 * Shows the advertisement banner while this object is enabled and hides it when disabled.
 */
using UnityEngine;

public class UIBanner : MonoBehaviour
{
    void OnEnable()
    {
        Util.MonoSingleton<AdvertisementView>.Instance.ShowBanner();
    }

    void OnDisable()
    {
        Util.MonoSingleton<AdvertisementView>.Instance.HideBanner();
    }
}

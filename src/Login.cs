/*
 * Boots the login scene: it loads saved data, initializes the purchase, account, request, network
 * and advertisement singletons in that order, spawns the login background and panel, then fades
 * the screen in.
 */
using UnityEngine;
using System.Collections;

using Network;
using Util;
using Common;

public class Login : MonoBehaviour {
    IEnumerator Start() {
        GameSave.Load();
        MonoSingleton<IAPProcessor>.Instance.Init();
        MonoSingleton<AccountData>.Instance.Init();
        MonoSingleton<ServerRequestManager>.Instance.Init();
        MonoSingleton<NetworkAgent>.Instance.Init();
        MonoSingleton<AdvertisementView>.Instance.Init();

        GameHelper.Instantiate("Background/bg_login");

        UISystem.instance.ShowPanel<UIPanelLogin>("Panel Login", false);

        yield return ScreenFade.instance.StartFadeIn();
    }
}

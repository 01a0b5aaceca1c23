/*
 * Holds isLoading raised while it sets the UI input state, covers the screen, and unloads unused
 * assets on separate frames. It then additively loads SceneLoad's scene and fades in over
 * SceneLoad's fade-in time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;


public class Loading : MonoBehaviour
{
    public static bool isLoading = false;

    private IEnumerator Start()
    {
        isLoading = true;

        UISystem.instance.SetInputState(true);

        ScreenFade.instance.ScreenOn();

        yield return null;

        ResourceSystem.UnloadUnusedAssets();

        yield return null;

        Resources.UnloadUnusedAssets();

        yield return null;

        SceneManager.LoadScene(Util.MonoSingleton<SceneLoad>.Instance.sceneName, LoadSceneMode.Additive);

        yield return null;

        ScreenFade.instance.ScreenOff();

        yield return null;

        yield return ScreenFade.instance.StartFadeIn(Util.MonoSingleton<SceneLoad>.Instance.fadeinTime);

        isLoading = false;
    }
}

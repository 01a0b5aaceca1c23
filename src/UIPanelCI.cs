/*
 * Splash sequence: waits one frame, shows ci, fades in over 0.5 s, holds 3 s, fades out over 0.5
 * s, then loads the Login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class UIPanelCI : UIPanelBase
{
    public GameObject ci;
	public GameObject targetClass;

    IEnumerator Start()
    {
        yield return null;

        if (null != ci)
        {
            ci.SetActive(true);
        }

        yield return ScreenFade.instance.StartFadeIn(0.5f);

        yield return new WaitForSeconds(3f);

        yield return ScreenFade.instance.StartFadeOut(0.5f);

        // Single-mode loading unloads the current scene, this panel included.
        SceneManager.LoadScene("Login");
    }
}

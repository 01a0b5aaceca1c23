/*
 * Connecting indicator that, when autoDisable is set, hides its own panel after disableCount
 * seconds measured with GameTime.deltaTime.
 */
using UnityEngine;
using System.Collections;

public class UIPanelConnecting : UIPanelBase
{
    public bool autoDisable = true;
    public float disableCount = 10f;

    void OnEnable()
    {
        if (autoDisable)
        {
            StartCoroutine(AutoDisable());
        }
    }

    IEnumerator AutoDisable()
    {
        float time = 0;
        // Restarts on each enable; with the default 10, the panel hides after about 10 seconds of
        // game time.
        while (time < disableCount)
        {
            time += GameTime.deltaTime;
            yield return null;
        }

        UISystem.instance.HidePanel(transform);
    }
}

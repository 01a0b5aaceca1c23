/*
 * Counts down whole seconds on a label, replaying its tweens and cycling through the countdown
 * sounds at each new number. It then shows the start object with its sound and hides the panel 3.5
 * s later. OnEnable resets everything to hidden and silent before Play starts the coroutine.
 */
using UnityEngine;
using System.Collections;

public class UIPanelCountdown : UIPanelBase
{
    public UILabel labelNumber;
    public Transform root;
    public GameObject start;
    public AudioSource audioStart;
    public AudioSource[] audioCountdown;

    public void OnEnable()
    {
        labelNumber.gameObject.SetActive(false);
        // Indices 0 and 1 are touched directly, so at least two countdown sources are required.
        audioCountdown[0].Stop();
        audioCountdown[1].Stop();
        audioStart.Stop();
        start.SetActive(false);
    }

    public void Play(int count)
    {
        StartCoroutine(Countdown(count));
    }

    IEnumerator Countdown(int count)
    {
        start.SetActive(false);

        root.gameObject.SetActive(true);
        labelNumber.gameObject.SetActive(true);

        // Real time is used, so the count runs even when game time is scaled.
        float remainTime = count;
        int lastPrintNum = -1;

        int soundIndex = 0;

        UITweener[] tweens = labelNumber.GetComponents<UITweener>();

        while (remainTime > 0f)
        {
            remainTime -= GameTime.unscaledDeltaTime;

            // Example: count 3 shows 3 while remaining time is in (2, 3], then 2, then 1. The loop
            // exits once remaining time reaches 0, so 0 is not normally shown.
            int print = (int)remainTime + 1;
            if (lastPrintNum != print)
            {
                labelNumber.text = print.ToString();
                lastPrintNum = print;

                for (int i = 0; i < tweens.Length; ++i)
                {
                    // Tweens replay only when the displayed number changes.
                    tweens[i].PlayForward();
                    tweens[i].ResetToBeginning();
                }

                // Sounds cycle round-robin, wrapping to index 0 after the last source.
                audioCountdown[soundIndex].Stop();
                audioCountdown[soundIndex].Play();

                soundIndex++;

                if (soundIndex >= audioCountdown.Length)
                {
                    soundIndex = 0;
                }
            }

            yield return null;
        }

        labelNumber.gameObject.SetActive(false);
        start.SetActive(true);

        audioStart.Play();

        // These waits use scaled time, unlike the countdown itself.
        yield return new WaitForSeconds(1f);

        root.gameObject.SetActive(false);

        yield return new WaitForSeconds(2.5f);

        UISystem.instance.HidePanel(transform);
    }
}

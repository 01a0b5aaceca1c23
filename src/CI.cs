/*
 * On its first frame, sends the singleton reset message, stops screen sleep, applies settings,
 * shows the CI panel, then fades in over half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CI : MonoBehaviour
{
	[SerializeField] Util.SingletonBuilder builder;

	IEnumerator Start() {
		builder.SendResetMessage();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GameSettings.instance.Apply();

		ScreenFade.instance.ScreenOn();
		UISystem.instance.ShowPanel("Panel CI");

		yield return ScreenFade.instance.StartFadeIn(0.5f);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Game speed over Time.timeScale: a pause stops it, and the end of a battle runs in slow motion
/// until ResetTimeScale.
/// </summary>
public static class GameTime
{
	private const float finishBattleTimeScale = 0.3f;
	private const float finishBattleTime = 1f;

	private static float timeScale = 1f;
	private static bool paused = false;

	public static float deltaTime { get { return Time.deltaTime; } }

	public static float unscaledDeltaTime { get { return Time.unscaledDeltaTime; } }

	public static void Pause()
	{
		paused = true;
		Apply();
	}

	public static void Resume()
	{
		paused = false;
		Apply();
	}

	public static void ResetTimeScale()
	{
		timeScale = 1f;
		Apply();
	}

	/// <summary>
	/// Slows the game for finishBattleTime real seconds; the caller restores the speed.
	/// </summary>
	public static IEnumerator FinishBattle()
	{
		timeScale = finishBattleTimeScale;
		Apply();

		float elapsed = 0f;
		while (elapsed < finishBattleTime)
		{
			yield return null;
			elapsed += Time.unscaledDeltaTime;
		}
	}

	private static void Apply()
	{
		Time.timeScale = paused ? 0f : timeScale;
	}
}

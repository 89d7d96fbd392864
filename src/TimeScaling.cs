/*
 * Stops and restarts the game clock.
 */
using UnityEngine;

public static class TimeScaling
{
	public static void PauseTime(bool isPaused)
	{
		Time.timeScale = isPaused ? 0.0f : 1.0f;
	}
}

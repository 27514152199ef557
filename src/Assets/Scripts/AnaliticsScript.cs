using UnityEngine;

// Play analytics; the analytics service is not rebuilt, the events are logged.
public static class AnaliticsScript
{
	public static void StartedLevel(int p_level)
	{
		Debug.Log("Analytics: started level " + p_level);
	}

	public static void GameOverOnLevel(int p_level)
	{
		Debug.Log("Analytics: game over on level " + p_level);
	}

	public static void LiveLostOnLevel(int p_level)
	{
		Debug.Log("Analytics: life lost on level " + p_level);
	}
}

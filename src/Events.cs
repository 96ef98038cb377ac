using UnityEngine;

/// <summary>
/// Game-wide events: the level start, the level result, and animation and trigger reports from
/// objects. Each Raise call reaches the subscribers, when there are any.
/// </summary>
public static class Events
{
	public delegate void GameEvent ();
	public delegate void LevelOverEvent (int level, int star, int score);
	public delegate void ObjectEvent (GameObject obj);

	public static event GameEvent OnStartGame;
	public static event LevelOverEvent OnLevelOver;
	public static event ObjectEvent OnAnimationOver;
	public static event ObjectEvent OnTriggerEnter;

	public static void RaiseOnStartGame ()
	{
		if (OnStartGame != null)
		{
			OnStartGame ();
		}
	}

	public static void RaiseOnLevelOver (int level, int star, int score)
	{
		if (OnLevelOver != null)
		{
			OnLevelOver (level, star, score);
		}
	}

	public static void RaiseOnAnimationOver (GameObject obj)
	{
		if (OnAnimationOver != null)
		{
			OnAnimationOver (obj);
		}
	}

	public static void RaiseOnTriggerEnter (GameObject obj)
	{
		if (OnTriggerEnter != null)
		{
			OnTriggerEnter (obj);
		}
	}
}

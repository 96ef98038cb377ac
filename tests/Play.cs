using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a fresh launch, a scene load, the results the levels report, and the
/// player's finger.
/// </summary>
public static class Play
{
	public static List<int[]> results = new List<int[]> ();

	static Play ()
	{
		Events.OnLevelOver += (level, star, score) => results.Add (new int[] { level, star, score });
	}

	// A first launch: no objects, no saved progress, the game's statics as at start.
	public static void Fresh ()
	{
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		results.Clear ();
		DataManager.currentLevel = 0;
		DataManager.isGamePaued = false;
		DataManager.isHomeClicked = false;
		UnityEngine.Random.InitState (7);
	}

	// Loads scene n, which build fills, and steps the first frame so that Start runs.
	public static void Load (int n, Action build)
	{
		Engine.sceneBuilder = i => {
			if (i == n) {
				build ();
			}
		};
		Application.LoadLevel (n);
		Engine.Step ();
	}

	// The level, started as Continue starts it.
	public static T Start<T> (int n, Func<T> build) where T : BaseLevel
	{
		T level = null;
		Load (n, () => level = build ());
		Events.RaiseOnStartGame ();
		return level;
	}

	public static void Win15 (Level15 level)
	{
		InGameUIManager.Instance.OnClickToCont ();
		foreach (string m in new string[] { "OnAC", "OnBulb", "OnDvd", "OnMonitor", "OnMusic", "OnTv" }) {
			Engine.Step ();
			level.gameObject.SendMessage (m);
		}
		Engine.Run (6);
	}

	public static int StarsShown (InGameUIManager ui)
	{
		int shown = 0;
		for (int i = 0; i < ui.starsComp.Length; i++) {
			shown += ui.starsComp [i].sprite == ui.stars [i] ? 1 : 0;
		}
		return shown;
	}

	public static string Text (BaseView view, string path)
	{
		return view.transform.Find (path).GetComponent<tk2dTextMesh> ().text;
	}

	// One finger held at a world point, through the main camera; null lifts it.
	public static void Finger (Vector3? world)
	{
		Input.touches = new Touch[world == null ? 0 : 1];
		if (world != null) {
			Camera cam = Camera.main;
			float unit = 2 * cam.orthographicSize / Screen.height;
			Vector3 d = world.Value - cam.transform.position;
			Input.touches [0].position = new Vector2 (Screen.width / 2f + d.x / unit, Screen.height / 2f + d.y / unit);
		}
	}
}

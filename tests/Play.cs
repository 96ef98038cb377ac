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

	// The level in scene n over the in-game UI, filled by fill and started as Continue starts it.
	public static T Level<T> (int n, Action<T> fill) where T : BaseLevel, new()
	{
		T level = null;
		Load (n, () => {
			Scenes.Common ("Level " + n, "", "");
			level = Scenes.Add<T> ("Level" + n);
			fill (level);
		});
		Events.RaiseOnStartGame ();
		return level;
	}

	// A template that Instantiate copies.
	public static GameObject Prefab<T> (string name) where T : Component, new()
	{
		GameObject p = Engine.Prefab (Scenes.Make (name));
		p.AddComponent<T> ();
		return p;
	}

	public static GameObject Make (string name, float x, float y, Transform parent = null)
	{
		GameObject go = Scenes.Make (name, parent);
		go.transform.position = new Vector3 (x, y, 0);
		return go;
	}

	public static T Add<T> (string name, float x, float y, Transform parent = null) where T : Component, new()
	{
		return Make (name, x, y, parent).AddComponent<T> ();
	}

	// A solar panel template whose first child holds its sprite.
	public static GameObject Panel ()
	{
		GameObject panel = Scenes.Make ("Panel");
		Scenes.Add<SpriteRenderer> ("Sprite", panel.transform);
		return Engine.Prefab (panel);
	}

	// Slots named "1" to count in a row, under the parent that is returned.
	public static Transform Slots (List<Transform> slots, int count, float spacing)
	{
		Transform parent = Scenes.Make ("Slots").transform;
		for (int i = 0; i < count; i++) {
			slots.Add (Make ("" + (i + 1), (i - count / 2) * spacing, 3, parent).transform);
		}
		return parent;
	}

	public static List<GameObject> FindAll (string name)
	{
		return Engine.objects.FindAll (go => go.name == name && !go.prefab);
	}

	// A button pressed, dragged to a point and released, as the touch layer does.
	public static void Drop (tk2dUIItem item, Vector3 at)
	{
		item.Press ();
		item.transform.position = at;
		item.Release ();
	}

	// A finger put down at a point while press runs, then lifted a frame later.
	public static void Drag (Vector3 at, Action press)
	{
		Finger (at);
		press ();
		Engine.Step ();
		Finger (null);
		Engine.Step ();
	}

	public static void Until (Func<bool> condition)
	{
		for (int i = 0; i < 10000 && !condition (); i++) {
			Engine.Step ();
		}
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

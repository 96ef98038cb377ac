// Stand-in for the game engine's input, camera, screen, saved preferences, audio and sprites,
// written for this project; not the engine's code. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}

	// The host sets the fingers, the mouse and the tilt.
	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseHeld;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && mouseHeld;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	// Kept in a plain file in the working folder, so that values survive a relaunch.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (file)) {
						foreach (string line in File.ReadAllLines (file)) {
							int tab = line.IndexOf ('\t');
							values [line.Substring (0, tab)] = line.Substring (tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			// Every value is held as text, so GetString on an int key gives its digits, and GetInt
			// on a text key throws from int.Parse. Unity returns the default for a key stored as
			// another type.
			return HasKey (key) ? int.Parse (Values [key]) : 0;
		}

		public static string GetString (string key)
		{
			return HasKey (key) ? Values [key] : "";
		}

		public static void SetInt (string key, int value)
		{
			SetString (key, value.ToString ());
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
			Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}

		static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pair in Values) {
				lines.Add (pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines (file, lines);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// The active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (!go.prefab && go.activeInHierarchy && go.CompareTag ("MainCamera") && go.GetComponent<Camera> () != null) {
						return go.GetComponent<Camera> ();
					}
				}
				return null;
			}
		}

		// Orthographic: the screen's centre is the camera's position, its height 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public AudioClip (string name = "")
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>
		/// An empty body: nothing plays and nothing changes, where Unity plays clip; Stop below is
		/// empty too.
		/// </summary>
		public void Play ()
		{
		}

		public void Stop ()
		{
		}
	}

	public class Sprite : Object
	{
		public Sprite (string name = "")
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
	}

	public class Animator : Behaviour
	{
	}
}

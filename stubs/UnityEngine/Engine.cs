// Stand-in for the game engine's player loop, written for this project; not the engine's code.
// The host (the example or a test) builds a scene's objects in sceneBuilder and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

[assembly: InternalsVisibleTo ("Tests")]

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Application
	{
		public static int loadedLevel;
		// The last address given to OpenURL; there is no browser.
		public static string openedURL;

		// Scene 0 is the menu, scene n is level n.
		public static string loadedLevelName { get { return loadedLevel == 0 ? "Menu" : "Level" + loadedLevel; } }

		public static void LoadLevel (int index)
		{
			// Unlike Unity, which completes a LoadLevel only on a later frame, the scene is
			// swapped here before this call returns, so the next line already sees the new scene's
			// objects.
			Engine.Load (index);
		}

		public static void LoadLevel (string name)
		{
			LoadLevel (name == "Menu" ? 0 : int.Parse (name.Substring (5)));
		}

		public static void OpenURL (string url)
		{
			openedURL = url;
		}
	}

	public static class Engine
	{
		// Builds the objects of the scene with the given index; the host sets it.
		public static Action<int> sceneBuilder;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		static HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static bool loading;

		// Marks an object as a template that Instantiate copies; it takes no part in the frames.
		public static GameObject Prefab (GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children) {
				Prefab (child.gameObject);
			}
			return go;
		}

		// One frame: time, pending Starts, triggers, Updates, resumed coroutines, due destroys.
		public static void Step (float seconds = 0.02f)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour b in Live ()) {
					if (!b.started && Running (b)) {
						b.started = any = true;
						Call (b, "Start");
					}
				}
			}
			Triggers ();
			foreach (MonoBehaviour b in Live ()) {
				if (b.started && Running (b)) {
					Call (b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (!c.done && Time.frameCount >= c.frame && Time.time >= c.resumeAt) {
					Advance (c);
				}
			}
			coroutines.RemoveAll (c => c.done);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray ()) {
				if (d.Value <= Time.time) {
					destroys.Remove (d);
					DestroyNow (d.Key);
				}
			}
		}

		public static void Run (float seconds, float frame = 0.02f)
		{
			for (float t = frame; t < seconds + frame / 2; t += frame) {
				Step (frame);
			}
		}

		// Destroys every object, kept ones too, and sets time and input back, for a fresh launch.
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) {
				DestroyNow (go);
			}
			coroutines.Clear ();
			destroys.Clear ();
			touching.Clear ();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.loadedLevel = 0;
			Application.openedURL = null;
			Input.acceleration = Vector3.zero;
			Input.touches = new Touch[0];
			Input.mouseHeld = false;
			sceneBuilder = null;
		}

		internal static void Load (int index)
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.kept && go.transform.parent == null) {
					DestroyNow (go);
				}
			}
			Application.loadedLevel = index;
			loading = true;
			try {
				if (sceneBuilder != null) {
					sceneBuilder (index);
				}
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null) {
					Wake (go);
				}
			}
		}

		static bool Running (MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects) {
				if (!go.prefab && go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour) {
							list.Add ((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		internal static void ActiveChanged (GameObject go, bool was)
		{
			if (!was && go.activeInHierarchy) {
				Wake (go);
			} else if (was && !go.activeInHierarchy) {
				Sleep (go);
			}
		}

		// Awake and OnEnable for the behaviours of an object that is active in the hierarchy.
		internal static void Wake (GameObject go)
		{
			if (loading || go.destroyed || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
				if (b != null && b.enabled && !b.onEnabled && Running (b)) {
					b.onEnabled = true;
					Call (b, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		static void Sleep (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.onEnabled) {
					b.onEnabled = false;
					Call (b, "OnDisable");
				}
				if (b != null) {
					b.StopAllCoroutines ();
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				Sleep (child.gameObject);
			}
		}

		/// <summary>
		/// Neither this nor MarkDestroyed sends OnDestroy, so no destroyed behaviour ever gets it,
		/// unlike Unity, which calls OnDestroy on each destroyed behaviour that had been awoken.
		/// </summary>
		static void DestroyNow (Object obj)
		{
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is MonoBehaviour && ((MonoBehaviour)c).onEnabled) {
					((MonoBehaviour)c).onEnabled = false;
					Call ((MonoBehaviour)c, "OnDisable");
				}
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			Sleep (go);
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove (go.transform);
			}
			MarkDestroyed (go);
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			objects.Remove (go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour) {
					((MonoBehaviour)c).StopAllCoroutines ();
				}
			}
			foreach (Transform child in go.transform.children) {
				MarkDestroyed (child.gameObject);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine ();
			c.owner = owner;
			c.routine = routine;
			c.name = name;
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		// Runs a coroutine to its next yield: WaitForSeconds waits scaled time, anything else a frame.
		static void Advance (Coroutine c)
		{
			if (!c.routine.MoveNext ()) {
				c.done = true;
				return;
			}
			// Any value other than WaitForSeconds, a yielded Coroutine included, waits only one
			// frame here, whereas Unity holds the outer coroutine until the yielded one finishes.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = Time.frameCount + 1;
			c.resumeAt = wait == null ? float.MinValue : Time.time + wait.seconds;
		}

		// Sends OnTriggerEnter and OnTriggerExit for boxes that start or stop overlapping.
		static void Triggers ()
		{
			List<BoxCollider> boxes = new List<BoxCollider> ();
			foreach (GameObject go in objects) {
				if (!go.prefab && go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is BoxCollider && ((BoxCollider)c).enabled) {
							boxes.Add ((BoxCollider)c);
						}
					}
				}
			}
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> now = new HashSet<KeyValuePair<BoxCollider, BoxCollider>> ();
			foreach (BoxCollider a in boxes) {
				foreach (BoxCollider b in boxes) {
					// Unlike Unity, pairs here need no Rigidbody; Unity sends trigger messages
					// only when one of the two has one. Boxes are also compared axis-aligned at
					// their transforms' positions, ignoring rotation, with no centre offset.
					if (a.id < b.id && (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap (a, b)) {
						now.Add (new KeyValuePair<BoxCollider, BoxCollider> (a, b));
					}
				}
			}
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> before = touching;
			touching = now;
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in now) {
				if (!before.Contains (pair)) {
					Touch (pair, "OnTriggerEnter");
				}
			}
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in before) {
				if (!now.Contains (pair)) {
					Touch (pair, "OnTriggerExit");
				}
			}
		}

		static void Touch (KeyValuePair<BoxCollider, BoxCollider> pair, string message)
		{
			Touch (pair.Key, message, pair.Value);
			Touch (pair.Value, message, pair.Key);
		}

		// Tells each live script on box's object that it touched other.
		static void Touch (BoxCollider box, string message, BoxCollider other)
		{
			foreach (Component c in box.gameObject.components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Call ((MonoBehaviour)c, message, other);
				}
			}
		}

		static bool Overlap (BoxCollider a, BoxCollider b)
		{
			Vector3 sa = a.transform.lossyScale;
			Vector3 sb = b.transform.lossyScale;
			Vector3 ca = a.transform.position;
			Vector3 cb = b.transform.position;
			return Math.Abs (ca.x - cb.x) * 2 < Math.Abs (a.size.x * sa.x) + Math.Abs (b.size.x * sb.x)
				&& Math.Abs (ca.y - cb.y) * 2 < Math.Abs (a.size.y * sa.y) + Math.Abs (b.size.y * sb.y)
				&& Math.Abs (ca.z - cb.z) * 2 < Math.Abs (a.size.z * sa.z) + Math.Abs (b.size.z * sb.z);
		}

		// Copies an object with its children and components; references inside the copy point at
		// the copy, and the copy's events start with no subscribers.
		internal static GameObject Copy (GameObject original, Vector3 position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Clone (original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				for (Type t = pair.Key.GetType (); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType) {
					// Only public instance fields are copied, so private fields, serialized ones
					// too, keep their defaults in the copy, where Unity copies every serialized
					// field. Values that are neither engine objects nor lists stay shared with the
					// original.
					foreach (FieldInfo f in t.GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						f.SetValue (pair.Value, Map (f.GetValue (pair.Key), map));
					}
				}
			}
			copy.transform.position = position;
			Wake (copy);
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (original.name);
			go.tag = original.tag;
			go.active = original.active;
			go.transform.angle = original.transform.angle;
			map [original] = go;
			map [original.transform] = go.transform;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance (c.GetType (), true);
					n.gameObject = go;
					go.components.Add (n);
					map [c] = n;
				}
			}
			foreach (Transform child in original.transform.children) {
				Transform t = Clone (child.gameObject, map).transform;
				t.parentTransform = go.transform;
				go.transform.children.Add (t);
			}
			return go;
		}

		static object Map (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue (o, out mapped)) {
				return mapped;
			}
			IList list = value as IList;
			if (list == null || value is string) {
				return value;
			}
			IList copy = value is Array ? Array.CreateInstance (value.GetType ().GetElementType (), list.Count) : (IList)Activator.CreateInstance (value.GetType ());
			for (int i = 0; i < list.Count; i++) {
				if (copy is Array) {
					copy [i] = Map (list [i], map);
				} else {
					copy.Add (Map (list [i], map));
				}
			}
			return copy;
		}

		// Finds a method by name on the class, then up its base classes, private ones too.
		internal static MethodInfo Find (Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						if (m == null && candidate.Name == name) {
							m = candidate;
						}
					}
				}
				methods [key] = m;
			}
			return m;
		}

		internal static void Call (MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find (b.GetType (), name);
			if (m != null && m.GetParameters ().Length == args.Length) {
				Invoke (m, b, args);
			}
		}

		internal static object Invoke (MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				// An exception from a script callback leaves Step and reaches the host, unlike
				// Unity, which logs it and carries on with the frame.
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				return null;
			}
		}
	}
}

// Stand-in for the game engine's objects and components, written for this project; not the
// engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		internal int id = ++count;
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as on the engine.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return base.Equals (other);
		}

		public override int GetHashCode ()
		{
			return id;
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0f);
		}

		// Destroys at the end of the frame in which t seconds of scaled time have passed.
		public static void Destroy (Object obj, float t)
		{
			if (obj != null) {
				Engine.destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
			}
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored and the copy keeps the original's angle, where
			// Unity gives the copy this rotation.
			return Engine.Copy ((GameObject)original, position);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool kept;
		internal bool prefab;
		internal List<Component> components = new List<Component> ();
		Transform ownTransform;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			ownTransform = new Transform ();
			ownTransform.gameObject = this;
			components.Add (ownTransform);
			Engine.objects.Add (this);
		}

		public Transform transform { get { return ownTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged (this, was);
		}

		// A component added to an inactive object, or during a scene load, wakes later.
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (found == null && child.gameObject.activeInHierarchy) {
					found = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		public bool CompareTag (string tag)
		{
			return this.tag == tag;
		}

		// Calls the named method, private ones too, on every behaviour of the object.
		public void SendMessage (string methodName)
		{
			// No error is raised when no behaviour has the method, unlike Unity, whose default
			// RequireReceiver option logs one.
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour) {
					Engine.Call ((MonoBehaviour)c, methodName);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public bool CompareTag (string tag)
		{
			return gameObject.CompareTag (tag);
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it sends no OnEnable or OnDisable, while Unity calls them
		/// when enabled changes on an active object. Update still stops, since the frame loop reads
		/// this field.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine (methodName, null);
		}

		// Starts a method by name, private ones too; an int argument fills a float parameter.
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Engine.Find (GetType (), methodName);
			ParameterInfo[] p = m.GetParameters ();
			object[] args = p.Length == 0 ? null : new object[] { Convert.ChangeType (value, p [0].ParameterType) };
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Invoke (m, this, args), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) {
				if (c.owner == this && c.name == methodName) {
					c.done = true;
				}
			}
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in Engine.coroutines) {
				if (c.owner == this) {
					c.done = true;
				}
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal float angle;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Scale (parent.lossyScale, localScale); }
		}

		public Vector3 position {
			// Both accessors ignore the parents' rotation, unlike Unity, which also rotates a
			// local position by it.
			get { return parent == null ? localPosition : parent.position + Scale (parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : Divide (value - parent.position, parent.lossyScale); }
		}

		// Setting the parent keeps the world position and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Vector3 s = lossyScale;
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = p;
				localScale = value == null ? s : Divide (s, value.lossyScale);
				Engine.ActiveChanged (gameObject, was);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children) {
					if (found == null && c.name == part) {
						found = c;
					}
				}
				if (found == null) {
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild (string name)
		{
			return Find (name);
		}

		public Vector3 right {
			get {
				double r = angle * Math.PI / 180;
				return new Vector3 ((float)Math.Cos (r), (float)Math.Sin (r), 0);
			}
		}

		public void Translate (Vector3 t)
		{
			Vector3 r = right;
			position += new Vector3 (r.x * t.x - r.y * t.y, r.y * t.x + r.x * t.y, t.z);
		}

		public void Rotate (Vector3 eulers)
		{
			angle = ((angle + eulers.z) % 360 + 360) % 360;
		}

		static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Divide (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z);
		}
	}
}

// A stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call,
// and Engine.frame, the call with which the host runs one frame. Rotations are about y, in steps of 90.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:0.0}, {y:0.0}, {z:0.0})");
		}
	}

	public static class Random {
		static System.Random sRandom = new System.Random ();

		public static void InitState (int seed) {
			sRandom = new System.Random (seed);
		}

		public static int Range (int min, int max) {
			return max > min ? sRandom.Next (min, max) : min;
		}

		public static float Range (float min, float max) {
			return min + (float)sRandom.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public const float deltaTime = 1f / 60;
		public const float smoothDeltaTime = 1f / 60;
		public static float time { get { return Engine.frameCount / 60f; } }
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, A, D }

	/// <summary>
	/// The host sets the frame's input here before Engine.frame; the one-frame parts are cleared after it.
	/// </summary>
	public static class Input {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> ();
		public static bool mouseDown, mouseUp;
		public static Vector3 mousePosition, acceleration;

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }
	}

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its children and components.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			return (original as GameObject).copy (null) as T;
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			all.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) {
				enable ();
			}
		}

		// OnEnable for this object and the children that become active with it.
		void enable () {
			send ("OnEnable", null);
			foreach (Transform child in transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					child.gameObject.enable ();
				}
			}
		}

		internal void send (string message, object arg) {
			foreach (Component c in components.ToArray ()) {
				(c as MonoBehaviour)?.send (message, arg);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			if (c is MonoBehaviour b) {
				b.send ("Awake", null);
				if (activeInHierarchy) {
					b.send ("OnEnable", null);
				}
			}
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name) {
			return all.Find (go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return all.FindAll (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}

		internal GameObject copy (Transform parent) {
			GameObject go = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			go.transform.copy (transform, parent);
			foreach (Component c in components) {
				Component k = c.clone ();
				k.gameObject = go;
				go.components.Add (k);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy (go.transform);
			}
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component clone () {
			return (Component)MemberwiseClone ();
		}
	}

	/// <summary>
	/// Keeps its place and angles under its parent: the child's offset turns with the parent's yaw.
	/// </summary>
	public class Transform : Component {
		Vector3 mLocalPosition, mLocalAngles;
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return mParent; }
			set {
				Vector3 p = position, e = eulerAngles;
				mParent?.children.Remove (this);
				mParent = value;
				value?.children.Add (this);
				position = p;
				eulerAngles = e;
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public Vector3 eulerAngles {
			get { return mParent == null ? mLocalAngles : mParent.eulerAngles + mLocalAngles; }
			set { mLocalAngles = mParent == null ? value : value - mParent.eulerAngles; }
		}

		public Vector3 position {
			get { return mParent == null ? mLocalPosition : mParent.position + turn (mLocalPosition, mParent.eulerAngles.y); }
			set { mLocalPosition = mParent == null ? value : turn (value - mParent.position, -mParent.eulerAngles.y); }
		}

		// Turns v about y by the given degrees, as Unity does: local +z at yaw 90 points to world +x.
		internal static Vector3 turn (Vector3 v, float degrees) {
			double r = degrees * Math.PI / 180, c = Math.Cos (r), s = Math.Sin (r);
			return new Vector3 ((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
		}

		internal void copy (Transform original, Transform parent) {
			mParent = parent;
			parent?.children.Add (this);
			mLocalPosition = original.mLocalPosition;
			mLocalAngles = original.mLocalAngles;
		}
	}

	public class MonoBehaviour : Component {
		static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo> ();
		internal bool started;

		// Calls the script's method of that name, if it has one, as Unity sends its messages.
		internal void send (string message, object arg) {
			if (!sMethods.TryGetValue ((GetType (), message), out MethodInfo m)) {
				m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				sMethods [(GetType (), message)] = m;
			}
			m?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new [] { arg }, null);
		}

		public void Invoke (string methodName, float time) {
			Engine.timers.Add (new Engine.Timer { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke () {
			Engine.timers.RemoveAll (t => t.target == this && t.method != null);
		}

		public void CancelInvoke (string methodName) {
			Engine.timers.RemoveAll (t => t.target == this && t.method == methodName);
		}

		/// <summary>
		/// Runs the routine to its first yield now, and on after each WaitForSeconds while the object is active.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			Engine.Timer t = new Engine.Timer { target = this, routine = routine };
			Engine.resume (t);
			return t;
		}

		public void StopCoroutine (Coroutine routine) {
			Engine.timers.Remove ((Engine.Timer)routine);
		}
	}

	public class Coroutine {
		internal Coroutine () {
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Collider : Component {
	}

	/// <summary>
	/// A box at center, of the given size, in the object's own position and yaw.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool overlaps (BoxCollider other) {
			bounds (out Vector3 a, out Vector3 ha);
			other.bounds (out Vector3 b, out Vector3 hb);
			return Math.Abs (a.x - b.x) < ha.x + hb.x && Math.Abs (a.y - b.y) < ha.y + hb.y && Math.Abs (a.z - b.z) < ha.z + hb.z;
		}

		void bounds (out Vector3 middle, out Vector3 half) {
			float yaw = transform.eulerAngles.y;
			middle = transform.position + Transform.turn (center, yaw);
			half = size * 0.5f;
			if (Math.Abs (Math.Round (yaw / 90)) % 2 == 1) {
				half = new Vector3 (half.z, half.y, half.x);
			}
		}
	}

	/// <summary>
	/// A marker, as in Unity: only pairs in which one object has one get trigger messages.
	/// </summary>
	public class Rigidbody : Component {
	}

	public class Animator : Component {
		readonly Dictionary<string, int> mValues = new Dictionary<string, int> ();

		public void SetInteger (string name, int value) {
			mValues [name] = value;
		}

		public int GetInteger (string name) {
			mValues.TryGetValue (name, out int value);
			return value;
		}

		public void Play (string stateName, int layer, float normalizedTime) {
		}
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// Sound is a placeholder: playing a clip writes its name.
	/// </summary>
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound: " + clip.name);
		}
	}

	/// <summary>
	/// Kept in a plain file of key=value lines, so that the values last from one run to the next.
	/// </summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static string sLoaded;
		static readonly Dictionary<string, int> sValues = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			load ();
			sValues.TryGetValue (key, out int value);
			return value;
		}

		public static void SetInt (string key, int value) {
			load ();
			sValues [key] = value;
			File.WriteAllLines (path, sValues.Select (p => p.Key + "=" + p.Value));
		}

		static void load () {
			if (sLoaded == path) {
				return;
			}
			sLoaded = path;
			sValues.Clear ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					string[] pair = line.Split ('=');
					sValues [pair [0]] = int.Parse (pair [1]);
				}
			}
		}
	}

	/// <summary>
	/// The frame loop, the host's side of the engine.
	/// </summary>
	public static class Engine {
		internal class Timer : Coroutine {
			internal MonoBehaviour target;
			internal string method;
			internal IEnumerator routine;
			internal float due;
		}

		internal static readonly List<Timer> timers = new List<Timer> ();
		static List<(BoxCollider, BoxCollider)> sTouching = new List<(BoxCollider, BoxCollider)> ();
		public static int frameCount { get; private set; }

		/// <summary>
		/// Empties the scene, the timers and the input, for a new scene.
		/// </summary>
		public static void reset () {
			GameObject.all.Clear ();
			timers.Clear ();
			sTouching.Clear ();
			frameCount = 0;
			Input.keys.Clear ();
			Input.keysDown.Clear ();
			Input.mouseDown = Input.mouseUp = false;
		}

		/// <summary>
		/// One frame: trigger messages, Start and Update, the Invokes that are due, then the coroutines.
		/// </summary>
		public static void frame () {
			frameCount++;
			triggers ();
			MonoBehaviour[] scripts = GameObject.all.ToArray ().SelectMany (go => go.components).OfType<MonoBehaviour> ().ToArray ();
			foreach (MonoBehaviour b in scripts) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.send ("Start", null);
				}
			}
			foreach (MonoBehaviour b in scripts) {
				if (b.gameObject.activeInHierarchy) {
					b.send ("Update", null);
				}
			}
			foreach (Timer t in timers.OrderBy (t => t.routine != null).ToArray ()) {
				if (t.due <= Time.time && timers.Remove (t)) {
					if (t.routine == null) {
						t.target.send (t.method, null);
					} else if (t.target.gameObject.activeInHierarchy) {
						resume (t);
					}
				}
			}
			Input.keysDown.Clear ();
			Input.mouseDown = Input.mouseUp = false;
		}

		internal static void resume (Timer t) {
			if (t.routine.MoveNext ()) {
				t.due = Time.time + ((t.routine.Current as WaitForSeconds)?.seconds ?? 0);
				timers.Add (t);
			}
		}

		// Enter the first frame two boxes overlap, Stay on the frames after, Exit when they part.
		static void triggers () {
			BoxCollider[] boxes = GameObject.all.Where (go => go.activeInHierarchy).SelectMany (go => go.components).OfType<BoxCollider> ().ToArray ();
			List<(BoxCollider, BoxCollider)> touching = new List<(BoxCollider, BoxCollider)> ();
			foreach (BoxCollider a in boxes.Where (box => box.GetComponent<Rigidbody> () != null)) {
				touching.AddRange (boxes.Where (b => b.gameObject != a.gameObject && a.overlaps (b)).Select (b => (a, b)));
			}
			foreach ((BoxCollider, BoxCollider) pair in sTouching.Except (touching).ToArray ()) {
				message ("OnTriggerExit", pair);
			}
			List<(BoxCollider, BoxCollider)> before = sTouching;
			sTouching = touching;
			foreach ((BoxCollider, BoxCollider) pair in touching) {
				message (before.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
			}
		}

		static void message (string name, (BoxCollider a, BoxCollider b) pair) {
			if (pair.a.gameObject.activeInHierarchy && pair.b.gameObject.activeInHierarchy) {
				pair.a.gameObject.send (name, pair.b);
				pair.b.gameObject.send (name, pair.a);
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}
}

// Stand-in for the Unity engine (UnityEngine), which no registry serves: the objects, values, input,
// prefs, resources and player loop that the game's scripts use, run in this process with no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// A destroyed object reads as false and compares equal to null, as in Unity.
		/// </summary>
		public static implicit operator bool (Object obj) { return !ReferenceEquals (obj, null) && !obj.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? ReferenceEquals (a, b) : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object obj) { return ReferenceEquals (this, obj); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			// Destroy only takes GameObjects in this stub; a component throws InvalidCastException
			// here, whereas Unity removes just that component.
			PlayerLoop.destroying.Add ((GameObject)obj);
		}

		/// <summary>
		/// Unity also accepts a component here and keeps its GameObject; this stub casts and throws
		/// on one.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// Clones a GameObject with its components' field values and its children.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			GameObject source = (GameObject)(Object)original;
			GameObject copy = new GameObject (source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive (source.activeSelf);
			copy.components.Clear ();
			foreach (Component component in source.components) {
				// MemberwiseClone copies the awoken and started flags, so a clone of a started
				// behaviour gets no Awake or Start, unlike Unity, which runs both on the copy.
				// References are not remapped to the copy either.
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			copy.transform.parentTransform = null;
			copy.transform.children = new List<Transform> ();
			foreach (Transform child in source.transform.children) {
				Instantiate (child.gameObject).transform.Attach (copy.transform);
			}
			return (T)(Object)copy;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Only the flag changes: Unity runs OnEnable or OnDisable and a first Awake at once, while
		/// here Awake waits for the next Step.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public bool CompareTag (string value) { return tag == value; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		/// <summary>
		/// Its own and its active children's, as Unity gives them by default.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			IEnumerable<T> found = components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ()));
			return activeInHierarchy ? found.ToArray () : new T[0];
		}

		/// <summary>
		/// Unity calls Awake inside AddComponent on an active object; here Awake waits for the next
		/// PlayerLoop.Step.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// Only whole names match; Unity also resolves paths with '/'.
		/// </summary>
		public static GameObject Find (string name) {
			return all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A message that no component handles is ignored silently, whereas Unity's default
		/// SendMessage logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (Component component in components.ToArray ()) {
				component.Send (methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		/// <summary>
		/// Calls a message by name among private and public methods, as Unity does; a component
		/// without it ignores it, and one whose method takes another type says so and isn't called.
		/// </summary>
		internal void Send (string methodName, params object[] args) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.GetParameters ().Where ((p, i) => !p.ParameterType.IsInstanceOfType (args [i])).Any ()) {
				Console.WriteLine ("Unity: failed to call " + methodName + " of " + GetType ().Name);
			} else {
				method?.Invoke (this, args);
			}
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			PlayerLoop.Resume (this, routine);
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine (Delay (methodName, time));
		}

		IEnumerator Delay (string methodName, float time) {
			yield return new WaitForSeconds (time);
			Send (methodName);
		}
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;

		public Transform parent { get { return parentTransform; } }
		public Vector3 position {
			// Parent scale and rotation are ignored; Unity applies both.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate (Vector3 translation) { localPosition += translation; }
		public void Rotate (Vector3 eulers) { rotation.eulerAngles += eulers; }

		/// <summary>
		/// Keeps the world position.
		/// </summary>
		public void SetParent (Transform parent) {
			Vector3 world = position;
			Attach (parent);
			position = world;
		}

		internal void Attach (Transform parent) {
			parentTransform?.children.Remove (this);
			parentTransform = parent;
			parent?.children.Add (this);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute {
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum RuntimePlatform { Android = 11 }

	public static class Random {
		static System.Random generator = new System.Random ();

		public static void InitState (int seed) { generator = new System.Random (seed); }

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }
		/// <summary>
		/// Max is excluded here because NextDouble stays below 1; Unity's float Range includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				} while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}

	public static class Time {
		/// <summary>
		/// This is fixed at 0.02 a frame, while Unity's varies from frame to frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input {
		internal static bool mouseDown;
		internal static KeyCode keyDown;

		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
	}

	/// <summary>
	/// Saved to a file in the working folder, so the values survive a relaunch.
	/// </summary>
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values;

		static PlayerPrefs () { FilePath = "PlayerPrefs.txt"; }

		/// <summary>
		/// Setting it reads the values saved there.
		/// </summary>
		public static string FilePath {
			get { return file; }
			set {
				file = value;
				values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
		}

		public static int GetInt (string key, int defaultValue = 0) { return values.ContainsKey (key) ? int.Parse (values [key]) : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return values.ContainsKey (key) ? values [key] : defaultValue; }
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }

		/// <summary>
		/// Every set rewrites the file at once; Unity writes on PlayerPrefs.Save or on quit.
		/// </summary>
		public static void SetString (string key, string value) {
			values [key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public static class Resources {
		/// <summary>
		/// One asset a file in the folder Resources/path beside the program, in name order, each
		/// named by its path and file.
		/// </summary>
		public static T[] LoadAll<T> (string path) where T : Object, new () {
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists (folder)) {
				return new T [0];
			}
			// Each asset is an empty object named path/file, while Unity loads the file's data and
			// names the asset without the folder.
			return Directory.GetFiles (folder).OrderBy (f => f, StringComparer.Ordinal).Select (f => new T { name = path + "/" + Path.GetFileNameWithoutExtension (f) }).ToArray ();
		}
	}

	/// <summary>
	/// The one entry that the start and the tests drive: scene loaders, scene loads and frames of a
	/// fixed Time.deltaTime.
	/// </summary>
	public static class PlayerLoop {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double due;
		}

		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action> ();
		public static bool Running { get; internal set; } = true;
		internal static readonly List<GameObject> destroying = new List<GameObject> ();
		static List<Routine> routines = new List<Routine> ();
		static int? sceneToLoad;
		static bool tapped;
		static KeyCode pressed;

		static double Now { get { return Time.frameCount * (double)Time.deltaTime; } }

		public static void Tap () { tapped = true; }
		public static void Press (KeyCode key) { pressed = key; }
		internal static void Quit () { Running = false; }
		internal static void LoadScene (int index) { sceneToLoad = index; }

		/// <summary>
		/// Destroys every object, kept ones too, as a new launch of the program starts.
		/// </summary>
		public static void Reset () {
			GameObject.all.ToList ().ForEach (Kill);
			routines.Clear ();
			Scenes.Clear ();
			AndroidJavaObject.slots.Clear ();
			Time.frameCount = 0;
			Running = true;
		}

		public static void Step () {
			Time.frameCount++;
			Input.mouseDown = tapped;
			Input.keyDown = pressed;
			tapped = false;
			pressed = KeyCode.None;
			List<MonoBehaviour> waking = Active (b => !b.awoken);
			waking.ForEach (b => b.awoken = true);
			waking.ForEach (b => b.Send ("Awake"));
			foreach (MonoBehaviour behaviour in Active (b => b.awoken && !b.started)) {
				behaviour.started = true;
				behaviour.Send ("Start");
			}
			Active (b => b.started).ForEach (b => Call (b, "FixedUpdate"));
			Physics2D.Simulate ();
			Active (b => b.started).ForEach (b => Call (b, "Update"));
			List<Routine> due = routines.Where (r => r.due <= Now + 1e-6).ToList ();
			routines.RemoveAll (due.Contains);
			due.ForEach (r => Resume (r.owner, r.body));
			destroying.ForEach (Kill);
			destroying.Clear ();
			if (sceneToLoad != null) {
				GameObject.all.Where (g => g.transform.parent == null && !g.kept).ToList ().ForEach (Kill);
				Scenes [sceneToLoad.Value] ();
				sceneToLoad = null;
			}
		}

		static List<MonoBehaviour> Active (Func<MonoBehaviour, bool> which) {
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (which).ToList ();
		}

		static void Call (MonoBehaviour behaviour, string message) {
			if (behaviour.gameObject.activeInHierarchy) {
				behaviour.Send (message);
			}
		}

		/// <summary>
		/// Runs a coroutine up to its next yield; it stops with its object.
		/// </summary>
		internal static void Resume (MonoBehaviour owner, IEnumerator body) {
			if (owner.gameObject.activeInHierarchy && body.MoveNext ()) {
				WaitForSeconds wait = body.Current as WaitForSeconds;
				routines.Add (new Routine { owner = owner, body = body, due = Now + (wait == null ? Time.deltaTime : wait.seconds) });
			}
		}

		static void Kill (GameObject gameObject) {
			gameObject.destroyed = true;
			gameObject.components.ForEach (c => c.destroyed = true);
			GameObject.all.Remove (gameObject);
			gameObject.transform.children.ForEach (c => Kill (c.gameObject));
		}
	}
}

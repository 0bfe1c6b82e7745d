// Stands in for the Unity engine: only the members that the game's scripts call, enough for them to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public static GameObject Find (string name) {
			return scene.FirstOrDefault (g => g.activeSelf && g.name == name);
		}

		public void SendMessage (string methodName, object value) {
			foreach (Component c in components.ToArray ()) {
				Engine.Call (c, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);
		Transform up;
		List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return up; }
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.After (time, () => Engine.Call (this, methodName));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (routine);
		}
	}

	public class Animator : Behaviour {}
	public class Collider : Component {}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Material : Object {}
	public class Sprite : Object {}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1f;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		internal static KeyCode[] down = {};

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString () {
			return string.Format ("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x; this.y = y; this.z = z; this.w = w;
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		}
	}

	// Kept in a file in the working folder, so settings and progress last between runs.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return values.GetValueOrDefault (key);
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once; Unity keeps the values in platform storage
		/// and writes them on PlayerPrefs.Save or on quit.
		/// </summary>
		public static void SetInt (string key, int value) {
			values [key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel (int index) {
			// The switch happens inside this call: old objects and pending calls are dropped and
			// the new scene is built before LoadLevel returns, whereas Unity changes scenes only
			// after the current frame.
			GameObject.scene.Clear ();
			Engine.pending.Clear ();
			loadedLevel = index;
			Engine.scenes [index] ();
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("open " + url);
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	// The host's side: the scenes it builds, by build index, and its frames.
	public static class Engine {
		public static Action[] scenes;
		public static bool quit;
		internal static List<(float at, Action run)> pending = new List<(float, Action)> ();

		// Calls a script's method by name, private ones too, as the engine does.
		internal static void Call (object target, string methodName, params object[] args) {
			target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
		}

		internal static void After (float seconds, Action run) {
			pending.Add ((Time.time + seconds, run));
		}

		internal static void Step (IEnumerator routine) {
			if (routine.MoveNext ()) {
				After ((routine.Current as WaitForSeconds)?.seconds ?? 0f, () => Step (routine));
			}
		}

		public static void Frame (float seconds, params KeyCode[] keys) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = keys;
			foreach (GameObject g in GameObject.scene.ToArray ()) {
				// Only the object's own activeSelf is checked, so scripts under an inactive parent
				// still get Start and Update here; Unity runs them only when they are active in
				// the hierarchy.
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().Where (b => g.activeSelf && b.enabled)) {
					if (!b.started) {
						b.started = true;
						Call (b, "Start");
					}
					Call (b, "Update");
				}
			}
			foreach (var p in pending.Where (p => p.at <= Time.time).ToList ()) {
				pending.Remove (p);
				p.run ();
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.Serialization {
	public class FormerlySerializedAsAttribute : System.Attribute {}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On }
}

// Stand-in for the Unity engine: only the members that src/ and host/ use, kept plain. Engine.Step runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {}
	public enum KeyCode { Escape, Home }
	public enum RuntimePlatform { Android }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static Vector3 operator / (Vector3 a, float k) { return new Vector3(a.x / k, a.y / k, a.z / k); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray {}
	public struct RaycastHit { public Transform transform; }
	public class Collision {}
	public class WaitForSeconds { public float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }

	public class Object {
		public string name;

		public static void Destroy (Object obj, float t = 0f) { Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		// Clones an object with its children and components into the same parent.
		public static Object Instantiate (Object original) {
			// Unity's one-argument Instantiate puts the copy at the scene root; this stub keeps
			// the original's parent.
			GameObject copy = clone((GameObject)original, ((GameObject)original).transform.parent);
			Engine.wake(copy);
			return copy;
		}

		static GameObject clone (GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.parent = parent;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour) ((MonoBehaviour)k).awoken = ((MonoBehaviour)k).live = ((MonoBehaviour)k).started = false;
				copy.components.Add(k);
			}
			foreach (Transform child in original.transform.children.ToArray()) clone(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.wake(this);
		}

		public void SetActiveRecursively (bool value) {
			setAll(value);
			Engine.wake(this);
		}

		void setAll (bool value) {
			activeSelf = value;
			foreach (Transform child in transform.children) child.gameObject.setAll(value);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent (string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		// Messages reach methods of any access with 0 or 1 argument; inactive objects get none.
		public void SendMessage (string method, object value = null) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) m.call(method, value);
		}

		public void BroadcastMessage (string method, object value = null) {
			SendMessage(method, value);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent (string type) { return gameObject.GetComponent(type); }
		public void SendMessage (string method, object value = null) { gameObject.SendMessage(method, value); }
		public void BroadcastMessage (string method, object value = null) { gameObject.BroadcastMessage(method, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public void StartCoroutine (IEnumerator routine) { Engine.start(this, routine); }

		internal void call (string name, object value = null) {
			string key = GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(i => i.Name == name && i.GetParameters().Length < 2);
				}
				methods[key] = m;
			}
			if (m != null) {
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		// An NGUI widget's pixel size, and also its box.
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent {
			get { return up; }
			set {
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}
		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public void Translate (Vector3 translation) { localPosition = localPosition + translation; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collider : Behaviour {
		public bool isTrigger;
	}
	public class BoxCollider : Collider {}

	public class AudioClip : Object {}
	public class AudioSource : Behaviour {
		/// <summary>
		/// Plays nothing here; in Unity the clip is heard.
		/// </summary>
		public void PlayOneShot (AudioClip clip) {}
	}

	public class Camera : Behaviour {
		public Ray ScreenPointToRay (Vector3 position) { return new Ray(); }
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>
		/// Always false here, with an empty hit, where Unity casts the ray against the scene's
		/// colliders.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			return false;
		}
	}

	public static class Time {
		/// <summary>
		/// Fixed at 1/30 s, where Unity gives the measured time of the last frame; Time.time
		/// follows from the frame count.
		/// </summary>
		public static float deltaTime { get { return 1f / 30; } }
		public static float time { get { return frameCount * deltaTime; } }
		public static int frameCount;
	}

	// Set by the host for one frame.
	public static class Input {
		public static bool mouseDown;
		public static KeyCode? key;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown (int button) { return mouseDown; }
		public static bool GetKey (KeyCode code) { return key == code; }
	}

	public static class Application {
		/// <summary>
		/// Fixed values: never the editor and always Android, whatever the machine.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
	}

	public static class SystemInfo {
		/// <summary>
		/// The machine name here, not Unity's per-device identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class Resources {
		public static void UnloadUnusedAssets () {}
		// Reads a text asset shipped with the code.
		public static Object Load (string path) {
			using (StreamReader reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream(path))) {
				return new TextAsset { text = reader.ReadToEnd() };
			}
		}
	}

	// Kept in a file so that values survive a restart.
	public static class PlayerPrefs {
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.txt");
		static Dictionary<string, int> data;

		// Pointing it at a file reads that file anew.
		public static string path { get { return file; } set { file = value; data = null; } }

		static Dictionary<string, int> values {
			get {
				if (data == null) {
					data = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1])) : new Dictionary<string, int>();
				}
				return data;
			}
		}
		public static int GetInt (string key, int defaultValue) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void Save () {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	// The Java side of the phone is not here: calls are printed.
	public class AndroidJavaObject {
		protected string name;
		public AndroidJavaObject (string name) { this.name = name; }
		public override string ToString () { return name; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string name) : base(name) {}
		public void CallStatic (string method, params object[] args) { Console.WriteLine(name + "." + method + "(" + string.Join(", ", args) + ")"); }
		public T GetStatic<T> (string field) { return (T)(object)new AndroidJavaObject(name + "." + field); }
	}

	// Unity's part: the life cycle, coroutines, destruction and the plain physics, one frame a Step.
	public static class Engine {
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Reset () {
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			Time.frameCount = 0;
		}

		// Awake once at the first activation and OnEnable at each; deactivation ends coroutines.
		internal static void wake (GameObject go) {
			bool on = go.activeInHierarchy;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) {
				// Deactivation only marks the component as off, with no OnDisable call, which
				// Unity makes.
				if (!on) {
					m.live = false;
					routines.RemoveAll(r => r.owner == m);
					continue;
				}
				if (!m.awoken) { m.awoken = true; m.call("Awake"); }
				if (m.enabled && !m.live) { m.live = true; m.call("OnEnable"); }
			}
			foreach (Transform child in go.transform.children.ToArray()) wake(child.gameObject);
		}

		internal static void start (MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (advance(r)) routines.Add(r);
		}

		static bool advance (Routine r) {
			if (!r.body.MoveNext()) return false;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wake = Time.time + (wait == null ? 0 : wait.seconds) - 0.0001f;
			r.frame = Time.frameCount;
			return true;
		}

		public static void Step () {
			Time.frameCount++;
			physics();
			foreach (GameObject go in objects.ToArray()) {
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) {
					if (!m.enabled || !go.activeInHierarchy) continue;
					if (!m.started) { m.started = true; m.call("Start"); }
					m.call("Update");
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (r.frame < Time.frameCount && Time.time >= r.wake && routines.Contains(r) && !advance(r)) routines.Remove(r);
			}
			foreach (KeyValuePair<Object, float> d in doomed.ToArray()) {
				if (d.Value <= Time.time + 0.0001f) { doomed.Remove(d); kill(d.Key); }
			}
			Input.mouseDown = false;
			Input.key = null;
		}

		static void kill (Object obj) {
			GameObject go = obj as GameObject;
			if (go == null) {
				((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			go.SetActive(false);
			go.transform.parent = null;
			remove(go);
		}

		static void remove (GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children) remove(child.gameObject);
		}

		// A body moves by its velocity; a trigger on either side gives OnTriggerEnter to both; a solid
		// collider with no body holds the body on its top and gives it OnCollisionEnter once a contact.
		static void physics () {
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Collider> all = objects.Where(o => o.activeInHierarchy).Select(o => o.collider).Where(c => c != null && c.enabled).ToList();
			foreach (Collider a in all) {
				Rigidbody body = a.rigidbody;
				if (body == null) continue;
				if (body.useGravity) body.velocity = body.velocity + Physics.gravity * Time.deltaTime;
				a.transform.Translate(body.velocity * Time.deltaTime);
				foreach (Collider b in all) {
					if (b == a || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !overlap(a.transform, b.transform)) continue;
					bool fresh = now.Add((a, b)) && !touching.Contains((a, b));
					now.Add((b, a));
					if (a.isTrigger || b.isTrigger) {
						if (fresh) {
							a.gameObject.SendMessage("OnTriggerEnter", b);
							b.gameObject.SendMessage("OnTriggerEnter", a);
						}
					}
					else if (b.rigidbody == null) {
						Vector3 p = a.transform.position;
						// Only landing on top is handled here; Unity resolves contacts from any
						// side.
						p.y = b.transform.position.y + (b.transform.localScale.y + a.transform.localScale.y) / 2;
						a.transform.position = p;
						if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
						// The Collision passed is empty, unlike Unity's, which carries the contact
						// details.
						if (fresh) a.gameObject.SendMessage("OnCollisionEnter", new Collision());
					}
				}
			}
			touching = now;
		}

		static bool overlap (Transform a, Transform b) {
			Vector3 d = a.position - b.position;
			return Math.Abs(d.x) <= (a.localScale.x + b.localScale.x) / 2 && Math.Abs(d.y) <= (a.localScale.y + b.localScale.y) / 2;
		}
	}
}

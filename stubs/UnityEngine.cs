// Stand-in for the Unity 4 engine: what the game's scripts and the start call. It draws nothing, detects
// no collisions, and ignores rotation and the parent's scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		/// <summary>
		/// Ignores its angles and returns a default value in this stub, unlike Unity, which builds
		/// that rotation.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion(); }
	}

	public class Object {
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			Component c = o as Component;
			return o != null && !o.destroyed && (c == null || c.gameObject);
		}

		/// <summary>
		/// Copies get no Awake call in this stub, unlike Unity, which runs Awake on a new copy's
		/// active scripts.
		/// </summary>
		public static Object Instantiate(Object original) { return Copy((GameObject)original, null); }

		static GameObject Copy(GameObject original, Transform parent) {
			GameObject clone = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			clone.tag = original.tag;
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (Transform child in original.transform) Copy(child.gameObject, clone.transform);
			return clone;
		}

		/// <summary>
		/// Takes effect at once in this stub, unlike Unity, which destroys the object at the end of
		/// the frame.
		/// </summary>
		public static void Destroy(Object obj) { obj.destroyed = true; }

		/// <summary>
		/// A component throws here, unlike Unity, which keeps the component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		public static T[] FindObjectsOfType<T>() where T : Component {
			return GameObject.InScene().SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string name;
		public string tag = "Untagged";
		public bool isPrefab; // an asset: Find, tags and frames don't see it
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Call(c, "Awake", null);
			return c;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList()) Call(c, methodName, value);
		}

		internal static void Call(Component c, string methodName, object value) {
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		internal static IEnumerable<GameObject> InScene() {
			return all.ToList().Where(g => g.transform.root.gameObject is { destroyed: false, isPrefab: false } && g);
		}

		public static GameObject Find(string name) { return InScene().FirstOrDefault(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return InScene().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component, IEnumerable {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 lossyScale { get { return localScale; } }

		public Transform FindChild(string name) { return this.Cast<Transform>().FirstOrDefault(t => t.gameObject.name == name); }
		public IEnumerator GetEnumerator() { return GameObject.all.Where(g => g && g.transform.parent == this).Select(g => g.transform).ToList().GetEnumerator(); }
	}

	public struct Material {
		public Vector2 mainTextureScale;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Texture : Object { }

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			// Reads a .json file beside the program and ignores the type, unlike Unity, which
			// loads a built-in asset of that type.
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Time {
		/// <summary>
		/// Fixed in this stub, unlike Unity, where each frame sets it.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Input {
		internal static bool mouseButtonDown;
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
	}

	public enum SystemLanguage { Japanese, Unknown }

	public static class Application {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName;

		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.Unknown; }
		}

		public static void LoadLevel(string name) {
			foreach (GameObject g in GameObject.all.Where(g => !g.kept)) g.destroyed = true;
			GameObject.all.RemoveAll(g => g.destroyed);
			loadedLevelName = name;
			levels[name]();
		}

		// One frame: Start once for each new script, Update on each enabled one, then rigidbodies move.
		public static void RunFrame(bool mouseButtonDown = false) {
			Input.mouseButtonDown = mouseButtonDown;
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour s in scripts.Where(s => s && s.enabled && !s.started)) {
				s.started = true;
				GameObject.Call(s, "Start", null);
			}
			foreach (MonoBehaviour s in scripts) if (s && s.enabled) GameObject.Call(s, "Update", null);
			// Gravity is never applied in this stub, unlike Unity, which pulls bodies by
			// Physics.gravity.
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.transform.position += r.velocity * Time.deltaTime;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Kept in memory only in this stub, unlike Unity, which keeps them between runs.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}
}

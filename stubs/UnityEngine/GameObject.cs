// Stand-in for the Unity engine's objects, not Unity itself: a hierarchy of named game objects
// with their components, only as far as the game's scripts use it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;

		// Copies the object with its components and starts them; the copy joins the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components) {
				if (c is Transform) continue;
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				clone.started = false;
				copy.components.Add(clone);
			}
			foreach (var c in copy.components.ToArray()) Engine.Call(c, "Awake");
			return copy;
		}

		public static void Destroy(Object obj) {
			var go = (GameObject)obj;
			go.transform.parent = null;
			Engine.roots.Remove(go);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public T GetComponentInChildren<T>() {
			var found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++) found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}

		// A path such as "Canvas/ButtonA/Text" from the scene's roots, through active objects only.
		public static GameObject Find(string path) {
			GameObject found = null;
			foreach (var part in path.Split('/')) {
				var list = found == null ? Engine.roots : found.transform.children.ConvertAll(t => t.gameObject);
				found = list.Find(go => go.name == part && go.activeSelf);
				if (found == null) return null;
			}
			return found;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool started;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the routine to its first yield now, then frame by frame.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public readonly List<Transform> children = new List<Transform>();
		private Transform up;

		// Moves the object under another one, or to the scene's roots when null.
		public Transform parent {
			get => up;
			set {
				if (up != null) up.children.Remove(this); else Engine.roots.Remove(gameObject);
				up = value;
				if (up != null) up.children.Add(this); else Engine.roots.Add(gameObject);
			}
		}
	}
}

// Stand-in for the Unity engine, not Unity itself: the host's side of it. The host registers the
// scenes and plays frames on a fixed clock; each frame loads the scene that the one before asked
// for, calls Start where it is due, then Update, by name as Unity does, then steps the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		// The builders of the scenes that Application.LoadLevel loads by name.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> roots = new List<GameObject>();
		// Keys the host pressed; Input.GetKeyDown sees them during the next frame.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static string scene;
		public static bool quit;
		internal static string pending;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		internal static double time;

		public static void Load(string name) {
			Debug.Log("scene " + name);
			pending = null;
			roots.Clear();
			coroutines.Clear();
			scene = name;
			scenes[name]();
		}

		public static void Frame() {
			if (pending != null) Load(pending);
			var all = new List<Component>();
			foreach (var root in roots.ToArray()) Collect(root, all);
			foreach (var c in all) {
				if (Runs(c) && !c.started) {
					c.started = true;
					Call(c, "Start");
				}
			}
			foreach (var c in all) if (Runs(c)) Call(c, "Update");
			foreach (var co in coroutines.ToArray()) if (co.owner.gameObject.activeInHierarchy && co.Ready()) co.Step();
			coroutines.RemoveAll(co => co.done || !co.owner.gameObject.activeInHierarchy);
			keys.Clear();
			frame++;
			time += Time.deltaTime * Time.timeScale;
		}

		// Calls the method on each component of the object that has it, as an animation event does.
		public static void Send(GameObject go, string method) {
			foreach (var c in go.components.ToArray()) Call(c, method);
		}

		internal static void Call(Component c, string method) {
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null && m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine) {
				((MonoBehaviour)c).StartCoroutine(routine);
			}
		}

		static bool Runs(Component c) {
			return c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);
		}

		static void Collect(GameObject go, List<Component> all) {
			if (!go.activeSelf) return;
			all.AddRange(go.components);
			foreach (var child in go.transform.children) Collect(child.gameObject, all);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;

		// null and a WWW (fetched when made) wait a frame, WaitForSeconds the clock, a coroutine its end.
		internal bool Ready() {
			return Engine.frame > frame && (wait is WaitForSeconds w ? Engine.time >= w.end : !(wait is Coroutine c) || c.done);
		}

		internal void Step() {
			frame = Engine.frame;
			if (routine.MoveNext()) wait = routine.Current; else done = true;
		}
	}

	public class WaitForSeconds {
		internal double end;

		public WaitForSeconds(float seconds) {
			end = Engine.time + seconds;
		}
	}
}

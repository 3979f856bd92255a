// Stand-in for the rest of the Unity engine that the game's scripts call, not Unity itself: maths,
// the clock, input, the application, WWW, sound, resources, the animator and text meshes. What
// would reach the screen or the speakers is printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);

		public static Vector3 operator *(Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public override string ToString() {
			return $"({x:F1}, {y:F1}, {z:F1})";
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color yellow => new Color(1f, 1f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);

		public override string ToString() {
			return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		// The int form leaves max out, the float form takes it in.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (max - min) * random.Next(0x1000001) / 0x1000000;
		}
	}

	public static class Time {
		// The fixed frame clock: sixty frames a second.
		public static float deltaTime => 1f / 60f;
		public static float timeScale = 1f;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return Engine.keys.Contains(key);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application {
		public static string version => typeof(Application).Assembly.GetName().Version.ToString(3);

		// The scene is replaced after the frame.
		public static void LoadLevel(string name) {
			Engine.pending = name;
		}

		public static void LoadLevelAsync(string name) {
			Engine.pending = name;
		}

		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
		}

		public static void Quit() {
			Debug.Log("Quit");
			Engine.quit = true;
		}
	}

	// A real HTTP GET, made when it is created; text stays empty and error says why when no reply came.
	public class WWW {
		public string text = string.Empty;
		public string error;

		public WWW(string url) {
			using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }) {
				try {
					text = client.GetStringAsync(url).Result;
				} catch (Exception e) {
					error = e.GetBaseException().Message;
				}
			}
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		private float level = 1f;

		public float volume {
			get => level;
			set => level = Math.Clamp(value, 0f, 1f);
		}

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("PlayOneShot " + clip.name);
		}
	}

	public static class Resources {
		// The files of the folder beside the game, in name order, each an asset named by its file.
		public static T[] LoadAll<T>(string path) where T : Object, new() {
			var files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			Array.Sort(files, StringComparer.Ordinal);
			return Array.ConvertAll(files, f => new T { name = Path.GetFileNameWithoutExtension(f) });
		}
	}

	public class Animator : Behaviour {
		// Set by the scene: the animation events of each trigger, and of "Entry", the state it starts
		// in. They fire when the clip ends, length seconds after the trigger.
		public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
		public float length = 1f;
		private List<(double end, string state)> playing = new List<(double, string)>();

		void Start() {
			playing.Add((Engine.time + length, "Entry"));
		}

		void Update() {
			foreach (var clip in playing.ToArray()) {
				if (Engine.time < clip.end) continue;
				playing.Remove(clip);
				if (events.TryGetValue(clip.state, out var methods)) {
					foreach (var method in methods) Engine.Send(gameObject, method);
				}
			}
		}

		public void SetTrigger(string name) {
			Debug.Log(gameObject.name + " animator: " + name);
			playing.Add((Engine.time + length, name));
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
		public Color color;
	}
}

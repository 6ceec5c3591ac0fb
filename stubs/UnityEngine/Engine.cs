// Stand-in for the Unity engine, which can't run here: Engine is the host's part (not Unity API):
// it holds the loaded scene, runs frames and sets the input; the rest are the engine classes that
// the game's scripts call, with only the members they use. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>
		/// Seconds of frame time that each Frame() advances.
		/// </summary>
		public static float step = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string sceneName = "";
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static string sceneToLoad;
		static double time;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double due;
		}

		/// <summary>
		/// Registers the builder that creates the named scene's objects when it is loaded.
		/// </summary>
		public static void AddScene (string name, Action build) {
			scenes[name] = build;
		}

		internal static void Load (string name) {
			sceneToLoad = name;
		}

		/// <summary>
		/// The pointer at a world point, with the button held or not, for the next frames.
		/// </summary>
		public static void Mouse (Vector2 world, bool held) {
			Input.mousePosition = Camera.main.WorldToScreenPoint(world);
			Input.held = held;
		}

		/// <summary>
		/// The key is down in the next frame only.
		/// </summary>
		public static void Press (KeyCode key) {
			Input.keys.Add(key);
		}

		/// <summary>
		/// One frame: a scene asked for is loaded (every object of the old one goes), then Start and
		/// Update run on the live scripts, then the coroutines that are due.
		/// </summary>
		public static void Frame () {
			if (sceneToLoad != null) {
				foreach (GameObject go in objects) {
					go.destroyed = true;
				}
				objects.Clear();
				routines.Clear();
				sceneName = sceneToLoad;
				sceneToLoad = null;
				scenes[sceneName]();
			}
			time += step;
			List<MonoBehaviour> scripts = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour script in scripts) {
				if (!script.started && IsLive(script)) {
					script.started = true;
					Call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.started && IsLive(script)) {
					Call(script, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				// As in Unity, a disabled script's coroutines go on; a deactivated object's stop.
				if (routine.due <= time && (routine.owner == null || !routine.owner.gameObject.activeInHierarchy || !Step(routine))) {
					routines.Remove(routine);
				}
			}
			Input.wasHeld = Input.held;
			Input.keys.Clear();
		}

		public static void Frames (int count) {
			for (int i = 0; i < count; i++) {
				Frame();
			}
		}

		static bool IsLive (MonoBehaviour script) {
			return script != null && script.enabled && script.gameObject.activeInHierarchy;
		}

		static void Call (MonoBehaviour script, string method) {
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke(script, null);
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			if (Step(routine)) {
				routines.Add(routine);
			}
		}

		static bool Step (Routine routine) {
			if (!routine.body.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.due = time + (wait == null ? step : wait.seconds);
			return true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime { get { return Engine.step; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { D }

	public static class Input {
		internal static bool held;
		internal static bool wasHeld;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButton (int button) {
			return held;
		}

		public static bool GetMouseButtonDown (int button) {
			return held && !wasHeld;
		}

		public static bool GetMouseButtonUp (int button) {
			return !held && wasHeld;
		}

		public static bool GetKeyDown (KeyCode key) {
			return keys.Contains(key);
		}
	}

	/// <summary>
	/// An orthographic camera: screen pixel (0, 0) is the camera's position, 100 pixels a unit.
	/// </summary>
	public class Camera : Behaviour {
		const float pixelsPerUnit = 100;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return transform.position + position / pixelsPerUnit;
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			return (position - transform.position) * pixelsPerUnit;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		/// <summary>
		/// Read from this machine's network state at start; the host may set it.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkInterface.GetIsNetworkAvailable()
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Kept in a file beside the program, so they last from one run to the next.
	/// </summary>
	public static class PlayerPrefs {
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Read () {
			return File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
		}

		public static bool HasKey (string key) {
			return Read().ContainsKey(key);
		}

		public static void SetInt (string key, int value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString();
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll () {
			File.Delete(file);
		}
	}

	/// <summary>
	/// Keeps the last state played; nothing is animated.
	/// </summary>
	public class Animator : Behaviour {
		public string state { get; private set; }

		public void Play (string stateName) {
			state = stateName;
		}

		public void SetBool (string name, bool value) {
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}
	}

	public class Sprite : Object {
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}

	public class HideInInspector : Attribute {
	}
}

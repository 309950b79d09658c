// Stand-in for the Unity engine: not Unity and it draws nothing. It holds only the members the
// game scripts call, doing their work, and the engine's loop (Engine) that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Only a null test here; in Unity, a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		/// <summary>
		/// The coroutine is not tied to this behaviour here, so deactivating its object does not
		/// stop it, unlike in Unity.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(routine); }
	}

	public class GameObject : Object
	{
		bool active = true;
		List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public void SetActive(bool value) { active = value; }
		public bool activeSelf { get { return active; } }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		// Like Unity, finds active objects only.
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
			}
		}
		// A direct child by name, active or not.
		public Transform Find(string name) { return children.FirstOrDefault(t => t.name == name); }
	}

	public class AnimationState
	{
		public float time, speed = 1, length;
		internal bool playing;
	}

	public class Animation : Component
	{
		public Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { return clips[name]; } }
		// Plays from the state's time at its speed, without rewinding.
		public void Play(string name)
		{
			Debug.Log(gameObject.name + " plays " + name + " at speed " + clips[name].speed);
			// Other clips keep playing here, while Unity's Play by default stops the rest of the
			// same layer.
			clips[name].playing = true;
		}
		public bool isPlaying { get { return clips.Values.Any(s => s.playing); } }
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in clips.Values.Where(s => s.playing))
			{
				s.time += s.speed * deltaTime;
				s.playing = s.time >= 0 && s.time <= s.length;
			}
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Component
	{
		/// <summary>
		/// Takes the first active camera, while Unity takes the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy); } }
	}

	public static class Resources
	{
		// An object named after the file at that path under the build's Resources folder, else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path))) return null;
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public static class Application
	{
		public static void LoadLevelAdditive(string name) { Engine.levels[name](); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] mouseButtons = new bool[3];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static float GetAxis(string axisName) { float value; axes.TryGetValue(axisName, out value); return value; }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		N.Quaternion q;
		// Degrees; z, then x, then y, as Unity applies them.
		public static Quaternion Euler(float x, float y, float z)
		{
			float r = (float)Math.PI / 180;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * r, x * r, z * r) };
		}
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			N.Vector3 v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.q);
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
	}

	// The engine's loop, which real Unity keeps inside; the host runs it frame by frame.
	public static class Engine
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();

		// Runs the routine to its first yield at once, then on from the frames.
		internal static Coroutine Start(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.routine.MoveNext()) co.wait = co.routine.Current;
			else co.done = true;
		}

		static bool Ready(object wait)
		{
			if (wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)wait).until;
			return !(wait is Coroutine) || ((Coroutine)wait).done;
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(behaviour, null);
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<Coroutine> running = coroutines.ToList();
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList();
			// Awake and Start wait for the next Frame here, while Unity calls Awake as the object
			// is loaded or created.
			foreach (MonoBehaviour b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in live) Call(b, "Update");
			foreach (Coroutine co in running.Where(co => Ready(co.wait)))
			{
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
			foreach (Animation a in components.OfType<Animation>()) a.Advance(deltaTime);
			Time.time += deltaTime;
			foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy)) Call(b, "LateUpdate");
		}

		// Empties the world, for a new start.
		public static void Reset()
		{
			levels.Clear(); objects.Clear(); components.Clear(); coroutines.Clear();
			Time.time = 0;
		}
	}
}

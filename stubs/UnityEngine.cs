// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: the members that the
// game's scripts call, and EngineLoop, the engine's own part that a host drives (scenes, level loading,
// frames, scaled time). It renders nothing and has no physics: a host plays the triggers with SendMessage.
// Sounds, animations, URLs and quitting are written as Debug.Log lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Alive { get { return !destroyed; } }

		// The engine's implicit bool: false when null or destroyed.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.Alive; }

		/// <summary>
		/// Copies only the name, with "(Clone)" added, along with the tag, position and rotation;
		/// Unity's Instantiate also copies the original's components and children.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { EngineLoop.destroyed.Add(obj); }

		public static Object FindObjectOfType(Type type)
		{
			return EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineLoop.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts when
		/// this changes their state.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public bool CompareTag(string value) { return tag == value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// Unity runs a new script's Awake and OnEnable inside AddComponent; here nothing is called
		/// until a later EngineLoop.Frame runs Start.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the method on every script of the object; an inactive object gets no message.
		public void SendMessage(string methodName, object value)
		{
			// A method that no component has is skipped silently, whereas Unity's SendMessage by
			// default logs an error when nothing receives it.
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					EngineLoop.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		internal override bool Alive { get { return !destroyed && gameObject.Alive; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the coroutine at once up to its first yield.
		public void StartCoroutine(IEnumerator routine) { new Routine { owner = this, body = routine }.Run(); }

		public void Invoke(string methodName, float time)
		{
			EngineLoop.routines.Add(new Routine { owner = this, method = methodName, until = Time.time + time });
		}
	}

	// Positions and rotations are world values; a parent only groups its children.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;

		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 forward
		{
			get
			{
				Vector3 a = rotation.eulerAngles * Mathf.Deg2Rad;
				return new Vector3(MathF.Sin(a.y) * MathF.Cos(a.x), -MathF.Sin(a.x), MathF.Cos(a.y) * MathF.Cos(a.x));
			}
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler(pitch / Mathf.Deg2Rad, MathF.Atan2(d.x, d.z) / Mathf.Deg2Rad, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Holds the Euler angles in degrees, from 0 to 360 as the engine reports them.
	public struct Quaternion
	{
		Vector3 angles;

		public Vector3 eulerAngles { get { return angles; } }

		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) }; }

		static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Round(float f) { return MathF.Round(f); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>
		/// An axis keeps the last value set until it is set again, so a mouse move repeats every
		/// frame; in Unity the mouse axes give only the current frame's movement.
		/// </summary>
		public static float GetAxis(string axisName) { axes.TryGetValue(axisName, out float value); return value; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Always false here; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return EngineLoop.sceneNames.IndexOf(EngineLoop.Scene); } }
		public static void LoadLevel(string name) { EngineLoop.pending = name; }
		public static void LoadLevel(int index) { EngineLoop.pending = EngineLoop.sceneNames[index]; }
		public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.HasQuit = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { ints.TryGetValue(key, out int value); return value; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Counts scaled time.
	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
	public class Canvas : Behaviour { }
	public class AudioClip : Object { }
	public class Collider : Component { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("Sound " + clip.name); }
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName) { Debug.Log("Animation " + stateName); }
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	// A coroutine, or a method that Invoke calls, waiting for scaled time.
	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal string method;
		internal float until;

		internal void Run()
		{
			if (method != null)
			{
				EngineLoop.Call(owner, method, null);
				return;
			}
			if (!body.MoveNext())
				return;
			WaitForSeconds wait = body.Current as WaitForSeconds;
			until = Time.time + (wait == null ? 0 : wait.seconds);
			EngineLoop.routines.Add(this);
		}
	}

	// The engine's part that a host drives: scenes registered by name, loaded at the end of a frame, and
	// the frame loop (Start once, Update, due coroutines and Invokes, LateUpdate, destroys, level load).
	public static class EngineLoop
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string pending;

		public static string Scene { get; private set; }
		public static bool HasQuit { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static void Register(string name, Action build)
		{
			if (!builders.ContainsKey(name))
				sceneNames.Add(name);
			builders[name] = build;
		}

		// Every object of the scene goes, then the named scene is built.
		public static void Load(string name)
		{
			objects.ForEach(g => g.destroyed = true);
			objects.Clear();
			routines.Clear();
			destroyed.Clear();
			pending = null;
			Scene = name;
			builders[name]();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)MathF.Round(seconds / FrameTime); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			// Every frame lasts a fixed 0.02 seconds times timeScale, so 50 frames make one
			// second; Unity measures the real duration of each frame.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			Each("Update");
			foreach (Routine r in routines.Where(r => r.until <= Time.time).ToList())
			{
				routines.Remove(r);
				// A due routine is dropped only when its script or object has been destroyed;
				// Unity also stops a coroutine when its object is deactivated.
				if (r.owner)
					r.Run();
			}
			Each("LateUpdate");
			destroyed.ForEach(Kill);
			destroyed.Clear();
			if (pending != null)
				Load(pending);
		}

		static List<MonoBehaviour> Running()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Running().Where(b => b.started))
				if (b && b.enabled && b.gameObject.activeInHierarchy)
					Call(b, method, null);
		}

		static void Kill(Object obj)
		{
			obj.destroyed = true;
			GameObject g = obj as GameObject;
			if (g == null)
				return;
			objects.Remove(g);
			g.transform.children.ForEach(child => Kill(child.gameObject));
		}

		// As the engine does, an exception in a script is logged and the frame goes on.
		internal static void Call(Component target, string method, object value)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

// Stand-in for the Unity engine's objects and frame loop (UnityEngine): game objects, components, transforms,
// behaviours with Awake/Start/Update and coroutines, time, keys and the log. The host drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { T }

	public class Object
	{
		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException here, unlike
		/// Unity, which destroys just that component.
		/// </summary>
		public static void Destroy(Object obj, float t) => Engine.Destroy((GameObject)obj, t);

		/// <summary>
		/// Copies only the object's own components, shallowly, and no children, unlike Unity, which
		/// clones the whole hierarchy; the clone's Awake waits for the next frame instead of
		/// Unity's immediate call.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (Component c in original.components.Skip(1))
			{
				copy.components.Add(c.CopyTo(copy));
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.transform = this.AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => this.activeSelf = value;

		/// <summary>
		/// Awake waits for the next frame here, whereas Unity calls it inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			this.components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)this.GetComponent(typeof(T));
		public Component GetComponent(Type type) => this.components.FirstOrDefault(type.IsInstanceOfType);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => this.gameObject.transform;
		public string name => this.gameObject.name;
		public string tag => this.gameObject.tag;
		public T GetComponent<T>() where T : Component => this.gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			Component c = (Component)this.MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		public Vector3 position
		{
			get => this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition;
			set => this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position);
		}

		public Quaternion rotation
		{
			get => this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation;
			set => this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value;
		}

		public Vector3 forward => this.TransformDirection(Vector3.forward);
		public Vector3 right => this.TransformDirection(new Vector3(1f, 0f, 0f));
		public Vector3 up => this.TransformDirection(Vector3.up);
		public Transform GetChild(int index) => this.children[index];
		public Vector3 TransformDirection(Vector3 direction) => this.rotation * direction;
		public void Translate(Vector3 translation) => this.position += this.TransformDirection(translation);
		public void Rotate(float x, float y, float z) => this.localRotation = this.localRotation * Quaternion.Euler(x, y, z);

		/// <summary>
		/// Keeps localPosition, so the world position moves with the new parent, unlike Unity's
		/// SetParent, which keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			this.parent?.children.Remove(this);
			this.parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// The host's handle on the engine: the scene's objects, keys, and frames of Step seconds.
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();
		static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
		static int frames;

		public static void Press(KeyCode key) => pressed.Add(key);

		public static void Clear()
		{
			Objects.Clear();
			pressed.Clear();
			awoken.Clear();
			started.Clear();
			routines.Clear();
			doomed.Clear();
			frames = 0;
			Time.time = 0f;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
			{
				Frame();
			}
		}

		static void Frame()
		{
			Time.deltaTime = Step;
			Time.time = ++frames * Step;
			down.UnionWith(pressed);
			pressed.Clear();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy && awoken.Add(b)))
			{
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.gameObject.activeInHierarchy))
			{
				if (started.Add(b))
				{
					Call(b, "Start");
				}
				Call(b, "Update");
			}
			// A routine started during Update that yields anything other than WaitForSeconds
			// resumes later in this same frame, unlike Unity, where yield null waits for the next
			// frame.
			foreach (var r in routines.Where(r => r.at <= Time.time + 0.001f).ToList())
			{
				routines.Remove(r);
				Resume(r.routine);
			}
			foreach (var d in doomed.Where(d => d.at <= Time.time + 0.001f).ToList())
			{
				doomed.Remove(d);
				Remove(d.obj);
			}
			down.Clear();
		}

		static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
			}
		}

		internal static void Destroy(GameObject obj, float t) => doomed.Add((obj, Time.time + t));

		static void Remove(GameObject obj)
		{
			Objects.Remove(obj);
			obj.transform.children.ForEach(c => Remove(c.gameObject));
		}
	}
}

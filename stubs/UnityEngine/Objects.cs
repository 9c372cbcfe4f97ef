// Stand-in for the Unity engine, not Unity: objects, components and the frame loop, written from what
// src/ and host/ call. Messages are found by name; there is no renderer, sound or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		internal int id = ++count;
		internal bool destroyed;
		public string name;

		/// <summary>A component goes with its object.</summary>
		static bool Alive(Object o) => o is not null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Clone((GameObject)original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			if (parent != null)
				copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Skip(1)) {
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				clone.id = ++count;
				if (clone is MonoBehaviour behaviour)
					behaviour.started = false;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform);
			Engine.Send(copy, "Awake");
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (!Engine.loadingAsset)
				Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && !Engine.loadingAsset)
				Engine.Call(behaviour, "Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SetActive(bool value)
		{
			if (!value && activeInHierarchy)
				Engine.Send(this, "OnDisable");
			activeSelf = value;
		}

		static IEnumerable<GameObject> Active => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy);
		public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>Position and rotation (about z alone) follow the parent's.</summary>
	public class Transform : Component
	{
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation.Rotate(localPosition);
			set => localPosition = parent == null ? value : new Quaternion(-parent.rotation.angle).Rotate(value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : new Quaternion(parent.rotation.angle + localRotation.angle);
			set => localRotation = parent == null ? value : new Quaternion(value.angle - parent.rotation.angle);
		}

		public Vector3 up => rotation.Rotate(Vector3.up);

		/// <summary>The child of that name, active or not.</summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public void SetParent(Transform newParent)
		{
			parent = newParent;
			newParent.children.Add(this);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs to the first yield now, then resumes after Update once its wait is over.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Advance();
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;

		internal void Advance()
		{
			try {
				if (!routine.MoveNext())
					return;
			} catch (Exception e) {
				Console.WriteLine(e);
				return;
			}
			until = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
			Engine.coroutines.Add(this);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The frame loop that host/ drives: Start, physics, Update, coroutines, OnGUI, then the
	/// destroys and the level load asked for during the frame.
	/// </summary>
	public static class Engine
	{
		/// <summary>Builders of each scene's objects, by scene name.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Builders of each prefab, by its Resources path.</summary>
		public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>The scene's objects, in the order they were made.</summary>
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool loadingAsset;
		internal static string nextLevel;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Every scene object is destroyed and the scene's builder makes the new ones, which start
		/// at once, as they would before the scene's first frame.
		/// </summary>
		public static void Load(string scene)
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			Physics2D.Clear();
			Application.loadedLevelName = scene;
			Console.WriteLine("scene " + scene);
			scenes[scene]();
			Start(objects.ToList());
		}

		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<GameObject> live = objects.ToList();
			Start(live);
			Physics2D.Step(live);
			foreach (MonoBehaviour b in Behaviours(live))
				if (b.started)
					Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (Time.time >= c.until) {
					coroutines.Remove(c);
					c.Advance();
				}
			}
			GUI.drawn = 0;
			foreach (MonoBehaviour b in Behaviours(live))
				if (b.started)
					Call(b, "OnGUI");
			foreach (GameObject g in doomed)
				Doom(g);
			doomed.Clear();
			objects.RemoveAll(g => g.destroyed);
			if (nextLevel != null) {
				string level = nextLevel;
				nextLevel = null;
				Load(level);
			}
		}

		static void Start(List<GameObject> live)
		{
			foreach (MonoBehaviour b in Behaviours(live))
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Doom(GameObject g)
		{
			g.destroyed = true;
			foreach (Transform child in g.transform.children)
				Doom(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> list) =>
			list.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

		/// <summary>Sends a message to each script of the object; an exception is printed and the rest go on.</summary>
		public static void Send(GameObject g, string message, object argument = null)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				Call(b, message, argument);
		}

		internal static void Call(MonoBehaviour b, string message, object argument = null)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
				methods[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try {
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.nextLevel = name;
	}

	/// <summary>A prefab path gives host/'s prefab; any other path a blank asset of that name.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			if (!loaded.ContainsKey(path)) {
				Engine.loadingAsset = true;
				loaded[path] = Engine.prefabs[path]();
				Engine.loadingAsset = false;
			}
			return loaded[path];
		}

		public static T Load<T>(string path) where T : Object, new() => new T { name = path.Substring(path.LastIndexOf('/') + 1) };
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>Set by host/ while a finger is down.</summary>
		public static bool mouseHeld;
		public static bool GetMouseButton(int button) => mouseHeld;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}

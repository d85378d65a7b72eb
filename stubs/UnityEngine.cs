// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which is
// the host and is not rebuilt: only the members that the game's scripts call, and Engine, a plain
// frame loop that plays the engine's part for the start and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Clones a game object: name, tag, active state, position and each component.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = false };
			copy.transform.position = source.transform.position;
			foreach (Component c in source.components)
			{
				copy.Attach(c.Copy());
			}
			copy.SetActive(source.activeSelf);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public Transform transform { get; }
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Unlike Unity, this never calls OnEnable or OnDisable; only Awake runs, through Wake.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			Engine.Wake(this);
		}

		public bool CompareTag(string value) => tag == value;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		public static GameObject FindGameObjectWithTag(string value) => FindGameObjectsWithTag(value).FirstOrDefault();

		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws. Any string can also be
		/// set as a tag here.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string value) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == value).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>
		/// Active state is ignored here; by default Unity returns a component only from an active
		/// object.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found == null)
				{
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour b)
			{
				b.awoken = b.started = false;
			}
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// worldPositionStays is ignored and position stays a world position. Unity, when it is
		/// false, keeps the local position instead.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Repeat { behaviour = this, method = methodName, next = Engine.time + time, rate = repeatRate });
		}
	}

	/// <summary>The engine's own loop (stand-in only): scene loads, Awake, Start, Update and invokes.</summary>
	public static class Engine
	{
		internal class Repeat
		{
			public MonoBehaviour behaviour;
			public string method;
			public double next;
			public float rate;
		}

		public static List<GameObject> objects = new List<GameObject>();
		public static List<Component> components = new List<Component>();
		internal static List<Repeat> invokes = new List<Repeat>();
		internal static double time;
		static bool loading;

		internal static void Load(Action build)
		{
			objects.Clear();
			components.Clear();
			invokes.Clear();
			loading = true;
			build();
			loading = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList())
			{
				Awaken(b);
			}
		}

		/// <summary>Calls Awake on each component of an active object (and its children) that has not had it.</summary>
		internal static void Wake(GameObject g)
		{
			if (loading || !g.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			{
				Awaken(b);
			}
			foreach (Transform child in g.transform.children.ToList())
			{
				Wake(child.gameObject);
			}
		}

		static void Awaken(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy))
			{
				Call(b, "Update");
			}
			foreach (Repeat r in invokes.Where(r => r.next <= time).ToList())
			{
				r.next += r.rate;
				Call(r.behaviour, r.method);
			}
		}

		static void Call(MonoBehaviour b, string method)
		{
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}
	}

	/// <summary>
	/// Record equality is exact, while Unity's Vector3 == allows a tiny difference.
	/// </summary>
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
	}

	/// <summary>Saved values, written to playerprefs.txt in the working folder and read from it at first use.</summary>
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

		public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;

		public static void SetString(string key, string value) => Prefs[key] = value;

		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();

		public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);

		public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));

		public static void DeleteAll() => Prefs.Clear();
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log("plays " + clip.name);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static event Action quitting;

		public static void Quit()
		{
			PlayerPrefs.Save();
			quitting?.Invoke();
		}

		public static void OpenURL(string url) => Debug.Log("opens " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class Sprite : Object { }

	public class Material : Object { }

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field shared with whoever set it; Unity's material getter hands out a copy for
		/// each renderer.
		/// </summary>
		public Material material;
	}

	public class CapsuleCollider : Component
	{
		public float height;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class InputField : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene builders in build order, filled by the start (Unity's Build Settings).</summary>
		public static List<Action> scenes = new List<Action>();

		/// <summary>
		/// The load is immediate and clears every object, where Unity finishes a LoadScene on the
		/// next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.Load(scenes[sceneBuildIndex]);
	}
}

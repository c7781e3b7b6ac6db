// Stand-in for the Unity player: the frame loop, scenes, input, saved preferences and the other
// engine services the scripts call. The start (example/) drives it through the class Player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The engine's loop, which the host drives frame by frame.</summary>
	public static class Player
	{
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>While set, new objects are prefabs: in no scene, never updated.</summary>
		public static bool assets;
		internal static bool building;
		internal static double realtime;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static Scene active;
		internal static int pending = -1;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>A tap, as the back button gives: the key goes down and up on the next frame.</summary>
		public static void Press(KeyCode key)
		{
			down.Add(key);
			up.Add(key);
		}

		public static IEnumerable<GameObject> Live() => objects.Where(g => !g.asset && g.activeInHierarchy).ToList();

		/// <summary>A scene object by name, active or not.</summary>
		public static GameObject Find(string name) => objects.FirstOrDefault(g => !g.asset && g.name == name);

		/// <summary>Calls a message method such as Update, private or not, as Unity does.</summary>
		public static void Send(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
			{
				messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			try
			{
				method?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + message + ")");
			}
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			realtime += seconds;
			Each(null);
			// FixedUpdate runs exactly once per frame and reads the frame's Time.deltaTime. Unity
			// runs it on a fixed timestep, zero or more times per frame, where Time.deltaTime
			// gives Time.fixedDeltaTime.
			Each("FixedUpdate");
			Each("Update");
			foreach (var b in Behaviours()) b.Resume();
			Each("LateUpdate");
			up.Clear();
			down.Clear();
			foreach (var g in doomed.ToList()) Kill(g);
			doomed.Clear();
			if (pending >= 0 && !quit) Load(pending);
		}

		static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

		static void Each(string message)
		{
			foreach (var b in Behaviours())
			{
				if (!b.isActiveAndEnabled) continue;
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
				if (message != null) Send(b, message);
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.gameObject.asset || building) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled) Send(b, "OnEnable");
		}

		/// <summary>Awake and OnEnable for the active part of a hierarchy that has just become active.</summary>
		internal static void Enable(GameObject g)
		{
			if (!g.activeSelf) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
			foreach (var child in g.transform.children.ToList()) Enable(child.gameObject);
		}

		static void Kill(GameObject g)
		{
			foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
			// Only OnDestroy is sent; Unity also sends OnDisable to enabled behaviours on active
			// objects before destroying them.
			foreach (var b in g.components.OfType<MonoBehaviour>())
			{
				if (b.awoken) Send(b, "OnDestroy");
			}
			foreach (var c in g.components) c.destroyed = true;
			g.destroyed = true;
			g.transform.parentTransform?.children.Remove(g.transform);
			objects.Remove(g);
		}

		static void Load(int index)
		{
			pending = -1;
			foreach (var g in objects.Where(g => !g.asset && !g.keep && g.transform.parent is null).ToList()) Kill(g);
			active = new Scene { name = scenes[index].name, buildIndex = index };
			int from = objects.Count;
			building = true;
			scenes[index].build();
			building = false;
			foreach (var g in objects.Skip(from).Where(g => !g.asset && g.transform.parent is null).ToList()) Enable(g);
			SceneManager.Loaded(active);
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Player.down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => Player.up.Contains(key);
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Switched by the host.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// Only sets the flag. Unity also writes PlayerPrefs to disk when the application quits,
		/// but here values reach the file only through PlayerPrefs.Save.
		/// </summary>
		public static void Quit() => Player.quit = true;
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = Math.Clamp(index, 0, names.Length - 1);
	}

	public static class Resources
	{
		/// <summary>Loads from the Resources folder beside the program; null when nothing is there.</summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			// Only a file named path + ".png" counts, and the object returned carries just its
			// name. Unity loads any asset type from the Resources folders built into the game.
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) && File.ReadAllBytes(file).Length > 0 ? new T { name = Path.GetFileName(path) } : null;
		}
	}

	/// <summary>Int, float and string values are kept apart, as in Unity; Save writes them to a file.</summary>
	public static class PlayerPrefs
	{
		/// <summary>Set by the host before the first read.</summary>
		public static string file = "playerprefs.txt";
		static Dictionary<string, object> store;

		static Dictionary<string, object> Values
		{
			get
			{
				if (store != null) return store;
				store = new Dictionary<string, object>();
				foreach (var line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
				{
					var part = line.Split('\t', 3);
					store[part[1]] = part[0] == "i" ? int.Parse(part[2], CultureInfo.InvariantCulture)
						: part[0] == "f" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
				}
				return store;
			}
		}

		static T Get<T>(string key, T fallback) => Values.TryGetValue(key, out var v) && v is T t ? t : fallback;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void Save() => File.WriteAllLines(file, Values.Select(p =>
			(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(int index) => Player.pending = index;

		public static void LoadScene(string name)
		{
			var index = Player.scenes.FindIndex(s => s.name == name);
			if (index < 0) Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			else Player.pending = index;
		}

		public static Scene GetActiveScene() => Player.active;

		internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
	}
}

// Stand-in for Unity's player loop (headless): the start program registers scenes, feeds keys and steps frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>();
		internal static readonly List<(string name, LoadSceneMode mode)> pendingScenes = new List<(string, LoadSceneMode)>();
		static readonly List<KeyCode> pressed = new List<KeyCode>();

		// Set by Application.Quit (through RequestQuit); the start program then ends.
		public static bool QuitRequested { get; private set; }

		// roots: "prefab:<Resources path>" (instantiated) or a component type name (a GameObject of that name with that
		// component, unless a prefab root of the scene already holds one).
		public static void RegisterScene(string name, params string[] roots) { scenes[name] = roots; }

		public static bool IsSceneRegistered(string name) { return scenes.ContainsKey(name); }

		// Loads a scene at once (single mode), e.g. the first scene before the first frame.
		public static void LoadScene(string name)
		{
			if (IsSceneRegistered(name))
				BuildScene(name, LoadSceneMode.Single);
			else
				Debug.LogError("Scene '" + name + "' is not registered.");
		}

		// A key press seen by Input during the next frame.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static void RequestQuit() { QuitRequested = true; }

		// Ends the run: OnApplicationQuit to every component that has one.
		public static void Quit() { World.CallAwake("OnApplicationQuit"); }

		static bool resumePending;

		// The app goes to the background: OnApplicationPause(true) to every component of every active object now,
		// and OnApplicationPause(false) at the start of the next frame, as it comes back.
		public static void Pause()
		{
			SendToActive("OnApplicationPause", true);
			resumePending = true;
		}

		static void SendToActive(string method, object value)
		{
			foreach (GameObject go in World.Objects().Where(g => g.activeInHierarchy))
				Messages.Send(go, method, value);
		}

		// One frame: Start for new components, FixedUpdate steps, Update, coroutines, LateUpdate, then the
		// destroys and scene loads asked for during the frame.
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Input.down.Clear();
			Input.down.UnionWith(pressed);
			pressed.Clear();
			if (resumePending)
			{
				resumePending = false;
				SendToActive("OnApplicationPause", false);
			}

			World.RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				World.CallAll("FixedUpdate");
			}
			Time.deltaTime = scaled;
			World.CallAll("Update");
			World.RunCoroutines();
			World.CallAll("LateUpdate");
			World.RunDestroys();
			while (pendingScenes.Count > 0)
			{
				(string name, LoadSceneMode mode) = pendingScenes[0];
				pendingScenes.RemoveAt(0);
				BuildScene(name, mode);
			}
		}

		// The scene's prefab roots, then its component roots that no prefab root already holds.
		static void BuildScene(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				World.ClearScene();
			List<GameObject> built = new List<GameObject>();
			foreach (string root in scenes[name].Where(r => r.StartsWith("prefab:")))
			{
				GameObject asset = Resources.Load(root.Substring("prefab:".Length)) as GameObject;
				if (asset == null)
				{
					Debug.LogError("Scene '" + name + "': no prefab " + root);
					continue;
				}
				GameObject clone = (GameObject)Cloner.Clone(asset, null, false);
				clone.name = asset.name;
				built.Add(clone);
			}
			foreach (string root in scenes[name].Where(r => !r.StartsWith("prefab:")))
			{
				Type type = FindType(root);
				if (type == null)
				{
					Debug.LogError("Scene '" + name + "': no component type " + root);
					continue;
				}
				if (built.Any(g => g.GetComponentsInChildren<Component>(true).Any(c => c.GetType() == type)))
					continue;
				GameObject go = new GameObject(root, false);
				go.AddComponent(type);
				PrefabLoader.BindBlanks(go);
				built.Add(go);
			}
			foreach (GameObject go in built)
				World.AddToScene(go);
		}

		static bool allLoaded;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A type by full name (or by plain name) in any loaded assembly; the program's folder is loaded once if needed.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found))
				return found;
			while (true)
			{
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				found = assemblies.Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null)
					?? assemblies.SelectMany(TypesOf).FirstOrDefault(t => t.Name == name);
				if (found != null || allLoaded)
					break;
				allLoaded = true;
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					try
					{
						Assembly.LoadFrom(dll);
					}
					catch (Exception e) when (e is BadImageFormatException || e is FileLoadException)
					{
					}
				}
			}
			if (found != null)
				types[name] = found;
			return found;
		}

		static IEnumerable<Type> TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}
	}
}

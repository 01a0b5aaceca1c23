// Stand-in for Unity's scene bookkeeping and lifecycle calls (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class World
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		// Components that have had Awake, in that order: the order of Start, Update and LateUpdate.
		static readonly List<Component> awake = new List<Component>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<GameObject> Roots() { return Objects().Where(g => g.transform.parent == null); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject g in Objects().Where(g => g.activeInHierarchy))
			{
				if (type.IsInstanceOfType(g))
					yield return g;
				foreach (Component c in g.components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.destroyed)
						yield return c;
				}
			}
		}

		// Puts a detached hierarchy into the scene and gives it Awake/OnEnable where active.
		internal static void AddToScene(GameObject root)
		{
			foreach (GameObject g in root.Descendants(true).ToList())
			{
				if (!g.inScene)
				{
					g.inScene = true;
					objects.Add(g);
				}
			}
			Refresh(root);
		}

		internal static void Refresh(GameObject root)
		{
			if (!root.inScene)
				return;
			foreach (GameObject g in root.Descendants(true).ToList())
			{
				foreach (Component c in g.components.ToArray())
					RefreshComponent(c);
			}
		}

		// Brings one component's lifecycle state in line with its object's activity and its enabled flag.
		internal static void RefreshComponent(Component c)
		{
			if (c is Transform || c.destroyed || !c.go.inScene)
				return;
			if (!c.awoken && c.go.activeInHierarchy)
			{
				c.awoken = true;
				awake.Add(c);
				Messages.Call(c, "Awake");
			}
			bool shouldLive = c.awoken && !c.destroyed && c.go.activeInHierarchy && c.IsEnabled;
			if (shouldLive && !c.live)
			{
				c.live = true;
				Messages.Call(c, "OnEnable");
			}
			else if (!shouldLive && c.live)
			{
				c.live = false;
				Messages.Call(c, "OnDisable");
			}
			if (!c.go.activeInHierarchy && c is MonoBehaviour mb)
				mb.StopAllCoroutines();
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (obj is Component component)
			{
				DestroyComponent(component);
				component.go.components.Remove(component);
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> all = go.Descendants(true).ToList();
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray())
						DestroyComponent(c);
				}
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c.live)
			{
				c.live = false;
				Messages.Call(c, "OnDisable");
			}
			if (c is MonoBehaviour mb)
				mb.StopAllCoroutines();
			if (c.awoken)
				Messages.Call(c, "OnDestroy");
			c.destroyed = true;
			awake.Remove(c);
		}

		internal static void CallAll(string method)
		{
			foreach (Component c in awake.ToArray())
			{
				if (c.live && c.started && !c.destroyed)
					Messages.Call(c, method);
			}
		}

		internal static void CallAwake(string method)
		{
			foreach (Component c in awake.ToArray())
			{
				if (!c.destroyed)
					Messages.Call(c, method);
			}
		}

		// Start for every live component that has not had it (also those that Start itself creates).
		internal static void RunStarts()
		{
			List<Component> pending;
			while ((pending = awake.Where(c => c.live && !c.started && !c.destroyed).ToList()).Count > 0)
			{
				foreach (Component c in pending)
				{
					if (c.started || !c.live || c.destroyed)
						continue;
					c.started = true;
					if (Messages.Call(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
						mb.StartCoroutine(routine);
				}
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.Ready && c.owner != null)
					c.Step();
			}
		}

		internal static void RunDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in queued)
					DestroyNow(obj);
			}
		}

		// Single-mode scene change: everything not kept with DontDestroyOnLoad goes.
		internal static void ClearScene()
		{
			foreach (GameObject root in Roots().Where(g => !g.keepOnLoad).ToList())
				DestroyNow(root);
		}
	}
}

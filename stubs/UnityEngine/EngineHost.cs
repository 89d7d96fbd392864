/*
 * Stand-in for the engine's player loop, for the host program that plays the engine's part: it
 * registers scene builders and prefabs, runs one frame at a time (start, physics, update,
 * coroutines, animation, destruction, scene loads) and sends the engine's messages by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
		static int pendingScene = -1;
		static AsyncOperation pendingOperation;
		internal static bool building;
		internal static string[] layers;

		/// <summary>Set by Application.Quit; the host's loop ends when it is true.</summary>
		public static bool quitRequested { get; internal set; }
		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => o != null); } }

		/// <summary>Layer names from the game's layer settings file, one a line, the line number being the index.</summary>
		internal static string[] Layers
		{
			get
			{
				if(layers == null)
				{
					string path = Path.Combine(AppContext.BaseDirectory, "LayerSettings.txt");
					layers = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
				}
				return layers;
			}
		}

		/// <summary>Forgets every object, scene, prefab, routine and the clock, for a new run in the same process.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.ToList()) DestroyNow(go, false);
			objects.Clear(); routines.Clear(); prefabs.Clear(); scenes.Clear(); destroyQueue.Clear();
			pendingScene = -1; pendingOperation = null; quitRequested = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
		}

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }
		/// <summary>Builds a prefab: its objects stay outside every scene, get no messages and are only cloned.</summary>
		public static GameObject BuildPrefab(string path, Func<GameObject> build)
		{
			int first = objects.Count;
			bool wasBuilding = building;
			building = true;
			try { prefabs[path] = build(); }
			finally { building = wasBuilding; }
			objects.RemoveRange(first, objects.Count - first);
			return (GameObject) prefabs[path];
		}

		/// <summary>Builds a scene at once, outside any frame, as the player does with the first scene.</summary>
		public static void LoadFirstScene(int buildIndex) { pendingScene = buildIndex; LoadPendingScene(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static AsyncOperation RequestScene(int buildIndex)
		{
			pendingScene = buildIndex;
			return pendingOperation = new AsyncOperation();
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Step(float seconds)
		{
			Time.Advance(seconds);
			Input.BeginFrame();
			List<MonoBehaviour> behaviours = Live();
			foreach(MonoBehaviour b in behaviours)
				if(!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
				{
					b.started = true;
					object result = Send(b, "Start", null);
					if(result is IEnumerator routine) b.StartCoroutine(routine);
				}
			Physics.Simulate(Time.deltaTime);
			foreach(MonoBehaviour b in behaviours)
				if(b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update", null);
			foreach(Coroutine co in routines.ToList()) if(co.Ready()) co.Step();
			routines.RemoveAll(co => co.done);
			foreach(GameObject go in objects.ToList())
				if(go != null && go.activeInHierarchy)
					foreach(Component c in go.components.ToList()) (c as ITicking)?.Tick(Time.deltaTime);
			foreach(Camera camera in objects.Where(o => o != null && o.activeInHierarchy).SelectMany(o => o.components.OfType<Camera>()).ToList()) foreach(MonoBehaviour b in camera.gameObject.components.OfType<MonoBehaviour>()) Send(b, "OnPostRender", null);
			EndOfFrame();
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o != null).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void EndOfFrame()
		{
			while(destroyQueue.Count > 0)
			{
				List<Object> queue = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach(Object o in queue) if(!o.destroyed) DestroyNow(o);
			}
			objects.RemoveAll(o => o.destroyed);
			if(pendingScene >= 0) LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach(GameObject go in objects.ToList())
				if(go != null && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			int first = objects.Count;
			building = true;
			try { scenes[index](); }
			finally { building = false; }
			foreach(GameObject go in objects.Skip(first).ToList()) if(go.transform.parent == null) AwakeHierarchy(go);
			if(pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
			foreach(MonoBehaviour b in Live()) Send(b, "OnLevelWasLoaded", new object[] { index });
		}

		internal static void QueueDestroy(Object o) { if(!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		internal static void DestroyNow(Object o) { DestroyNow(o, true); }

		static void DestroyNow(Object o, bool notify)
		{
			if(o.destroyed) return;
			if(o is GameObject go)
			{
				foreach(Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject, notify);
				foreach(Component c in go.components.ToList()) DestroyNow(c, notify);
				go.transform._parent?.children.Remove(go.transform);
				go.destroyed = go.transform.destroyed = true;
			}
			else if(o is Component c && c is not Transform)
			{
				if(c is MonoBehaviour b)
				{
					b.StopAllRoutines();
					if(notify && b.awoken) Send(b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if(o is not Component) o.destroyed = true;
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components.ToList()) Awake(c);
			foreach(Transform child in go.transform.children.ToList()) AwakeHierarchy(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if(c is MonoBehaviour b && !b.awoken && !b.destroyed)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
		}

		/// <summary>Sends OnApplicationQuit to every behaviour, as the player does before it ends.</summary>
		internal static void Quit()
		{
			foreach(MonoBehaviour b in Live()) Send(b, "OnApplicationQuit", null);
			quitRequested = true;
		}

		/// <summary>Calls the method of that name on the behaviour's runtime type, public or not, most derived first.</summary>
		internal static object Send(MonoBehaviour target, string name, object[] args)
		{
			Type type = target.GetType();
			if(!messageCache.TryGetValue((type, name), out MethodInfo method))
			{
				for(Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (args?.Length ?? 0));
				messageCache[(type, name)] = method;
			}
			if(method == null) return null;
			try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}

	/// <summary>A component that the frame loop advances after the coroutines (animation, audio, particles).</summary>
	internal interface ITicking { void Tick(float deltaTime); }
}

/*
 * Stand-in for the engine's GameObject, Component, Behaviour and MonoBehaviour: components,
 * active state, layers, lookup by type and name, and messages sent by name to behaviours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool _activeSelf = true;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			AddComponentQuiet(rect ? typeof(RectTransform) : typeof(Transform));
			EngineHost.Register(this);
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if(value == _activeSelf) return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if(!wasActive && activeInHierarchy && !EngineHost.building) EngineHost.AwakeHierarchy(this);
			if(wasActive && !activeInHierarchy)
				foreach(MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour>(true)) b.StopAllRoutines();
		}

		internal void SetActiveQuiet(bool value) { _activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentQuiet(componentType);
			if(activeInHierarchy && !EngineHost.building) EngineHost.Awake(c);
			return c;
		}

		internal Component AddComponentQuiet(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type, true);
			c.gameObject = this;
			if(c is RectTransform rect && components.Count > 0)
			{
				rect.TakeOver(transform);
				components[0] = rect;
			}
			else components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				EngineHost.Send(b, methodName, value == null ? null : new[] { value });
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's Find also takes a path of names split by
			// slashes.
			return EngineHost.objects.FirstOrDefault(go => go != null && go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if(!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach(Transform child in t.children) Collect(child, includeInactive, found);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag here: unlike Unity, changing it calls no OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			routines.Add(co);
			EngineHost.routines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach(Coroutine co in routines.Where(c => c.routine == routine).ToList()) co.Stop();
		}

		internal void StopAllRoutines() { foreach(Coroutine co in routines.ToList()) co.Stop(); }
	}
}

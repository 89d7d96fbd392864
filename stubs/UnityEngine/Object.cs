/*
 * Stand-in for the engine's Object: a name, destruction at the end of the frame (a destroyed
 * object compares equal to null), objects kept across scene loads, and Instantiate, which clones
 * a GameObject hierarchy with its components and serialized fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public string name { get { return this is Component c && !c.destroyed ? c.gameObject.name : _name; } set { if(this is Component c) c.gameObject.name = value; else _name = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object) x == null || x.destroyed, yNull = (object) y == null || y.destroyed;
			if(xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if(obj != null) EngineHost.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if(obj != null) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the object's root; Unity applies DontDestroyOnLoad only to a root object and
			// warns when given a child.
			if(go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T) Instantiate((Object) original); }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a Component comes back as the same object,
			// where Unity would return a copy.
			if(source == null) return original;
			var map = new Dictionary<object, object>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
			GameObject clone = CloneHierarchy(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach(var pair in new List<KeyValuePair<object, object>>(map))
				if(pair.Key is Component from && from is not Transform) CopyFields(from, pair.Value, map, true);
			foreach(var pair in map)
				if(pair.Key is Transform t) ((Transform) pair.Value).CopyLocal(t);
			EngineHost.AwakeHierarchy(clone);
			return original is Component c ? (Object) map[c] : clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name, source.transform is RectTransform);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.SetActiveQuiet(source.activeSelf);
			clone.layer = source.layer;
			if(parent != null) clone.transform.SetParent(parent, false);
			foreach(Component c in source.components)
				if(c is not Transform) map[c] = clone.AddComponentQuiet(c.GetType());
			foreach(Transform child in source.transform.children)
				CloneHierarchy(child.gameObject, clone.transform, map);
			return clone;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool component)
		{
			for(Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0 && t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// For plain objects every field is copied, while Unity copies only the
					// serializable fields of classes marked Serializable.
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly || !component;
					if(serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
						f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if(value == null || value is string || value.GetType().IsValueType || value is Type) return value;
			if(map.TryGetValue(value, out object mapped)) return mapped;
			if(value is Object) return value;
			// Unity does not serialize delegates; here each part bound to a cloned object is
			// rebound to its clone, and the other parts are kept as they are.
			if(value is Delegate d)
			{
				Delegate result = null;
				foreach(Delegate part in d.GetInvocationList())
					result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out object target)
						? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part);
				return result;
			}
			if(value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				map[value] = copy;
				for(int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if(value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList) Activator.CreateInstance(value.GetType());
				map[value] = copy;
				foreach(object item in list) copy.Add(CloneValue(item, map));
				return copy;
			}
			if(value is IEnumerable || value.GetType().Namespace?.StartsWith("System") == true) return value;
			object clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
			map[value] = clone;
			CopyFields(value, clone, map, false);
			return clone;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
}

namespace UnityEngine.Serialization
{
	/// <summary>The game names this namespace and nothing in it.</summary>
	internal sealed class NamespaceMarker { }
}

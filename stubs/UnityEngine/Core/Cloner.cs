// Stand-in for Unity's Object.Instantiate copy (headless): hierarchy, components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object skip = new object();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Action<Transform> place, bool addToScene = true)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, pair.Value, map, 0);
			}
			place?.Invoke(root.transform);
			if (addToScene)
				World.AddToScene(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.active = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.keepOnLoad = false;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.go = copy;
				if (c is Behaviour b)
					((Behaviour)clone).enabledValue = b.enabledValue;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Engine components (UnityEngine stand-ins) keep all their state; scripts keep what Unity serializes.
		static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Cloner).Assembly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			bool engine = IsEngineType(type);
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						yield return f;
				}
			}
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			bool engine = IsEngineType(source.GetType());
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				object value = CopyValue(f.GetValue(source), f.FieldType, map, depth, engine);
				if (value != skip)
					f.SetValue(target, value);
			}
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, bool engine)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type actual = value.GetType();
			if (actual.IsValueType || value is string)
				return value;
			if (value is Array array)
			{
				Type element = actual.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyElement(array.GetValue(i), element, map, depth, engine), i);
				return copy;
			}
			if (actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = actual.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(actual);
				foreach (object item in (IList)value)
					copy.Add(CopyElement(item, element, map, depth, engine));
				return copy;
			}
			if (actual.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(actual) && depth < 10)
			{
				object copy = actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(actual, true)
					: RuntimeHelpers.GetUninitializedObject(actual);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return engine ? value : skip;
		}

		static object CopyElement(object item, Type element, Dictionary<Object, Object> map, int depth, bool engine)
		{
			object copy = CopyValue(item, element, map, depth, engine);
			return copy == skip ? null : copy;
		}
	}
}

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
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Action<Transform> place, bool addToScene = true)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A shallow copy: arrays and lists stay shared with the original, whereas Unity's
				// Instantiate copies serialized fields.
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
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

		// What Unity serializes: instance fields that are public or [SerializeField], not readonly or [NonSerialized].
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
				}
			}
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				if (Serializable(f.FieldType, depth))
					f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			}
		}

		// Whether Unity serializes a field of that type (other fields keep the value the new component starts with).
		static bool Serializable(Type type, int depth)
		{
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Plain(type.GetElementType(), depth);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Plain(type.GetGenericArguments()[0], depth);
			return Plain(type, depth);
		}

		static bool Plain(Type type, int depth)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if ((type.Namespace ?? "").StartsWith("System") || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsGenericType)
				return false;
			return type.IsValueType ? type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false) : type.IsDefined(typeof(SerializableAttribute), false) && depth < 10;
		}

		// A copy as Unity's serialization makes it: references into the copied hierarchy point at the copies.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsValueType || value is string)
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			object clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, clone, map, depth + 1);
			return clone;
		}
	}
}

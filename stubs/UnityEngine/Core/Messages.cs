// Stand-in for Unity's message calls by name (lifecycle methods, SendMessage) (headless).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived instance method of that name (public or private, inherited too) with that many
		// parameters; argCount -1 takes 0 or 1 parameters.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			if (cache.TryGetValue((type, name, argCount), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition)
					.FirstOrDefault(m => argCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argCount);
				if (found != null)
					break;
			}
			cache[(type, name, argCount)] = found;
			return found;
		}

		// Calls a parameterless lifecycle method if the component has one; exceptions are logged as Unity does.
		internal static object Call(Component component, string name)
		{
			MethodInfo method = Find(component.GetType(), name, 0);
			return method == null ? null : Invoke(method, component, null);
		}

		internal static object Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component component in go.components.ToArray())
			{
				if (component is Transform || component.destroyed)
					continue;
				MethodInfo method = (value == null ? null : Find(component.GetType(), name, 1)) ?? Find(component.GetType(), name, -1);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				Invoke(method, component, parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) });
			}
			return received;
		}

		// A text argument (from the start program) is converted to a plain parameter type.
		static object Convert(object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (value is string text && type != typeof(string) && type != typeof(object))
			{
				if (type.IsEnum)
					return Enum.Parse(type, text, true);
				// A vector as "x,y" or "x,y,z" (e.g. a joystick drag).
				if (type == typeof(Vector2) || type == typeof(Vector3))
				{
					float[] v = Array.ConvertAll(text.Split(','), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
					return type == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
				}
				return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return value;
		}
	}
}

// Stand-in for NGUI's EventDelegate (headless): a callback, or a method named on a target, given the values of its parameters.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// A field of a script on obj, read when the delegate runs.
	[System.Serializable]
	public class Parameter
	{
		public GameObject obj;
		public string field;

		public object value
		{
			get
			{
				foreach (Component c in obj.GetComponents<Component>())
				{
					FieldInfo info = c.GetType().GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (info != null)
						return info.GetValue(c);
				}
				return null;
			}
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public List<Parameter> parameters;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
		else if (target != null && !string.IsNullOrEmpty(methodName))
		{
			for (System.Type type = target.GetType(); type != null; type = type.BaseType)
			{
				int count = parameters == null ? 0 : parameters.Count;
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length == count)
					{
						object[] values = count == 0 ? null : parameters.ConvertAll(p => p.value).ToArray();
						method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
						return;
					}
				}
			}
			// A prefab binds the target as its object's first script; the method may be on another one there.
			target.gameObject.SendMessage(methodName);
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
			{
				list[i].Execute();
			}
		}
	}
}

/*
 * Loads every prefab under the resource path and, for each that carries a MonoSingleton, leaves
 * one live object of that type and then tells it to register itself. SendResetMessage reaches the
 * same types and calls ResetInfo on each live object.
 */
using System;
using UnityEngine;

namespace Util
{
	public class SingletonBuilder : MonoBehaviour
	{
		/// <summary>
		/// Path relative to a Resources folder, as used by Resources.LoadAll.
		/// </summary>
		public string 	resource_path_ = "Singletons";
	
		public void SendResetMessage()
		{
			UnityEngine.Object[] singletons_ = Resources.LoadAll(resource_path_, typeof(GameObject));

			foreach(UnityEngine.Object singleton_ in singletons_)
			{
				MonoSingleton monoSingleton_ = ((GameObject)singleton_).GetComponent<MonoSingleton>();

				if (null != monoSingleton_)
				{
					MonoSingleton[] objects = FindObjectsOfType(monoSingleton_.GetType()) as MonoSingleton[];
					foreach (MonoSingleton obj in objects)
					{
						obj.ResetInfo();
					}
				}
			}
		}
	
		private void Awake()
		{
			UnityEngine.Object[] singletons_ = Resources.LoadAll(resource_path_, typeof(GameObject));

			foreach(UnityEngine.Object singleton_ in singletons_)
			{
				MonoSingleton monoSingleton_ = ((GameObject)singleton_).GetComponent<MonoSingleton>();

				if (null != monoSingleton_)
				{
					// Objects are matched by the prefab component's concrete type.
					MonoSingleton[] existInstances = FindObjectsOfType(monoSingleton_.GetType()) as MonoSingleton[];

					MonoSingleton possibleInstance = null;

					if (existInstances.Length == 0)
					{
						GameObject gameObject = Instantiate(singleton_) as GameObject;
						possibleInstance = gameObject.GetComponent<MonoSingleton>();
						possibleInstance.SetCreateTime();
					}
					else
					{
						foreach (MonoSingleton i in existInstances)
						{
							// Unstamped objects get the current time first, so they sort after
							// those already stamped.
							if (!i.IsVailedCreateTIme())
							{
								i.SetCreateTime();
							}
						}

						if (existInstances.Length == 1)
						{
							possibleInstance = existInstances[0];

							// Unity keeps only root objects across scene loads, so the singleton
							// is detached unless its parent is itself a singleton.
							if (null != possibleInstance.transform.parent)
							{
								MonoSingleton monoSingletonParent = possibleInstance.transform.parent.GetComponent<MonoSingleton>();

								if (null == monoSingletonParent)
								{
									possibleInstance.transform.parent = null;
								}
							}
						}
						else
						{
							// Sorted oldest first, so the earliest created object survives and
							// every later one is destroyed on the spot.
							Array.Sort(existInstances, delegate(System.Object lhs, System.Object rhs)
							           {
								MonoSingleton singleton_lhs = lhs as MonoSingleton;
								MonoSingleton singleton_rhs = rhs as MonoSingleton;

								if (null != singleton_lhs && null != singleton_rhs)
								{
									return singleton_lhs.CreateTime.CompareTo(singleton_rhs.CreateTime);
								}
								else
								{
									throw new System.ArgumentException("Object is not a MonoSingleton");
								}
							});

							possibleInstance = existInstances[0];
							for (int i = 1; i < existInstances.Length; ++i)
							{
								DestroyImmediate(existInstances[i].gameObject);
							}
						}
					}

					// DontRequireReceiver keeps types without _OnInitialize from raising an error.
					possibleInstance.SendMessage("_OnInitialize", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

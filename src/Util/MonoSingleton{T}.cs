/*
 * Gives each singleton type T a static Instance that is found in the scene or created on first
 * access, and kept across scene loads.
 */
using System;
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Mono singleton base.
	/// </summary>
	public abstract class MonoSingleton<T> : MonoSingleton where T : MonoSingleton<T>
	{
		private static T _instance;
		
		protected MonoSingleton()
		{}
		
		private static bool _destroy = false;
		
		public static T Instance
		{
			get
			{
				if(null == _instance)
				{
                    if (_destroy)
                        return null;

					_instance =  FindObjectOfType(typeof(T)) as T;
					if (null == _instance)
					{
						GameObject object_ = new GameObject(typeof(T).ToString(), new System.Type[] { typeof(T) });
						_instance = object_.GetComponent<T>();
						// Only newly created objects are stamped here; one found in the scene
						// keeps whatever time it had.
						_instance.SetCreateTime();
					}
					DontDestroyOnLoad(_instance.gameObject);
				}
				
				return _instance;
			}
		}
		
		public static bool IsValid()
		{
			return null != _instance;
		}
		
		/// <summary>
		/// Invoked by name through SendMessage from SingletonBuilder, and adopts this object only
		/// when no instance has been chosen yet.
		/// </summary>
		private void _OnInitialize()
		{
			if (null == _instance)
			{
				_instance = this as T;
				DontDestroyOnLoad(_instance.gameObject);
			}
		}
		
		private void OnApplicationQuit()
		{
        }
	}

}

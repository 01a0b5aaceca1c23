using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 메모리 영역을 지정하는 것은 비용이 많이 든다는 것은 오래 전 부터 문제 로 언급되었습니다
/// 그래서 특정 개체가 자주 만들어진다면 개체를 풀링해 두는 방법을 추천 합니다
/// </summary>
public class ObjectPool
{
	private const int DEFAULT_ARRAY_SIZE = 8;
	private const string NOT_IN_POOL = "Object being released not in pool!";
	
	/// <summary>
	/// Free objects are kept per exact runtime type, so Release must be given the same concrete
	/// type that Get was called with.
	/// </summary>
	static Dictionary<Type, System.Collections.ArrayList> _inactiveObjects = new Dictionary<Type, System.Collections.ArrayList>();
	
	
	#region Pre-Allocate Methods
	/// <summary>
	/// Prepopluate count instances ofobjects of type T
	/// </summary>
	/// <param name="count">Count.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void PopulatePool<T>(int count)
	{
		var type = typeof(T);
		// Tops the pool up to a total of count, e.g. holding 3 and asking for 8 adds 5.
		CreateObjsInPool<T>(count, _inactiveObjects.ContainsKey(type) ? _inactiveObjects[type].Count : 0);
	}
	
	
	/// <summary>
	/// Add more count instances of objects of type T to the pool
	/// </summary>
	/// <param name="count">Count.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void AddToPool<T>(int count)
	{
		// Starts from 0, so this adds exactly count new objects whatever is already held.
		CreateObjsInPool<T>(count, 0);
	}


	/// <summary>
	/// Creates the objs in pool.
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="startingIndex">Starting index.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	static void CreateObjsInPool<T>(int count, int startingIndex)
	{
		var type = typeof(T);
		if (!_inactiveObjects.ContainsKey(type))
			_inactiveObjects[type] = new System.Collections.ArrayList(count);
		
		for (var i = startingIndex; i < count; i++)
			_inactiveObjects[type].Add(Activator.CreateInstance<T>());
	}
	
	#endregion


	#region Getters/Returners

	/// <summary>
	/// Gets an instance of type T from the ObjectPool. Will call IPoolable's OnPoolGet if the System.Object is Poolable.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T Get<T>()
	{
		var type = typeof(T);
		
		System.Collections.ArrayList list;
		if (!_inactiveObjects.ContainsKey(type))
		{
			list = new System.Collections.ArrayList(DEFAULT_ARRAY_SIZE);
			_inactiveObjects[type] = list;
		}
		else
		{
			list = _inactiveObjects[type];
		}
		
		T obj;
		if ( _inactiveObjects[type].Count == 0 )
		{
			// An empty pool makes a new instance, so Get never fails for lack of stock.
			obj = Activator.CreateInstance<T>();
		}
		else
		{
			// Takes from the end so removal does not shift the list.
			obj = (T)list[_inactiveObjects[type].Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		
		var poolableObj = obj as IPoolable;
		if (poolableObj != null)
			poolableObj.OnPoolGet();
		
		return obj;
	}

	/// <summary>
	/// Releases the instance. Will call IPoolable's OnPoolRelease if the obj is Poolable.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void Release(System.Object obj)
	{
		// Only a type that already has a pool entry can be released; one that never went through
		// Get, PopulatePool or AddToPool throws here.
		if (!_inactiveObjects.ContainsKey(obj.GetType()))
			throw new ArgumentNullException(NOT_IN_POOL);
		
		var poolableObj = obj as IPoolable;
		if (poolableObj != null)
			poolableObj.OnPoolRelease();
		
		// Nothing stops the same object being added twice, which would later hand it to two
		// callers.
		_inactiveObjects[obj.GetType()].Add(obj);
	}


	#endregion
}

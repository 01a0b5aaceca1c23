/*
 * Generic pool that returns stored items in first-in, first-out order. When it is empty, it
 * creates a new item with the caller's factory.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ObjectPool<T>
{
	#region Private Variables
	
	/// <summary>
	/// 개체 저장공간 Queue
	/// </summary>
	private Queue<T> _objects;
	
	/// <summary>
	/// 개체 생성 함수를 외부에서 전달 받음
	/// </summary>
	private Func<T> _objectGenerator;
	
	#endregion
	
	#region Constructors

	public ObjectPool(Func<T> objectGenerator)
	{
		if (objectGenerator == null)
		{
			throw new ArgumentNullException("objectGenerator");
		}
		
		_objects = new Queue<T>();
		_objectGenerator = objectGenerator;
	}
	
	#endregion
	
	#region Public Methodss

	public T GetObject()
	{
		if (_objects.Count > 0)
		{
			return _objects.Dequeue();
		}
		else
		{
			return _objectGenerator();
		}
	}
	
	public void PutObject(T item)
	{
		// Nothing checks for null or duplicates, so an item put in twice is handed out twice.
		_objects.Enqueue(item);
	}
	#endregion
}

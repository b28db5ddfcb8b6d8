/*
 * Creates a T with its parameterless constructor on first Instance access and returns that object
 * afterwards; each closed type such as SingletonBase<X> keeps its own instance and lock object.
 */
using System;
using UnityEngine;

namespace SolbeTro
{
/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance = default(T);

	public static readonly System.Object SyncObject = new System.Object();
	
	public static T Instance
	{
        get
        {
            if (instance == null)
            {
                lock (SyncObject)
                {
                    instance = new T();
                }
            }
            return instance;
        }
	}
}
}

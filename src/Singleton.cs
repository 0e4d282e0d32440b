/*
 * Gives each type T one lazily built shared instance. The nested class creates it on the first
 * Instance access, and the constructor throws if another instance is made after that.
 */
using System;

public class Singleton<T> where T : new()
{
	protected Singleton ()
	{
		if (SingletonCreator.instance != null)
		{
			throw new Exception ("You have tried to create a new singleton class where " +
				"you should have instanced it. Replace your \"new class()\" with \"class.Instance\"");
		}
	}
	
	public static T Instance
	{
		get
		{
			return SingletonCreator.instance;
		}
	}
	
	private class SingletonCreator
	{
		internal static readonly T instance = new T();
	}	
}

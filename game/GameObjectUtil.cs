using UnityEngine;

/// <summary>
/// Null-tolerant helpers for GameObject, so callers can pass objects that were never created or
/// were destroyed.
/// </summary>
public static class GameObjectUtil
{
	public static bool IsNull( this GameObject obj )
	{
		// Unity's overloaded == also treats destroyed objects as null, while ReferenceEquals
		// catches a true null reference.
		return ( obj == null || ReferenceEquals( obj, null ) )? true : false;
	}
	
	public static bool IsNotNull( this GameObject obj )
	{
		return !obj.IsNull();
	}
	
	public static bool IsActiveSelf( this GameObject obj )
	{
		if ( obj == null )
		{
			return false;
		}
		
		return obj.activeSelf;
	}
	
	/// <summary>
	/// SetActive with null check.
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	/// <param name='bActive'>
	/// If set to <c>true</c> b active.
	/// </param>
	public static void SmartActive( this GameObject obj, bool bActive )
	{
	    if ( obj != null )
	    {
	        obj.SetActive( bActive );
	    }
	}
	
	/// <summary>
	/// Returns the existing component when there is one, so repeat calls never add duplicates; a
	/// null object gives null.
	/// </summary>
	public static T AddComponentIfNotExist<T>( this GameObject obj ) where T : Component
	{
		if ( obj == null )
		{
			return null;
		}
		
		T component = obj.GetComponent<T>();
		
		if ( component == null )
		{
			component = obj.AddComponent<T>();
		}
		
		return component;
	}
}

/*
 * Extension methods on Transform that set the whole local position or one axis of it. Each one
 * logs an error when D.L is set and returns without any change if the transform is null.
 */
using UnityEngine;

public static class TransformUtil
{
	public static void LocalPosition(this Transform tm, float x, float y, float z)
	{
		if(tm == null)
		{
			if(D.L) Debug.LogError("tm == null");
			return;
		}
		
		tm.localPosition = new Vector3(x, y, z);
	}
	
	public static void LocalPositionX(this Transform tm, float x)
	{
		if(tm == null)
		{
			if(D.L) Debug.LogError("tm == null");
			return;
		}
		
		// Vector3 is a struct, so the position is read, one component is changed and the whole
		// vector is written back. The other two axes keep their values.
		Vector3 vPos = tm.localPosition;
		vPos.x = x;
		tm.localPosition = vPos;
	}
	
	public static void LocalPositionY(this Transform tm, float y)
	{
		if(tm == null)
		{
			if(D.L) Debug.LogError("tm == null");
			return;
		}
		
		Vector3 vPos = tm.localPosition;
		vPos.y = y;
		tm.localPosition = vPos;
	}
	
	public static void LocalPositionZ(this Transform tm, float z)
	{
		if(tm == null)
		{
			if(D.L) Debug.LogError("tm == null");
			return;
		}
		
		Vector3 vPos = tm.localPosition;
		vPos.z = z;
		tm.localPosition = vPos;
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

// NpcDialog를 변수 값에 따라 변경하기 위한 파라미터 클래스
public class NpcParameterInfo
{
	public int						m_iDescIndex;
	public List<object>				m_objParams	= new List<object>();
	

	// 파라미터 추가
	public int AddParam(object objParam)
	{
		m_objParams.Add(objParam);

		// Returns the index of the new parameter, such as 0 for the first.
		return m_objParams.Count - 1;
	}
	// 파라미터 싹 지우기
	public void ClearParams()
	{
		m_objParams.Clear();
	}
	// 파라미터 얻기
	public object[]	GetParam()
	{
		if (m_objParams.Count < 1)
		{
			// An empty list gives null, not an empty array, so callers must check for null.
			return null;
		}

		return m_objParams.ToArray();
	}
}

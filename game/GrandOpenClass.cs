using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack of popup states opened by name (Global._GrandOpenClass). A state is the prefab
/// UI/PopupPanel/{name}, placed under a parent object and handed its data through
/// SetStateData; when it is popped, the opener's callback gets its result.
/// </summary>
public class GrandOpenClass
{
	public delegate void DelegateStateResult(RESULT eResult, GameObject objState);

	class State
	{
		public GameObject			m_obj;
		public DelegateStateResult	m_callback;
	}

	List<State> m_listState = new List<State>();

	/// <summary>
	/// A state whose prefab is missing reports NONE at once.
	/// </summary>
	public void PushState(string strState, GameObject objParent, object data, DelegateStateResult callback)
	{
		Object prefab = Resources.Load("UI/PopupPanel/" + strState);
		if (prefab == null)
		{
			if (D.L) Debug.LogError("PushState: Resources.Load(" + strState + ") fail");
			callback(RESULT.NONE, null);
			return;
		}

		GameObject obj = Object.Instantiate(prefab) as GameObject;
		obj.transform.parent = objParent.transform;
		obj.transform.localPosition = Vector3.zero;

		State state = new State();
		state.m_obj = obj;
		state.m_callback = callback;
		m_listState.Add(state);

		obj.SendMessage("SetStateData", data);
	}

	/// <summary>
	/// Closes the state shown by obj and reports eResult to whoever pushed it; an object that was
	/// not pushed is only destroyed.
	/// </summary>
	public void PopState(GameObject obj, RESULT eResult)
	{
		State state = m_listState.Find((State s) => s.m_obj == obj);
		Object.Destroy(obj);
		if (state == null)
		{
			return;
		}

		m_listState.Remove(state);
		state.m_callback(eResult, obj);
	}
}

/*
 * Manages a group of UIRadioButton children that work as a multi-select with a minimum and maximum
 * count. Init finds and sorts the children by their numeric name suffix, checks that there is one
 * keyword per button, and initialises each button with ProcTapEvent as its tap callback. It then
 * applies the default selections. Taps add or remove indices in m_listSelectIdx; m_delNotification
 * is told when the maximum blocks a tap or Confirm finds too few.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRadioButtonCtrl : MonoBehaviour
{
	#region define
	public delegate UIRadioButtonState	DelegateTapEventProc(int idx, UIRadioButtonState eCurrState);
	
	public enum Notification
	{
		Lack,		// 최소인원 만족 못했음
		Exceed		// 최대인원 초과함
	}
	
	public delegate void	DelegateNotification(Notification eNoti);
	#endregion
	
	#region member variable
	int		m_iMinSelect;
	int		m_iMaxSelect;
	List<UIRadioButton>	m_listButton 				= new List<UIRadioButton>();
	List<int>			m_listSelectIdx 			= new List<int>();
	DelegateNotification	m_delNotification;
	#endregion
	
	#region method
	public UIRadioButtonCtrl()
	{
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	/// 멤버 변수 초기화
	public bool Init(int min, int max, string[] arrKeyword, params int[]arrSelectIdx)
	{
		m_iMinSelect = min;
		m_iMaxSelect = max;
			
		bool b = FindUIRadioButton();
		if(b == false)
			return false;
	
		// Each button takes the keyword at its own sorted index, so the array must be in the same
		// order as the name suffixes.
		if(m_listButton.Count != arrKeyword.Length)
		{
			if(D.L) Debug.LogError("m_listButton.Count != arrKeyword.Length");
			return false;
		}
		// All buttons are reset to Unselect before the defaults are applied. Earlier selections in
		// m_listSelectIdx are cleared as well.
		m_listSelectIdx.Clear();
		for(int i=0; i<m_listButton.Count; i++)
		{
			m_listButton[i].Init(i, arrKeyword[i], ProcTapEvent);
			m_listButton[i].SetState(UIRadioButtonState.Unselect);
		}
		
		b = InitDefaultSelect(arrSelectIdx);
		
		return b;
	}
	
	public void SetNotification(DelegateNotification delNotification)
	{
		m_delNotification = delNotification; 
	}
	
	void SendNotification(Notification eNoti)
	{
		if(m_delNotification == null)
		{
			if(D.L) Debug.LogError("SendNotification fail. m_delNotification == null");
			return;
		}
		m_delNotification(eNoti);
	}
	
	public bool Confirm()
	{
		if(IsLack())
		{
			SendNotification(Notification.Lack);
			return false;
		}	
		return true;
	}

	public List<int> GetSelectIdx()
	{
		// This is the live list, in the order the items were selected. Callers that change it
		// change the controller's state.
		return m_listSelectIdx;	
	}

	public void RemoveSelectAll()
	{
		// Only the index list is cleared. The buttons keep showing their current images.
		m_listSelectIdx.Clear();
	}
	
	public bool SetSelect(int Idx)
	{
		bool		b = true;
		// Only the upper bound is checked here. The maximum count is not applied to selections
		// made through code.
		if(Idx < m_listButton.Count)
		{
			
			m_listButton[Idx].SetState(UIRadioButtonState.Select);
			AddSelectIndex(Idx);
		}
		else
		{
			if(D.L) Debug.LogError("arrSelectIdx value error!");
			b = false;
		}
		
		return b;
	}
	
	bool InitDefaultSelect(int[]arrSelectIdx)
	{
		int idx;
		bool b = true;
		for(int i=0; i<arrSelectIdx.Length; i++)
		{
			idx = arrSelectIdx[i];
			// Processing stops at the first index that is too large. Indices already applied stay
			// selected, and the method returns false.
			if(idx < m_listButton.Count)
			{
				m_listButton[idx].SetState(UIRadioButtonState.Select);
				AddSelectIndex(idx);
			}
			else
			{
				if(D.L) Debug.LogError("arrSelectIdx value error!");
				b = false;
				break;
			}
		}
		return b;
	}
	
	void AddSelectIndex(int idx)
	{
		if(!m_listSelectIdx.Contains(idx))
		{
			m_listSelectIdx.Add(idx);
		}
	}
	
	void RemoveSelectIndex(int idx)
	{
		if(m_listSelectIdx.Contains(idx))
		{
			m_listSelectIdx.Remove(idx);
		}
	}
	
	public string[] MakeKeywordArray(params string[]arr)
	{
		return arr;
	}
	
	UIRadioButtonState ProcTapEvent(int idx, UIRadioButtonState eCurrState)
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		// A tap on a selected button always unselects it, whatever the minimum is. The minimum is
		// checked only in Confirm.
		switch(eCurrState)
		{
			case UIRadioButtonState.Select 		:
				RemoveSelectIndex(idx);
				return UIRadioButtonState.Unselect;
		}
		
		// For example, with a maximum of 2 and two already selected, a tap on a third button sends
		// Exceed and the button stays unselected.
		if(IsMax())
		{
			SendNotification(Notification.Exceed);			
			return UIRadioButtonState.Unselect;
		}
		
		AddSelectIndex(idx);
		return UIRadioButtonState.Select;
	}
	
	// true : 최소 선택 수 부족
	bool IsLack()
	{
		if(m_listSelectIdx.Count < m_iMinSelect)
		{		
			return true;
		}
		return false;
	}
	
	// true : 최대 선택 수 도달
	bool IsMax()
	{
		if(m_listSelectIdx.Count >= m_iMaxSelect)
		{
			return true;
		}
		return false;
	}
	
	/// 구조
	/// UIRadioButtonCtrl::
	///					[UIRadio_0]
	///					[UIRadio_1]
	///					[UIRadio_2]
	///					[UIRadio_3]
	bool FindUIRadioButton()
	{
		// The list is built only once, so a second Init reuses the same buttons without looking at
		// the children again.
		if(m_listButton.Count > 0)
		{
			if(D.L) Debug.Log("Already Complete. FindUIRadioButton()");
			return true;
		}
		
		
		// Only direct children are searched, and children without a UIRadioButton are skipped.
		for(int i=0; i<transform.childCount; i++)
		{
			GameObject go = transform.GetChild(i).gameObject;
			
			UIRadioButton btn = go.GetComponent<UIRadioButton>();
			if(btn != null)				m_listButton.Add(btn);
		}
		
		if(m_listButton.Count == 0)
		{
			if(D.L) Debug.LogError("NotFound UIRadioButton");
			return false;
		}
		SortRadioButtonList();
		
		return true;	
	}
	
	void SortRadioButtonList()
	{
		// The sort compares numbers, not strings, so UIRadio_2 comes before UIRadio_10.
		m_listButton.Sort((UIRadioButton r1, UIRadioButton r2)=>
		{
				int iR1 = ParsingNumber(r1.gameObject.name);
				int iR2 = ParsingNumber(r2.gameObject.name);
				
				if(iR1 > iR2)		return 1;
				else if(iR1 < iR2)	return -1;
				else return 0;
		});
	}
	
	/// [name_15] -> 15
	int ParsingNumber(string name)
	{
		// _15 to int
		string[] arr = name.Split('_');
		
		// Only the part after the last underscore is parsed. A name with no underscore gives 0 and
		// logs an error.
		if(arr.Length < 2)
		{
			if(D.L) Debug.LogError("Naming error!");
			return 0;
		}
			
		int i = 0;
		// A suffix that is not a number also gives 0, so such buttons all sort as equal.
		int.TryParse(arr[arr.Length-1], out i);
		
		return i;
	}
	#endregion
}

/*
 * Exercises UITabButtonCtrl with four empty labels and white and cyan text colours. The OnGUI
 * button toggles whether a tab tap refreshes the tab UI or opens a test popup, and its caption
 * shows the current mode.
 */
using UnityEngine;

public class TestTabButton : MonoBehaviour 
{
	public UITabButtonCtrl				m_tabBtnCtrl = null;

	private bool						m_bRefresh = true;
	private string						btnName = "Refresh";

	void Awake () 
	{
	}

	void Start () 
	{
		if(null == m_tabBtnCtrl)
		{
			if(D.L)
				Debug.LogError("m_tabBtnCtrl == null");
			
			return;
		}

		// Init
		m_tabBtnCtrl.Init (1, DelegateTapEventAfter, new string[] { string.Empty, string.Empty, string.Empty, string.Empty });

		// 설정
		m_tabBtnCtrl.SetTextColor (Color.white, Color.cyan);
	}

	void Update () 
	{
	}

	/// <summary>
	/// The tab control calls this with the tapped index; in refresh mode that index is passed on to
	/// UpdateUI.
	/// </summary>
	private void DelegateTapEventAfter (int iIdx)
	{		
		if(D.L)
			Debug.Log ("DelegateTapEventAfter iIdx : " + iIdx);

		if (m_bRefresh)
		{
			// UI갱신
			if(null == m_tabBtnCtrl)
			{
				if(D.L)
					Debug.LogError("m_tabBtnCtrl == null");
				
				return;
			}
			else
				m_tabBtnCtrl.UpdateUI (iIdx);
		}
		else
		{
			// UI가 변하지 않는 이벤트
			PopupCamera.InstantiateSimple("TestPopup");
		}
	}

	private void OnGUI()
	{
		if ( GUI.Button (new Rect (0f, 0f, 100f, 100f), btnName) )
		{
			m_bRefresh = !m_bRefresh;

			if(m_bRefresh)					btnName = "Refresh";
			else							btnName = "Popup";

			if(D.L)
				Debug.LogError("m_bRefresh:" + m_bRefresh);
		}

	}
}

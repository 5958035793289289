/*
 * Test scene for UIRadioButtonCtrl. Start builds keywords from six labels, initialises the control
 * and shows a popup named after each notification. OnGUI offers an Init button that repeats that
 * setup and a Confirm button that logs the selected indices.
 */
using UnityEngine;

public class TestRadioBtnScene : MonoBehaviour {

	public UIRadioButtonCtrl m_radioBtnCtrl = null;

	void Start () {
		// Without an assigned control, setup is skipped after logging.
		if(null == m_radioBtnCtrl)
		{
			if(D.L)
				Debug.LogError("m_radioBtnCtrl == null");
			
			return;
		}

		string[] keyword = m_radioBtnCtrl.MakeKeywordArray(new string[] {"Test1", "Test2", "Test3", "Test4", "Test5", "Test6"});

		m_radioBtnCtrl.Init(1, 3, keyword, new int[] {0});
		m_radioBtnCtrl.SetNotification((UIRadioButtonCtrl.Notification eNoti)=>{
			PopupCamera.InstantiateSimple(eNoti.ToString());
		});
	}

	void Update () {
	}

	private void OnGUI()
	{
		if ( GUI.Button (new Rect (0f, 0f, 100f, 100f), "Init") ) 
		{
			string[] keyword = m_radioBtnCtrl.MakeKeywordArray(new string[] {"Test1", "Test2", "Test3", "Test4", "Test5", "Test6"});

			m_radioBtnCtrl.Init(1, 3, keyword, new int[] {0});
			m_radioBtnCtrl.SetNotification((UIRadioButtonCtrl.Notification eNoti)=>{
				PopupCamera.InstantiateSimple(eNoti.ToString());
			});
		}

		if ( GUI.Button (new Rect (0f, 100f, 100f, 100f), "Confirm") ) 
		{
			if(null == m_radioBtnCtrl)
			{
				if(D.L)
					Debug.LogError("m_radioBtnCtrl == null");
				
				return;
			}

			// Selected indices are read and logged only when Confirm returns true.
			if(m_radioBtnCtrl.Confirm())
			{
				System.Collections.Generic.List<int> listIdx = m_radioBtnCtrl.GetSelectIdx();
				foreach(int v in listIdx)
				{
					if(D.L)
						Debug.LogError("Select idx = " + v);
				}
			}
		}

	}

}

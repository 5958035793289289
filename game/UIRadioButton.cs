/*
 * One radio button inside a UIRadioButtonCtrl. Init finds the child sprites, button and text by
 * fixed names, stores the index and the controller's tap callback, and routes the button's tap to
 * OnTapEvent. SetState shows either the selected or the unselected image. A tap asks the
 * controller for the next state and applies it.
 */
using UnityEngine;

public class UIRadioButton : MonoBehaviour
{
	#region variable
	const string SELECT_IMG_NAME 		= "UIRadio_Select";
	const string UNSELECT_IMG_NAME 		= "UIRadio_Unselect";
	const string BTN_NAME 				= "UIRadio_Btn";
	const string TEXT_NAME				= "UIRadio_Text";
	#endregion
	
	#region member variable
		
	PackedSprite		m_imgSelect;
	PackedSprite		m_imgUnSelect;
	SpriteText			m_textName;
	UIButton			m_btn;
	int					m_iIdx;
	UIRadioButtonState	m_eState; 
	UIRadioButtonCtrl.DelegateTapEventProc	m_delTapEventProc;
	#endregion
	
	#region method
	
	public UIRadioButton()
	{
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	// prefab에 접근해서 직접 수정할 수 없어서 코드로 처리
	//	/UIRadio_(number)
	//			/UIRadio_Select		-	image_select
	//			/UIRadio_Unselect	-	image_unselect
	//			/UIRadio_Btn		-	btn
	//			/UIRadio_Text		-	text
	//	
	bool FindObject()
	{
		if(m_imgSelect == null)
			m_imgSelect = UnityUtil.FindRecursively<PackedSprite>(gameObject, SELECT_IMG_NAME);
		
		if(m_imgUnSelect == null)
			m_imgUnSelect = UnityUtil.FindRecursively<PackedSprite>(gameObject, UNSELECT_IMG_NAME);
		
		if(m_btn == null)
			m_btn = UnityUtil.FindRecursively<UIButton>(gameObject, BTN_NAME);
		
		if(m_textName == null)
			m_textName = UnityUtil.FindRecursively<SpriteText>(gameObject, TEXT_NAME);
		
		// Found references are cached, so a later call only searches again for the ones still
		// missing. It fails if any of the four is absent.
		if(m_imgSelect == null || m_imgUnSelect == null || m_textName == null  || m_btn == null)
		{
			if(D.L) Debug.LogError("FindOjbect null fail!");
			return false;
		}
		
		return true;
	}
	
	public bool Init(int idx, string name, UIRadioButtonCtrl.DelegateTapEventProc delTapEventProc)
	{
		m_iIdx = idx;
		// The index and callback are stored even when the lookup below fails.
		m_delTapEventProc = delTapEventProc;
				
		bool b = FindObject();
		if(b == false)
			return false;
		
		// The button calls the method by its name string, so renaming OnTapEvent stops taps from
		// arriving.
		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnTapEvent";
	
		m_textName.LocalizedText = name;
		
		return true;
	}
	
	public void SetState(UIRadioButtonState eState)
	{
		m_eState = eState;
		
		// Each state turns on one image and moves it to the visible layer, while the other is
		// deactivated and hidden. A state other than these two is stored but changes nothing on
		// screen. All of this needs a successful Init first.
		switch(eState)
		{
			case UIRadioButtonState.Select:
				m_imgSelect.gameObject.SetActive(true);
				m_imgUnSelect.gameObject.SetActive(false);
				UnityUtil.SetLayerRecursively(m_imgSelect, UnityLayer.Show_NoInput);
				UnityUtil.SetLayerRecursively(m_imgUnSelect, UnityLayer.Hide);
				break;
			case UIRadioButtonState.Unselect:
				m_imgSelect.gameObject.SetActive(false);
				m_imgUnSelect.gameObject.SetActive(true);
				UnityUtil.SetLayerRecursively(m_imgSelect, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_imgUnSelect, UnityLayer.Show_NoInput);
				break;
		}		
	}
	
	void OnTapEvent()
	{
		if(m_delTapEventProc != null)
		{
			// The controller decides the outcome from the current state. For example, a tap on a
			// selected button returns Unselect.
			UIRadioButtonState eNextState = m_delTapEventProc(m_iIdx, m_eState);
			SetState(eNextState);
		}
		else
		{
			if(D.L) Debug.LogError("m_delTapEventProc null");
		}
	}
	#endregion
}

/*
 * Controls a left/right page pager with dim overlays and a page label. Start calls Init, which
 * resets the label to "1/1", disables both arrows and routes the buttons' OnLeft and OnRight
 * methods to the m_delLeft and m_delRight delegates. Callers then use SetPage to update the label
 * and both arrows together.
 */
using UnityEngine;

public class PopupPageControl : MonoBehaviour
{
	public delegate void DelegatePage();
	
	public UIButton m_btnLeft;
	public SpriteRoot m_imgLeftDim;

	public UIButton m_btnRight;
	public SpriteRoot m_imgRightDim;
	
	public SpriteText m_textPage;
	
	public DelegatePage m_delLeft = () => {};
	public DelegatePage m_delRight = () => {};
	
	
	/// <summary>
	/// Disabling shows the dim overlay at alpha 0xBE/255 (about 0.75), while enabling hides it.
	/// </summary>
	public bool IsEnableLeft {
		get{ return m_btnLeft.controlIsEnabled; }
		set{
			m_btnLeft.controlIsEnabled = value;
			m_imgLeftDim.gameObject.SetActive( !value );
			
			Color dc = m_imgLeftDim.Color;
			dc.a =(0xBE/255f);
			m_imgLeftDim.Color = dc;
		}
	}
	public bool IsEnableRight {
		get{ return m_btnRight.controlIsEnabled; }
		set{
			m_btnRight.controlIsEnabled = value;
			m_imgRightDim.gameObject.SetActive( !value );
			
			Color dc = m_imgRightDim.Color;
			dc.a =(0xBE/255f);
			m_imgRightDim.Color = dc;
		}
	}
	
	public void SetPage(string pageText, bool bEnableLeft, bool bEnableRight)
	{
		m_textPage.Text = pageText;
		IsEnableLeft = bEnableLeft;
		IsEnableRight = bEnableRight;
	}
	
	public void Init()
	{
		m_textPage.Text = "1/1";
		IsEnableLeft = false;
		IsEnableRight = false;
		
		
		UnityUtil.SetButtonScript(this);
		// These method names must match the public OnLeft and OnRight methods for the button
		// script to invoke them.
		m_btnLeft.methodToInvoke = "OnLeft";
		m_btnRight.methodToInvoke = "OnRight";
	}
	
	void Start()
	{
		Init();
	}
	
	void Update()
	{
	
	}
	
	public void OnLeft()
	{
		m_delLeft();
	}
	
	public void OnRight()
	{
		m_delRight();
	}
}

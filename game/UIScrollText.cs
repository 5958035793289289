using UnityEngine;

/// <summary>
/// Shows one SpriteText in a UIScrollList. The view can shrink to fit short text.
/// </summary>
public class UIScrollText : MonoBehaviour 
{
	#region member variable
	UIScrollList		m_scrollList;
	SpriteText			m_text;
	bool				m_bAutoResize;
	Vector2 			m_vViewableArea;	// UIScrollList를 계속 참조하기 불편해서
	#endregion
	
	#region method
	public UIScrollText()
	{
	}
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public bool Init()
	{
		m_scrollList = gameObject.GetComponent<UIScrollList>();
		
		GameObject go		= null;
		if(m_scrollList != null)
		{
			// Takes the first scene item, so the list needs at least one.
			go= m_scrollList.sceneItems[0];
		}
		
		if(go != null)
		{
			m_text = go.gameObject.GetComponent<SpriteText>();
			if(m_text == null)
			{
				m_text = UnityUtil.FindRecursively<SpriteText>(go, "TEXT_DESC");
			}
		}
			
		if(CheckResNull()) return false;
		
		// @NOTE UIScrollText가 가진 UIScrollList를 리셋할 수 있는 나머지 함수 - SetScrollList()
		SetScrollList(m_scrollList.viewableArea.x, m_scrollList.viewableArea.y);
			
		return true;
	}

	/// description 크기가 작으면, 컨텐츠 윈도우 사이즈를 description 길이만큼 줄임.
	public void SetAutoResize(bool bAutoResize)
	{
		m_bAutoResize = bAutoResize;
	}
	
	/// Description 텍스트의 Width & Height 설정
	/// Description 텍스트가 설정된 Area보다 작으면 bAutoResize의 true/false 여부에 따라 <b>Scroll Area를 다시 설정한다.</b> 
	public void SetScrollList(float fWidth, float fHeight, bool bAutoResize=true)
	{
		if(CheckResNull()) return;
		
		SetAutoResize(bAutoResize);
		
		m_vViewableArea = new Vector2(fWidth, fHeight);
		m_scrollList.viewableArea = m_vViewableArea;
		m_scrollList.UpdateCamera();
	}
	
	public void SetTextSize(float fSize)
	{
		if(CheckResNull()) return;
		
		m_text.characterSize = fSize;
	}
	
	/// return total height
	public float SetText(string strText)
	{		
		if(CheckResNull()) return 0;
		
		m_text.parseColorTags = true;
		m_text.LocalizedText = strText;

		// auto resize		
		if(m_bAutoResize)			
		{
			Vector2 vViewArea = m_vViewableArea;
			// Text shorter than the set area shrinks the view to the text height, and clipping and
			// scrolling are turned off. Longer text keeps the full area and turns them back on.
			if(m_text.TotalHeight < m_vViewableArea.y)
			{
				vViewArea.y = m_text.TotalHeight;
				m_scrollList.clipContents = false;
				m_scrollList.clipWhenMoving = false;
				m_scrollList.controlIsEnabled = false;
			}
			else
			{			
				m_scrollList.clipContents = true;
				m_scrollList.controlIsEnabled = true;
				m_scrollList.clipWhenMoving = true;
			}
			
			m_scrollList.viewableArea = vViewArea;
		}
		// The camera is refreshed even without auto-resize, because the text height may have
		// changed.
		m_scrollList.UpdateCamera();
		
		return m_text.TotalHeight;
	}
	
	public UIScrollList GetScrollList()
	{
		return 	m_scrollList;
	}
	
	bool CheckResNull()
	{
		return UnityUtil.IsNull("NotFound either UIScrollLIst or SpriteText", m_scrollList, m_text);
	} 
	#endregion
}

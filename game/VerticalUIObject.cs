using UnityEngine;

/// <summary>
/// VerticalUIContainer 밑으로 객체가 존재함.
/// VerticalUIObject는 SpriteText이 붙고, 높이를 수동으로 지정할 수도 있음.
/// </summary>
public class VerticalUIObject : MonoBehaviour, VerticalUIBase {
	public VerticalUIObject	m_parent;				// 단독으로 동작 할 때 부모를 체크함.
	
	// ---------------------------------------------------------
	// 해당 스프라이트
	public SpriteText	m_text;				// 화면에 보일 텍스트. 레이블과 같이 붙어있다.
	public float		m_fOffsetY;			// 이 아이템에 대한 오프셋 Y
	
	// 이 두가지는 반드시 수동으로 계산해줘야 함.
	// 높이
	public float		m_fHeight;
	
	// 앵커
	public enum Anchor {
		Upper,
		Middle,
		Lower,
	}
	public Anchor		m_eAnchor;
	// Y축 기준 윗부분과의 거리
	public float		m_fTopDist;
	// Y축 기준 아랫부분과의 거리
	public float		m_fBottomDist;
	// 높이를 계산 할 때마다 이거 셋팅해줘야 함!
	private int			m_iIdx;					// 이게 있어야 계산해줌.

	public bool m_bAutoCalcHeight = true;

	public int Index {
		get {
			return m_iIdx;
		}
	}

	void OnEnable() {
	}

	/// <summary>
	/// 텍스트 속성을 구해온다.
	/// </summary>
	public SpriteTextProperty GetTextProperty() {
		if(m_text == null) {
			return null;
		}
		return m_text.GetProperty();
	}

	/// <summary>
	/// 텍스트 설정.
	/// 자동 높이 계산이 켜져 있으면 텍스트 높이로 m_fHeight를 설정함.
	/// </summary>
	/// <param name="str">String.</param>
	/// <param name="property">Property.</param>
	public void SetText(string str, SpriteTextProperty property = null) {
		if(m_text == null) {
			return;
		}

		if(property != null) {
			m_text.UpdateProperty(property);
		}

		// 제대로 된 텍스트 출력
		m_text.parseColorTags = true;

		// 텍스트 셋팅
		m_text.LocalizedText = str;

		// With auto height off, a text change keeps the manually set height.
		if(m_bAutoCalcHeight) {
			// 텍스트 크기 반영해서 계산.
			SetHeight(m_text.TotalHeight);
		}
	}

	/// <summary>
	/// 높이 계산 후 호출.
	/// VerticalContainer가 계산 할 때의 index를 지정해줌.
	/// </summary>
	/// <param name="iContainerIdx">I container index.</param>
	public void SetIndex(int iContainerIdx) {
		m_iIdx = iContainerIdx;
	}

	/// <summary>
	/// 계산따라서 실제 위치이동.
	/// 텍스트가 바뀔 때마다 호출해야 함.
	/// </summary>
	public void UpdatePosition() {
		UpdateTopBottom();
		// The item top sits below the parent's bottom by the offset, e.g. parent bottom 5, offset
		// 2, top distance 3 gives y = -10.
		float y = -GetParentBottomPos() - m_fOffsetY - GetDistTopFromY();
		TransformUtil.LocalPositionY(transform, y);
	}
	
	/// <summary>
	/// pivot이 정중앙임을 기준으로 함.
	/// </summary>
	private void UpdateTopBottom() {
		// 텍스트 없이 사용하는 VUIObject 거리계산
		if(m_text == null) {
			switch(m_eAnchor) {
			case Anchor.Upper:
				m_fTopDist = 0.0f;
				m_fBottomDist = GetHeightExceptOffset();
				break;
			case Anchor.Middle:
				m_fTopDist = GetHeightExceptOffset() * 0.5f;
				m_fBottomDist = m_fTopDist;
				break;
			case Anchor.Lower:
				m_fTopDist = GetHeightExceptOffset();
				m_fBottomDist = 0.0f;
				break;
			}
			return;
		}

		// 텍스트로 사용하는 VUIObject 거리계산
		switch(m_text.Anchor) {
		case SpriteText.Anchor_Pos.Upper_Left:
		case SpriteText.Anchor_Pos.Upper_Center:
		case SpriteText.Anchor_Pos.Upper_Right:
			// 윗부분 기준으로 텍스트 전체가 쌓인 걸 계산.
			m_fTopDist = 0.0f;
			m_fBottomDist = m_text.TotalHeight;
			break;
			
		case SpriteText.Anchor_Pos.Middle_Left:
		case SpriteText.Anchor_Pos.Middle_Center:
		case SpriteText.Anchor_Pos.Middle_Right:
			// 중앙 기준으로 텍스트 전체가 쌓인 걸 계산.
			m_fBottomDist = m_text.TotalHeight * 0.5f;
			m_fTopDist = m_fBottomDist;
			break;
			
		case SpriteText.Anchor_Pos.Lower_Left:
		case SpriteText.Anchor_Pos.Lower_Center:
		case SpriteText.Anchor_Pos.Lower_Right:
			// 아랫부분 기준으로 텍스트 전체가 쌓인 걸 계산.
			m_fTopDist = m_text.TotalHeight;
			m_fBottomDist = 0.0f;
			break;
		}
	}
	
	/// <summary>
	/// 부모의 Bottom Position Y 값
	/// </summary>
	/// <returns>The parent bottom position.</returns>
	private float GetParentBottomPos() {
		// Without m_parent the item is placed from y = 0 rather than from the previous item.
		return (m_parent != null) ? m_parent.GetDistBottomFromY() : 0.0f;
	}
	
	/// <summary>
	/// Gets the dist top from Y.
	/// </summary>
	/// <returns>The dist top from Y.</returns>
	public float GetDistTopFromY() {
		return m_fTopDist;
	}
	
	/// <summary>
	/// Gets the dist bottom from Y.
	/// </summary>
	/// <returns>The dist bottom from Y.</returns>
	public float GetDistBottomFromY() {
		return m_fBottomDist;
	}
	
	/// <summary>
	/// 높이를 설정.
	/// </summary>
	/// <param name="fHeight">F height.</param>
	public void SetHeight(float fHeight) {
		m_fHeight = fHeight;
	}
	
	/// <summary>
	/// 높이 구하기 (오프셋 포함)
	/// 텍스트를 쓰는 경우 SetText() 이후에 유효함.
	/// </summary>
	public float GetHeight() {
		// The offset counts toward stacking height but not toward the anchor distances.
		return m_fHeight + m_fOffsetY;
	}

	/// <summary>
	/// 오프셋 제외한 나의 높이만 구한다.
	/// </summary>
	public float GetHeightExceptOffset() {
		return m_fHeight;
	}
}

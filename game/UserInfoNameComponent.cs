/*
 * Lays out a user name followed by a row of guild title icons inside a fixed width. The name's
 * maximum width is the component width minus the icons' width and the gap, and the icons sit at x
 * = m_width. SetData sizes the icons once, from the text height or from a fixed height and anchor,
 * then hands them the UID. Their callback reruns the layout through UpdateUI. Because it runs in
 * edit mode, OnValidate reapplies the layout when inspector values change, and OnDrawGizmos
 * outlines the boxes and records their measured widths.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UserInfoNameComponent : MonoBehaviour {

	public enum ICON_ANCHOR {
		TOP,
		CENTER,
		BOTTOM,
	}

	// 중앙 기준이 아닐 경우, 아이콘의 수직 위치
	public ICON_ANCHOR m_iconAnchor = ICON_ANCHOR.CENTER;

	/// <summary>
	/// Written by OnDrawGizmos so the measured name and icon widths can be seen in the inspector.
	/// </summary>
	[HeaderAttribute("Debug")]
	[SerializeField] float m_nameboxWidth = 0.0f;
	[SerializeField] float m_iconboxWidth = 0.0f;

	[HeaderAttribute("Component")]
	public float m_width = 0.0f;
	public float m_gap = 0.0f;
	
	[HeaderAttribute("Name")]
	public SpriteText	m_textName;	// 유저 이름

	[HeaderAttribute("GuildTitle")]
	public GuildTitleIcons m_gtIcons = null;
	/// <summary>
	/// When true, icons use m_iconHeight and are offset by m_iconAnchor; when false, they take the
	/// text height.
	/// </summary>
	public bool m_useFixedHeight = false;
	public float m_iconHeight = 0.0f;

	bool m_bInit;
	string m_strHiveUID;

	private SpriteText _textName = null;
	/// <summary>
	/// Caches the SpriteText on m_textName's object and adds one if it is missing. If m_textName is
	/// unset, it searches this object for a SpriteText named TEXT_NAME and returns null for this
	/// call; later calls then use the one found.
	/// </summary>
	private SpriteText TextName {
		get {
			if (_textName != null) {
				return _textName;
			}

			if (m_textName == null) {
				foreach (var _text in this.gameObject.GetComponents(typeof(SpriteText))) {
					var text = (SpriteText)_text;
					if (text.name.CompareTo("TEXT_NAME") == 0) {
						m_textName = text;
						break;
					}
				}
				return null;
			}

			_textName = (SpriteText)m_textName.gameObject.GetComponent(typeof(SpriteText));

			if (_textName == null) {
				_textName = (SpriteText)m_textName.gameObject.AddComponent(typeof(SpriteText));
			}

			if (_textName == null && D.L) {
				Debug.LogError("_textName is NULL !!!");
			}

			return _textName;
		}
	}


	public string	LocalizedText {
		set { m_textName.LocalizedText = value; }
	}

	public string	TextSP {
		set { m_textName.TextSP = value; }
	}

	public void SetColor(Color c)
	{
		m_textName.SetColor(c);
	}

	public void SetData(long nHiveUID)
	{
		if (m_gtIcons) {
			// Icon sizing happens once per component; later SetData calls only pass the new UID.
			if (m_bInit == false) {
				m_bInit = true;
				float fHeight = m_iconHeight;
				float fTextHeight = m_textName.TotalHeight * transform.lossyScale.y;
				float dy = 0.0f;

				// A zero measured height falls back to the base height.
				if(fTextHeight == 0)
					fTextHeight = m_textName.BaseHeight * transform.lossyScale.y;


				// Example with fixed height 4 and text height 2: BOTTOM gives dy 1, TOP gives -1
				// and CENTER gives 0. A fixed height no taller than the text gives 0.
				if (m_useFixedHeight == false)
					fHeight = fTextHeight;
				else if (fHeight <= fTextHeight)
					dy = 0;
				else if (m_iconAnchor == ICON_ANCHOR.BOTTOM)
					dy = (fHeight - fTextHeight) / 2;
				else if (m_iconAnchor == ICON_ANCHOR.CENTER)
					dy = 0;
				else if (m_iconAnchor == ICON_ANCHOR.TOP)
					dy = -(fHeight - fTextHeight) / 2;


				// The callback reruns UpdateUI, which recomputes the name's maximum width from the
				// icons' current width.
				m_gtIcons.Initialize( fHeight, dy, () => {
					UpdateUI();
				});
			}

			m_gtIcons.SetData(nHiveUID);
		}
	}

	float CalculateTextMaxWidth() {
		// Example: width 30, icons 8 and gap 1 leave 21 for the name.
		return m_width - m_gtIcons.GetWidth() - m_gap;
	}

	void UpdateUI() {
		var textName = TextName;
		if (textName == null || m_gtIcons == null)
			return;

		textName.SetMaxWidth(CalculateTextMaxWidth());
		TransformUtil.LocalPosition(m_gtIcons.transform, m_width, 0, -0.1f);
	}

	public void RefreshData()
	{
		if (m_gtIcons) {
			m_gtIcons.RefreshGuildTitle ();
		}
	}

	// 타이틀 아이콘들 표시
	public void ShowTitleIcons()
	{
		if(m_gtIcons)
			m_gtIcons.gameObject.SetActive(true);
	}

	// 타이틀 아이콘들 감추기
	public void HideTitleIcons()
	{
		if(m_gtIcons)
			m_gtIcons.gameObject.SetActive(false);
	}

	/// <summary>
	/// Gizmos draw in world space, so lengths are multiplied by the lossy scale. The boxes are the
	/// full width, the name from the left edge in blue, the icons ending at the right edge in red,
	/// and the gap just left of the icons in green.
	/// </summary>
	void OnDrawGizmos() {
		var textName = TextName;
		if (textName == null || m_gtIcons == null)
			return;

		var pos = this.transform.position;
		float fLenText = m_textName.TotalWidth * transform.lossyScale.x;
		float fHeightText = textName.TotalHeight * transform.lossyScale.y;
		float fLenIcon = m_gtIcons.GetWidth() * transform.lossyScale.x;
		
		float fHeightIcon = m_useFixedHeight ? m_iconHeight : fHeightText;
		float dy = 0.0f;
		switch (m_iconAnchor)
		{
		case ICON_ANCHOR.BOTTOM:
			dy = -fHeightText/2 + fHeightIcon/2;
			break;

		case ICON_ANCHOR.TOP:
			dy =  fHeightText/2 - fHeightIcon/2;
			break;
		}

		float fLen = m_width * transform.lossyScale.x;
		float fGap = m_gap	* transform.lossyScale.x;
		pos.x += fLen / 2;

		Gizmos.DrawWireCube (pos, new Vector3 (fLen, fHeightText, 1f)); // 중앙 기준 사각형

		Gizmos.color = Color.blue;
		pos.x += (-fLen + fLenText) / 2;

		m_nameboxWidth = fLenText;
		Gizmos.DrawWireCube (pos, new Vector3 (fLenText, fHeightText, 1f));


		pos.x = this.transform.position.x + fLen - fLenIcon/2;
		pos.y = this.transform.position.y + dy;
		Gizmos.color = Color.red;
		
		m_iconboxWidth = fLenIcon;
		Gizmos.DrawWireCube (pos, new Vector3 (fLenIcon, fHeightIcon, 1f));

		if (fGap > 0) {
			pos.x -= (fLenIcon + fGap)/2;
			pos.y = transform.position.y;
			Gizmos.color = Color.green;
			
			Gizmos.DrawWireCube (pos, new Vector3 (fGap, fHeightText, 1f));
		}
	}

	void OnValidate() {
		var textName = TextName;
		if (textName == null || m_gtIcons == null)
			return;

		textName.maxWidth = CalculateTextMaxWidth ();
		TransformUtil.LocalPosition(m_gtIcons.transform, m_width, 0, -0.1f);
		// Reassigning the current text applies the new maximum width to it.
		textName.Text = textName.text;
	}
}

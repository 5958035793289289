using UnityEngine;

public class CommonTag : MonoBehaviour
{
	public SpriteRoot m_imgTag;
	public SpriteText m_textTag;

	private CommonTagStyle m_style;

	public void Init(CommonTagStyle style)
	{
		// Repeating the same style skips the rebuild; a fresh tag starts at the enum's default
		// value, so that style's first Init is skipped too.
		if(m_style == style)
			return;

		m_style = style;
		SetUI(m_style);
	}

	// 상세한 설정을 원하나 Enum일 필요가 없는 경우에 호출하는 함수
	public void Init(Color colorTag, string strTag, bool bIsLocalizedText = false)
	{
		if (D.L) Debug.Log("Init " + colorTag + ", " + strTag);
		m_imgTag.SetColor(colorTag);
		if(bIsLocalizedText == true)
		{
			// Localized tag text is allowed two lines at the smaller size, plain text one line at
			// the larger size.
			m_textTag.LocalizedText = strTag;
			m_textTag.SetCharacterSize(3.6f);
			m_textTag.ResizeByLineCount(2);
		}
		else
		{
			m_textTag.Text = strTag;
			m_textTag.SetCharacterSize(3.8f);
			m_textTag.ResizeByLineCount(1);
		}
	}

	// 이미 정해진 스타일로 설정하는 경우에 호출하는 함수
	void SetUI(CommonTagStyle style)
	{
		// A style not listed leaves the tag as it was.
		switch(m_style)
		{
			case CommonTagStyle.Default:
				Init(Color.white, string.Empty);
			break;
			case CommonTagStyle.Equipped:
				Init(new Color(23f / 255f, 63f / 255f, 222f / 255f), "#S7_Equiped", true);
			break;
			case CommonTagStyle.EventRed:
				Init(new Color(252f / 255f, 25f / 255f, 25f / 255f), "EVENT");
			break;
			case CommonTagStyle.BonusRed:
				Init(new Color(252f / 255f, 25f / 255f, 25f / 255f), "BONUS");
			break;
		}
	}

	void Awake()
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
}

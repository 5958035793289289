/*
 * Shows a star point value and can count it from one number to another over 0.5 s, driven by a
 * TimeAnimation stepped in Update.
 */
using UnityEngine;

public class StarPointUI : MonoBehaviour {
	public SpriteText m_textPoint;
	public SpriteRoot m_imgStar;
	public SpriteRoot m_imgStarOutline;
	
	int m_iStart = 0;			int m_iEnd = 0;
	TimeAnimation m_aniIncrese	= TimeAnimation.Empty;
	// Use this for initialization
	
	void Awake()
	{
		// Created in Awake so PlayAni works even before Start.
		m_aniIncrese = new TimeAnimation(0.5f, DelegateIncreaseAni);
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_aniIncrese.Update();
	}
	
	public void SetActive(bool bActive)
	{
		gameObject.SetActive(bActive);
	}
	
	public void SetPoint(int iPoint)
	{
		m_textPoint.TextSP = iPoint.ToString();
	}
	
	public void SetTextColor(Color c)
	{
		m_textPoint.SetColor(c);
	}
	
	public void SetStarColor(Color colorText, Color colorOutline)
	{
		m_imgStar.SetColor(colorText);
		m_imgStarOutline.SetColor(colorOutline);
	}
	
	public float PlayAni(int start, int end)
	{
		// An end below 1 shows 0 at once, plays no sound and returns 0.
		if( end < 1 )
		{
			SetPoint(0);
			return 0;
		}

		SoundManager.Instance.StopUISound();
		SoundManager.Instance.PlayUISound(UI_SOUND.CountLength);
		m_iStart = start;			m_iEnd = end;
		
		SetPoint(m_iStart);
		
		m_aniIncrese.HideJust();
		m_aniIncrese.Show(true);
		
		// Returns the animation length so the caller can wait for the count to finish.
		return m_aniIncrese.Max;
	}
	
	public void StopAnimation()
	{
		SoundManager.Instance.StopUISound();
		m_aniIncrese.HideJust();
	}
	
		// Animation Delegate
	void DelegateIncreaseAni(float v, TimeAnimation.Ani ani)
	{
		// Linear over the animation's length, then truncated; e.g. counting 0 to 10, 0.25 s into
		// 0.5 s shows 5.
		int i = (int)UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, m_aniIncrese.Max, m_iStart, m_iEnd);
		
		SetPoint(i);
	}
}

/*
 * Drives a progress bar by resizing a 2x2 sprite to current divided by maximum. It writes the same
 * label to every attached text. Init must set the maximum first. When variation is on,
 * SetVariationColor's range and colours tint the bar as progress passes a threshold.
 */
using UnityEngine;

public class UIProgressBar2 : MonoBehaviour
{
	public PackedSprite	m_imgProgress;
	public SpriteText[]	m_arrTextProgress;
	
	bool	m_bVariation;
	float	m_fChangeAreaMin; 
	float	m_fChangeAreaMax;
	float	m_fProgress;
	Color	m_colorOrigin;
	Color	m_colorDiff;


	float	m_fCurrValue;
	float	m_fMaxValue;

	public UIProgressBar2()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{	
	}
	
    public void Init(float fMaxValue)
	{
		m_fMaxValue = fMaxValue;
	}
	
	public float GetCurrValue()			{ return m_fCurrValue; }
	public float GetMaxValue() 			{ return m_fMaxValue; }
	public float	GetProgress()			{ return m_fProgress; }

	
	public void UpdateProgress(float fValue, string strText = "", bool useLocalization = true)
	{
		if(m_imgProgress == null)
		{
			if(D.L) Debug.LogError("m_imgProgress == null");
		}
		else
		{
			m_fCurrValue = fValue;
			
			// With a zero maximum the raw value is used as the ratio. Otherwise, for example, 30
			// of 120 gives 0.25.
			if(m_fMaxValue == 0)
			{
				if(D.L) Debug.LogError("m_fMaxValue is zero!");
				m_fProgress = m_fCurrValue;
			}
			else
			{
				m_fProgress = m_fCurrValue / m_fMaxValue;
			}
			
			// The mesh type is forced to Poly2x2 before resizing, so SetResize2x2 can work on the
			// four-vertex layout.
			m_imgProgress.meshType = SpriteRootMeshType.Poly2x2;
			UnityUtil.SetResize2x2(m_imgProgress, m_fProgress);

		
			if(m_bVariation)
				UpdateBarColor();				
		}
		
		// The labels are updated even when the bar image is missing. The default empty string
		// clears them.
		if(m_arrTextProgress != null)
		{
			for(int i=0; i<m_arrTextProgress.Length; i++)
			{
				if (useLocalization)
				{
					m_arrTextProgress[i].LocalizedText = strText;
				}
				else
				{
					m_arrTextProgress[i].Text = strText;
				}
			}
		}
	}
	
	public void SetFillColor(Color c)
	{
		m_imgProgress.Color = c;
	}
	
	public void SetVariation(bool bEnable)
	{
		m_bVariation = bEnable;
	}
	
	public void SetVariationColor(float fChangeAreaMin, float fChangeAreaMax, Color originColor, Color changeColor)
	{
		m_fChangeAreaMin = fChangeAreaMin;
		m_fChangeAreaMax = fChangeAreaMax;
		m_colorOrigin = originColor;
		// The difference is stored so that the tint can later be computed as the origin plus a
		// share of it.
		m_colorDiff = changeColor - m_colorOrigin;
	}
	
	void UpdateBarColor()
	{
		// At or below the lower bound the colour is not touched, so the bar keeps whatever colour
		// it had last.
		if(m_fProgress <= m_fChangeAreaMin)
			return;
		
		float r = GetInterpolationColor(m_colorOrigin.r, m_colorDiff.r);		
		float g = GetInterpolationColor(m_colorOrigin.g, m_colorDiff.g);		
		float b = GetInterpolationColor(m_colorOrigin.b, m_colorDiff.b);		
		float a = GetInterpolationColor(m_colorOrigin.a, m_colorDiff.a);		
				
		m_imgProgress.Color = new Color(r,g,b,a);
	}
	
	float GetInterpolationColor(float fOriginColor, float fMaxVal)
	{
		float totalRange	= m_fChangeAreaMax - m_fChangeAreaMin;
		// This reduces to progress minus the lower bound. For example, with a range of 0.5–1.0 and
		// progress 0.75, interval is 0.25 of a range of 0.5. Each channel is computed on its own
		// and added to the origin colour.
		float interval 		= totalRange - (m_fChangeAreaMax - m_fProgress);
		
		float res = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, interval, totalRange, 0, fMaxVal);
		
		return fOriginColor + res;
	}
}

/*
 * Progress bar test that drives a UIProgressBar2 from a vertical slider. A button toggles between
 * a percent mode with a maximum of 10 and a count mode with a maximum of 200.
 */
using UnityEngine;

public class TestProgressBarScene : MonoBehaviour 
{
	public UIProgressBar2 m_progressBar;

    bool bPercentMode;
	
	// 현재값 컨트롤 용으로 슬라이드 바를 활용함
	float	m_fCurrValue;
	
	// Use this for initialization
	void Start () 
	{
		m_progressBar.Init(200);
		m_progressBar.SetVariationColor(0.5f, 0.7f, Color.white, Color.green);
        m_progressBar.SetVariation(true);
	}

	// Update is called once per frame
	void Update () 
	{	
	}

	void OnGUI()
	{
        string strFormat = null;
        if (bPercentMode)
        {
            // VerticalSlider takes the top value before the bottom one, so 10 sits at the top; the
            // label shows GetProgress times 100, e.g. 0.5 shows "50.00%".
            m_fCurrValue = GUI.VerticalSlider(new Rect(25, 25, 100, 100), m_fCurrValue, 10, 0);
            strFormat = string.Format("{0:n}%", m_progressBar.GetProgress() * 100);
        }
        else
        {
            m_fCurrValue = GUI.VerticalSlider(new Rect(25, 25, 100, 100), m_fCurrValue, 200, 0);
            // Count mode shows the truncated slider value over the maximum, e.g. 123.7 shows
            // "123/200".
            strFormat = string.Format("{0}/{1}", (int)m_fCurrValue, m_progressBar.GetMaxValue());
        }

		m_progressBar.UpdateProgress(m_fCurrValue, strFormat, true);

        if (GUI.Button(new Rect(0, 150, 100, 50), "Change"))
        {
            bPercentMode = !bPercentMode;
            if (D.L) Debug.Log("Percent mode :" + bPercentMode);
            if (bPercentMode)
            {
                // The bar's maximum is reset to match the slider range of the new mode.
                m_progressBar.Init(10);
            }
            else
            {
                m_progressBar.Init(200);
            }
        }

		//	값표시
		GUI.Label(new Rect(50, 25, 100, 100), strFormat);
	}
}

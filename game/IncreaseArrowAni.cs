/*
 * Plays a count-up where number labels climb from a start value to an end value while the object
 * rises and an arrow and "+delta" labels fade in and then out. After that comes a short hold, then
 * the end callback. PlayAnimation handles skip and no-change cases at once, otherwise activates
 * the object and runs the PlayAnimationAfter coroutine. m_bSkip is shared with that coroutine,
 * which reads it on every frame, so SetSkip can cut a running animation short.
 */
using UnityEngine;
using System.Collections;

public class IncreaseArrowAni : MonoBehaviour
{
    public SpriteRoot   m_imgArrow;
    public SpriteText[] m_arrMoreText;
    public SpriteText[] m_arrText;
    private bool        m_bSkip = false;

    /// <summary>
    /// Kept so the coroutine can fire it at the end; the skip path calls the argument directly
    /// without storing it.
    /// </summary>
    private DelegateAniEnd m_delAniEnd = null;

    void Start()
    {
    
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }

    public void Init()
    {
        this.gameObject.SetActive(false);
    }

    public void PlayAnimation(float fStart, float fEnd, DelegateAniEnd delAniEnd)
    {
        PlayAnimation("{0:n0}", fStart, fEnd, true, delAniEnd);
    }  

    /// <summary>
    /// strFormat receives the current integer as argument {0}, as in the "{0:n0}" default of the
    /// short overload.
    /// </summary>
    public void PlayAnimation(string strFormat, float fStart, float fEnd, bool bSoundOn, DelegateAniEnd delAniEnd)
    {
        if (m_bSkip) {
            if (D.L) { Debug.Log("Skip IncreaseArrowAni animation."); }
            delAniEnd();
            return;
        }

        m_delAniEnd = delAniEnd;
        // No change means nothing to animate, so the callback fires at once and the object is not
        // activated.
        if (fStart == fEnd) {
            m_delAniEnd();
            return;
        }

        this.gameObject.SetActive(true);
        // Still inactive after SetActive(true), e.g. under an inactive parent, a coroutine cannot
        // start, so the callback fires immediately instead.
        if (this.isActiveAndEnabled) {
            StartCoroutine(PlayAnimationAfter(strFormat, fStart, fEnd, bSoundOn));
        } else {
            delAniEnd();
        }
    }

	public void SetSkip(bool bSkip) {
		m_bSkip = bSkip;
	}

    private IEnumerator PlayAnimationAfter(string strFormat, float fStart, float fEnd, bool bSoundOn)
    {
        float               arrow_min = -0.4f;
        float               arrow_max = 5.4f;

        float               min = fStart;
        float               max = fEnd;
        // Truncated toward zero: 100.0 to 350.7 gives 250, shown as "+250" on every m_arrMoreText
        // label.
        int                 delta = (int)(fEnd - fStart);
        TimeHolder          timer = new TimeHolder(1.0f);

        m_imgArrow.gameObject.SetActive(true);

        string str = string.Format("+{0:n0}", delta);
        foreach (var item in m_arrMoreText) {
            item.Text = str;
        }

        if (bSoundOn) {
            InGameProc.SafePlayEffectSound (INGAME_EFFECT_SOUND.CountLength);
        }

        do {
            timer.UpdateOrSkip(m_bSkip); 

            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, timer.Ratio, 1.0f, min, max);

            str = strFormat;
            str = string.Format(str, cur);

            if (m_arrText != null) {
                foreach (var item in m_arrText) {
                    item.Text = str;
                }
            }

            // Alpha follows half a sine wave: ratio 0, 0.5 and 1 give 0, 1 and 0, so the arrow and
            // "+delta" labels fade in and back out.
            float a = Mathf.Sin(timer.Ratio * Mathf.PI);
            Color c = m_imgArrow.Color;
            c.a = a;
            m_imgArrow.Color = c;

            foreach (var item in m_arrMoreText) {
                c = item.Color;
                c.a = a;
                item.Color = c;
            }

            Vector3 pos = transform.localPosition;
            // The whole object's local y is eased from -0.4 to 5.4 with the same curve as the
            // counter.
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, timer.Ratio, 1.0f, arrow_min, arrow_max);
            transform.localPosition = pos;

            yield return null;
        
        } while (timer.IsLive);

        if (bSoundOn) {
            InGameProc.SafeStopEffectSound (INGAME_EFFECT_SOUND.CountLength);
        }

        // Setting skip during the count also drops this 0.25-second hold.
        if (!m_bSkip) {
            // 0.25초
            TimeHolder	timer2 = new TimeHolder(0.25f);

            do {
                timer2.UpdateOrSkip(m_bSkip);

                yield return null;
            } while (timer2.IsLive);
        }

        // The callback runs before deactivation, so it still sees the object active.
        m_delAniEnd();
        this.gameObject.SetActive(false);

        yield return null;
        yield break;
    }

    public delegate void DelegateAniEnd();
}

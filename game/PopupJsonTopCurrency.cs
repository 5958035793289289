/*
 * Shows the player's energy, gold and cash in a top bar. When a Set method is called, the matching
 * number animates from the displayed value to the current UserInfo value. Start fills the texts,
 * finds the nearest ancestor Camera for the screen-position queries, and registers the bar with
 * GParticleCamera. OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections;

public class PopupJsonTopCurrency : MonoBehaviour, ITopbar
{
    public SpriteText m_textEnergy;
    public SpriteText m_textGold;
    public SpriteText m_textCash;
    public Transform m_tmEnergy;
    public Transform m_tmGold;
    public Transform m_tmCash;
    public Camera m_camera;

    void Start()
    {
        m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

        // The search starts at the parent. If no ancestor has a Camera, m_camera keeps its
        // inspector value.
        for (Transform tm = transform.parent; tm != null; tm = tm.parent)
        {
            Camera camera = tm.GetComponent<Camera>();
            if (camera == null)
            {
                continue;
            }
            m_camera = camera;
            break;
        }

        GParticleCamera.PushTopbar(this);
    }

    void OnDestroy()
    {
        GParticleCamera.PopTopbar(this);
    }

    public Component GetComponent()
    {
         return this;
    }

    /// <summary>
    /// Projects the gold transform's world position into screen coordinates through the found
    /// camera.
    /// </summary>
    public Vector3 GetGoldScreenPos()
    {
        return m_camera.WorldToScreenPoint(m_tmGold.position);
    }

    public Vector3 GetCashScreenPos()
    {
        return m_camera.WorldToScreenPoint(m_tmCash.position);
    }

    public Vector3 GetEnergyScreenPos()
    {
        return m_camera.WorldToScreenPoint(m_tmEnergy.position);
    }


    public void SetGold()
    {
        // The start value is read back from the displayed text: "12,345" loses its commas and
        // parses as 12345, then animates to m_iGold.
        string text=m_textGold.Text.Replace(",",string.Empty);
        int start = int.Parse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetGoldAfter(start, UserInfo.Data.m_iGold));
    }

    public void SetCash()
    {
        string text = m_textCash.Text.Replace(",", string.Empty);
        int start = int.Parse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetCashAfter(start, UserInfo.Data.m_iCash));
    }

    public void SetEnergy()
    {
        if (D.L)
            Debug.LogError("SetEnergy");
        // Energy text has the form "current/full", so "30/50" gives a start value of 30.
        string [] textsplit = m_textEnergy.Text.Split(new char[] { '/' });
        int start = int.Parse(textsplit[0]); ;

        StartCoroutine(SetEnergyAfter(start, UserInfo.Data.m_iEnergy));

    }

    /// <summary>
    /// Always returns Vector3.zero, as do the two guild position queries below. The Set methods
    /// that follow them do nothing.
    /// </summary>
    public Vector3 GetXpScreenPos()
    {
        return Vector3.zero;
    }

    public Vector3 GetGuildGoldPos()
    {
        return Vector3.zero;
    }

    public Vector3 GetGuildPointPos()
    {
        return Vector3.zero;
    }

    public void SetExp()
    {
    }

    public void SetGuildGold()
    {
    }

    public void SetGuildPoint()
    {
    }

    public void SetShow()
    {
    }

    IEnumerator SetEnergyAfter(int start, int end)
    {
        if(D.L)
            Debug.LogError("SetEnergyAfter: " + start + ", " + end);
        SpriteText text = m_textEnergy;
        // Each frame, r is the elapsed time over one second, eased with BounceOut between start
        // and end. On the last frame r can be above 1, so after the loop the text is set to
        // exactly end, for example 50 when animating from 30.
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;
        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, start, end);
            text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
            yield return null;
        }
        while (delta < life);
        text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);

        // If the final text wraps onto more than one line, it is shrunk to fit on one line.
        // Otherwise the character size is set back to 6.2.
        if(m_textEnergy.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
        }
        else
        if(m_textEnergy.characterSize != 6.2f)
        {
            m_textEnergy.SetCharacterSize(6.2f);
        }
    }

    IEnumerator SetGoldAfter(int start, int end)
    {
        SpriteText text = m_textGold;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;
        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            // Gold uses InterpolationD, while energy and cash use Interpolation.
            int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);
            yield return null;
        }
        while (delta < life);
        text.Text = string.Format("{0:n0}", end);

        if (m_textGold.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        }
        else
        if (m_textGold.characterSize != 6.2f)
        {
            m_textGold.SetCharacterSize(6.2f);
        }
    }

    IEnumerator SetCashAfter(int start, int end)
    {
        SpriteText text = m_textCash;
        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta;
        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, start, end);
            text.Text = string.Format("{0:n0}", cur);
            yield return null;
        }
        while (delta < life);
        // Unlike energy and gold, the cash text is not resized after the animation.
        text.Text = string.Format("{0:n0}", end);
    }

    //PopupJsonTopCurrency
}

/*
 * Shows a text label on a background sprite that slides in from the left edge of the particle
 * camera's view, stays for a set time, then slides back. Show starts the ShowBegin coroutine,
 * which waits while m_life is nonzero (another message is running), lays the label out through
 * Init, then runs three timed phases: animate in, hold, animate out. The m_bSmall flag set by
 * ShowSmall is read in Init and cleared one frame later by ResetSetting.
 */
using UnityEngine;
using System.Collections;
public class GParticleFlowText : MonoBehaviour
{
    public SpriteRoot m_img;
    public SpriteText m_txt;

    Transform m_tm;
    TimeAnimation m_ani;
    float m_life;
    public  float m_start_x;      ///< 設定的開始位置
    public  float m_end_x;        ///< 設定的結束位置
    bool m_bSmall;

    public void Init(string msg)
    {
        // Small messages use character size 4 and normal ones 5.5; this must run before Size is
        // read below.
        m_txt.SetCharacterSize(m_bSmall ? 4 : 5.5f);
        if (msg == string.Empty) m_txt.Text = string.Empty;
        else m_txt.LocalizedText = msg;

        Vector3 txt_size = m_txt.Size;
        // The background gets 10 units of padding on each axis around the measured text.
        txt_size.x += 10;
        txt_size.y += 10;
        m_img.SetSize(txt_size.x, txt_size.y);

        Vector3 scale = m_img.transform.localScale;
        txt_size.x *= scale.x;
        txt_size.y *= scale.y;

        m_tm = transform;
        Camera cam = GParticleCamera.Instance.GetComponent<Camera>();
        Transform tmCam = cam.transform;
        // Parenting to the camera makes all positions below camera-local.
        m_tm.parent = tmCam;

        Vector3 pos = tmCam.localPosition;
        // In an orthographic camera the left edge is at -orthographicSize*aspect and the top at
        // orthographicSize; for size 100 and aspect 1.5 that is x=-150, y=100.
        pos.x = -cam.orthographicSize * cam.aspect;
        pos.y = cam.orthographicSize;
        pos.z = 2;

        // With a scaled width of 60, the center goes to -180, so the whole label starts just off
        // the left edge; y drops by half the height plus a 10 unit margin.
        pos.x -= txt_size.x / 2;
        pos.y -= txt_size.y / 2 + 10;
        m_tm.localPosition = pos;

        m_start_x = pos.x;
        // The label moves right by width-1: with the numbers above, the end center is -121 and the
        // left edge sits at -151.
        m_end_x = pos.x + txt_size.x - 1;

        // The 0.5 second animation rewrites only pos.x through the captured pos, easing with
        // ElasticOut while showing and BounceOut while hiding.
        m_ani = new TimeAnimation(.5f, (float v, TimeAnimation.Ani ani) =>
        {
            if (m_ani.IsShowing)
                pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, v, 1, m_start_x, m_end_x);
            else
                pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, v, 1, m_start_x, m_end_x);
            m_tm.localPosition = pos;
        });

        pos.x = m_start_x;
        m_tm.localPosition = pos;
    }

    public bool IsHideComplete()
    {
        return m_ani.IsHideComplete;
    }
    
    public void Show(string msg, float life)
    {
        StartCoroutine(ShowBegin(msg, life));
    }
    public void ShowSmall(string msg, float life)
    {
        m_bSmall = true;
        Show(msg, life);
    }

    void ResetSetting()
    {
        m_bSmall = false;
    }

    IEnumerator ShowBegin(string msg, float life)
    {
        while (m_life != 0) yield return null;

        // m_life only acts as a busy marker here; it is not counted down in this file.
        m_life = life + m_ani.Max * 2;
        Init(msg);
        m_img.gameObject.SetActive(true);
        yield return null;

        ResetSetting();
        m_ani.Show(true);
        TimeHolder timer = new TimeHolder(m_ani.Max);
        do
        {
            timer.Update();
            m_ani.Update();
            yield return null;
        }
        while (timer.IsLive);

        // Hold phase: the timer runs for life seconds while the animation is not updated, so the
        // label stays put.
        timer.Reset(life);
        do
        {
            timer.Update();
            yield return null;
        }
        while (timer.IsLive);

        m_ani.Show(false);
        timer.Reset(m_ani.Max);

        do
        {
            timer.Update();
            m_ani.Update();
            yield return null;
        }
        while (timer.IsLive);
        // Clearing m_life lets a ShowBegin waiting in its first loop proceed.
        m_life = 0;
        m_img.gameObject.SetActive(false);

        yield break;
    }
}

/*
 * Manages a single loading overlay: BringIn or BringInDownloadWait instantiates it from Resources,
 * keeps it across scene loads and sets its options before Start runs. Start fills in the tip
 * texts, lays out the background and bottom anchor, and builds a fade over every child sprite and
 * text. Update runs that fade and eases the bar toward the target from UpdateProgress. Progress
 * reaching 1 or Dismiss clears s_instance at once, so IsShow turns false and a new overlay can be
 * brought in, while HideAfter finishes the bar, fades out and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class LoadingCamera : MonoBehaviour
{
	public SpriteText m_textTipTitle;
	public SpriteText m_textTip;
	public UIPanel m_panel;
	public UIButton m_btnBG;
	public Transform m_tmBottom;

	static LoadingCamera s_instance = null;

	public static LoadingCamera Instance
	{
		get
		{
			return s_instance;
		}
	}

	public SpriteRoot m_loadingProgressEmpty;
	public SpriteRoot m_loadingProgress;
	public SpriteText m_loadingText;

	SpriteRoot[] m_listSprite;
	SpriteText[] m_listText;
	TimeAnimation m_aniShow;
	float m_current_progress;
	float m_target_progress;

	bool m_bDestroy = false;

	float m_bg_max_alpha = 1f;
	bool m_use_progress_ui = true;
	bool m_use_tip_ui = true;

	// Use this for initialization
	void Start ()
	{
		UnityUtil.SetResize2x2( m_loadingProgressEmpty, 1f );
		UnityUtil.SetResize2x2( m_loadingProgress, 0f );

		UnityUtil.SetFullSizeMore( m_btnBG, 1.1f );

		m_loadingText.LocalizedText = "#LoadingPleaseWait";

		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			m_textTipTitle.Text = "TIP!";
			m_textTip.Text = string.Empty;

			if (Localization.IsES)
			{
				m_textTip.characterSize = 6;	// 스페인어 처리
				m_textTip.lineSpacing = 0.9f;
			}

			// Random.Range with ints excludes the upper bound, so keys run from #Tip_Loading_01 to
			// #Tip_Loading_35; the first existing key within 100 tries is used, otherwise the tip
			// stays empty.
			for (int i = 0; i < 100; i++)
			{
				int idx = Random.Range(1, 36);
				string strLoadingText = string.Format("#Tip_Loading_{0:00}", idx);
				if (false == Localization.IsExists(strLoadingText))
					continue;

				SetTipText(strLoadingText);
				break;
			}
		}
		else
		{
			m_textTipTitle.characterSize = 7;

			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameCasting)
			{
				m_textTipTitle.LocalizedText = "#Tip_Tut_Start";
				m_textTip.LocalizedText = "#Tip_Tut_Loading_01";
			}
			else
			{
				m_textTipTitle.LocalizedText = "#Tip_Tut_Restart";
				m_textTip.LocalizedText = "#Tip_Tut_Loading_02";
			}
		}

		Vector3 v = m_btnBG.transform.localPosition;
		v.x = 0;
		v.y = 0;
		m_btnBG.transform.localPosition = v;

		v = m_tmBottom.localPosition;
		v.x = 0;
		// orthographicSize is half the view height, so this puts the bottom anchor on the lower
		// edge of the camera view.
		v.y = -GetComponent<Camera>().orthographicSize;
		m_tmBottom.localPosition = v;

		// Inactive children are not collected, so the tip texts hidden by BringInDownloadWait
		// before Start are left out of the fade.
		m_listSprite = transform.GetComponentsInChildren<SpriteRoot> ();
		m_listText = transform.GetComponentsInChildren<SpriteText> ();

		m_aniShow = new TimeAnimation (0.15f, (float a, TimeAnimation.Ani ani) => {
			foreach (SpriteRoot sp in m_listSprite)
			{
				Color c = sp.Color;
				c.a = a;
				sp.Color = c;
			}
			foreach (SpriteText sp in m_listText)
			{
				Color c = sp.Color;
				c.a = a;
				sp.Color = c;
			}
			{
				Color c = m_btnBG.Color;
				// Caps the background: with m_bg_max_alpha 0.7, a fade value of 0.5 gives alpha
				// 0.35.
				c.a = a * m_bg_max_alpha;
				m_btnBG.Color = c;
			}

			// The tip block and progress frame stay off while fading in or out and reappear only
			// when fully shown, as the use flags allow.
			if (ani == TimeAnimation.Ani.BeginShow)
			{
				m_textTip.transform.parent.gameObject.SetActive (false);
				m_loadingProgressEmpty.gameObject.SetActive (false);
			}
			else if (ani == TimeAnimation.Ani.EndShow)
			{
				m_textTip.transform.parent.gameObject.SetActive (m_use_tip_ui);
				m_loadingProgressEmpty.gameObject.SetActive (m_use_progress_ui);
			}
			else if (ani == TimeAnimation.Ani.BeginHide)
			{
				m_textTip.transform.parent.gameObject.SetActive (false);
				m_loadingProgressEmpty.gameObject.SetActive (false);
			}
		}
		);
		m_aniShow.Show (true);
		m_aniShow.ShowJust ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_bDestroy)
			return;

		m_aniShow.Update();

		UpdatePrograssSmooth();
	}

	void UpdatePrograssSmooth()
	{
		if (m_current_progress == m_target_progress)
			return;
		// Halves the gap each frame and snaps once it is under 0.05: from 0 toward 1 the bar shows
		// 0.5, 0.75, 0.875, 0.9375, 0.96875, then 1.
		float f = m_target_progress - m_current_progress;
		float a = f > 0 ? f : -f;
		if (a < 0.05)
			m_current_progress = m_target_progress;
		else
			m_current_progress += f * 0.5f;
		UnityUtil.SetResize2x2 (m_loadingProgress, m_current_progress);
	}

	public void SetTipText(string key)
	{
		m_textTip.Anchor = SpriteText.Anchor_Pos.Upper_Left;
		m_textTip.LocalizedText = key;

		Vector3 v = m_textTip.transform.localPosition;
		v.y = 17;

		// More than six lines switch to a middle-left anchor at y 0 instead of the top-aligned
		// layout at y 17.
		if (m_textTip.GetDisplayLineCount() > 6)
		{
			m_textTip.Anchor = SpriteText.Anchor_Pos.Middle_Left;
			m_textTip.LocalizedText = key;
			v.y = 0;
		}

		m_textTip.transform.localPosition = v;
	}
	public void UpdateProgressUI(float v)
	{
		// Input is clamped to 0..1; values after teardown has started are ignored, and 1 starts
		// the teardown.
		if (v < 0f) v = 0f;
		if (v > 1f) v = 1f;
		if (m_bDestroy)
			return;

		m_target_progress = v;
		if (v < 1f)
			return;

		m_bDestroy = true;
		s_instance = null;
		StartCoroutine(HideAfter());
	}

	public void DismissUI()
	{
		if (m_bDestroy)
			return;

		m_bDestroy = true;
		s_instance = null;
		StartCoroutine (HideAfter ());
	}

	IEnumerator HideAfter()
	{
		TimeHolder timer = new TimeHolder (0.15f);

		// Update returns early once m_bDestroy is set, so this coroutine steps the bar for 0.15 s
		// and then drives the fade-out itself.
		do
		{
			timer.Update();
			UpdatePrograssSmooth ();
			yield return null;
		}
		while( timer.IsLive );
		
		m_aniShow.Show (false);

		do
		{
			m_aniShow.Update();
			yield return null;
		}
		while( m_aniShow.IsHideComplete == false );
		
		Destroy (gameObject, 0.01f);
	}

	public static void BringIn(bool use_progress_ui)
	{
		if (null != s_instance) {
			if (D.L) Debug.LogError ("LoadingCamera: all ready exists");
			return;
		}

		Object o = Resources.Load ("UI/LoadingPanel/LoadingCamera");
		GameObject g = GameObject.Instantiate (o) as GameObject;
		DontDestroyOnLoad (g);
		s_instance = g.GetComponent<LoadingCamera> ();
		// Options are set here before the instance's Start runs and before its fade callback reads
		// them.
		s_instance.m_use_progress_ui = use_progress_ui;
		s_instance.m_use_tip_ui = true;
		s_instance.m_bg_max_alpha = 1f;
	}

    public static void BringInDownloadWait()
    {
        if (null != s_instance)
        {
            if (D.L) Debug.LogError("LoadingCamera: all ready exists");
            return;
        }

        Object o = Resources.Load("UI/LoadingPanel/LoadingCamera");
        GameObject g = GameObject.Instantiate(o) as GameObject;
        DontDestroyOnLoad(g);
        s_instance = g.GetComponent<LoadingCamera>();
		s_instance.m_textTip.transform.parent.gameObject.SetActive(false);
        s_instance.m_use_progress_ui = true;
        s_instance.m_use_tip_ui = false;
        s_instance.m_bg_max_alpha = 0.7f;
    }

	public static void UpdateProgress(float v)
	{
		// Once teardown has cleared s_instance, these static calls do nothing.
		if (null == s_instance)
			return ;
		s_instance.UpdateProgressUI (v);
	}

	public static void Dismiss()
	{
		if (null == s_instance)
			return ;
		s_instance.DismissUI ();
	}

	public static bool IsShow
	{ 
		get { return null != s_instance; } 
	}
}

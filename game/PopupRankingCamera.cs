using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Point ranking popup opened from the menu, the world map, the chat and the in-game pause menu.
/// Show sends the point_ranking request and fills my rank and the world and friend lists from the
/// reply; Hide destroys the popup and calls the hide handler given to InstantiateAndShow.
/// </summary>
public class PopupRankingCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public SpriteText m_textMyRank;
	public SpriteText m_textMyPoint;
	public SpriteText m_textRankWorld;
	public SpriteText m_textRankFriend;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public delegate void DelegateHide();
	private DelegateHide m_delegateHide = null;

	public Camera GetCamera()
	{
		if (m_camera == null)
			m_camera = GetComponent<Camera>();
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape. PopupRankingCamera");
		Hide();
	}

	void Awake()
	{
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// The popup becomes visible only after the ranking reply has filled it; a failed request
	/// shows the protocol error and closes it again.
	/// </summary>
	public void Show()
	{
		SReqPointRanking req = new SReqPointRanking();
		req.user_uid = UserInfo.UserUID;
		req.hub_uid = UserInfo.HubUID;

		UIManager.SafeLockInput();
		PhpManager.Instance.SendSimple(req, (bool success, SResPointRanking res) =>
		{
			UIManager.SafeUnlockInput();
			if (!success || res == null)
			{
				if (D.L) Debug.LogError("point_ranking fail");
				Hide();
				return;
			}

			SetRanking(res);
			PopupCameraManager.Push(this, GetType().ToString());
			StartCoroutine(ShowAfter());
		});
	}

	void SetRanking(SResPointRanking res)
	{
		// A rank of 0 means the server has not ranked me yet.
		m_textMyRank.Text = res.m_iPointRankWorldMe > 0 ? res.m_iPointRankWorldMe.ToString() : "-";
		m_textMyPoint.Text = res.m_dataPointRankMe.m_nPoint.ToString("N0");
		m_textRankWorld.Text = MakeRankText(res.m_listPointRankWorld);
		m_textRankFriend.Text = MakeRankText(res.m_listPointRankFriend);
	}

	static string MakeRankText(System.Collections.Generic.List<SResPointRanking.WorldPointRankingData> list)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < list.Count; ++i)
		{
			SResPointRanking.WorldPointRankingData data = list[i];
			sb.AppendFormat("{0}. {1}  {2}\n", i + 1, data.display_name, data.m_nPoint.ToString("N0"));
		}
		return sb.ToString();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		gameObject.SetActive(true);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		yield return null;

		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateHide != null)
			m_delegateHide();

		Destroy(gameObject);
	}

	public static void InstantiateAndShow(DelegateHide funcHide)
	{
		Object res = Resources.Load("UI/PopupPanel/PopupRankingCamera");
		GameObject obj = res != null ? Object.Instantiate(res) as GameObject : null;
		PopupRankingCamera inst = obj != null ? obj.GetComponent<PopupRankingCamera>() : null;
		if (null == inst)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupRankingCamera) -> GetComponent<PopupRankingCamera>() fail");
			if (obj != null)
				Destroy(obj);
			if (funcHide != null)
				funcHide();
			return;
		}

		inst.m_delegateHide = funcHide;
		inst.Show();
	}
}

/*
 * Shows the current level-up event step. Show fills the level, reward and time-left texts from
 * PopupLevelUpEventInfo.FindData, then pushes the popup on PopupCameraManager. One frame later it
 * activates the popup, fades in the black backdrop and brings in the panel. Hide pops the popup,
 * dismisses the panel, calls m_delegateClose and destroys the object. Update advances the backdrop
 * fade through m_aniBlack every frame.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Level-up event popup opened from the world map's bottom bar. It shows the current step found
/// by PopupLevelUpEventInfo: the level to reach, its rewards and the time left; closing it calls
/// m_delegateClose so the caller can refresh its button.
/// </summary>
public class PopupLevelUpEvent2Camera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public SpriteText m_textLevel;
	public SpriteText m_textReward;
	public SpriteText m_textLeftTime;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public delegate void DelegateClose();
	public DelegateClose m_delegateClose = null;

	public Camera GetCamera()
	{
		if (m_camera == null)
			m_camera = GetComponent<Camera>();
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape. PopupLevelUpEvent2Camera");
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
		// Alpha is half the animation value, e.g. 1 gives 0.5.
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

	void SetEventInfo()
	{
		// FindData returns null once every step's reward is taken; all three texts are then
		// blanked and nothing else is read from the data.
		LevelUpEventData data = PopupLevelUpEventInfo.FindData();
		if (data == null)
		{
			m_textLevel.Text = string.Empty;
			m_textReward.Text = string.Empty;
			m_textLeftTime.Text = string.Empty;
			return;
		}

		m_textLevel.Text = string.Format("Lv {0}", data.m_iLevel);

		StringBuilder sb = new StringBuilder();
		foreach (LevelUpEventData.LevelUpRewardItem item in data.m_listRewardItem)
		{
			// Each reward becomes one line of name and count, e.g. an item named Bait with count 3
			// gives "Bait x3". The text ends with a newline, and an empty reward list leaves the
			// text empty.
			sb.AppendFormat("{0} x{1}\n", ShopItemData.Create(item.m_strItemId).m_strName, item.m_iItemCnt);
		}
		m_textReward.Text = sb.ToString();

		// The seconds from now to the event end, cut to a whole number; the value is zero or
		// negative once the end has passed.
		int iLeftSec = (int)(data.m_dateEnd - System.DateTime.Now).TotalSeconds;
		// A positive remainder is passed negated and anything else as 0, e.g. 90 seconds left
		// passes -90 and an ended event passes 0.
		m_textLeftTime.Text = UnityUtil.GetLeftTimeDateStr(iLeftSec > 0 ? -iLeftSec : 0);
	}

	public void Show()
	{
		// The texts are filled before the push, so they are already set when the popup becomes
		// active a frame later.
		SetEventInfo();
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter());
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

		if (m_delegateClose != null)
			m_delegateClose();

		Destroy(gameObject);
	}

	public static PopupLevelUpEvent2Camera Instantiate()
	{
		// The method returns null if the prefab is missing or has no PopupLevelUpEvent2Camera
		// component; in that case the caller must not call Show.
		Object res = Resources.Load("UI/PopupPanel/PopupLevelUpEvent2Camera");
		if (null == res)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpEvent2Camera) fail");
			return null;
		}

		GameObject obj = Object.Instantiate(res) as GameObject;
		PopupLevelUpEvent2Camera ret = obj.GetComponent<PopupLevelUpEvent2Camera>();
		if (null == ret)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpEvent2Camera) -> GetComponent<PopupLevelUpEvent2Camera>() fail");
			Destroy(obj);
			return null;
		}
		return ret;
	}
}

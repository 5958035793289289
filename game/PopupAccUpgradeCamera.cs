/*
 * Shows the accessory level-up popup and sends its request. Instantiate loads the prefab, Init
 * stores the two callbacks, and Show fills the texts from AccessoryLimitPassInfo, pushes the popup
 * and brings it in a frame later. OK builds the request from the current material list; a
 * successful reply reports the new cap and refills the texts. Hide pops, dismisses and destroys
 * the object, so each instance is used for one showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Accessory upgrade popup of the shop's status panel. It shows the current and the next
/// accessory and the materials the next one needs (AccessoryLimitPassInfo), and on OK sends the
/// level-up request. A success reports the new level cap to the delegate given to Init; closing
/// calls the hide delegate.
/// </summary>
public class PopupAccUpgradeCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateUpgrade(int iMaxLv);
	public delegate void DelegateHide();

	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public SpriteText m_textCurrent;
	public SpriteText m_textNext;
	public SpriteText m_textMaterial;
	public UIButton m_btnOK;

	/// <summary>
	/// Starts as Empty and is replaced in Awake; Update advances it each frame.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	private DelegateUpgrade m_delUpgrade = null;
	private DelegateHide m_delHide = null;
	/// <summary>
	/// True while an upgrade request is pending, so repeated OK taps send only one; the reply
	/// clears it on failure and success alike.
	/// </summary>
	private bool m_bSending = false;

	public Camera GetCamera()
	{
		// Looks the camera up on the object once when none was assigned, then keeps it.
		if (m_camera == null)
			m_camera = GetComponent<Camera>();
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape. PopupAccUpgradeCamera");
		Hide();
	}

	void Awake()
	{
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// The dim image starts hidden until ShowAfter fades it in.
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the fade value, so a full show (v = 1) dims to 0.5.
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

	public void Init(DelegateUpgrade delUpgrade, DelegateHide delHide)
	{
		m_delUpgrade = delUpgrade;
		m_delHide = delHide;
	}

	void SetInfo()
	{
		AccessoryLimitPassInfo info = AccessoryLimitPassInfo.Instance;
		// Must run before m_eEnableState is read at the end, which decides whether OK can be
		// pressed.
		info.UpdateEnableState();

		ItemAccData curr = info.GetCurrentAccData();
		ItemAccData next = info.GetNextAccData();
		m_textCurrent.Text = curr != null ? Localization.Get(curr.m_strID) : string.Empty;
		m_textNext.Text = next != null ? Localization.Get(next.m_strID) : string.Empty;

		// One line per material: name, owned / needed.
		StringBuilder sb = new StringBuilder();
		foreach (MaterialInfo mat in info.GetMaterialList())
		{
			FishingItem item = UserInfo.Instance.FindItem(mat.GetItemId());
			// A material the player does not own counts as 0, so its line reads like "name 0/5".
			int iHave = item != null ? item.m_iCount : 0;
			sb.AppendFormat("{0} {1}/{2}\n", Localization.Get(mat.GetItemId()), iHave, mat.GetItemCount());
		}
		m_textMaterial.Text = sb.ToString();

		// OK is usable only in the Enable state; every other state greys it out.
		m_btnOK.controlIsEnabled = info.m_eEnableState == AccessoryLimitPassInfo.EnableState.Enable;
	}

	void OnOK()
	{
		if (m_bSending)
			return;

		AccessoryLimitPassInfo info = AccessoryLimitPassInfo.Instance;
		if (!info.IsEnable)
			return;

		List<MaterialInfo> listMat = info.GetMaterialList();
		FishingReqUpgradeAccLevel req = new FishingReqUpgradeAccLevel();
		// The request asks for exactly one level above the current accessory level.
		req.m_iNextLevel = UserInfo.AccessoryLevel.m_iLevel + 1;
		// Material n of the list fills request slot n + 1, for the first four; slots past the
		// list's length keep their defaults.
		if (listMat.Count > 0) { req.m_strItemID1 = listMat[0].GetItemId(); req.m_iItemCount1 = listMat[0].GetItemCount(); }
		if (listMat.Count > 1) { req.m_strItemID2 = listMat[1].GetItemId(); req.m_iItemCount2 = listMat[1].GetItemCount(); }
		if (listMat.Count > 2) { req.m_strItemID3 = listMat[2].GetItemId(); req.m_iItemCount3 = listMat[2].GetItemCount(); }
		if (listMat.Count > 3) { req.m_strItemID4 = listMat[3].GetItemId(); req.m_iItemCount4 = listMat[3].GetItemCount(); }

		ItemAccData next = info.GetNextAccData();
		// Read before sending, while this accessory is still the next one, so the callback gets
		// its cap; 0 when there is no next accessory.
		int iMaxLv = next != null ? next.m_iLimitLevel : 0;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_bSending = true;
		PhpManager.Instance.SendRequest(req, (FishingResUpgradeAccLevel res) =>
		{
			m_bSending = false;
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
			if (m_delUpgrade != null)
				m_delUpgrade(iMaxLv);
			// Refreshes the texts and the OK button for the new level while the popup stays open.
			SetInfo();
		});
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Show()
	{
		SetInfo();
		// Pushed at once; activation, the render camera, the fade and the bring-in wait one frame
		// in ShowAfter.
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

		// The hide callback runs before Destroy is called on the object.
		if (m_delHide != null)
			m_delHide();

		Destroy(gameObject);
	}

	public static PopupAccUpgradeCamera Instantiate()
	{
		// Returns null when the prefab is missing or lacks this component; in the second case the
		// created object is destroyed first.
		Object res = Resources.Load("UI/PopupPanel/PopupAccUpgradeCamera");
		if (null == res)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupAccUpgradeCamera) fail");
			return null;
		}

		GameObject obj = Object.Instantiate(res) as GameObject;
		PopupAccUpgradeCamera ret = obj.GetComponent<PopupAccUpgradeCamera>();
		if (null == ret)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupAccUpgradeCamera) -> GetComponent<PopupAccUpgradeCamera>() fail");
			Destroy(obj);
			return null;
		}
		return ret;
	}
}

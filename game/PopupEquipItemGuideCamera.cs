/*
 * Shows a guide popup for one item, built from a shared ItemInfoCommonUI prefab placed under
 * m_tmItemInfoParent, with a fixed title and an OK button label. Either Init overload rebuilds the
 * item view; the ShopItemData form also sets a description text. Show waits one frame, then pushes
 * the popup, plays a sound, and starts the backdrop fade and the panel entry together. Hide waits
 * one frame, pops the popup, starts the fade-out, calls m_delegateHide and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class PopupEquipItemGuideCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupEquipItemGuideCamera popup);
	/// <summary>
	/// Defaults to an empty delegate, so HideAfter can call it without a null check.
	/// </summary>
	public DelegateHide m_delegateHide = delegate(PopupEquipItemGuideCamera a) { };

	public Transform m_tmItemInfoParent;

	public SpriteRoot m_imgBlack = null;
	public UIPanel m_panel = null;

	// 헤드
	public SpriteText m_textTitle = null;
	public SpriteText m_textButton;
	public SpriteText m_textDesc;

	private GameObject m_objItemInfoCommonUI;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private string m_strItemId;

	/// <summary>
	/// Same backdrop handling as the other popups: alpha is half the value, and the backdrop is
	/// stretched to 1.1 times full size on show and deactivated at the end of hiding.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		switch (ani)
		{
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		    m_imgBlack.gameObject.SetActive(true);
			break;
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Escape plays the button-press sound, while the close button plays the X-button sound; both
	/// end in Hide.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide();
	}

	void Start()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		UnityUtil.SetButtonScript(this);
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	public void Init(string strItemId, int iGrade, int iUpgradeCnt, bool bInput)
	{
		m_strItemId = strItemId;

		LoadCommonItemInfo(m_strItemId, iGrade, iUpgradeCnt, bInput);
		SetDeafultText();
	}

	public void Init(ShopItemData data, string strDesc, bool bInput)
	{
		m_strItemId = data.m_strItemID;
		int iGrade = data.m_iGrade;
		int iUpgradeCnt = data.m_iUpgrade;

		LoadCommonItemInfo(m_strItemId, iGrade, iUpgradeCnt, bInput);
		SetDeafultText();
		// The description is set after the default texts; the other overload leaves m_textDesc
		// unchanged.
		m_textDesc.LocalizedText = strDesc;
	}

	void SetDeafultText()
	{
		m_textTitle.LocalizedText = "#PopupPearl_AlreadyEquipTitle";
		m_textButton.LocalizedText = "#ButtonOK";
	}

	void LoadCommonItemInfo(string strItemId, int iGrade, int iUpgradeCnt, bool bInput)
	{
		// The previous item view is destroyed so repeated Init calls don't stack copies.
		if (m_objItemInfoCommonUI != null)
		{
			Destroy(m_objItemInfoCommonUI);
		}

		Object objFrefab = Resources.Load("UI/Common/ItemInfoCommonUI");
		m_objItemInfoCommonUI = Instantiate(objFrefab) as GameObject;

		Transform tmCommonUI = m_objItemInfoCommonUI.transform;
		tmCommonUI.parent = m_tmItemInfoParent;
		// Placed slightly in front of its parent on z so it draws above the panel.
		tmCommonUI.localPosition = new Vector3(0, 0, -0.1f);

		ItemInfoCommonUI itemInfoCommonUI = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
		itemInfoCommonUI.CreateItemInfo(strItemId, iGrade, iUpgradeCnt, bInput);
	}

	public void Show()
	{
		StartCoroutine(ShowAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	private IEnumerator HideAfter()
	{
		yield return null;

		PopupCameraManager.Pop(this);
		m_aniBlack.Show(false);
		// The callback runs before Destroy, so the caller is notified while this object still
		// exists.
		m_delegateHide(this);
		Destroy(gameObject);
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public static PopupEquipItemGuideCamera Instantiate()
	{
		Object objWant = Resources.Load("UI/PopupPanel/PopupEquipItemGuideCamera");
		if (null == objWant)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupEquipItemGuideCamera) fail");
			return null;
		}

		GameObject goDlg = Instantiate(objWant) as GameObject;

		PopupEquipItemGuideCamera p = goDlg.GetComponent<PopupEquipItemGuideCamera>();
		if (null == p)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupEquipItemGuideCamera) -> GetComponent<PopupEquipItemGuideCamera>() fail");
			Destroy(goDlg);
			return null;
		}
		return p;
	}
}

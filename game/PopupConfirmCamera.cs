/*
 * Shows a general confirm popup with a title, a description, an optional reward row (item icon,
 * count and grade colour, plus cash), Yes/No/Review buttons, an NPC panel and a dimmed backdrop. A
 * caller gets it from Instantiate, calls Init or InitForReview, optionally SetReward, and then
 * ShowNow. The buttons forward to m_delCommand with later/yes flags. Hide finishes on the next
 * frame: it pops the popup from PopupCameraManager, dismisses the panels, destroys the icon and
 * the object, and then runs m_delClose.
 */
using UnityEngine;
using System.Collections;

public class PopupConfirmCamera : MonoBehaviour, IPopupCamera {
	/// <summary>
	/// bLater and bYes come as (false, true) from OnYes and (true, false) from OnNo.
	/// </summary>
	public delegate void DelegateCommand(PopupConfirmCamera popup, bool bLater, bool bYes);
	public delegate void DelegateClose();

	public Camera m_camera = null;
	public UIPanel	m_panel = null;
	public UIPanel	m_npcPanel = null;
	public Transform m_tmParent = null;

	public SpriteText	m_textTitle = null;
	public SpriteText	m_textDesc = null;

	public SpriteText	m_textRewardTag = null;
	public SpriteText	m_textCash = null;
	public SpriteText	m_textGold = null;
	public SpriteText	m_textExp = null;
	public SpriteText	m_textItemCount = null;
	public GameObject	m_objCash = null;

	public UIButton	m_btnReview = null;
	public UIButton	m_btnYes = null;
	public UIButton	m_btnNo = null;

	public GameObject	m_objIconHub = null;
	public GameObject	m_objIconHubAndFacebook = null;
	public SpriteRoot	m_imgDescBG = null;
	public SpriteRoot	m_imgItemGrade = null;

	public Transform	m_tmTail = null;

	public Transform	m_tmReward = null;
	public Transform	m_tmRewardItem = null;

	GameObject		m_objLoadItem = null;

	public SpriteRoot	m_imgBlack = null;
	TimeAnimation	m_aniBlack = TimeAnimation.Empty;

	public DelegateCommand	m_delCommand = null;
	public DelegateClose		m_delClose = null;

	string				m_strItemId;
	/// <summary>
	/// Holds 10 until SetReward stores the real count for OnItemInfo.
	/// </summary>
	int					m_iItemCount = 10;
	
	public Camera GetCamera()
	{

		return m_camera;
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		Hide();
	}

	void Update()
	{
		m_aniBlack.Update();
	}
	
	public void Init(string strTitle, string strDesc)
	{
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

		// Starts the backdrop hidden so ShowAfter fades it in from zero.
		m_aniBlack.HideJust();

		string strReward = Localization.Get("#Reward");
		m_textRewardTag.LocalizedText = strReward + " : ";

		m_textTitle.LocalizedText = strTitle;
		m_textDesc.LocalizedText = strDesc;

		m_btnReview.LocalizedText = "#ButtonReview";
		m_btnYes.LocalizedText = "#ButtonJoin";
		m_btnNo.LocalizedText = "#ButtonLater";

		SpriteText[] arrBtnTxts = new SpriteText[] { m_btnReview.spriteText, m_btnYes.spriteText, m_btnNo.spriteText };
		Localization.ResizeMultilineLocalizedText(arrBtnTxts, 0.8f);

		// The description background height scales with the camera's orthographic size over 100,
		// so a size of 160 makes it 1.6 times taller. The tail is then placed at its bottom edge,
		// and the reward row 12 units above the tail.
		float fcam = GetCamera().orthographicSize / 100f;
		m_imgDescBG.SetHeight(m_imgDescBG.height * fcam);

		Vector3 vPos = m_tmTail.localPosition;
		vPos.y = m_imgDescBG.transform.localPosition.y - m_imgDescBG.height;
		m_tmTail.localPosition = vPos;

		Vector3 vTarg = m_tmReward.localPosition;
		vTarg.y = m_tmTail.localPosition.y + 12;
		m_tmReward.localPosition = vTarg;

		SetHubIcon();
	}

	/// <summary>
	/// Init hides Review through SetHubIcon, so this variant turns Review back on and hides Yes
	/// instead.
	/// </summary>
	public void InitForReview(string strTitle, string strDesc)
	{
		Init(strTitle, strDesc);

		m_btnYes.gameObject.SetActive(false);
		m_btnReview.gameObject.SetActive(true);
	}

	void SetHubIcon()
	{
		m_btnReview.gameObject.SetActive(false);
		m_objIconHub.SetActive(false);
		m_objIconHubAndFacebook.SetActive(true);
	}

	public void SetReward(string strItemId, int iItemCnt, int iCash)
	{
		// Only a positive count shows the item row. It stores the id and count for OnItemInfo, and
		// the icon is placed at z -0.2 with a 0.45 scale for cash or gold and 0.75 otherwise.
		if(iItemCnt > 0)
		{
			m_tmRewardItem.gameObject.SetActive(true);

			m_strItemId = strItemId;
			m_iItemCount = iItemCnt;

			ItemLoader.LoadIcon(this, strItemId,
				(IconLoadResult result) =>
				{
					m_objLoadItem = result.go;

					if(m_objLoadItem != null)
					{
						m_objLoadItem.transform.parent = m_tmRewardItem;

						Vector3 vPos = Vector3.zero;
						vPos.z = -0.2f;

						if(GameData.IsCash(m_strItemId) || GameData.IsGold(m_strItemId))
							m_objLoadItem.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
						else
							m_objLoadItem.transform.localScale = new Vector3(0.75f, 0.75f, 1f);

						m_objLoadItem.transform.localPosition = vPos;

						UnityUtil.AddSubjectOnParentPanel(m_objLoadItem);
					}
				},
				true);

			m_textItemCount.OutlineLineColor = Color.black;
			m_textItemCount.OutlineTextColor = Color.white;
			m_textItemCount.Text = "x" + m_iItemCount;

			// The grade frame's colour comes from the item's grade in its item data.
			int iGrade = GameData.GetItemEtc(m_strItemId).m_iGrade;
			m_imgItemGrade.Color = ShopInfo.GetGradeColor(iGrade);
		}
		else
		{
			// With no item, the row's parent is hidden and the cash block moves to a fixed spot at
			// (-22.5, -0.5).
			m_tmRewardItem.parent.gameObject.SetActive(false);

			Vector3 vPos = m_objCash.transform.localPosition;
			vPos.x = -22.5f;
			vPos.y = -0.5f;
			m_objCash.transform.localPosition = vPos;
		}
		
		// Cash is shown only for a positive amount, formatted as real currency.
		if(iCash > 0)
		{
			m_objCash.SetActive(true);

			m_textCash.Text = Localization.GetRealCurrency(iCash);
		}
		else
			m_objCash.SetActive(false);
	}

	void OnItemInfo()
	{
		if(D.L) Debug.Log("OnItemInfo()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemDetailCamera	popup = PopupItemDetailCamera.Instantiate();
		popup.Show(m_strItemId, m_iItemCount, 0, string.Empty, Box.MyKit);
	}

	void OnYes()
	{
		if(m_delCommand != null)
			m_delCommand(this, false, true);
	}

	void OnNo()
	{
		if(m_delCommand != null)
			m_delCommand(this, true, false);
	}

	public void ShowNow()
	{
		PopupCameraManager.Push(this, this.GetType().ToString());

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		// Waits one frame before activating the object and starting the animations.
		yield return null;

		gameObject.SetActive(true);

		m_aniBlack.Show(true);

		m_panel.BringIn();

		Vector3 vPos = m_npcPanel.transform.localPosition;
		// The NPC panel starts at x = 300 before BringIn.
		vPos.x = 300;
		m_npcPanel.transform.localPosition = vPos;
		m_npcPanel.gameObject.SetActive(true);
		m_npcPanel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		yield return null;

		// Pops from the manager before the object is destroyed, and m_delClose runs last.
		PopupCameraManager.Pop(this);

		m_panel.Dismiss();
		m_npcPanel.Dismiss();

		m_aniBlack.Show(false);

		if(m_objLoadItem != null)
			UnityUtil.DestroyIcon(m_objLoadItem);

		DestroyImmediate(gameObject);

		if(m_delClose != null)
			m_delClose();
	}
	
	
	
	public static PopupConfirmCamera Instantiate()
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupConfirmCamera");

		GameObject goObj = Instantiate(obj) as GameObject;

		PopupConfirmCamera script = goObj.GetComponent<PopupConfirmCamera>();
		if(null == script)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupConfirmCamera) -> GetComponent<PopupConfirmCamera>() fail");

			Destroy(goObj);

			return null;
		}

		return script;
	}
	
	/// <summary>
	/// Cancels any icon load still pending for this popup.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}

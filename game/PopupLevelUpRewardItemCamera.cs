/*
 * Shows a popup listing one or two level-up reward items from a LevelUpRewardData, over a
 * half-transparent black backdrop that fades in and out. The caller creates it with Instantiate,
 * passes data to Init, then calls Show. Init fills the texts, starts asynchronous icon loads whose
 * callbacks parent each icon under its slot, and sets each slot's name, color and count through
 * SetItemInfo. Show and Hide each wait one frame in a coroutine before pushing or popping the
 * popup camera stack. Hide destroys the object and then invokes m_delegateHide, and OnDestroy
 * cancels icon loads still pending for this owner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupLevelUpRewardItemCamera : MonoBehaviour, IPopupCamera 
{
	public UIPanel			m_panel;
	public SpriteText		m_textTitle;
	public SpriteText		m_textDesc;
	public SpriteText		m_textItemCount1;
	public SpriteText		m_textItemCount2;
	public SpriteText		m_textItemName1;
	public SpriteText		m_textItemName2;
	public UIButton			m_btnYes;
	public PackedSprite		m_imgItemColor1;
	public PackedSprite		m_imgItemColor2;

	public SpriteRoot		m_imgBlack;

	public Transform		m_tmRewardItem1;
	public Transform		m_tmRewardItem2;
	/// <summary>
	/// Set in Init to the transforms of the two item color images; loaded icons are parented under
	/// them.
	/// </summary>
	Transform				m_tmItemPos1;
	Transform				m_tmItemPos2;

	/// <summary>
	/// Icons created by the load callbacks; null until a load completes, and still null if it
	/// fails.
	/// </summary>
	GameObject				m_objItem1;
	GameObject				m_objItem2;

	LevelUpRewardData		m_data = null;

	/// <summary>
	/// Fades the black backdrop; built in Start with a 0.2 second duration and Empty until then.
	/// </summary>
	TimeAnimation			m_aniBlack = TimeAnimation.Empty;

	public delegate void DelegateHide();
	/// <summary>
	/// Called last in HideAfter; the default empty delegate lets Invoke run without a null check.
	/// </summary>
	public DelegateHide		m_delegateHide = delegate() { };
	
	/// <summary>
	/// Animation callback for the backdrop: alpha is v*0.5, so v of 1 gives half transparency. On
	/// BeginShow the image is resized to cover the screen with a 1.1 margin and activated; on
	/// EndHide it is deactivated.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	//interface
	public UnityEngine.Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide();
	}

	void Start()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// Puts the backdrop animation in its hidden state at once, before any Show.
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Requires list_item to hold at least one entry, since r[0] is read unconditionally; a second
	/// entry fills slot 2 and later entries are ignored. A null data logs and returns with the
	/// popup unfilled.
	/// </summary>
	public void Init(LevelUpRewardData data)
	{
		m_data = data;
		if (m_data == null)
		{
			if (D.L) Debug.LogError("m_data null");
			return;
		}

		List<FishingItem> r = m_data.list_item;
		string strReward1 = r[0].m_strItemID;
		int iCount1 = r[0].m_iCount;

		UnityUtil.SetButtonScript(this);

		m_textTitle.LocalizedText = m_data.title;
		m_textDesc.LocalizedText = m_data.desc;
		m_btnYes.LocalizedText = "#ButtonOK";

		m_tmItemPos1 = m_imgItemColor1.transform;
		m_tmItemPos2 = m_imgItemColor2.transform;

		//reward item
		Vector3 v = Vector3.zero;

		// Drops icon loads still pending for this owner before starting new ones, so a repeated
		// Init does not receive icons from an earlier call.
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, strReward1, delegate (IconLoadResult result) 
		{
			m_objItem1 = result.go;

			if (m_objItem1 == null)
			{
				if (D.L) Debug.LogError("Icon Load Fail. id=" + strReward1);
				return;
			}

			// v is a local captured by the callback; its z of -0.2 places the icon in front of the
			// slot image, scaled to 0.65.
			v.z = -0.2f;

			m_objItem1.transform.parent = m_tmItemPos1;
			m_objItem1.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
			m_objItem1.transform.localPosition = v;
			
			UnityUtil.AddSubjectOnParentPanel(m_objItem1);
		},
		true
		);

		int iRewardCnt = r.Count;
		if (iRewardCnt > 1)
		{
			string strReward2 = r[1].m_strItemID;
			int iCount2 = r[1].m_iCount;

			v = Vector3.zero;

			ItemLoader.LoadIcon(this, strReward2, delegate (IconLoadResult result) 
			{
				m_objItem2 = result.go;

				if (m_objItem2 == null)
				{
					if (D.L) Debug.LogError("Icon Load Fail. id=" + strReward2);
					return;
				}

				v.z = -0.2f;

				m_objItem2.transform.parent = m_tmItemPos2;
				m_objItem2.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
				m_objItem2.transform.localPosition = v;
				
				UnityUtil.AddSubjectOnParentPanel(m_objItem2);
			},
			true
			);

			SetItemInfo(strReward2, iCount2, m_textItemName2, m_textItemCount2, m_imgItemColor2);
		}
		else
		{
			// With a single reward, the second slot and its children move to the Show_NoInput
			// layer; OnItemDetail2 reads r[1], which exists only with two rewards.
			UnityUtil.SetLayerRecursively(m_tmRewardItem2, UnityLayer.Show_NoInput);

			// The icon load is asynchronous, so m_objItem1 may still be null here; the load
			// callback then positions it.
			if (m_objItem1 != null)
				m_objItem1.transform.localPosition = v;
		}

		SetItemInfo(strReward1, iCount1, m_textItemName1, m_textItemCount1, m_imgItemColor1);
	}

	/// <summary>
	/// Fills one slot. Gold, cash and energy items get a white background and keep their name
	/// color; other items color both name and background by grade. Rods and reels show their
	/// maximum duration instead of the count, e.g. a duration of 100 shows "100/100" when
	/// repairable and "100" otherwise; other items show the count, e.g. "x 3".
	/// </summary>
	void SetItemInfo(string strItemId, int iItemCnt, SpriteText name, SpriteText count, SpriteRoot imgBg)
	{
		ShopItemData rodinfo = ShopItemData.Create(strItemId);
		if (GameData.IsGold(strItemId) || GameData.IsCash(strItemId) || GameData.IsEnergy(strItemId))
		{
			imgBg.Color = Color.white;
		}
		else
		{
			int iGrade = GameData.GetGrade(strItemId);
			name.Color = ShopInfo.GetGradeColor(iGrade);
			imgBg.Color = ShopInfo.GetGradeColor(iGrade);
		}
		name.LocalizedText = strItemId;
		count.OutlineTextColor = Color.white;
		count.OutlineLineColor = Color.black;
		if (GameData.IsRod(strItemId) || GameData.IsReel(strItemId))
		{
			if (rodinfo.m_bRepairable)
			{
				count.Text = string.Format("{0}/{1}", rodinfo.m_iMaxDuration, rodinfo.m_iMaxDuration);
			}
			else
			{
				count.Text = string.Format("{0}", rodinfo.m_iMaxDuration);
			}

		}
		else
		{
			count.Text = string.Format("x {0}", iItemCnt);
		}
	}

	public void Show()
	{
		StartCoroutine(ShowAfter());
	}
	IEnumerator ShowAfter()
	{
		yield return null;	//for avoid launch "Added" error at PopupManager.

		PopupCameraManager.Push(this, GetType().ToString());

		Vector3 v = m_imgBlack.transform.localPosition;
		v.y = 0f;
		m_imgBlack.transform.localPosition = v;
		m_aniBlack.Show(true);

		m_panel.BringIn();

		if (D.L) Debug.LogError("PopupLevelUpRewardItemCamera ShowAfter");

		NamedHelper.ShowLevelUpTrialDesc();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	IEnumerator HideAfter()
	{
		yield return null;

		// Pops the camera, starts the backdrop fade-out and dismisses the panel, then destroys the
		// object at once; m_delegateHide runs last, after the popup is gone.
		PopupCameraManager.Pop(this);

		m_aniBlack.Show(false);

		m_panel.Dismiss();

		DestroyImmediate(gameObject);

		m_delegateHide.Invoke();
	}

	/// <summary>
	/// Opens the detail popup for the first reward; for rods and reels the count passed is the
	/// maximum duration, matching the text SetItemInfo shows.
	/// </summary>
	void OnItemDetail1()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		List<FishingItem> r = m_data.list_item;
		string itemid = r[0].m_strItemID;
		int itemcnt = r[0].m_iCount;

		if (GameData.IsRod(itemid) || GameData.IsReel(itemid))
		{
			ShopItemData rodinfo = ShopItemData.Create(itemid);
			itemcnt = rodinfo.m_iMaxDuration;
		}

		ShowItemDetail(itemid, itemcnt);
	}

	/// <summary>
	/// Same as OnItemDetail1 for the second reward; needs list_item to have two entries.
	/// </summary>
	void OnItemDetail2()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		List<FishingItem> r = m_data.list_item;
		string itemid = r[1].m_strItemID;
		int itemcnt = r[1].m_iCount;

		if (GameData.IsRod(itemid) || GameData.IsReel(itemid))
		{
			ShopItemData rodinfo = ShopItemData.Create(itemid);
			itemcnt = rodinfo.m_iMaxDuration;
		}

		ShowItemDetail(itemid, itemcnt);
	}

	void ShowItemDetail(string strItemId, int iItemCnt)
	{
		PopupItemDetailCamera p = PopupItemDetailCamera.Instantiate();
		p.Show(strItemId, iItemCnt, 0, string.Empty, Box.MyKit);
	}

	void OnOK()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		Hide();
	}

	/// <summary>
	/// Loads the prefab from Resources and returns its component, or null if either the load or the
	/// component lookup fails; in the latter case the clone is destroyed.
	/// </summary>
	public static PopupLevelUpRewardItemCamera Instantiate() 
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupLevelUpRewardItemCamera");
		if (null == prefab)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpRewardItemCamera) fail");
			return null;
		}

		GameObject go = Instantiate(prefab) as GameObject;
		PopupLevelUpRewardItemCamera p = go.GetComponent<PopupLevelUpRewardItemCamera>();
		if (null == p)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpRewardItemCamera) -> GetComponent<PopupLevelUpRewardItemCamera>() fail");
			Destroy(go);
			return null;
		}

		return p;
	}

	void OnDestroy()
	{
		// Cancels icon loads registered for this owner so their callbacks do not run for a
		// destroyed popup.
		ItemLoader.CancelLoadIcon(this);
	}
}

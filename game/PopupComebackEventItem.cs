/*
 * Shows one day's reward slot in the comeback popup. PopupComebackEventCamera.Init calls Init once
 * per slot with the reward and the target day. Init stores the reward, sets the day label, dims
 * and stamps days before the target, starts the icon load and colours the count text. The owning
 * popup then calls ResizeLastDayUI on the last slot, and calls PlayStamp on the target slot once
 * its reward is received. Tapping the slot background opens an item detail popup for its item.
 */
using UnityEngine;

public class PopupComebackEventItem : MonoBehaviour
{
	public UIButton			m_btnBG = null;
	public SpriteRoot		m_imgDayCntBG = null;
	public Transform		m_tmItemPos = null;
	public SpriteText		m_textDayCount = null;
	public SpriteText		m_textItemCnt = null;
	public UIPanel			m_panelStamp = null;
	public GameObject		m_objDim = null;

	/// <summary>
	/// Makes Init one-shot; a repeat call returns false, which makes the owning popup's Init fail.
	/// </summary>
	bool					m_bInit = false;

	string					m_strItemId;
	int						m_iItemCnt;

	PopupItemDetailCamera	m_popupDetail = null;

	GameObject				m_objRewardIcon = null;
	ComebackEventInfo.RewardInfo	m_data;

	public bool IsReceived
	{
		get { return m_data.m_bReceived; }
	}

	enum RewardType
	{
		Already		= 0,
		Yet			= 1,
		Now			= 2,
	}

	/// <summary>
	/// Cancels any icon load still pending for this slot when it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public bool Init(ComebackEventInfo.RewardInfo data, int iRewardDay)
	{
		if(m_bInit == true)
			return false;

		m_btnBG.scriptWithMethodToInvoke = this;
		m_btnBG.methodToInvoke = "OnItemInfo";

		m_data = data;

		m_strItemId = m_data.m_strItemId;
		m_iItemCnt = m_data.m_iItemCount;
		int iCurrOrder = m_data.m_iDay;

		m_textDayCount.LocalizedText = Localization.Get("#ReturnEvent_Day_Count", iCurrOrder);

		// With a target day of 3, days 1 and 2 get the dim and the stamp; day 3 and later stay
		// plain, and day 3 is stamped later by PlayStamp if its reward is received.
		if(iCurrOrder < iRewardDay)
			SetAreadyUI();
		else
			SetYetUI();

		LoadIcon(m_strItemId);

		SetCount(m_strItemId, m_iItemCnt);

		m_bInit = true;

		return m_bInit;
	}

	public void ResizeLastDayUI()
	{
		// Doubles the button width, for example from 40 to 80. The day background then becomes 78
		// and the text max width 76, because both are read after the resize.
		m_btnBG.SetWidth(m_btnBG.width * 2f);

		m_imgDayCntBG.SetWidth(m_btnBG.width - 2f);
		m_textDayCount.maxWidth = m_imgDayCntBG.width - 2f;
		m_textDayCount.UpdateCamera();
	}

	public void PlayStamp()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelStamp.gameObject.SetActive(true);
		m_panelStamp.BringIn();
		// The scale is set after BringIn starts, and the stamp's visible size depends on that
		// order.
		m_panelStamp.transform.localScale = new Vector3(3f, 3f, 1f);
	}

	/// <summary>
	/// Already-received days: the dim is shown on the Show_NoInput layer and the stamp is left
	/// visible.
	/// </summary>
	void SetAreadyUI()
	{
		m_objDim.SetActive(true);
		UnityUtil.SetLayerRecursively(m_objDim, UnityLayer.Show_NoInput);

		m_panelStamp.gameObject.SetActive(true);
	}

	void SetYetUI()
	{
		m_objDim.SetActive(false);
		UnityUtil.SetLayerRecursively(m_objDim, UnityLayer.Hide);

		m_panelStamp.gameObject.SetActive(false);
	}

	void SetCount(string strItemId, int iCount)
	{
		Color col = Color.white;
		if(GameData.IsGold2(strItemId))
		{
			col = ShopInfo.colorGold_TopBar;
		}
		else if(GameData.IsCash2(strItemId))
		{
			col = ShopInfo.colorCash_TopBar;
		}
		else if(GameData.IsEnergy2(strItemId))
		{
			col = Color.white;
			// Energy keeps full red and takes green and blue from the given byte values divided by
			// 255.
			col.g = (0xBE / (float)0xFF);
			col.b = (0xC8 / (float)0xFF);
		}

		m_textItemCnt.SetColor(col);
		m_textItemCnt.SetColorOut(Color.black);

		m_textItemCnt.TextSPO = "x " + GameData.ChangeValueString(iCount);
	}

	void LoadIcon(string strItemId)
	{
		if(m_objRewardIcon != null)
			UnityUtil.DestroyIcon(m_objRewardIcon);

		// Cancels any earlier load before starting a new one, so only the latest callback places
		// an icon.
		ItemLoader.CancelLoadIcon(this);

		ItemLoader.LoadIcon(this, strItemId,
		(IconLoadResult result) =>
		{
			m_objRewardIcon = result.go;

			if(m_objRewardIcon != null)
			{
				m_objRewardIcon.transform.parent = m_tmItemPos;

				UnityUtil.ResizeIcon(m_objRewardIcon, 24f);

				m_objRewardIcon.transform.localPosition = new Vector3(0f, 3f, 0f);

				// The icon holder's scale depends on the item type: jewellery 0.47, gold 0.7 and
				// everything else 0.75.
				if(GameData.IsJewellery(strItemId))
					m_tmItemPos.localScale = new Vector3(0.47f, 0.47f, 1f);
				else if(GameData.IsGold(strItemId))
					m_tmItemPos.localScale = new Vector3(0.7f, 0.7f, 1f);
				else
					m_tmItemPos.localScale = new Vector3(0.75f, 0.75f, 1f);

				UnityUtil.AddSubjectOnParentPanel(m_objRewardIcon);
			}
		},
		true);
	}

	void OnItemInfo()
	{
		// Once a detail popup has been opened from this slot, later taps return here without
		// opening another.
		if(m_popupDetail != null)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_popupDetail = PopupItemDetailCamera.Instantiate();
		m_popupDetail.Show(m_strItemId, m_iItemCnt);
	}
}

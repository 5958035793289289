/*
 * Drives a pearl sort panel that can also show a pearl case extend block. Init fills two combo
 * boxes from the shared UserInfo.PearlSortOption. Their selection callbacks write the choice back
 * into that object, reset the pearl sort list through DataSort.SortUtil, then call
 * m_ChangeSortOrderFunc so the owner can redraw. With bSave false, Init copies six sort fields and
 * OnDestroy writes them back; with bSave true, OnDestroy sends the current options to the server
 * instead. ExtendEffectStart starts a two-step timed effect that Update advances each frame,
 * ending in a success popup.
 */
using UnityEngine;

public class PopupPearlEquipItemSortExtendV2 : MonoBehaviour
{
	/// <summary>
	/// Shows the extend block in one of four states, toggling its child pieces mostly by layer
	/// (Hide or Show_NoInput) rather than by activation.
	/// </summary>
	public class ExtendInfo
	{
		public eEXTEND_TYPE m_eExtendType;

		private GameObject m_objExtend;

		private GameObject m_objLock;

		private GameObject m_objUnLock;

		private SpriteText m_sprDesc;

		private SpriteText m_sprDesc2;

		/// <summary>
		/// Looks up four children under "00_BG"; a missing child leaves its field null, and
		/// ReflashDataUI uses all four in its non-NONE branches, so the object passed must contain
		/// them all.
		/// </summary>
		public void SetData(GameObject gameObj)
		{
			m_objExtend = gameObj;
			Transform transform = m_objExtend.transform.FindChild("00_BG/Img_Lock");
			if (transform != null)
			{
				m_objLock = transform.gameObject;
			}
			transform = m_objExtend.transform.FindChild("00_BG/Img_UnLock");
			if (transform != null)
			{
				m_objUnLock = transform.gameObject;
			}
			transform = m_objExtend.transform.FindChild("00_BG/txt_Contents01");
			if (transform != null)
			{
				m_sprDesc = transform.gameObject.GetComponent<SpriteText>();
			}
			transform = m_objExtend.transform.FindChild("00_BG/txt_Contents02");
			if (transform != null)
			{
				m_sprDesc2 = transform.gameObject.GetComponent<SpriteText>();
			}
		}

		/// <summary>
		/// Stores the type and redraws at once, so callers need no separate refresh.
		/// </summary>
		public void SetExtendType(eEXTEND_TYPE eType)
		{
			m_eExtendType = eType;
			ReflashDataUI();
		}

		/// <summary>
		/// Only NONE deactivates the whole block; the other types activate it and pick which
		/// children show.
		/// </summary>
		public void ReflashDataUI()
		{
			if (m_eExtendType == eEXTEND_TYPE.NONE)
			{
				m_objExtend.SetActive(false);
			}
			else if (m_eExtendType == eEXTEND_TYPE.UPGRADE)
			{
				m_objExtend.SetActive(true);
				m_objLock.layer = UnityLayer.Hide;
				// Shows the not-enough text when the user holds more socket items than slots,
				// otherwise shows the unlock image; e.g. 20 items and 15 slots shows the text.
				if (UserInfo.ListSocketItems.Count > UserInfo.Data.m_iSlotSocket)
				{
					m_sprDesc.gameObject.layer = UnityLayer.Show_NoInput;
					m_objUnLock.layer = UnityLayer.Hide;
				}
				else
				{
					m_sprDesc.gameObject.layer = UnityLayer.Hide;
					m_objUnLock.layer = UnityLayer.Show_NoInput;
				}
				m_sprDesc.LocalizedText = "#PearlCaseExtend_NotEnough";
				// Passes 15 and the current slot count as format arguments to the localized
				// string.
				m_sprDesc2.Text = Localization.Get("#PEARLCASE_UPGRADE", 15, UserInfo.Data.m_iSlotSocket);
			}
			else if (m_eExtendType == eEXTEND_TYPE.NO_UPGRADE)
			{
				m_objExtend.SetActive(true);
				m_objLock.layer = UnityLayer.Show_NoInput;
				m_sprDesc.gameObject.layer = UnityLayer.Hide;
				m_objUnLock.layer = UnityLayer.Hide;
				m_sprDesc2.LocalizedText = "#PEARLCASE_NO_UPGRADE";
			}
			else if (m_eExtendType == eEXTEND_TYPE.MAX_UPGRADE)
			{
				m_objExtend.SetActive(true);
				m_objLock.layer = UnityLayer.Hide;
				m_sprDesc.gameObject.layer = UnityLayer.Show_NoInput;
				m_objUnLock.layer = UnityLayer.Hide;
				m_sprDesc.LocalizedText = "#PearlCaseExtend_NotEnough";
				m_sprDesc2.LocalizedText = "#PearlCaseExtend_Full";
			}
			// Runs after every branch, including NONE, so m_sprDesc2 must be set; when the second
			// text takes over three lines, the first text is refitted to three lines.
			if (m_sprDesc2.GetDisplayLineCount() > 3)
			{
				Localization.ResizeToCustomLineLocalizedText(m_sprDesc, m_sprDesc.Text, 3);
			}
		}
	}

	public delegate void DelegateChangeSortOrder();

	public delegate void DelegateChangeExtend(eEXTEND_TYPE eType);

	public delegate void DelegateExtendEffectEnd();

	/// <summary>
	/// Called without a null check by both selection callbacks, so it must be assigned before the
	/// user picks an item.
	/// </summary>
	public DelegateChangeSortOrder m_ChangeSortOrderFunc;

	public DelegateChangeExtend m_ChangeChangeExtendFunc;

	/// <summary>
	/// These six fields hold the options as they were at Init, and OnDestroy writes them back when
	/// m_bSave is false.
	/// </summary>
	private eSORT_TYPE m_eOldSortType;

	private eORDER_TYPE m_eOldOrderType;

	private bool m_bOldEquipSort;

	private eSORT_TYPE m_eOldRentSortType;

	private eORDER_TYPE m_eOldRentOrderType;

	private bool m_bOldAutoEquip;

	/// <summary>
	/// Chooses what OnDestroy does: false restores the snapshot, true sends the options to the
	/// server.
	/// </summary>
	private bool m_bSave;

	public ComboBoxHelper m_comboSort1;

	public ComboBoxHelper m_comboSort2;

	private bool m_bUseForRent;

	public GameObject m_objExtend;

	public ExtendInfo m_Extend;

	private bool m_bEnableExtend;

	private GameObject m_objEffect;

	/// <summary>
	/// 0 means idle, 1 means waiting to spawn the effect, 2 means the effect is playing.
	/// </summary>
	private int m_iEffectStep;

	private float m_fRemainTime;

	private void Awake()
	{
	}

	/// <summary>
	/// m_objExtend must be assigned in the inspector in both branches, since it is passed to
	/// SetData or deactivated.
	/// </summary>
	public void Init(bool bExtend, bool bSave = true)
	{
		m_bUseForRent = false;
		m_bSave = bSave;
		if (!m_bSave)
		{
			m_eOldSortType = UserInfo.PearlSortOption.m_eSortType;
			m_eOldOrderType = UserInfo.PearlSortOption.m_eOrderType;
			m_bOldEquipSort = UserInfo.PearlSortOption.m_bEquipSort;
			m_eOldRentSortType = UserInfo.PearlSortOption.m_eSortTypeRent;
			m_eOldRentOrderType = UserInfo.PearlSortOption.m_eOrderTypeRent;
			m_bOldAutoEquip = UserInfo.PearlSortOption.m_bAutoEquip;
		}
		m_bEnableExtend = bExtend;
		if (m_bEnableExtend)
		{
			m_Extend = new ExtendInfo();
			m_Extend.SetData(m_objExtend);
		}
		else
		{
			m_objExtend.SetActive(false);
		}

		m_comboSort1.CreateItem("#Default", DelegateSelectSort1);
		m_comboSort1.CreateItem("#Favorite", DelegateSelectSort1);
		m_comboSort1.CreateItem("#PEARL_SORT_EQUIP", DelegateSelectSort1);
		// Selects by the enum's integer value, so the item order above must match
		// DelegateSelectSort1: 0 NONE, 1 FAVORITE, 2 EQUIP.
		m_comboSort1.SetCurSelectedText((int)UserInfo.PearlSortOption.m_eSortType2);
        m_comboSort2.CreateItemPearlSortComboItem(eSORT_TYPE.PEARL_KIND, eORDER_TYPE.ASCENDING, DelegateSelectSort2);
        m_comboSort2.CreateItemPearlSortComboItem(eSORT_TYPE.PEARL_KIND, eORDER_TYPE.DESCENDING, DelegateSelectSort2);
        m_comboSort2.CreateItemPearlSortComboItem(eSORT_TYPE.PEARL_GRADE, eORDER_TYPE.ASCENDING, DelegateSelectSort2);
        m_comboSort2.CreateItemPearlSortComboItem(eSORT_TYPE.PEARL_GRADE, eORDER_TYPE.DESCENDING, DelegateSelectSort2);
		// Item order is kind then grade, each ascending then descending, which
		// DelegateSelectSort2's index mapping relies on.
		m_comboSort2.SetCurSelectedSortItem(UserInfo.PearlSortOption.m_eSortType, UserInfo.PearlSortOption.m_eOrderType);

        // m_Extend exists only if some Init call was given bExtend true.
        if (m_Extend != null)
        {
            m_Extend.ReflashDataUI();
        }
	}

	/// <summary>
	/// An index outside 0 to 2 leaves the option unchanged but still resets the list and notifies
	/// the owner.
	/// </summary>
	private void DelegateSelectSort1(int index)
	{
		switch (index)
		{
		case 0:
			UserInfo.PearlSortOption.m_eSortType2 = eSORT_TYPE2.NONE;
			break;
		case 1:
			UserInfo.PearlSortOption.m_eSortType2 = eSORT_TYPE2.FAVORITE;
			break;
		case 2:
			UserInfo.PearlSortOption.m_eSortType2 = eSORT_TYPE2.EQUIP;
			break;
		}
		DataSort.SortUtil.ResetPearlSortList();
		m_ChangeSortOrderFunc();
	}

    /// <summary>
    /// Index maps as kind or grade times two plus order; e.g. 3 gives grade descending.
    /// </summary>
    private void DelegateSelectSort2(int index)
    {
        switch (index)
        {
        case 0:
            UserInfo.PearlSortOption.m_eSortType = eSORT_TYPE.PEARL_KIND;
            UserInfo.PearlSortOption.m_eOrderType = eORDER_TYPE.ASCENDING;
            break;
        case 1:
            UserInfo.PearlSortOption.m_eSortType = eSORT_TYPE.PEARL_KIND;
            UserInfo.PearlSortOption.m_eOrderType = eORDER_TYPE.DESCENDING;
            break;
        case 2:
            UserInfo.PearlSortOption.m_eSortType = eSORT_TYPE.PEARL_GRADE;
            UserInfo.PearlSortOption.m_eOrderType = eORDER_TYPE.ASCENDING;
            break;
        case 3:
            UserInfo.PearlSortOption.m_eSortType = eSORT_TYPE.PEARL_GRADE;
            UserInfo.PearlSortOption.m_eOrderType = eORDER_TYPE.DESCENDING;
            break;
        }
        DataSort.SortUtil.ResetPearlSortList();
        m_ChangeSortOrderFunc();
    }

	private void Start()
	{
	}

	private void Update()
	{
		UpdateEffectUI();
	}

	private void Reflash()
	{
	}

	private void OnSortPearlKind()
	{
	}

	private void OnSortPearlGrade()
	{
	}

	private void OnCheckBoxSortEquip()
	{
	}

	/// <summary>
	/// Starting at step 1 with zero time makes the next Update spawn the effect at once; input
	/// stays locked 1.9 seconds, just past the 1.8-second effect.
	/// </summary>
	public void ExtendEffectStart()
	{
		m_iEffectStep = 1;
		m_fRemainTime = 0f;
		PluginManager.LockInputTimer(1.9f);
	}

	private void UpdateEffectUI()
	{
		if (m_iEffectStep == 0)
		{
			return;
		}
		// The countdown runs before the step checks, so each step sees this frame's elapsed time.
		m_fRemainTime -= Time.deltaTime;
		if (m_iEffectStep == 1)
		{
			if (m_fRemainTime <= 0f)
			{
				m_fRemainTime = 1.8f;
				if (m_objEffect != null)
				{
					// Removes an effect left by an earlier run before loading a new one.
					Object.Destroy(m_objEffect);
					m_objEffect = null;
				}
				Vector3 pos = new Vector3(0f, 0f, -5f);
				m_objEffect = UnityUtil.LoadPearlcaseExtendV2(base.gameObject.transform, pos);
				SoundManager.Instance.PlayUISound(UI_SOUND.Intro_impact);
				m_iEffectStep++;
			}
		}
		else if (m_iEffectStep == 2 && m_fRemainTime <= 0f)
		{
			// After 1.8 seconds the effect is cleared, the state goes idle and the success popup
			// opens.
			m_fRemainTime = 0f;
			m_iEffectStep = 0;
			if (m_objEffect != null)
			{
				Object.Destroy(m_objEffect);
				m_objEffect = null;
			}
			PopupCamera popupOK = PopupCamera.Instantiate();
			popupOK.m_delegateHide = delegate
			{
			};
			popupOK.m_delegateCommand = delegate
			{
				popupOK.Hide();
			};
			popupOK.m_textContents.LocalizedText = "#PearlCaseExtend_Success";
			popupOK.m_buttonYes.LocalizedText = "#QuestDone_OK";
			popupOK.Show();
		}
	}

	public void ChangeExtedType(eEXTEND_TYPE eType)
	{
		if (m_Extend != null)
		{
			m_Extend.SetExtendType(eType);
		}
	}

	/// <summary>
	/// Ignores the page arguments and calls func right away, so func must not be null.
	/// </summary>
	public void UpgradePearlcase(int iCurPage, int iTotalPage, int iMaxPage, DelegateExtendEffectEnd func)
	{
		func();
	}

	private void OnDestroy()
	{
		// The restore path returns early, so nothing is sent to the server.
		if (!m_bSave)
		{
			UserInfo.PearlSortOption.m_eSortType = m_eOldSortType;
			UserInfo.PearlSortOption.m_eOrderType = m_eOldOrderType;
			UserInfo.PearlSortOption.m_bEquipSort = m_bOldEquipSort;
			UserInfo.PearlSortOption.m_eSortTypeRent = m_eOldRentSortType;
			UserInfo.PearlSortOption.m_eOrderTypeRent = m_eOldRentOrderType;
			UserInfo.PearlSortOption.m_bAutoEquip = m_bOldAutoEquip;
			return;
		}
		// Copies all current sort options into the request and sends it with an empty callback.
		SReqSavePearlRentOption sReqSavePearlRentOption = new SReqSavePearlRentOption();
		sReqSavePearlRentOption.pearl_sort_option.Set(UserInfo.PearlSortOption);
		PhpManager.Instance.SendSimple(sReqSavePearlRentOption, delegate
		{
		});
	}
}

/*
 * Shows one equipped item (rod, reel, lure, line, or one of six boosters) as a shop quick-slot
 * button with an icon, a count label and an upgrade label, and forwards taps to a selection
 * callback. SetInfo drives it: it stores the slot type and callback, builds an EquipInfoForUI
 * snapshot through GetData, decides usability, then starts the icon load and fills the labels.
 * Lookups for base equipment may equip a fallback item and save the user data when the equipped
 * item is missing. Icons load asynchronously, with m_listLoadQueue holding the item ids still
 * loading, and OnDestroy cancels loads started by this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupShopQuickSlot : MonoBehaviour
{
	private void Start()
	{
		// The input callback only toggles m_objBtnCover, so it is hooked up only when that cover
		// exists.
		if (m_objBtnCover != null)
		{
			m_btn.AddInputDelegate(EZInputCallback);
		}

		m_textCount.TextSPO = m_textCount.Text;
		m_textUpgrade.TextSPO = m_textUpgrade.Text;
	}

	private void Update()
	{
	}

	public void SetInfo(ShopQuickSlotType eQuickSlotType, DelegateSelect selectMethod)
	{
		m_eSlotType = eQuickSlotType;
		
		m_btn.scriptWithMethodToInvoke = this;
		m_delSelect = selectMethod;

		m_data = GetData();
		// On null data the method returns early, so the labels, icon and m_bUsable keep whatever
		// they held before.
		if (UnityUtil.IsNull(("Get EquipInfoForUI data null. eQuickSlotType = " + eQuickSlotType), m_data))
		{
			return;
		}

		// m_bUsable is set before LoadIcon because the icon callback greys the sprite when the
		// slot is unusable.
		m_bUsable = EquipInfo.UsableOptionInMode(m_data.strItemId);
		LoadIcon(m_data.strItemId);

		// Only rod and reel data go through EquipInfoForUI.SetRodOrReelInfo, which sets
		// bAdditionalInfo, so lure, line and booster slots take the else branch.
		if (m_data.bAdditionalInfo)
		{
			SetRodOrReelInfo();
		}
		else
		{
			m_textUpgrade.Text = string.Empty;
			SetCommonInfo();
		}
	}

	public bool GetUsableState()
	{
		return m_bUsable;
	}

	public void SetActiveColorCover(bool bActive)
	{
		if (m_imgColorCover == null)
		{
			return;
		}

		// Besides being activated or deactivated, the cover is moved to the Show_NoInput or Hide
		// layer together with its children.
		m_imgColorCover.gameObject.SetActive(bActive);
		
		if (bActive)
		{
			UnityUtil.SetLayerRecursively(m_imgColorCover, UnityLayer.Show_NoInput);
        }
		else
		{
			UnityUtil.SetLayerRecursively(m_imgColorCover, UnityLayer.Hide);
		}
	}

	public void UpdateColorCover(Color c)
	{
		if (m_imgColorCover == null)
		{
			return;
		}

		m_imgColorCover.Color = c;
	}

	public void OnTapButton()
	{
		// While PopupShopV7Camera is showing, a tap selects the slot whatever its usability;
		// otherwise an unusable slot may first raise a notice popup that carries the selection as
		// its callback.
		if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.IsShow)
		{
			m_delSelect(m_eSlotType);
		}
		else
		{
			if (m_bUsable)
			{
				m_delSelect(m_eSlotType);
			}
			else
			{
				string strExceptionMsg = GetTapButtonExceptionMsg();
				if(strExceptionMsg != null)
				{
					PopupCamera.InstantiateSimpleTitle(
						"#PopupTitle_Notice",
						strExceptionMsg, 
						delegate
						{
							m_delSelect(m_eSlotType);
						}
					);
				}
				else
				{
					m_delSelect(m_eSlotType);
				}
			}
		}
	}
	private string GetTapButtonExceptionMsg()
	{
		string strExceptionMsg = null;
		// The booster test is an inclusive enum range, so it relies on Booster1 through Booster6
		// being declared in order.
		bool bNotUsableInTeamworkMode_BoosterType = (ShopQuickSlotType.Booster1 <= m_eSlotType && m_eSlotType <= ShopQuickSlotType.Booster6 ? true : false);
		bool bNotUsableInTeamworkMode_LureType = (m_eSlotType == ShopQuickSlotType.Lure ? true : false);
		// Teamwork mode warns for boosters and the lure, and dungeon mode only for boosters; for
		// example an unusable lure in dungeon mode gets null and is selected at once.
		if (InGameInfo.IsTeamworkMode)
		{
			if (bNotUsableInTeamworkMode_BoosterType)
			{
				strExceptionMsg = "#TeamworkBoosterException";
			}
			else if (bNotUsableInTeamworkMode_LureType)
			{
				strExceptionMsg = "#TeamworkLureException";
			}
		} else if(InGameInfo.IsDungeonMode) {
			if(bNotUsableInTeamworkMode_BoosterType) {
				strExceptionMsg = "#DungeonBoosterException";
			}
		}
		return strExceptionMsg;
	}
	private void SetRodOrReelInfo()
	{
		// A non-consumable item or a negative count clears both labels; the booster placeholder,
		// with count -1, ends up here or in SetCommonInfo's matching branch.
		if (!m_data.bConsumable || m_data.iCount < 0)
		{
			m_textCount.Text = string.Empty;
			m_textUpgrade.Text = string.Empty;
			return;
		}

		if(m_data.bRepairable)
		{
			// A repairable item shows its count over its maximum, e.g. count 3 and max duration 10
			// give "3/10".
			m_textCount.Text = string.Format("{0}/{1}", m_data.iCount, m_data.iMaxCount);
		}
		else
		{
			m_textCount.Text = string.Format("{0}", m_data.iCount);
		}

		// Zero or negative upgrades show nothing; 2 shows "+2".
		if (m_data.iUpgradeCount > 0)
		{
			m_textUpgrade.Text = string.Format("+{0}", m_data.iUpgradeCount);
		}
		else
		{
			m_textUpgrade.Text = string.Empty;
		}
	}

	private void SetCommonInfo()
	{
		if (!m_data.bConsumable || m_data.iCount < 0)
		{
			m_textCount.Text = string.Empty;
        }
		else
		{
			// A count of 5 is shown as "x5".
			m_textCount.Text = string.Format("x{0}", m_data.iCount);
        }
	}

	private EquipInfoForUI GetBaseEquipmentData()
	{
		EquipInfoForUI res = null;

		FishingItem item = null;

		switch (m_eSlotType)
		{
			case ShopQuickSlotType.Rod:
				// If the equipped rod UID no longer resolves to an item, a fallback is equipped
				// before EquipInfo.currentRod is read.
				item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
				if (UnityUtil.IsNull("GetItem null. Change to default rod.", item))
				{
					ChangeToDefaultItem(-1L);
				}

				ItemRodData rod = EquipInfo.currentRod;

				if (UnityUtil.IsNull("rod or GetItem null", rod, item))
				{
					break;
				}

				res = new EquipInfoForUI();
				res.SetCommonInfo(rod.m_strID, item.m_iCount, rod.m_iGrade);
				// Rod and reel both fill the extra fields, taking the maximum from the item data's
				// max duration and the upgrade level from the owned item.
				res.SetRodOrReelInfo(rod.m_bRepairable, rod.m_iMaxDuration, item.m_iUpgrade);				
				break;

			case ShopQuickSlotType.Reel:
				item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
				if (UnityUtil.IsNull("GetItem null. Change to default reel.", item))
				{
					ChangeToDefaultItem(-4L);
				}

				ItemReelData reel = EquipInfo.currentReel;

				if (UnityUtil.IsNull("reel or GetItem null", reel, item))
				{
					break;
				}

				res = new EquipInfoForUI();
				res.SetCommonInfo(reel.m_strID, item.m_iCount, reel.m_iGrade);
				res.SetRodOrReelInfo(reel.m_bRepairable, reel.m_iMaxDuration, item.m_iUpgrade);								
				break;

			case ShopQuickSlotType.Lure:
				item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLureUID);
				if (UnityUtil.IsNull("GetItem null. Change to default lure.", item))
				{
					ChangeToDefaultItem(-3L);
				}

				ItemBaitData lure = EquipInfo.currentLure;

				if (UnityUtil.IsNull("lure or GetItem null", lure, item))
				{
					break;
				}

				res = new EquipInfoForUI();
				res.SetCommonInfo(lure.m_strID, item.m_iCount, lure.m_iGrade);
				break;

			case ShopQuickSlotType.Line:
				item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);
				if (UnityUtil.IsNull("GetItem null. Change to default line.", item))
				{
					ChangeToDefaultItem(-2L);
				}

				ItemLineData line = EquipInfo.currentLine;

				if (UnityUtil.IsNull("line or GetItem null", line, item))
				{
					break;
				}

				res = new EquipInfoForUI();
				res.SetCommonInfo(line.m_strID, item.m_iCount, line.m_iGrade);
				break;
			
			default:
				break;
		}
		return res;
	}

	/// <summary>
	/// The new equipment is saved right away, and abilities are reset before the caller reads the
	/// EquipInfo.current* value.
	/// </summary>
	private void ChangeToDefaultItem(long nUID)
	{
		UserInfo.Instance.Equip(nUID);
		UserInfo.SaveNow();

		EquipInfo.ResetAbility();
	}

	private EquipInfoForUI GetBoosterData()
	{
		EquipInfoForUI res = null;
		FishingItem item = null;
		// long.MinValue is kept only when the slot type is not a booster; GetData calls this
		// method only for the booster range.
		long nBoosterUID = long.MinValue;

		switch (m_eSlotType)
		{
		case ShopQuickSlotType.Booster1:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_1;
			break;
		case ShopQuickSlotType.Booster2:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_2;
			break;
		case ShopQuickSlotType.Booster3:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_3;
			break;
		case ShopQuickSlotType.Booster4:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_4;
			break;
		case ShopQuickSlotType.Booster5:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_5;
			break;
		case ShopQuickSlotType.Booster6:
			nBoosterUID = UserInfo.Data.m_equipment.m_nBoosterUID_6;
			break;
		}

		item = UserInfo.Instance.GetItem(nBoosterUID);
		// Every path returns a non-null result: a missing item, a non-booster item or missing etc
		// data all become the "bs_0000_01" placeholder with count -1 and grade -1.
		res = new EquipInfoForUI();
		if (item == null)
		{
			res.SetCommonInfo("bs_0000_01", -1, -1);
			return res;
		}

		if (GameData.IsBooster(item.m_strItemID))
		{
			ItemEtcData itemEtc = GameData.GetItemEtc(item.m_strItemID);
			if (itemEtc == null)
			{
				res.SetCommonInfo("bs_0000_01", -1, -1);
			}
			else
			{
				res.SetCommonInfo(item.m_strItemID, item.m_iCount, itemEtc.m_iGrade);
			}
		}
		else
		{
			res.SetCommonInfo("bs_0000_01", -1, -1);
		}

		return res;
	}

	private EquipInfoForUI GetData()
	{
		EquipInfoForUI res = null;

		if (ShopQuickSlotType.Booster1 <= m_eSlotType && m_eSlotType <= ShopQuickSlotType.Booster6)
		{
			res = GetBoosterData();
		}
		else
		{
			res = GetBaseEquipmentData();
		}

		return res;
	}

	private void ResetUI()
	{
		// Puts the outline back to DefaultColor, clears both labels and the button text, and
		// destroys any icon.
		m_imgOutline.Color = DefaultColor;
		m_btn.Text = string.Empty;

		m_textCount.Text = string.Empty;
		m_textUpgrade.Text = string.Empty;

		if (m_objIcon != null)
		{
			Destroy(m_objIcon);
		}
	}

	private void LoadIcon(string strItemId)
	{
		// A load for this id is already pending, so starting a second one is skipped.
		if(m_listLoadQueue.Contains(strItemId) == true)
		{
			return;
		}

		// An icon for a different item is detached from its panel and destroyed first; an icon
		// already named after this id is kept and nothing is reloaded.
		if(m_objIcon != null &&
			m_objIcon.name != strItemId)
		{
			if(D.L) {Debug.LogError("m_objIcon.name = " + m_objIcon.name + ", strItemId = " + strItemId);}
			UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}

		if (m_objIcon == null)
		{
			Vector3 vIconScale = new Vector3(0.6f, 0.6f, 1f);
			Color itemColor = Color.white;
			Color outlineColor = DefaultColor;
			bool bApplyGradeColor = true;


			// The placeholder is drawn at quarter alpha and at scale 0.48 instead of 0.6, with no
			// grade colour and the default outline.
			if (strItemId == "bs_0000_01")
			{
				itemColor = new Color(1f, 1f, 1f, 0.25f);
				vIconScale = new Vector3(0.48f, 0.48f, 1f);
				bApplyGradeColor = false;
			}
			else
			{
				outlineColor = ShopInfo.GetGradeOutlineColor(m_data.iGrade);
			}

			if(D.L) {Debug.Log("LoadIcon id : " + strItemId);}
			m_listLoadQueue.Add(strItemId);
			ItemLoader.LoadIcon(this, strItemId, delegate (IconLoadResult result)
			{
				// The id leaves the queue even when loading yields no object, so a later call can
				// retry.
				m_listLoadQueue.Remove(strItemId);
				m_objIcon = result.go;
				if (m_objIcon != null)
				{
					m_objIcon.name = strItemId;
					m_objIcon.transform.parent = m_btn.transform;
					m_objIcon.transform.localPosition = new Vector3(0f, 0f, -1f);
					m_objIcon.transform.localScale = vIconScale;

					SpriteRoot image = m_objIcon.GetComponent<SpriteRoot>();
					if (image != null)
					{
						// m_bUsable is read when the load finishes, not when it started, so a
						// later SetInfo can change the tint.
						Color spriteColor = m_bUsable ? itemColor : Color.grey;
						image.SetColor(spriteColor);
					}

					m_imgOutline.Color = outlineColor;

					UnityUtil.AddSubjectOnParentPanel(m_objIcon);
					
					m_objIcon.name = strItemId;
				}
			} ,bApplyGradeColor);
		}
	}

	void OnDestroy()
	{
		// Cancels icon loads that were started with this component as their owner.
		ItemLoader.CancelLoadIcon(this);
	}

	private void EZInputCallback(ref POINTER_INFO ptr)
	{
		UnityUtil.ChangeButtonCover(ptr.evt, m_objBtnCover);
	}

	public UIButton m_btn;
	public GameObject m_objBtnCover;
	public SpriteRoot m_imgColorCover;
	public SpriteRoot m_imgOutline;

	public SpriteText m_textCount;
	public SpriteText m_textUpgrade;

	private GameObject m_objIcon;
	
	private bool m_bUsable = true;
	/// <summary>
	/// Half-transparent white, used both as the outline reset colour and as the placeholder
	/// outline.
	/// </summary>
	private Color DefaultColor = new Color(1f, 1f, 1f, 0.5f);

	private ShopQuickSlotType m_eSlotType = ShopQuickSlotType.None;
	/// <summary>
	/// Starts non-null, but SetInfo replaces it with GetData's result, which can be null for base
	/// equipment.
	/// </summary>
	private EquipInfoForUI m_data = new EquipInfoForUI();
	
	/// <summary>
	/// Item ids whose icon load is still in progress; an entry is added before the load starts and
	/// removed in its callback.
	/// </summary>
	private List<string> m_listLoadQueue = new List<string>();

	public delegate void DelegateSelect(ShopQuickSlotType eType);
	private DelegateSelect m_delSelect;

	class RodOrReelInfo
	{
		public bool bRepairable;
		public int iMaxCount;
		public int iUpgradeCount;
	}

	/// <summary>
	/// A snapshot of what the slot displays; the rod or reel fields count only when bAdditionalInfo
	/// has been set.
	/// </summary>
	class EquipInfoForUI : RodOrReelInfo
	{
		public string strItemId;
		public int iCount;
		public int iGrade;

		public bool bConsumable;
		public bool bAdditionalInfo;

		public EquipInfoForUI() { }

		public void SetCommonInfo(string id, int count, int grade)
		{
			this.strItemId = id;
			this.iCount = count;
			this.iGrade = grade;
			// bConsumable is derived from the id alone and decides whether the count label is
			// shown at all.
			this.bConsumable = GameData.IsConsumable(id);
		}

		public void SetRodOrReelInfo(bool repairable, int maxCount, int upgradeCount)
		{
			this.bAdditionalInfo = true;
			this.bRepairable = repairable;
			this.iMaxCount = maxCount;
			this.iUpgradeCount = upgradeCount;
		}
	}
}

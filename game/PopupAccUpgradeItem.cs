/*
 * Drives one material slot of an accessory upgrade popup. Init stores the slot index and the two
 * callbacks, then reads this slot's entry from the material list. The owned count is compared with
 * the needed count to pick one of three states, and SetMaterialState is the single switch that
 * redraws the cover, count texts and buttons for that state. The buy button either reports a
 * notice through the tap callback or, in the Lack state, opens a purchase popup for the shortfall.
 * On success the slot re-derives its state through UpdateData and then calls the buy-after
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// PopupAccUpgradeItem.
/// </summary>
public class PopupAccUpgradeItem : MonoBehaviour
{
	/* delegate --------------------------*/
	public delegate void DelegateTapMaterial (string strMaterialId, int iMaterialCnt, string strMsg);
	/// <summary>
	/// Called after a successful purchase with the material id and m_iDiffCount as they stand once
	/// UpdateData has re-run.
	/// </summary>
	public delegate void DelegateBuyMaterialAfter (string strMaterialId, int iBuyCount);
	
	/* enum -------------------------------*/
	public enum MaterialState {
		/// <summary>
		/// Owned count is below the needed count; the blue buy button is shown and enabled.
		/// </summary>
		Lack,
		/// <summary>
		/// Owned count meets or exceeds the needed count; the blue button is shown but disabled and
		/// labelled as done.
		/// </summary>
		Full,
		/// <summary>
		/// Nothing is needed, or the list has no entry for this slot; only the gray button is
		/// shown.
		/// </summary>
		Empty
	}
	
	/// <summary>
	/// Deactivated by SetEmptyState; no state shown here turns it back on.
	/// </summary>
	public GameObject m_objActive;
	/// <summary>
	/// Only PlayParticle activates this, and only in the Full state.
	/// </summary>
	public GameObject m_objParticle;
	
	/// <summary>
	/// Parent for the loaded material icon.
	/// </summary>
	public Transform m_tmBG;
	public Transform m_tmCover;
	
	/// <summary>
	/// Shows the plain owned count in the Empty state and is cleared in the other two.
	/// </summary>
	public SpriteText m_textItemCount;
	/// <summary>
	/// Floating text that shows a negative change in the owned count.
	/// </summary>
	public SpriteText m_textMinusCount;
	public SpriteText m_textMyCount;
	public SpriteText m_textNeedCount;
	public SpriteText m_textBlueBtnName;
	public SpriteText m_textGrayBtnName;
	public UIButton m_btnBuy;
	public UIButton m_btnBuyGray;
	
	/// <summary>
	/// Zero-based slot index; it selects the list entry and is the base of m_strMaterialIndex.
	/// </summary>
	private int m_iIdx = 0;
	/// <summary>
	/// Changed only through SetMaterialState, which also redraws the slot.
	/// </summary>
	private MaterialState m_eMaterialState = MaterialState.Empty;
	private GameObject m_objIcon = null;
	private ItemAccData m_currData = null;
	private string m_strMaterialId = null;
	/// <summary>
	/// The three counts stay at -1 until the first SetMaterial.
	/// </summary>
	private int m_iMyMaterialCount = -1;
	private int m_iNeedCount = -1;
	/// <summary>
	/// Assigned only in the Lack branches, so in other states it keeps its last value; it is the
	/// quantity priced and requested on purchase.
	/// </summary>
	private int m_iDiffCount = -1;
	private List<MaterialInfo> m_listMaterialInfo = null;
	private DelegateTapMaterial m_delTapMaterial = null;
	private DelegateBuyMaterialAfter m_delBuyMaterialAfter = null;
	
	
	private TimeAnimation m_aniDiffMinus = TimeAnimation.Empty;
	private Color cTextMinusOutline = Color.black;
	/// <summary>
	/// Same tint (RGB 243,145,145) that SetLackState gives the owned-count text.
	/// </summary>
	private Color cTextMinusInner = new Color (243.0f / 255.0f, 145.0f / 255.0f, 145.0f / 255.0f);
	/// <summary>
	/// The minus text slides from local y -4 down to y -7 while z stays at -5.
	/// </summary>
	private Vector3 m_posDiffMinusInit = new Vector3(0.0f, -4.0f, -5.0f);
	private Vector3 m_posDiffMinusEnd = new Vector3(0.0f, -7.0f, -5.0f);
	/// <summary>
	/// One-based and zero-padded to four digits, so m_iIdx 2 gives "Ma_0003_01". It is used as the
	/// icon object name, the material data key and part of the notice localization key.
	/// </summary>
	private string m_strMaterialIndex
	{
		get
		{
			return string.Format("Ma_{0:0000}_01", m_iIdx + 1);
		}
	}
	
	/// <summary>
	/// Diffs the minus animation.
	/// </summary>
	/// <param name="v">V.</param>
	/// <param name="ani">Ani.</param>
	private void DelegateAniDiffMinus (float v, TimeAnimation.Ani ani)
	{
		// Per-tick callback of m_aniDiffMinus. Each channel is interpolated with v over a total of
		// 1.0, so v moves every value from its start toward its end.
		Transform tmTextMinus = m_textMinusCount.transform;
		
		// outlineTextColor
		Color cTextOutline = Color.white;
		// Inner colour eases toward half of each channel (red 243/255 toward 121.5/255), while
		// alpha fades linearly from 1 to 0.5.
		cTextOutline.r = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.QuarticInOut, v, 1.0f, cTextMinusInner.r, cTextMinusInner.r / 2.0f);
		cTextOutline.g = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.QuarticInOut, v, 1.0f, cTextMinusInner.g, cTextMinusInner.g / 2.0f);
		cTextOutline.b = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.QuarticInOut, v, 1.0f, cTextMinusInner.b, cTextMinusInner.b / 2.0f);
		cTextOutline.a = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.Linear, v, 1.0f, 1.0f, 0.5f);
		
		// set
		m_textMinusCount.OutlineTextColor = cTextOutline;
		// The outline colour is read back from the renderer material so that only its alpha is
		// changed.
		cTextOutline = m_textMinusCount.GetComponent<Renderer> ().material.GetColor ("_OutlineColor");
		cTextOutline.a = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.Linear, v, 1.0f, 1.0f, 0.5f);
		m_textMinusCount.OutlineLineColor = cTextOutline;
		
		// Both z endpoints are -5, so only y actually moves.
		Vector3 vPos = m_posDiffMinusInit;
		vPos.x = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.Linear, v, 1.0f,	m_posDiffMinusInit.x, m_posDiffMinusEnd.x);
		vPos.y = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.Linear, v, 1.0f,	m_posDiffMinusInit.y, m_posDiffMinusEnd.y);
		vPos.z = UnityUtil.Interpolation (EZAnimation.EASING_TYPE.Linear, v, 1.0f,	m_posDiffMinusInit.z, m_posDiffMinusEnd.z);
		
		// set
		tmTextMinus.localPosition = vPos;

		// These phase checks run after the interpolated position is set. BeginHide snaps the text
		// back to its start and shows it, and EndShow hides it again.
		if (ani == TimeAnimation.Ani.BeginHide) {
			tmTextMinus.localPosition = m_posDiffMinusInit;
			m_textMinusCount.gameObject.SetActive (true);
		} else if (ani == TimeAnimation.Ani.EndShow) {
			m_textMinusCount.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Registers this script for button callbacks, hides the particle and caps the buy label width
	/// at 18.
	/// </summary>
	private void Start ()
	{
		UnityUtil.SetButtonScript (this);
		StopParticle();
		m_btnBuy.spriteText.maxWidth = 18.0f;
	}
	
	private void Update ()
	{
		// Ticks the minus animation each frame; PlayCountAni replaces it with a new instance each
		// time it runs.
		if (null != m_aniDiffMinus) {
			m_aniDiffMinus.Update ();
		}
	}

	/// <summary>
	/// SetData needs m_iIdx to pick the list entry, and LoadIcon derives its icon key from it, so
	/// the index is stored first.
	/// </summary>
	public void Init (int idx, List<MaterialInfo> listMaterialInfo, DelegateTapMaterial delTapMaterial, DelegateBuyMaterialAfter delBuyMaterialAfter)
	{
		m_iIdx = idx;
		
		m_textMinusCount.gameObject.SetActive (false);
		// delegate
		m_delTapMaterial = delTapMaterial;
		m_delBuyMaterialAfter = delBuyMaterialAfter;
		
		// data
		SetData (listMaterialInfo);
		
		// icon
		LoadIcon ();
	}
	
	/// <summary>
	/// Keeps the list so that UpdateData and SendBuyMaterial can re-read it, then derives the state
	/// from it.
	/// </summary>
	private void SetData (List<MaterialInfo> listMaterialInfo)
	{
		m_listMaterialInfo = listMaterialInfo;
		SetMaterial ();
	}
	
	/// <summary>
	/// The previously stored owned count is the animation's start, and the inventory value is its
	/// end. A drop from 5 to 2 shows "-3", while an increase animates the number without any minus
	/// text.
	/// </summary>
	public void PlayCountAni ()
	{
		int start = m_iMyMaterialCount;
		FishingItem item = UserInfo.Instance.FindItem (m_strMaterialId);
		m_iMyMaterialCount = (null == item) ? 0 : item.m_iCount;
		
		// The coroutine redraws only the owned-count text; the needed count stays m_iNeedCount
		// throughout.
		StartCoroutine (PlayCountAniAfter (start, m_iMyMaterialCount));
		
		// Minus Count
		int iDiffCount = m_iMyMaterialCount - start;
		if (0 > iDiffCount) {
			m_textMinusCount.gameObject.SetActive(true);
			m_textMinusCount.OutlineLineColor = cTextMinusOutline;
			m_textMinusCount.OutlineTextColor = cTextMinusInner;
			m_textMinusCount.Text = StringUtil.Format ("{0}", iDiffCount);
			// An 0.8-second animation drives DelegateAniDiffMinus, and each call replaces any
			// running one.
			m_aniDiffMinus = new TimeAnimation (0.8f, DelegateAniDiffMinus);
			m_aniDiffMinus.Show (true);
		}
	}
	
	/// <summary>
	/// Counts from start to end over one second with an ExponentialOut ease. The (int) cast
	/// truncates, so counting from 2 to 10 shows whole numbers that rise quickly at first and then
	/// settle at 10.
	/// </summary>
	private IEnumerator PlayCountAniAfter (int start, int end)
	{
		TimeHolder timer = new TimeHolder (1.0f);
		int cur = start;
		
		while (true) {
			timer.Update ();
			cur = (int)UnityUtil.Interpolation (EZAnimation.EASING_TYPE.ExponentialOut, timer.Ratio, 1.0f, start, end);
			SetNeedCount (cur, m_iNeedCount);
			yield return null;
			// The check comes after the frame yield, so at least one value is drawn and the loop
			// ends on the first frame after the timer expires.
			if (false == timer.IsLive) {
				break;
			}
		}
	}

	/// <summary>
	/// Re-derives the state from a fresh list. An index past the end of the list gives the Empty
	/// state.
	/// </summary>
	public void UpdateData (List<MaterialInfo> listMaterialInfo)
	{
		m_listMaterialInfo = listMaterialInfo;

		MaterialInfo currData = null;
		if (m_iIdx < m_listMaterialInfo.Count) {
			currData = m_listMaterialInfo [m_iIdx];
		}

		if (null == currData) {
			SetMaterialState (MaterialState.Empty);
		}
		else {
			FishingItem item = UserInfo.Instance.FindItem (m_strMaterialId);
			m_iMyMaterialCount = (null == item) ? 0 : item.m_iCount;
			m_strMaterialId = currData.GetItemId ();
			m_iNeedCount = currData.GetItemCount ();

			// Any non-positive need counts as Empty here, whereas SetMaterial tests only for zero.
			if (0 >= m_iNeedCount) {
				SetMaterialState (MaterialState.Empty);
			} else {
				if (m_iMyMaterialCount >= m_iNeedCount) {
					SetMaterialState (MaterialState.Full);
				}
				else {
					// A need of 10 with 4 owned gives a shortfall of 6.
					m_iDiffCount = m_iNeedCount - m_iMyMaterialCount;
					if (0 > m_iDiffCount) {
						if (D.L) { Debug.Log ("Diff count error. m_iDiffCount : " + m_iDiffCount + ". set 0."); } else {}
						m_iDiffCount = 0;
					}
					SetMaterialState (MaterialState.Lack);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the particle only for a filled slot and hides it in every other state.
	/// </summary>
	public void PlayParticle ()
	{
		if (D.L) { Debug.LogError ("PlayParticle m_eMaterialState : " + m_eMaterialState); } else {}
		if (MaterialState.Full == m_eMaterialState)
			m_objParticle.SetActive (true);
		else
			m_objParticle.SetActive (false);
	}
	
	public void StopParticle ()
	{
		m_objParticle.SetActive (false);
	}

	/// <summary>
	/// When the list is missing or too short, the material id comes from the last ListItemAcc entry
	/// for slots 0 to 3. The need is then forced to 0, so the slot shows Empty with the owned
	/// count.
	/// </summary>
	private void SetMaterial ()
	{
		FishingItem item = null;

		if (null == m_listMaterialInfo || m_iIdx >= m_listMaterialInfo.Count) {
			if (D.L) { Debug.LogWarning ("m_listMaterialInfo error!"); } else {}

			ItemAccData currAccData = GameData.ListItemAcc[GameData.ListItemAcc.Count - 1];
			if (m_iIdx == 0) {
				m_strMaterialId = currAccData.m_strMaterialItemID1;
			} else if (m_iIdx == 1) {
				m_strMaterialId = currAccData.m_strMaterialItemID2;
			} else if (m_iIdx == 2) {
				m_strMaterialId = currAccData.m_strMaterialItemID3;
			} else if (m_iIdx == 3) {
				m_strMaterialId = currAccData.m_strMaterialItemID4;
			}

			item = UserInfo.Instance.FindItem (m_strMaterialId);
			m_iMyMaterialCount = (null == item) ? 0 : item.m_iCount;
			
			m_iNeedCount = 0;
			SetMaterialState (MaterialState.Empty);

			return;
		}

		// With a need of 10, owning 12 gives Full and owning 4 gives Lack with m_iDiffCount 6.
		m_strMaterialId = m_listMaterialInfo [m_iIdx].GetItemId ();
		item = UserInfo.Instance.FindItem (m_strMaterialId);
		m_iMyMaterialCount = (null == item) ? 0 : item.m_iCount;
		m_iNeedCount = m_listMaterialInfo [m_iIdx].GetItemCount ();
		
		// empty
		if (0 == m_iNeedCount) {
			// 필요 갯수가 0이면 비어있는 것으로 간주
			SetMaterialState (MaterialState.Empty);
		}
		else if (m_iMyMaterialCount >= m_iNeedCount) {
			// 내가 가진 양이 더 많으면 채움 상태
			SetMaterialState (MaterialState.Full);
		} else {
			m_iDiffCount = m_iNeedCount - m_iMyMaterialCount;
			if (0 > m_iDiffCount) {
				if (D.L) { Debug.Log ("Diff count error. m_iDiffCount : " + m_iDiffCount + ". set 0."); } else {}
				m_iDiffCount = 0;
			}
			SetMaterialState (MaterialState.Lack);
		}
	}
	
	#region LoadIcon
	/// <summary>
	/// Because the loaded icon is renamed to m_strMaterialIndex, a later call for the same slot key
	/// returns early instead of reloading. If no material data is found, the "Empty" icon id is
	/// requested.
	/// </summary>
	private void LoadIcon ()
	{
		Vector3 vPos = new Vector3 (0.0f, 0.0f, -0.2f);
		bool bApply = true;

		if (null != m_objIcon) {
			if (m_objIcon.name.CompareTo (m_strMaterialIndex) != 0) {
				UnityUtil.DestroyIcon (m_objIcon);
				m_objIcon = null;
			} else {
				return;
			}
		}

		ItemMaterialData dataMaterial = GameData.GetItemMaterial (m_strMaterialIndex);
		string strIconId = "Empty";
		if (null != dataMaterial) {
			strIconId = dataMaterial.m_strIcon;
		}

		ItemLoader.LoadIcon (this, strIconId, delegate(IconLoadResult result)
							 {
								GameObject objLoaded = result.go;
								m_objIcon = objLoaded;
								if (null == m_objIcon) {
									return;
								}
								
								// The result is placed under the background, scaled to 0.6 and
								// resized to 24.
								objLoaded.transform.parent = m_tmBG;
								objLoaded.transform.localPosition = vPos;
								objLoaded.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
								objLoaded.name = m_strMaterialIndex;
								
								UnityUtil.ResizeIcon (objLoaded, 24.0f);
							}, bApply);
	}
	#endregion
	
	#region SET EmptyState
	/// <summary>
	/// The owned count goes to m_textItemCount, and passing -1 to SetNeedCount blanks both the
	/// owned and needed texts.
	/// </summary>
	private void SetEmptyState ()
	{
		m_objActive.SetActive (false);
		m_tmCover.localPosition = new Vector3 (0.0f, 0.0f, -0.1f);

		SetItemCount (m_iMyMaterialCount);
		SetNeedCount (-1, -1);
		
		SetButtonStyle ();
	}
	#endregion
	
	#region SET LackState
	/// <summary>
	/// The plain count is cleared, and the owned and needed counts are shown in the tinted text.
	/// </summary>
	private void SetLackState ()
	{
		m_tmCover.localPosition = new Vector3 (0.0f, 0.0f, -0.1f);
		m_textMyCount.OutlineTextColor = new Color (243.0f / 255.0f, 145.0f / 255.0f, 145.0f / 255.0f);

		SetItemCount (-1);
		SetNeedCount (m_iMyMaterialCount, m_iNeedCount);

		SetButtonStyle ();
	}
	#endregion
	
	#region SET FullState
	/// <summary>
	/// Same layout as Lack, but with a white outline on the owned count.
	/// </summary>
	private void SetFullState ()
	{
		m_tmCover.localPosition = new Vector3 (0.0f, 0.0f, -0.1f);
		m_textMyCount.OutlineTextColor = Color.white;

		SetItemCount (-1);
		SetNeedCount (m_iMyMaterialCount, m_iNeedCount);
		
		SetButtonStyle ();
	}
	#endregion
	
	#region SetButtonStyle
	/// <summary>
	/// 버튼 스타일 세팅.
	/// </summary>
	private void SetButtonStyle ()
	{
		// Both button labels always receive the same key, which changes only in the Full state.
		string strLString = "#LimitPass_BuyMaterial";
		
		if (MaterialState.Empty == m_eMaterialState) {
			m_btnBuy.gameObject.SetActive (false);
			m_btnBuyGray.gameObject.SetActive (true);
			m_btnBuyGray.scriptWithMethodToInvoke = this;
			
			m_btnBuy.controlIsEnabled = true;
		} else if (MaterialState.Lack == m_eMaterialState) {
			m_textBlueBtnName.SetColor (Color.white);
			
			m_btnBuy.gameObject.SetActive (true);
			m_btnBuyGray.gameObject.SetActive (false);
			m_btnBuy.scriptWithMethodToInvoke = this;
			
			m_btnBuy.controlIsEnabled = true;
		} else if (MaterialState.Full == m_eMaterialState) {
			m_textBlueBtnName.SetColor (new Color (1.0f, 0.98f, 0.196f));

			m_btnBuy.gameObject.SetActive (true);
			m_btnBuyGray.gameObject.SetActive (false);
			m_btnBuy.scriptWithMethodToInvoke = this;
			
			m_btnBuy.controlIsEnabled = false;
			
			strLString = "#SkillPractice_Reward_Done";
		}
		
		m_textBlueBtnName.LocalizedText = strLString;
		m_textGrayBtnName.LocalizedText = strLString;
	}
	#endregion
	
	#region SET STATE
	/// <summary>
	/// 아이템 상태 세팅.
	/// </summary>
	/// <param name="eState">E state.</param>
	private void SetMaterialState (MaterialState eState)
	{
		// The state is stored before the switch, because SetButtonStyle reads m_eMaterialState.
		m_eMaterialState = eState;
		
		if (D.L) { Debug.Log ("SetMaterialState : " + m_eMaterialState); } else {}

		switch (m_eMaterialState) {
		case MaterialState.Empty:
			SetEmptyState ();
			break;
		
		case MaterialState.Lack:
			SetLackState ();
			break;
		case MaterialState.Full:
			SetFullState ();
			break;
		}
	}
	#endregion

	#region SetItemCount
	/// <summary>
	/// Sets the my count.
	/// 현재 갯수 세팅.
	/// </summary>
	private void SetItemCount (int iCount)
	{
		// A negative count returns before the colour resets below, so the Lack tint set by the
		// caller is kept.
		if (0 > iCount) {
			m_textItemCount.Text = string.Empty;
			return;
		}

		m_textMyCount.OutlineTextColor = Color.white;
		m_textMyCount.OutlineLineColor = Color.black;
		
		m_textItemCount.Text = iCount.ToString ();
	}
	#endregion
	
	#region SetNeedCount
	/// <summary>
	/// Sets the need count.
	/// 부족한 보유량 세팅.
	/// </summary>
	/// <param name="iCurrentCnt">I current cnt.</param>
	/// <param name="iNeedCnt">I need cnt.</param>
	private void SetNeedCount (int iCurrentCnt, int iNeedCnt)
	{
		// current count
		if (0 > iCurrentCnt) {
			// A negative current count blanks the owned text, and a non-positive need blanks the
			// "/N" text. For example, (4, 10) shows the owned count 4 and "/10", each formatted by
			// Localization.GetRealCurrency.
			m_textMyCount.Text = string.Empty;
		} else {
			m_textMyCount.Text = Localization.GetRealCurrency (iCurrentCnt);
		}
		m_textMyCount.OutlineLineColor = Color.black;
		
		// need count
		if (0 >= iNeedCnt) {
			m_textNeedCount.Text = string.Empty;
		} else {
			m_textNeedCount.Text = StringUtil.Format ("/{0}", Localization.GetRealCurrency (iNeedCnt));
		}
	}
	#endregion
	
	
	#region EVENT ACTION
	/// <summary>
	/// Raises the tap material event.
	/// </summary>
	private void OnTapMaterial ()
	{
		// The callback receives the slot key rather than the material id, together with a notice
		// key such as "#LimitPass_Ma_0001_01_Notice".
		if (D.L) { Debug.Log ("OnTapMaterial"); } else {}
		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonPress);
		string strMsg = null;
		
		strMsg = StringUtil.Format ("#LimitPass_{0}_Notice", m_strMaterialIndex);
		m_delTapMaterial (m_strMaterialIndex, m_iMyMaterialCount, strMsg);
	}
	
	/// <summary>
	/// Raises the buy material event.
	/// </summary>
	private void OnBuyMaterial ()
	{
		if (D.L) { Debug.Log ("OnBuyMaterial"); } else {}
		// In any state other than Lack, only a notice is raised. At max level it is the main
		// description; otherwise it is the slot's notice.
		if (MaterialState.Lack != m_eMaterialState) {
			
			string strMsg = null;
			
			if (AccessoryLimitPassInfo.Instance.IsMaxLevel) {
				// 최대 레벨
				strMsg = "#LimitPass_MainDesc_03";
			} else {
				strMsg = StringUtil.Format ("#LimitPass_{0}_Notice", m_strMaterialIndex);
			}
			m_delTapMaterial (m_strMaterialIndex, m_iMyMaterialCount, strMsg);
			return;
		}
		
		// 구매 데이터 획득
		ItemMaterialData buyMaterialData = GameData.GetItemMaterial (m_strMaterialId);
		// Without material data there is no price, so no popup is shown.
		if (null == buyMaterialData) {
			if (D.L) { Debug.LogError ("data == null. material id = " + m_strMaterialId); } else {}
			return;
		}
		
		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonPress);
		PopupShopBuyCamera popupBuy = PopupShopBuyCamera.Instantiate ();
		
		popupBuy.TitleName = "#LimitPass_Material";
		popupBuy.ItemName = m_strMaterialId;
		
		popupBuy.MaterialItemID = m_strMaterialId;
		string strItemName = Localization.Get (m_strMaterialId);
		popupBuy.ContentsText = Localization.Get ("#LimitPass_CashPopup", strItemName, m_iDiffCount);
		popupBuy.Grade = -1;
		
		if (D.L) { Debug.Log ("Material cash price=" + buyMaterialData.m_iBuyCash + ", gold price=" + buyMaterialData.m_iBuyGold); } else {}
		// Unit prices are scaled by the shortfall, so a cash price of 5 times 6 gives 30. Cash is
		// shown if positive, and gold only when cash is zero, but both totals are sent with the
		// request.
		int iCashPrice = buyMaterialData.m_iBuyCash * m_iDiffCount;
		int iGoldPrice = buyMaterialData.m_iBuyGold * m_iDiffCount;
		
		if (0 < iCashPrice) {
			popupBuy.CashPrice = iCashPrice;
		} else if (0 < iGoldPrice) {
			popupBuy.GoldPrice = iGoldPrice;
		}
		
		// popup hide
		popupBuy.m_delegateHide = delegate(PopupShopBuyCamera popup){};
		
		// popup command.
		popupBuy.m_delegateCommand = delegate(PopupShopBuyCamera.ButtonType button) {
			// Close and Normal hide the popup, and any other button sends the purchase. After a
			// success the popup switches to a Normal OK button, so the next press closes it.
			if (PopupShopBuyCamera.ButtonType.Close == button || PopupShopBuyCamera.ButtonType.Normal == button) {
				popupBuy.Hide ();
			} else {
				// buy.
				SendBuyMaterial (popupBuy, iCashPrice, iGoldPrice);
			}
		};
		
		popupBuy.Show ();
	}
	#endregion
	
	#region SEND BUY MATERIAL
	/// <summary>
	/// 구매하기
	/// </summary>
	/// <param name="popupBuy">Popup buy.</param>
	/// <param name="iCashPrice">I cash price.</param>
	/// <param name="iGoldPrice">I gold price.</param>
	private void SendBuyMaterial (PopupShopBuyCamera popupBuy, int iCashPrice, int iGoldPrice)
	{
		// The request always asks for m_iDiffCount items, matching the count quoted in the popup.
		FishingReqBuyCashItem req = new FishingReqBuyCashItem ();
		
		req.m_iCashPrice = iCashPrice;
		req.m_iGoldPrice = iGoldPrice;
		req.m_strAction = "BUY_ITEM";
		req.m_strItemID = m_strMaterialId;
		req.m_iItemCount = m_iDiffCount;
		
		PhpManager.DelegatePacketCancel funcCancelLoading = delegate()
		{
		};
	
		// show loading camera
		string strTitle = "#S7_BuyCashTitle";
		
		string strMessage = null;
		
		PhpManager.Instance.SendRequestBuyCashItem (strTitle, strMessage, funcCancelLoading, req,
											delegate(FishingResBuyCashItem res) {
			// Return -2 means not enough cash and -3 not enough gold; any other failure shows a
			// protocol error. In each case the purchase popup stays open.
			if (res.IsReturnFail) {
				if (true == res.IsReturn (-2)) {
					// 캐시 부족.
					Popup_BuyFail_NotEnoughCash ();
				} else if (true == res.IsReturn (-3)) {
					// 코인 부족
					Popup_BuyFail_NotEnoughGold ();
				} else {
					PopupCamera.ShowProtocolErrorMsg (res, "#BuyWaitFail");
				}
				return;
			}
			
			// 구매 성공
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonSell);
			
			// update
			UpdateData (m_listMaterialInfo);
			
			// update popup
			popupBuy.ItemName = req.m_strItemID;
			// The completion text quotes the request's count. The buy-after callback runs after
			// UpdateData, so it sees the re-derived m_iDiffCount.
			string strItemName = Localization.Get (req.m_strItemID);
			popupBuy.ContentsText2 = Localization.Get ("#LimitPass_CashPopupDone", strItemName, req.m_iItemCount);
			popupBuy.Grade = -1;
			popupBuy.SetNormalBtn ("#ButtonOK");
			
		// update view
		m_delBuyMaterialAfter (m_strMaterialId, m_iDiffCount);
		});
	}
	#endregion
	
	#region BUY FAIL
	/// <summary>
	/// With the gold shop enabled, a yes/no popup can lead into it; otherwise a simple notice is
	/// shown.
	/// </summary>
	private void Popup_BuyFail_NotEnoughGold ()
	{
		if (PopupCashV2Camera.EnableGoldShop == true) {
			// go gold shop
			PopupCamera popupFail = PopupCamera.Instantiate ();
			
			// popup hide
			popupFail.m_delegateHide = delegate(PopupCamera popup){};
			
			// popup command
			popupFail.m_delegateCommand = delegate(PopupCamera popup, bool yes) {
				// The popup is hidden before the shop opens, whichever button was pressed.
				popupFail.Hide();
				
				if(true == yes) {
					// to gold shop
					PopupCashV2Camera popupCash = PopupCashV2Camera.InstantiateGoldShop ();
					
					// cash popup close
					popupCash.m_delegateClose = delegate() {
					};
					
					popupCash.Show ();
				}
			};
			
			popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";

			popupFail.Show ();
			
		} else {
			// information popup.
			PopupCamera.InstantiateSimple ("#BuyWaitFail_NotEnoughGold");
		}
	}
	
	/// <summary>
	/// 구매 실패 팝업 캐시 부족.
	/// </summary>
	private void Popup_BuyFail_NotEnoughCash ()
	{
		// popup fail
		PopupCamera popupFail = PopupCamera.Instantiate ();
		// popup hide
		popupFail.m_delegateHide = delegate(PopupCamera popup){};
		// popup command
		popupFail.m_delegateCommand = DelegatePopupGetMoreCash;
		
		// Pressing the yes button routes through DelegatePopupGetMoreCash to the in-app cash shop.
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		
		popupFail.Show ();
	}
	
	/// <summary>
	/// 캐시 팝업.
	/// </summary>
	/// <param name="popup">Popup.</param>
	/// <param name="yes">If set to <c>true</c> yes.</param>
	private void DelegatePopupGetMoreCash (PopupCamera popup, bool yes)
	{
		// Hides the failure popup first, and opens the cash shop only on yes.
		popup.Hide ();
		if (yes)
			GameData.PoupShowInAppCashShop ();
	}
	#endregion
}

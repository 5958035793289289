/*
 * Builds one special-package shop tile: it resizes the tile, fills the name, description and sale
 * texts, places reward icons, tints the tag, and opens a purchase detail popup when clicked. Init
 * is the entry point and runs in a fixed order: texts, icon cleanup, InitIcon, SetColor, then the
 * localization nudge. InitIcon looks up the package data and sends each reward through AddIcon.
 * AddIcon either reuses one of the scene's gold, cash or energy icons or loads an icon, then hands
 * the result to LoadIconAfter for parenting, positioning and scaling. A purchase reported by the
 * detail popup is forwarded to m_delBuyEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class PopupShopV7SpecialInappItem : MonoBehaviour
{
    public Transform m_tmLeftLayout;
    public Transform m_tmRightLayout;
    public UIButton m_buttonLarge;
    public SpriteRoot m_bgName;
	public ShadowTextUI m_textName;
	public SpriteRoot m_imgTag;
	// arrow
	public Transform m_tmArrow;
	public SpriteRoot m_imgArrow;
	public SpriteRoot[] m_arrArrowBack = null; // bezel, back

	public SpriteText m_textSalePercent;
	public SpriteText m_textMax;
	public SpriteText m_textSale;
	public ShadowTextUI m_textDesc;
	public Transform m_tmIcon;
	public Transform m_tmItemIcon;
	public PACKAGESTORE_TYPE m_type;

	// Icon
	public Transform m_tmEnergyIcon;
	public Transform m_tmGoldIcon;
	public Transform m_tmCashIcon;
	public Transform m_tmCashIconAdd;
	/// <summary>
	/// Last icon placed by LoadIconAfter; Init destroys it apart from the other loaded icons.
	/// </summary>
	private GameObject m_goIcon;
	/// <summary>
	/// Icons loaded through ItemLoader (not the reused gold, cash or energy icons), kept so Init
	/// can destroy them before building again.
	/// </summary>
	private List<GameObject> m_listLoadedIcon = new List<GameObject>();

	/// 인앱결제 끝난 후 결과를 전달하기 위한 부분.
	public DelegateBuyEnd m_delBuyEnd;
	public delegate void DelegateBuyEnd(PACKAGESTORE_TYPE type);
	private delegate void DelegateLoadIconAfter(GameObject obj);

	/// <summary>
	/// Stretches the button by ratioX and ratioY and splits the extra width between both layouts.
	/// Example: width 100 and ratioX 1.2 give offsetX 20, a 120-wide button, and -10 and +10 passed
	/// for the left and right layouts.
	/// </summary>
	public void InitBeforeCreate(float ratioX, float ratioY) {
		float offsetX = m_buttonLarge.width * ratioX - m_buttonLarge.width;
		m_buttonLarge.SetSize(m_buttonLarge.width * ratioX, m_buttonLarge.height * ratioY);
		
		TransformUtil.LocalPositionX(m_tmLeftLayout.transform, -offsetX / 2);
		TransformUtil.LocalPositionX(m_tmRightLayout.transform, offsetX / 2);
	}
	
	public void Init(PACKAGESTORE_TYPE type)
	{
		m_type = type;
		
		if (m_buttonLarge != null)
		{
			// Makes the button call its method on this component.
			m_buttonLarge.scriptWithMethodToInvoke = this;
		}

        // The name background is kept 2 units narrower than the button, so this must follow any
        // InitBeforeCreate resize.
        m_bgName.SetSize(m_buttonLarge.width - 2, m_bgName.height);
		InitTextUI();
		// Currency icons start hidden; AddIcon turns back on only those that a reward needs.
		m_tmEnergyIcon.gameObject.SetActive(false);
		m_tmGoldIcon.gameObject.SetActive(false);
		m_tmCashIcon.gameObject.SetActive(false);

		// 중복 생성 가능성 제거.
		foreach (GameObject goLoaded in m_listLoadedIcon) {
			// m_goIcon is skipped here and destroyed below, so it is not destroyed twice.
			if (goLoaded != null && goLoaded != m_goIcon)
				UnityUtil.DestroyIcon(goLoaded);
		}
		m_listLoadedIcon.Clear();
		if (m_goIcon != null) {
			UnityUtil.DestroyIcon(m_goIcon);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
			m_goIcon = null;
		}
		// InitIcon must run before SetColor, because it sets the tag's active state that SetColor
		// checks.
		InitIcon();

		// color변경.
		SetColor();

		LocalizationSetting();
	}

	/// <summary>
	/// Offsets are relative to the current y, so each Init call lowers the name again.
	/// </summary>
	private void LocalizationSetting() {
		if (Localization.IsES) {
			TransformUtil.LocalPositionY(this.m_textName.transform, this.m_textName.transform.localPosition.y - 0.5f);
		} 
		else if (Localization.IsVN) {
			TransformUtil.LocalPositionY(this.m_textName.transform, this.m_textName.transform.localPosition.y - 1f);
		}
	}

	private void InitIcon()
	{
		// When no store info exists, the tile keeps no sale text or icons.
		PackageSpecialStoreInfo d = PackageSpecialData.Find_StroeInfo(m_type);
        if (d != null)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(d.m_iSalePercent.ToString());
            sb.Append(Constants._Percent);
            m_textSalePercent.Text = sb.ToString();
            m_imgTag.gameObject.SetActive(d.m_bTag);

			if (d.m_Packagelist.Count > 0)
			{
				// The daily package shows four fixed items instead of its reward list.
				if(m_type == PACKAGESTORE_TYPE.DAILY) {
					List<PackageSpecialProductItemInfo> ls = new List<PackageSpecialProductItemInfo>();

					// 골드 2개 이상 존재 할 수 있으므로 num이 크다.길다 분기.
					List<PackageSpecialProductInfo> list = d.m_Packagelist;
					// newList is the same list, so Sort reorders d.m_Packagelist in place by the
					// first base item's m_iNumber, ascending; entries without base items compare
					// as equal.
					List<PackageSpecialProductInfo> newList = list;
					newList.Sort(
						delegate (PackageSpecialProductInfo item1, PackageSpecialProductInfo item2) {
							if(item1.m_listBase_ItemInfo.Count > 0 && item2.m_listBase_ItemInfo.Count > 0) {
								if (item1.m_listBase_ItemInfo[0].m_iNumber > item2.m_listBase_ItemInfo[0].m_iNumber)
									return 1;
								else if (item1.m_listBase_ItemInfo[0].m_iNumber < item2.m_listBase_ItemInfo[0].m_iNumber)
									return -1;
								else
									return 0;
							}
							else { 
								return 0;
							}
						}
					);

					// Have
					PackageSpecialProductItemInfo item_Have = new PackageSpecialProductItemInfo();
					item_Have.m_strItemID = "Ie_9999_01";
					item_Have.m_strIconName = "Ie_9999_01";
					ls.Add(item_Have);
					// Inventory
					item_Have = new PackageSpecialProductItemInfo();
					item_Have.m_strItemID = "Ie_0003_01";
					item_Have.m_strIconName = "Ie_0003_01";
					ls.Add(item_Have);
					// Robot
					item_Have = new PackageSpecialProductItemInfo();
					item_Have.m_strItemID = "Ro_0024_01";
					item_Have.m_strIconName = "Ro_0024_01";
					ls.Add(item_Have);
					// RobotMore
					item_Have = new PackageSpecialProductItemInfo();
					item_Have.m_strItemID = "Re_0024_01";
					item_Have.m_strIconName = "Re_0024_01";
					ls.Add(item_Have);

					int i = 0;
					// Shared cursor for every callback below: each placed icon moves it so the
					// next one sits lower and further right.
					Vector3 offsetVec = new Vector3 (0f, 16f, -2f);
					foreach (PackageSpecialProductItemInfo reward in ls) {						
						// 4개까지만 돌림.
						if (i > 3)
							break;
						// Default slots: index 0 goes to (12, 9, 0); an index i above 0 goes to
						// ((i-1)*5, 7-(i-1)*4, -2-(i-1)), so i=3 gives (10, -1, -4). The callbacks
						// may override these.
						Vector3 iconpos = new Vector2 (10f, 7f);
						if(i > 0) {
							iconpos = SpecialPackageInfo.GetItemIconPosition(2);
							iconpos.x = 0f + ((i-1) * 5f);
							iconpos.y = 7f - ((i-1) * 4f);
							iconpos.z = -2f - ((i-1));
						}
						else {
							iconpos.x += 2f;
							iconpos.y += 2f;
						}
						// 트로피 별 크기가 조정되어 개별 처리해줌.
						int iconIndex = i;
						// Index 2 is scaled as the center icon.
						AddIcon (reward.m_strIconName, reward.m_strItemID, iconpos, i == 2 ? true : false, delegate (GameObject go) {
							SpriteBase _sprBase = go.GetComponent<SpriteBase>();
							
							if (_sprBase != null) {
								switch (iconIndex) {
								case 1:
									// Icon 1 is dropped by half its scaled height from the cursor.
									// The cursor then moves right by a third of its scaled width,
									// down by a third of its scaled height, and 0.1 lower in z.
									offsetVec.Set (offsetVec.x, offsetVec.y -(_sprBase.height * _sprBase.transform.localScale.y) / 2f, offsetVec.z);
									TransformUtil.LocalPosition(_sprBase.transform, offsetVec.x, offsetVec.y, offsetVec.z);
									float storex = offsetVec.x + (_sprBase.width * _sprBase.transform.localScale.x) / 3f;
									float storey = offsetVec.y - (_sprBase.height * _sprBase.transform.localScale.y) / 3f;
									float storez = offsetVec.z -0.1f;
									offsetVec.Set(storex,
									              storey,
									              storez);
									break;
								case 2:
									TransformUtil.LocalPosition(_sprBase.transform, offsetVec.x, offsetVec.y, offsetVec.z);
									// Icon 2 is placed at the cursor, which then moves by a
									// quarter of its scaled size.
									float storex2 = offsetVec.x + (_sprBase.width * _sprBase.transform.localScale.x) / 4f;
									float storey2 = offsetVec.y - (_sprBase.height * _sprBase.transform.localScale.y) / 4f;
									float storez2 = offsetVec.z -0.1f;
									offsetVec.Set( storex2,
									              storey2,
									              storez2);
									break;
								case 3:
									TransformUtil.LocalPosition(_sprBase.transform, offsetVec.x, offsetVec.y, offsetVec.z);
									break;
								}
								if( iconIndex > 0) {
									// 로봇 프리팹 안내려가도록 수정
									if (offsetVec.y - ((_sprBase.height / 2f) * _sprBase.transform.localScale.y) < -10f) {
										offsetVec.y = -10f + ((_sprBase.height / 2f) * _sprBase.transform.localScale.y);
									}

									// Rotation is looked up per item id and is set only for
									// indices 1 to 3.
									Vector3 rot = SpecialPackageInfo.GetItemIconRotation(reward.m_strItemID);
									_sprBase.transform.localRotation = Quaternion.Euler(rot);
								}
							}
						});
						i += 1;
					}
			} else {
					// Other packages lay out the first product's items at the slot for their
					// index, centering index 2.
					int rewardsCount = d.m_Packagelist [0].m_listItemInfo.Count;
					for (int i = 0; i < rewardsCount; i++) {						
						var reward = d.m_Packagelist [0].m_listItemInfo [i];
						AddIcon (reward.m_strIconName, reward.m_strItemID, SpecialPackageInfo.GetItemIconPosition(i), i == 2 ? true : false);
					}
				} }
		}
	}

	/// <summary>
	/// Gold, cash and energy rewards reuse the matching scene icon, so each of these kinds shows at
	/// most once. Other items are loaded by ItemLoader and tracked for cleanup. In each branch
	/// LoadIconAfter places the icon first, and del may then override its position.
	/// </summary>
	private void AddIcon(string iconName, string itemID, Vector3 iconPos, bool isCenter, DelegateLoadIconAfter del = null) {
		if (GameData.IsGold(itemID) || GameData.IsGold2(itemID)) {
			m_tmGoldIcon.gameObject.SetActive(true);
			LoadIconAfter(m_tmGoldIcon.gameObject, iconName, iconPos, isCenter);
			if (del != null)
				del (m_tmGoldIcon.gameObject);
		} 
		else if (GameData.IsCash(itemID) || GameData.IsCash2(itemID)) {
			m_tmCashIcon.gameObject.SetActive (true);
			// The extra cash icon is hidden for every package type except DAILY.
			if(m_type != PACKAGESTORE_TYPE.DAILY)
				m_tmCashIconAdd.gameObject.SetActive(false);
			LoadIconAfter(m_tmCashIcon.gameObject, iconName, iconPos, isCenter);
			if (del != null)
				del (m_tmCashIcon.gameObject);
		} 
		else if (GameData.IsEnergy(itemID) || GameData.IsEnergy2(itemID)) {
			m_tmEnergyIcon.gameObject.SetActive(true);
			LoadIconAfter(m_tmEnergyIcon.gameObject, iconName, iconPos, isCenter);
			if (del != null)
				del (m_tmEnergyIcon.gameObject);
		} 
		else {
			ItemLoader.LoadIcon (this, iconName, (IconLoadResult result) => {
				if (result.go != null)
					m_listLoadedIcon.Add(result.go);
				// LoadIconAfter does nothing when result.go is null.
				LoadIconAfter (result.go, iconName, iconPos, isCenter);
				if (del != null)
					del (result.go);
			}, false);
		}
	}

	/// <summary>
	/// Parents the icon under m_tmIcon, places it at iconPos, scales it from the id, its measured
	/// size and the center flag, and moves it to the Show_NoInput layer. Its itemID argument
	/// receives the icon name from AddIcon.
	/// </summary>
	private void LoadIconAfter(GameObject go, string itemID, Vector3 iconPos, bool isCenter) {
		// m_goIcon keeps only the last icon placed; the duplicate cleanup in Init also destroys
		// the earlier loaded icons.
		m_goIcon = go;
		if (m_goIcon != null) {
			m_goIcon.transform.parent = m_tmIcon;
			TransformUtil.LocalPosition (m_goIcon.transform, iconPos.x, iconPos.y, iconPos.z);
			m_goIcon.transform.localScale = SpecialPackageInfo.GetItemIconScale(itemID, SpecialPackageInfo.GetIconSizeFromObject(go), isCenter);
			m_goIcon.layer = UnityLayer.Show_NoInput;
			UnityUtil.ScanChildrenOfUIListItem(m_goIcon);
		}
	}

	private void InitTextUI()
	{
		// name
		m_textName.LocalizedText = SpecialPackageInfo.GetPackageName(m_type);
		// SetColor later replaces this yellow when the tag is shown.
		m_textName.SetForegroundColor(new Color(0.992f, 0.953f, 0.212f));
		// desc
		m_textDesc.LocalizedText = SpecialPackageInfo.GetPackageShortDesc(m_type);
	}

	/// <summary>
	/// Runs only for a typed package whose tag is active; otherwise the name stays yellow and the
	/// sale texts keep their prefab state.
	/// </summary>
	private void SetColor() {
		if(m_type == PACKAGESTORE_TYPE.NONE)
			return;
		if (!GameObjectUtil.IsActiveSelf (m_imgTag.gameObject))
			return;

		Color color_tag = SpecialPackageInfo.GetTagColor (m_type);
		Color color_textTag = SpecialPackageInfo.GetTagTextColor (m_type);
		Color color_textInName = SpecialPackageInfo.GetTextColor(m_type);

		m_textName.SetForegroundColor (color_textInName);
		m_imgTag.SetColor (color_tag);

		switch (m_type) {
		case PACKAGESTORE_TYPE.SPECICAL_PRICE:
			m_textMax.gameObject.SetActive(false);
			m_textSale.gameObject.SetActive(false);

			Vector3 arrowPos = m_textSalePercent.transform.localPosition;
			// Moves the sale percent, arrow backgrounds and arrow by (-1.03, +0.86) from where
			// they are, so each Init call shifts them again.
			TransformUtil.LocalPosition( m_textSalePercent.transform, arrowPos.x - 1.03f, arrowPos.y + 0.86f, arrowPos.z );
			foreach(SpriteBase spr in m_arrArrowBack)
			{
				arrowPos = spr.transform.localPosition;
				TransformUtil.LocalPosition( spr.transform, arrowPos.x - 1.03f, arrowPos.y + 0.86f, arrowPos.z );
			}
			arrowPos = m_imgArrow.transform.localPosition;
			TransformUtil.LocalPosition( m_imgArrow.transform, arrowPos.x - 1.03f, arrowPos.y + 0.86f, arrowPos.z );

			foreach(SpriteBase spr in m_arrArrowBack)
				spr.SetColor(color_textTag);

			Renderer render = m_textSalePercent.GetComponent<Renderer>();
			// Reading Renderer.material gives this text its own material instance before the
			// outline color is set.
			if(render != null && render.material != null)
				render.material.SetColor("_OutlineColor", color_textTag);

			break;
		case PACKAGESTORE_TYPE.DAILY:
			m_textSale.gameObject.SetActive(false);

			render = m_textMax.GetComponent<Renderer>();
			if(render != null && render.material != null)
				render.material.SetColor("_OutlineColor", color_textTag);
			render = m_textSalePercent.GetComponent<Renderer>();
			if(render != null && render.material != null)
				render.material.SetColor("_OutlineColor", color_textTag);

			foreach(SpriteBase spr in m_arrArrowBack)
				spr.SetColor(color_textTag);

			break;
		case PACKAGESTORE_TYPE.EQUIP_INIT:
		case PACKAGESTORE_TYPE.EVOLUTION:
		case PACKAGESTORE_TYPE.BIGFISH:
			// These types hide the arrow, the max text and the percent, and show only a SALE
			// label.
			m_tmArrow.gameObject.SetActive(false);
			m_textMax.gameObject.SetActive(false);
			m_textSalePercent.gameObject.SetActive(false);
			m_textSale.Text = "SALE";

			Renderer r = m_textSale.GetComponent<Renderer>();
			if(r != null && r.material != null)
				r.material.SetColor("_OutlineColor", color_textTag);
			break;
		}
	}

	private void OnClick() {
		// Each call creates a new detail popup. Its command closes it, and a purchase is forwarded
		// through DelegateBuyEndFunc.
		PopupShopV7SpecialInappDetail p = PopupShopV7SpecialInappDetail.Instantiate ();
		p.Init (m_type);
		p.m_delegateHide = (PopupShopV7SpecialInappDetail popup) => {
		};
		p.m_delegateCommand = (PopupShopV7SpecialInappDetail popup) => {
			p.Hide();
		};
		p.m_delegateBuyAfter = DelegateBuyEndFunc;
		p.Show();
	}

	/// <summary>
	/// Passes the bought package type to the owner if one has subscribed.
	/// </summary>
	private void DelegateBuyEndFunc(PACKAGESTORE_TYPE type) {
		// 인앱 결제 후 ...
		if(m_delBuyEnd != null) {
			m_delBuyEnd(type);
		}
	}
}

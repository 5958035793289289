/*
 * Builds one large daily-reward card from a PackageSpecialProductInfo with three columns: base
 * rewards labelled day 1, daily rewards labelled day 2, and last rewards labelled day 15. Init
 * picks one of two last-reward layouts from the last-item count and points shared private fields
 * at that layout's sub-reward slot and texts. It then runs InitializeUI, which sets amount texts
 * and colors at once but places icons later, inside ItemLoader load callbacks. FindAndSetButton
 * routes taps on those icons, by method name, to the On* handlers, which all open the item-detail
 * popup through OnItemInfo.
 */
using System.Text;
using UnityEngine;

public class DailyRewardItemLarge : MonoBehaviour
{
	[Header("BaseReward")]
	public Transform m_tmBaseReward;
	public Transform m_tmBaseSubReward;
	public SpriteText m_textBaseReward;
	public SpriteText m_textBaseSubReward;
	public SpriteText m_textDayBase;
	[Header("DailyReward")]
	public Transform m_tmDailyreward;
	public SpriteText m_textDailyReward;
	public SpriteText m_textDayDaily;
	[Header("LastReward")]
	public Transform m_tmLastRewardType1;
	public Transform m_tmLastRewardType2;
	[Header("LastReward - Type1")]
	public Transform m_tmLastRewardItem;
	public SpriteText m_textLastRewradItem;
	public CommonGradeManager m_LastRewardItemGradeManager;
	public SpriteBase m_imgLastRewardBG;
	public SpriteBase m_imgLastRewardGradeBG;
	public Transform m_tmLastSubRewardItem1;
	public SpriteText m_textLastSubRewradItem1;
	public SpriteText m_textDayLast1;
	[Header("LastReward - Type2")]
	public Transform m_tmLastRewardItem2_1;
	public Transform m_tmLastRewardItem2_2;
	public SpriteText m_textLastRewradItem2_1;
	public SpriteText m_textLastRewradItem2_2;
	public UIButton m_btnToolTip;
	public CommonGradeManager m_LastRewardItemGradeManager2_1;
	public CommonGradeManager m_LastRewardItemGradeManager2_2;
	public SpriteBase m_imgLastRewardBG2;
	public SpriteBase m_imgLastRewardGradeBG2;
	public Transform m_tmLastSubRewardItem2;
	public SpriteText m_textLastSubRewradItem2;
	public SpriteText m_textDayLast2;

	/// <summary>
	/// These three point at either the Type1 or the Type2 sub-reward slot, chosen in Init;
	/// InitializeUI writes through them, so Init must assign them before it runs.
	/// </summary>
	private Transform m_tmLastSubReward;
	private SpriteText m_textLastSubReward;
	private SpriteText m_textDayLast;

    private bool m_rewardType1 = false;
	private PackageSpecialProductInfo m_data;

	private PopupItemDetailCamera m_popupDetail;

	/// <summary>
	/// Icon sizes for IconResize: LARGE for the main base slot and the single Type1 last item,
	/// SMALL for sub slots and the daily column, HALF for each of the two Type2 last items.
	/// </summary>
	private Vector2 SIZE_LARGE = new Vector2(17f,17f);
	private Vector2 SIZE_SMALL = new Vector2(12f,11f);
	private Vector2 SIZE_HALF = new Vector2(12f,12f);

	/// <summary>
	/// More than one last item selects Type2 (two half-size icons); zero or one selects Type1. For
	/// example, a package with two last items activates m_tmLastRewardType2 and uses
	/// m_tmLastSubRewardItem2 for the daily sub-reward.
	/// </summary>
	public void Init(PackageSpecialProductInfo data)
	{
		m_data = data;

		m_btnToolTip.scriptWithMethodToInvoke = this;

		if (m_data.m_listLast_ItemInfo.Count > 1)
		{
			m_tmLastRewardType1.gameObject.SetActive(false);
			m_tmLastRewardType2.gameObject.SetActive(true);

			m_rewardType1 = false;
			m_tmLastSubReward = m_tmLastSubRewardItem2;
			m_textLastSubReward = m_textLastSubRewradItem2;
			m_textDayLast = m_textDayLast2;
		}
		else
		{
			m_tmLastRewardType2.gameObject.SetActive(false);
			m_tmLastRewardType1.gameObject.SetActive(true);

			m_rewardType1 = true;
			m_tmLastSubReward = m_tmLastSubRewardItem1;
			m_textLastSubReward = m_textLastSubRewradItem1;
			m_textDayLast = m_textDayLast1;
		}

		InitializeUI();
		UpdateUI();
	}

	/// <summary>
	/// Returns null for a null object or an empty path, otherwise the GameObject of the child found
	/// at that path.
	/// </summary>
	private GameObject FindChild(GameObject gameobj, string strPath)
	{
		if (gameobj == null)
		{
			return null;
		}

		if (strPath == null || strPath.Length < 1)
		{
			return null;
		}

		return gameobj.transform.FindChild(strPath).gameObject;
	}

	private void InitializeUI()
	{
		if (m_data == null)
		{
			return;
		}

		// With two base items, index 0 goes to the small sub slot with OnBaseItem and index 1 to
		// the large main slot with OnBaseItem2. With one base item, it goes to the main slot. With
		// more than two, every index after 0 lands in the main slot and the last one's amount text
		// wins.
		int baseCount = m_data.m_listBase_ItemInfo.Count;
		for (int i=0; i<baseCount; ++i)
		{
			PackageSpecialProductItemInfo item = m_data.m_listBase_ItemInfo[i];
			int index = i;
			ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {

				// The lambda captures a per-iteration copy of i and baseCount, so which parent and
				// handler an icon gets depends on its own index, not on when the callback runs.
				if (baseCount > 1 && index == 0)
				{
					result.go.transform.parent = m_tmBaseSubReward.transform;
					FindAndSetButton(result.go, "OnBaseItem");
					IconResize(result.go, SIZE_SMALL.x, SIZE_SMALL.y);
				}
				else
				{
					result.go.transform.parent = m_tmBaseReward.transform;
					FindAndSetButton(result.go, "OnBaseItem2");
					IconResize(result.go, SIZE_LARGE.x, SIZE_LARGE.y);
				}
				TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
				
			}, true);

			// The texts follow the same index rule as the icon callback, but they are set at once
			// rather than when the icon arrives.
			if (baseCount > 1 && i == 0)
			{
				m_textBaseSubReward.Text = GetAmountstr(item.m_iNumber);
				SetTextShaderColor(m_textBaseSubReward, GetItemColor(item.m_strItemID));
			}
			else
			{
				m_textBaseReward.Text = GetAmountstr(item.m_iNumber);
				SetTextShaderColor(m_textBaseReward, GetItemColor(item.m_strItemID));
			}
		}

		// Each daily item loads its icon up to three times: once for the daily column, once for
		// the base sub slot, and once for the last column's sub slot. The texts are overwritten on
		// every pass, so the last daily item's amount shows, while OnDailyItem always opens index
		// 0.
		for (int i=0; i<m_data.m_listDaily_ItemInfo.Count; ++i)
		{
			PackageSpecialProductItemInfo item = m_data.m_listDaily_ItemInfo[i];
			ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {

				result.go.transform.parent = m_tmDailyreward.transform;
				TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
				IconResize(result.go, SIZE_SMALL.x, SIZE_SMALL.y);
				FindAndSetButton(result.go, "OnDailyItem");
				
			}, true);

			

			// With fewer than two base items the base sub slot would be empty, so the daily item
			// fills it and takes over its text.
			if (m_data.m_listBase_ItemInfo.Count < 2)
			{
				ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {

					result.go.transform.parent = m_tmBaseSubReward.transform;
					TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
					IconResize(result.go, SIZE_SMALL.x, SIZE_SMALL.y);
					FindAndSetButton(result.go, "OnDailyItem");
					
				}, true);

				m_textBaseSubReward.Text = GetAmountstr(item.m_iNumber);
				SetTextShaderColor(m_textBaseSubReward, GetItemColor(item.m_strItemID));
			}


			// m_tmLastSubReward and m_textLastSubReward are whichever slot Init selected, so the
			// daily item appears under the active last-reward layout.
			ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {
				
				result.go.transform.parent = m_tmLastSubReward.transform;
				TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
				IconResize(result.go, SIZE_SMALL.x, SIZE_SMALL.y);
				FindAndSetButton(result.go, "OnDailyItem");
				
			}, true);
			
			m_textLastSubReward.Text = GetAmountstr(item.m_iNumber);
			m_textDailyReward.Text = GetAmountstr(item.m_iNumber);
			SetTextShaderColor(m_textLastSubReward, GetItemColor(item.m_strItemID));
			SetTextShaderColor(m_textDailyReward, GetItemColor(item.m_strItemID));
		}

		// A null entry is skipped, but index still advances, so in Type2 the remaining item keeps
		// its original slot.
		for (int i=0; i<m_data.m_listLast_ItemInfo.Count; ++i)
		{
			PackageSpecialProductItemInfo item = m_data.m_listLast_ItemInfo[i];
			int index = i;
			if (item == null)
			{
				continue;
			}

			// Type1 is chosen only when there are zero or one last items, so this branch runs at
			// most once.
			if (m_rewardType1)
			{
				ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {
					
					result.go.transform.parent = m_tmLastRewardItem.transform;
					TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
					IconResize(result.go, SIZE_LARGE.x, SIZE_LARGE.y);
					FindAndSetButton(result.go, "OnLastItem");
					
				}, true);
				m_textLastRewradItem.Text = GetAmountstr(item.m_iNumber);
				SetTextShaderColor(m_textLastRewradItem, GetItemColor(item.m_strItemID));

				// A grade of 0 covers both ungraded items and types ApplyItemGrade does not
				// support, and hides the grade outline.
				int grade = 0;
				ApplyItemGrade (m_LastRewardItemGradeManager, CommonGradeAnchor.Left, item.m_strItemID, out grade);
				
				if (grade > 0) {
					m_imgLastRewardGradeBG.Color = ShopInfo.GetGradeOutlineColor (grade);
				} else {
					m_imgLastRewardGradeBG.gameObject.SetActive (false);
				}
			}
			else
			{
				// must having two item
				ItemLoader.LoadIcon(this, item.m_strIconName, (IconLoadResult result) => {
					
					// The switch runs inside the load callback and reads a per-iteration copy of
					// i, so each icon matches its own index whenever it arrives. Items past the
					// second fall through to the position reset only.
					switch(index){
					case 0:
						result.go.transform.parent = m_tmLastRewardItem2_1.transform;
						m_textLastRewradItem2_1.Text = GetAmountstr(item.m_iNumber);
						SetTextShaderColor(m_textLastRewradItem2_1, GetItemColor(item.m_strItemID));
						IconResize(result.go, SIZE_HALF.x, SIZE_HALF.y);
						FindAndSetButton(result.go, "OnLastItem");
						
						int grade = 0;
						ApplyItemGrade (m_LastRewardItemGradeManager2_1, CommonGradeAnchor.Left, item.m_strItemID, out grade);
						
						// Both Type2 slots share m_imgLastRewardGradeBG2, so whichever callback
						// runs later decides its final color or hides it.
						if (grade > 0) {
							m_imgLastRewardGradeBG2.Color = ShopInfo.GetGradeOutlineColor (grade);
						} else {
							m_imgLastRewardGradeBG2.gameObject.SetActive (false);
						}
						
						break;
						
					case 1:
						result.go.transform.parent = m_tmLastRewardItem2_2.transform;
						m_textLastRewradItem2_2.Text = GetAmountstr(item.m_iNumber);
						SetTextShaderColor(m_textLastRewradItem2_2, GetItemColor(item.m_strItemID));
						IconResize(result.go, SIZE_HALF.x, SIZE_HALF.y);
						FindAndSetButton(result.go, "OnLastItem2");
						
						int grade2 = 0;
						ApplyItemGrade (m_LastRewardItemGradeManager2_2, CommonGradeAnchor.Right, item.m_strItemID, out grade2);
						
						if (grade2 > 0) {
							m_imgLastRewardGradeBG2.Color = ShopInfo.GetGradeOutlineColor (grade2);
						} else {
							m_imgLastRewardGradeBG2.gameObject.SetActive (false);
						}
						
						break;
					}
					TransformUtil.LocalPosition(result.go.transform, 0, 0, -0.1f);
				}, true);
			}
		}

		// The day labels are fixed strings. m_textDayLast is the Type1 or Type2 label picked in
		// Init.
		m_textDayBase.Text = "DAY 1";
		m_textDayDaily.Text = "DAY 2";
		m_textDayLast.Text = "DAY 15";

		m_textDayBase.SetColor(SpecialPackageInfo.COLOR_DAY);
		m_textDayDaily.SetColor(SpecialPackageInfo.COLOR_DAY);
		m_textDayLast.SetColor(SpecialPackageInfo.COLOR_DAY);
	}

	private void UpdateUI()
	{
	}

	/// <summary>
	/// An icon that already has a UIButton is moved to the Show_Input layer and retargeted.
	/// Otherwise, a PackedSprite icon gets a child "BUTTON" on the Hide_Input layer, sized to the
	/// sprite, using its material, and placed 0.1 in front. An icon with neither gets no handler.
	/// </summary>
	private void FindAndSetButton(GameObject go, string invokeMethodStr)
	{
		UIButton btn = go.GetComponent<UIButton>();
		if(btn == null)
		{
			PackedSprite sprite = go.GetComponent<PackedSprite>();
			if (sprite != null)	//Sprite
			{
				GameObject button = new GameObject("BUTTON");
				btn = button.AddComponent<UIButton>();
				UnityUtil.SetLayerRecursively(button.transform, UnityLayer.Hide_Input);
				btn.transform.parent = go.transform;
				btn.SetCustomMeshResize3x3();
				btn.SetSize(sprite.width, sprite.height);
				TransformUtil.LocalPosition(btn.transform, 0f, 0f, -0.1f);
				
				btn.GetComponent<Renderer>().material = sprite.GetComponent<Renderer>().material;
				btn.scriptWithMethodToInvoke = this;
				btn.methodToInvoke = invokeMethodStr;
			}
		}
		else
		{
			UnityUtil.SetLayerRecursively(btn.transform, UnityLayer.Show_Input);
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = invokeMethodStr;
		}
	}

	/// <summary>
	/// The handlers are reached by name through methodToInvoke. Each reads a fixed list index and
	/// does nothing when the list is too short.
	/// </summary>
	private void OnBaseItem()
	{
		if (m_data.m_listBase_ItemInfo.Count > 0)
		{
			PackageSpecialProductItemInfo item = m_data.m_listBase_ItemInfo[0];
			OnItemInfo(item.m_strItemID, item.m_iNumber);
		}
	}

	private void OnBaseItem2()
	{
		if (m_data.m_listBase_ItemInfo.Count > 1)
		{
			PackageSpecialProductItemInfo item = m_data.m_listBase_ItemInfo[1];
			OnItemInfo(item.m_strItemID, item.m_iNumber);
		}
	}

	private void OnDailyItem()
	{
		if (m_data.m_listDaily_ItemInfo.Count > 0)
		{
			PackageSpecialProductItemInfo item = m_data.m_listDaily_ItemInfo[0];
			OnItemInfo(item.m_strItemID, item.m_iNumber);
		}
	}

	private void OnLastItem()
	{
		if (m_data.m_listLast_ItemInfo.Count > 0)
		{
			PackageSpecialProductItemInfo item = m_data.m_listLast_ItemInfo[0];
			OnItemInfo(item.m_strItemID, item.m_iNumber);
		}
	}

	private void OnLastItem2()
	{
		if (m_data.m_listLast_ItemInfo.Count > 1)
		{
			PackageSpecialProductItemInfo item = m_data.m_listLast_ItemInfo[1];
			OnItemInfo(item.m_strItemID, item.m_iNumber);
		}
	}

	/// <summary>
	/// While m_popupDetail holds a popup, further taps are ignored. For reels and rods the shown
	/// count is replaced by the item's max duration: a rod granted once shows its m_iMaxDuration
	/// instead of 1.
	/// </summary>
	private void OnItemInfo(string itemID, int count)
	{
		if (m_popupDetail != null)
			return;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		m_popupDetail = PopupItemDetailCamera.Instantiate();
		if (GameData.IsReel(itemID))
		{
			count = GameData.GetItemReel(itemID).m_iMaxDuration;
		}
		else if (GameData.IsRod(itemID))
		{
			count = GameData.GetItemRod(itemID).m_iMaxDuration;
		}
		m_popupDetail.Show(itemID, count);
		
		m_popupDetail.m_listForGacha.gameObject.SetActive(true);		
	}

	/// <summary>
	/// Gold and cash IDs (either variant) get their own colors; every other item gets COLOR_ITEM.
	/// </summary>
	private Color GetItemColor(string strItemID)
	{
		if (GameData.IsGold(strItemID) || GameData.IsGold2(strItemID))
		{
			return SpecialPackageInfo.COLOR_GOLD;
		}
		else if (GameData.IsCash(strItemID) || GameData.IsCash2(strItemID))
		{
			return SpecialPackageInfo.COLOR_CASH;
		}
		else
		{
			return SpecialPackageInfo.COLOR_ITEM;
		}
	}

	/// <summary>
	/// Colors the text through its renderer material's "_Color" property. In Unity,
	/// Renderer.material gives this renderer its own material instance, so other texts are not
	/// tinted.
	/// </summary>
	private void SetTextShaderColor(SpriteText obj, Color c)
	{
		Renderer r = obj.GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			r.material.SetColor("_Color", c);
		}
	}

	/// <summary>
	/// Item names are filled in only when there are at least two last items; otherwise both
	/// placeholders receive empty strings.
	/// </summary>
	private void OnToolTip()
	{
		string strItem1 = string.Empty;
		string strItem2 = string.Empty;

		if (m_data.m_listLast_ItemInfo.Count > 1)
		{
			strItem1 = Localization.Get(m_data.m_listLast_ItemInfo[0].m_strItemID);
			strItem2 = Localization.Get(m_data.m_listLast_ItemInfo[1].m_strItemID);
		}

		PopupTooltipCamera popup = PopupTooltipCamera.Show( Localization.Get("#DAILY_PACKAGE_TOOLTIP", strItem1, strItem2));
		if( popup != null )
		{	
			// With textSpace 55 the offset is x = -27.5 - 5 = -32.5, and y is minus half the popup
			// image height, which places the popup below and to the left of the tooltip button.
			float textSpace = 55.0f;
			float x = (-textSpace / 2.0f) - 5.0f;
			float y = -popup.m_img.height / 2.0f;
			popup.SetTextSize(4.0f, textSpace);
			popup.SetPosition(m_btnToolTip.transform, new Vector3(x, y, -10));
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		}
	}

	/// <summary>
	/// Prefixes the amount with "x", so 5 becomes "x5".
	/// </summary>
	private string GetAmountstr(int amount)
	{
		StringBuilder sb = new StringBuilder("x");
		sb.Append(amount);

		return sb.ToString();
	}

	/// <summary>
	/// Sets the size on both the sprite and the button when present, then scales the object to 0.8,
	/// so a LARGE icon of 17 ends up 13.6 in its parent's space.
	/// </summary>
	private void IconResize(GameObject go, float w, float h)
	{
		PackedSprite s = go.GetComponent<PackedSprite>();
		UIButton b = go.GetComponent<UIButton>();

		if (s != null)
		{
			s.SetSize(w, h);
		}
		if (b != null)
		{
			b.SetSize(w, h);
		}
		go.transform.localScale = new Vector3(0.8f,0.8f,1f);
	}

	/// <summary>
	/// Only rods, reels, lines and lures have a grade. For any other item the grade manager is
	/// hidden and grade stays 0, which callers use to hide the outline background.
	/// </summary>
	private void ApplyItemGrade(CommonGradeManager manager, CommonGradeAnchor anchor, string itemID, out int grade)
	{
		bool support = true;
		grade = 0;

		if (GameData.IsRod(itemID))
		{
			grade = GameData.GetItemRod(itemID).m_iGrade;
		}
		else if (GameData.IsReel(itemID))
		{
			grade = GameData.GetItemReel(itemID).m_iGrade;
		}
		else if (GameData.IsLine(itemID))
		{
			grade = GameData.GetItemLine(itemID).m_iGrade;
		}
		else if (GameData.IsLure(itemID))
		{
			grade = GameData.GetItemLure(itemID).m_iGrade;
		}
		else
		{
			support = false;
		}

		if (support) {
			manager.SetGrade (anchor, grade, false);
		} else {
			manager.gameObject.SetActive (false);
		}
	}
}

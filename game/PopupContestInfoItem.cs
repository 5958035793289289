/*
 * Fills one row of the contest reward list: a rank badge or rank text, a gold or cash prize, and
 * an optional item with a grade color and an icon. Init stores the reward, and SetRewardInfoText
 * then copies the item ID and count, picks the grade color and currency, and starts the icon load;
 * SetRank then chooses the badge. Icon loads are keyed to this component, and they are cancelled
 * before each new load and when the row is destroyed.
 */
using UnityEngine;

public class PopupContestInfoItem : MonoBehaviour
{
	public GameObject m_objGold = null;
	public GameObject m_objCash = null;
	public GameObject[] m_arrRankIcon = null;
	private Transform m_tmItemPos = null;

	public UIButton m_btnItemInfo = null;

	public PackedSprite m_imgItemGrade = null;

	public SpriteText m_textRank = null;
	public SpriteText m_textRewardTag = null;
	public SpriteText m_textItemCount = null;
	public SpriteText m_textBonusPrice = null;
	public SpriteText m_textPlus = null;

	private FishingContestReward m_rewardData = null;
	private int m_index = 0;

	// for load icon
	private string m_strItemId = null;
	/// <summary>
	/// Copied from the reward in SetRewardInfoText and reused by LoadItemIcon and OnItemInfo.
	/// </summary>
	private int m_iItemCount = 0;

	void Start()
	{
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		// Cancels any pending icon load so that its callback does not run for a destroyed row.
		ItemLoader.CancelLoadIcon(this);
	}

	public void Init(FishingContestReward data)
	{
		m_rewardData = data;

		string rewardTag = Localization.Get("#CashPrize");
		m_textRewardTag.LocalizedText = rewardTag + " :";
		Localization.ResizeMultilineLocalizedText(m_textRewardTag, rewardTag + " : ");

		// Makes this component the target of the item info button.
		m_btnItemInfo.scriptWithMethodToInvoke = this;
		SetRewardInfoText();
		SetRank();
	}

	void SetRank()
	{
		// All badges are cleared first, so at most one shows.
		for (int i = 0; i < m_arrRankIcon.Length; ++i)
			m_arrRankIcon[i].SetActive(false);

		int ranking = 0;
		int.TryParse(m_rewardData.m_strRanking, out ranking);
		// Ranks 1 to 3 show the badge at indexes 0 to 2 with blank text; "2" shows badge 1. Any
		// other rank, including text that fails to parse and leaves ranking at 0, shows the raw
		// ranking string.
		if (ranking > 0 && ranking < 4)
		{
			int index = Mathf.Max(0, ranking - 1);
			m_arrRankIcon[index].SetActive(true);
			m_textRank.LocalizedText = string.Empty;
		}
		else
		{
			m_textRank.LocalizedText = m_rewardData.m_strRanking;
		}
	}

	public void LoadItemIcon()
	{
		// No load happens without a reward, when the reward ID is "0", or when no item ID has been
		// copied yet; SetRewardInfoText copies it before calling this.
		if (m_rewardData == null || m_rewardData.m_strID == "0" || m_strItemId == null || m_strItemId == string.Empty)
			return;

		// The earlier load for this row is cancelled, so only the latest callback attaches an
		// icon.
		ItemLoader.CancelLoadIcon(this);

		ItemLoader.LoadIcon(this, m_strItemId, delegate(IconLoadResult result)
		{
			GameObject go = result.go;
			if ((bool)go)
			{
				Transform tf = go.transform;
				// The icon is parented to the grade frame, placed slightly in front at z -0.1 and
				// scaled to 0.53.
				tf.parent = m_imgItemGrade.transform;

				Vector3 tmPos = Vector3.zero;
				tmPos.z = -0.1f;

				tf.localPosition = tmPos;
				tf.localScale = new Vector3(0.53f, 0.53f, 0.53f);
				UnityUtil.ScanChildrenOfUIListItem(go);
			}
		}, true);
	}

	private void SetRewardInfoText()
	{
		if (m_rewardData == null)
			return;

		m_strItemId = m_rewardData.m_strItemID;
		m_iItemCount = m_rewardData.m_iItemCount;

		Material mat = m_textItemCount.gameObject.GetComponent<Renderer>().material;
		mat.SetColor("_Color", Color.white);
		mat.SetColor("_OutlineColor", Color.black);

		m_textItemCount.Text = "x" + m_iItemCount;

		int gold = m_rewardData.m_iGold;
		int cash = m_rewardData.m_iCash;
		int iGrade = 0;

		// With no item or a zero count, the plus sign is cleared and the item button is hidden.
		if (m_strItemId == null || m_strItemId == string.Empty || m_iItemCount == 0)
		{
			m_textPlus.LocalizedText = string.Empty;
			UnityUtil.SetLayerRecursively(m_btnItemInfo.gameObject, UnityLayer.Hide);
		}
		else
		{
			// The grade is looked up by item type (rod, lure, line or reel); any other item keeps
			// grade 0 for its color.
			if (GameData.IsRod(m_strItemId))
				iGrade = GameData.GetItemRod(m_strItemId).m_iGrade;
			else if (GameData.IsLure(m_strItemId))
				iGrade = GameData.GetItemLure(m_strItemId).m_iGrade;
			else if (GameData.IsLine(m_strItemId))
				iGrade = GameData.GetItemLine(m_strItemId).m_iGrade;
			else if (GameData.IsReel(m_strItemId))
				iGrade = GameData.GetItemReel(m_strItemId).m_iGrade;

			m_imgItemGrade.Color = ShopInfo.GetGradeColor(iGrade);
		}

		// Gold wins when both amounts are positive; when neither is positive, the prize text and
		// icons are left unchanged.
		if (gold > 0)
		{
			m_textBonusPrice.LocalizedText = Localization.GetRealCurrency(gold);
			m_textBonusPrice.Color = ShopInfo.colorGold_OnDarkBG;
			m_objGold.SetActive(true);
			m_objCash.SetActive(false);
		}
		else if (cash > 0)
		{
			m_textBonusPrice.LocalizedText = Localization.GetRealCurrency(cash);
			m_textBonusPrice.Color = ShopInfo.colorCash_OnDarkBG;
			m_objGold.SetActive(false);
			m_objCash.SetActive(true);
		}

		LoadItemIcon();
	}

	public void OnItemInfo()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(m_strItemId, m_iItemCount);
	}
}

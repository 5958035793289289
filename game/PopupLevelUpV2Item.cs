/*
 * Builds one reward cell for the level-up popups. Each initializer stores the item id and count,
 * binds the cell's button to this component and calls LoadRewardItem, which parents the icon
 * either to the no-background anchor or to the grade-colored background and tints that background.
 * The initializer then fills one of the two count labels. OnItemInfo later passes the stored id
 * and count to the item detail popup, so the count an initializer leaves in m_iItemCnt is what the
 * detail view shows. Icon loads are asynchronous, and OnDestroy cancels any load still pending.
 */
using UnityEngine;

/// <summary>
/// One reward cell that loads the icon, sets the background color and count text, and opens the
/// detail view when tapped.
/// </summary>
public class PopupLevelUpV2Item : MonoBehaviour 
{
	public UIButton			m_btnItem;
	public SpriteRoot		m_imgItemBG;
	public Transform		m_tmNoneBGItemPos;
	public SpriteText		m_textItemCount1;
	public SpriteText		m_textItemCount2;
	public SpriteText		m_textItemNotice;

	/// <summary>
	/// Every initializer overwrites both fields. For gear, the initializers can replace the count
	/// with maximum durability.
	/// </summary>
	string		m_strItemId = "Ie_9996_01";
	int			m_iItemCnt = 10;

	public PopupLevelUpV2Item()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Differs from Init: lines and lures count as gear here too, and non-repairable gear shows
	/// "x{0}" with no space. The count is replaced only for repairable gear. Pearls and full energy
	/// get no special case.
	/// </summary>
	public void InitForDrop(string strItemId, int iItemCnt)
	{
		m_strItemId = strItemId;
		m_iItemCnt = iItemCnt;

		m_btnItem.scriptWithMethodToInvoke = this;
		m_btnItem.Transitions = UnityUtil.DefaultButtonAnimation();

		// load icon
		if (GameData.IsGold(strItemId) ||
			GameData.IsCash(strItemId) ||
			GameData.IsEnergy(strItemId))
		{
			LoadRewardItem(strItemId, m_tmNoneBGItemPos);

			// Gold, cash and energy icons sit outside the grade background, and their button
			// ignores raycasts, so they have no detail view.
			UnityUtil.SetLayerRecursively(m_btnItem.transform, UnityLayer.Show_NoInput);
		}
		else
		{
			// Graded items show their count on the first label, so the second label is hidden.
			m_textItemCount2.gameObject.SetActive(false);

			LoadRewardItem(strItemId, m_imgItemBG.transform);
		}

		// item name & count
		ShopItemData rodinfo = ShopItemData.Create(m_strItemId);

		if (GameData.IsRod(m_strItemId) ||
			GameData.IsReel(m_strItemId) ||
			GameData.IsLine(m_strItemId) ||
			GameData.IsLure(m_strItemId))
		{
			m_textItemCount1.OutlineTextColor = Color.white;
			m_textItemCount1.OutlineLineColor = Color.black;

			// Repairable gear stores maximum durability as the count so the detail view matches
			// the "max/max" label.
			if (rodinfo.m_bRepairable)
			{
				m_textItemCount1.Text = string.Format("{0}/{1}", rodinfo.m_iMaxDuration, rodinfo.m_iMaxDuration);
				m_iItemCnt = rodinfo.m_iMaxDuration;
			}
			else
			{
				m_textItemCount1.Text = string.Format("x{0}", m_iItemCnt);
			}
		}
		else
		{
			m_textItemCount1.gameObject.SetActive(false);
			m_textItemCount2.Text = string.Format("x {0}", iItemCnt);
		}
	}

	/// <summary>
	/// Two-argument form, used for the basic rewards. Rods and reels always store maximum
	/// durability as the count, whether or not they are repairable.
	/// </summary>
	public void Init(string strItemId, int iItemCnt)
	{
		m_strItemId = strItemId;
		m_iItemCnt = iItemCnt;

		m_btnItem.scriptWithMethodToInvoke = this;
		m_btnItem.Transitions = UnityUtil.DefaultButtonAnimation();

		// load icon
		if (GameData.IsGold(strItemId) ||
			GameData.IsCash(strItemId) ||
			GameData.IsEnergy(strItemId))
		{
			LoadRewardItem(strItemId, m_tmNoneBGItemPos);
			UnityUtil.SetLayerRecursively(m_btnItem.transform, UnityLayer.Show_NoInput);
		}
		else
		{
			m_textItemCount2.gameObject.SetActive(false);
			LoadRewardItem(strItemId, m_imgItemBG.transform);
		}

		// Pearls show no count text at all.
		if (GameData.IsPearl(strItemId))
		{
			m_textItemCount1.gameObject.SetActive(false);
			m_textItemCount2.gameObject.SetActive(false);
		}
		else
		{
			// item name & count
			ShopItemData rodinfo = ShopItemData.Create(m_strItemId);

			if (GameData.IsRod(m_strItemId) ||
				GameData.IsReel(m_strItemId))
			{
				m_textItemCount1.OutlineTextColor = Color.white;
				m_textItemCount1.OutlineLineColor = Color.black;

				m_iItemCnt = rodinfo.m_iMaxDuration;

				if (rodinfo.m_bRepairable)
				{
					m_textItemCount1.Text = string.Format("{0}/{1}", rodinfo.m_iMaxDuration, rodinfo.m_iMaxDuration);
				}
				else
				{
					m_textItemCount1.Text = string.Format("{0}", rodinfo.m_iMaxDuration);
				}

			}
			else if (strItemId == "Ie_9996_01" && iItemCnt == UserInfo.FullEnergy)
			{
				// "MAX" appears only when the id matches this literal and the count equals
				// UserInfo.FullEnergy exactly. For example, one less than full shows as "x N".
				m_textItemCount2.Text = "MAX";
			}
			else
			{
				m_textItemCount2.Text = string.Format("x {0}", iItemCnt);
			}
		}
	}

	/// <summary>
	/// Three-argument form. An empty notice behaves like the two-argument Init. A non-empty notice
	/// on the energy id with count 0 shows the notice in place of a count.
	/// </summary>
	public void Init(string strItemId, int iItemCnt, string strItemNotice)
	{
		m_strItemId = strItemId;
		m_iItemCnt = iItemCnt;

		m_btnItem.scriptWithMethodToInvoke = this;
		m_btnItem.Transitions = UnityUtil.DefaultButtonAnimation();

		if (GameData.IsGold(strItemId) ||
			GameData.IsCash(strItemId) ||
			GameData.IsEnergy(strItemId))
		{
			LoadRewardItem(strItemId, m_tmNoneBGItemPos);
			UnityUtil.SetLayerRecursively(m_btnItem.transform, UnityLayer.Show_NoInput);
		}
		else
		{
			m_textItemCount2.gameObject.SetActive(false);
			LoadRewardItem(strItemId, m_imgItemBG.transform);
		}

		if (GameData.IsPearl(strItemId))
		{
			m_textItemCount1.gameObject.SetActive(false);
			m_textItemCount2.gameObject.SetActive(false);
		}
		else
		{
			// item name & count
			ShopItemData rodinfo = ShopItemData.Create(m_strItemId);

			if (GameData.IsRod(m_strItemId) ||
				GameData.IsReel(m_strItemId))
			{
				m_textItemCount1.OutlineTextColor = Color.white;
				m_textItemCount1.OutlineLineColor = Color.black;

				m_iItemCnt = rodinfo.m_iMaxDuration;

				if (rodinfo.m_bRepairable)
				{
					m_textItemCount1.Text = string.Format("{0}/{1}", rodinfo.m_iMaxDuration, rodinfo.m_iMaxDuration);
				}
				else
				{
					m_textItemCount1.Text = string.Format("{0}", rodinfo.m_iMaxDuration);
				}

			}
			else if (strItemId == "Ie_9996_01" && iItemCnt == UserInfo.FullEnergy && strItemNotice == string.Empty)
			{
				m_textItemCount2.Text = "MAX";
			}
			else if (strItemId == "Ie_9996_01" && iItemCnt == 0 && strItemNotice != string.Empty)
			{
				// The notice applies only when the count is exactly 0. A notice with any other
				// count falls through to "x N". A null notice is not equal to string.Empty, so it
				// counts as non-empty here.
				m_textItemNotice.LocalizedText = strItemNotice;
				m_textItemCount2.LocalizedText = string.Empty;
			}
			else
			{
				m_textItemCount2.Text = string.Format("x {0}", iItemCnt);
			}
		}
	}

	void LoadRewardItem(string strItemId, Transform tmParent)
	{
		// One icon per cell: a new load cancels the one still pending.
		ItemLoader.CancelLoadIcon(this);
		// The callback may run after this method returns. It captures strItemId and tmParent, so
		// the icon is parented where this call asked.
		ItemLoader.LoadIcon(this, strItemId, delegate(IconLoadResult result) 
		{
			// icon
			GameObject createObject = result.go;
			if (createObject != null)
			{
				createObject.transform.parent = tmParent;
				Transform t = createObject.transform;

				if (GameData.IsCash(strItemId))
				{
					// Scale depends on the item type; anything not listed, such as rods and reels,
					// uses 0.65.
					t.localScale = new Vector3(0.55f, 0.55f, 0.55f);
				}
				else if (GameData.IsGold(strItemId))
				{
					t.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
				else if (GameData.IsEnergy(strItemId))
				{
					t.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
				else if (GameData.IsLure(strItemId))
				{
					t.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
				else if (GameData.IsLine(strItemId))
				{
					t.localScale = new Vector3(0.58f, 0.58f, 0.58f);
				}
				else if (GameData.IsEtc(strItemId))
				{
					t.localScale = new Vector3(0.55f, 0.55f, 0.55f);
				}
				else if (GameData.IsPearl(strItemId))
				{
					t.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				}
				else
				{
					t.localScale = new Vector3(0.65f, 0.65f, 0.65f);
				}

				// The icon is centered on its parent at z -0.1, whatever its scale.
				t.localPosition = new Vector3(0, 0, -0.1f);
			}
		}, 
		true
		);
		
		// The background is tinted at once, without waiting for the icon to arrive. Gold, cash and
		// energy use white; graded items use their grade color.
		if (GameData.IsGold(strItemId) || GameData.IsCash(strItemId) || GameData.IsEnergy(strItemId))
		{
			m_imgItemBG.Color = Color.white;
		}
		else if (GameData.IsPearl(strItemId))
		{
			// Pearls always use the grade 0 background color.
			m_imgItemBG.Color = ShopInfo.GetGradeColor(0);
		}
		else
		{
			ShopItemData rodinfo = ShopItemData.Create(strItemId);
			m_imgItemBG.Color = ShopInfo.GetGradeColor(rodinfo.m_iGrade);
		}
	}

	void OnItemInfo()
	{
		if (D.L) Debug.Log ("OnItemInfo()");		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemDetailCamera p = PopupItemDetailCamera.Instantiate();
		// Passes m_iItemCnt, so gear shows the durability an initializer stored. The third and
		// fourth arguments are fixed at 0 and an empty string.
		p.Show(m_strItemId, m_iItemCnt, 0, string.Empty, Box.MyKit);

	}

	void OnDestroy()
	{
		// Cancels a pending icon load, so its callback cannot parent an icon under this destroyed
		// cell.
		ItemLoader.CancelLoadIcon(this);
	}
}

/*
 * Shows a panel that switches between paged material tips and the details of a rod or reel. Awake
 * gathers numbered tip strings until one is missing, and picks a starting page from a static
 * counter that advances per instance, so successive panels open on different tips. ShowDesc shows
 * the tips, and Show(data) switches to the item view: it loads the icon asynchronously and fills
 * in grade stars, name, damage and parsed options. Closing the tooltip can finish a tutorial
 * through a server event reward, and OnDestroy cancels pending icon loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PopupMatItemIndicator : MonoBehaviour
{
    public GameObject m_btnToolTips;

	// 기존옵션(설명)
	public GameObject m_objDescription;
    public GameObject m_objChar;
	public UIScrollList m_scrollListDesc;
	public SpriteText m_textDesc;
	public GameObject m_objDescPage;
	public SpriteText m_textDescPage;
	int m_iCurDescPage = 0;
	/// <summary>
	/// Shared by all instances. Awake uses it as the new instance's starting page and advances it,
	/// wrapping to 0. ResetPageNumber sets it back to 0.
	/// </summary>
	static int ms_iStartDescPageNum = 0;


	// 비장옵션 알림
	public SpriteRoot m_imgBGFrame;
	public GameObject m_objBGItem;
	public Transform m_tmItem;
	public Transform m_tmStar;
	public GameObject[] m_objStars;

	public GameObject m_objBGOptions;
    public UIScrollList m_scrollListOption;
    public SpriteText m_textItemName;
    public SpriteText m_textItemDamage;
    public UIListItemContainer[] m_itemOptions;

	GameObject m_objIcon = null;
	static Color colorOptionEquipped = new Color(2.0f / 255.0f, 212.0f / 255.0f, 246.0f / 255.0f);

	public Transform m_tmBtnTooltip;

	bool m_bShowItemData = false;
	/// <summary>
	/// True shows the item frame and hides the description, and false does the reverse. Set the
	/// property, not the field, so both objects stay in step.
	/// </summary>
	bool bShowItemData
	{
		get { return m_bShowItemData; }
		set
		{
			m_bShowItemData = value;
			if (value)
			{
				m_imgBGFrame.gameObject.SetActive(true);
				m_objDescription.SetActive(false);
			}
			else
			{
				m_imgBGFrame.gameObject.SetActive(false);
				m_objDescription.SetActive(true);
			}
		}
	}

    public void ShowDesc()
    {
        bShowItemData = false;
        m_objDescPage.SetActive(true);

        Change_MaterialTip();

        ResizeDescArea();
    }

	ShopItemData m_data;
	List<RodOptionValue> m_listOptionValue;
	public void Show(ShopItemData data)
	{
		if (data == null)
			return;

		if (D.L) Debug.Log("Show");

		bShowItemData = true;


		// An icon left from a previous Show is unregistered from its panel and destroyed before
		// the new one loads.
		if (m_objIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}

		m_data = data;
		CreateIcon(data.m_strItemID);

		if (GameData.IsRod(data.m_strItemID))
		{
			ItemRodData itemData = GameData.GetItemRod(data.m_strItemID);
			SetStarByGrade(itemData.m_iGrade);
		}
		else if (GameData.IsReel(data.m_strItemID))
		{
			ItemReelData itemData = GameData.GetItemReel(data.m_strItemID);
			SetStarByGrade(itemData.m_iGrade);
		}
		else
		{
			SetStarByGrade(1);
		}

		SetNameAndOptions();
	}

	void CreateIcon(string strItemID)
	{
		// The callback runs when loading finishes and only then sets m_objIcon. The icon sits
		// under m_tmItem, slightly in front at z -0.1, with its sprite sized 12x12. A null result
		// leaves m_objIcon null.
		ItemLoader.LoadIcon(this, strItemID, delegate(IconLoadResult result)
		{
			m_objIcon = result.go;
			if (m_objIcon != null)
			{
				m_objIcon.transform.parent = m_tmItem;
				m_objIcon.transform.localPosition = new Vector3(0, 0, -0.1f);
				m_objIcon.transform.localScale = Vector3.one;

				SpriteRoot sr = m_objIcon.GetComponent(typeof(SpriteRoot)) as SpriteRoot;
				if (sr != null)
				{
					sr.SetSize(12, 12);
				}

				UnityUtil.AddSubjectOnParentPanel(m_objIcon);
			}
		}, true);
	}

	/// <summary>
	/// Shows the first grade stars out of five. For example, grade 3 shows stars 0 to 2 and hides 3
	/// and 4. m_objStars needs at least five entries.
	/// </summary>
	void SetStarByGrade(int grade)
	{
		for (int i = 0; i < 5; i++)
		{
			if (i < grade)
			{
                UnityUtil.SetLayerRecursively(m_objStars[i], UnityLayer.Show_NoInput);
			}
			else
			{
                UnityUtil.SetLayerRecursively(m_objStars[i], UnityLayer.Hide);
			}
		}
	}

	void SetNameAndOptions()
	{
		m_textItemName.LocalizedText = GameData.LocalizationRodFullName(m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_strRodOption, m_data.m_iEvoGrade);

        Vector3 vPos = m_textItemName.transform.localPosition;
        // Sets x to minus half the text's width; a 40-wide name goes to x = -20.
        vPos.x = -m_textItemName.TotalWidth * 0.5f;
        m_textItemName.transform.localPosition = vPos;

		// Damage stays 0 for items that are neither rods nor reels.
		int iDamage = 0;
		if (GameData.IsRod(m_data.m_strItemID))
		{
			ItemRodData itemData = GameData.GetItemRod(m_data.m_strItemID);
			iDamage = GameData.GetEvolutionTotalDamage(GameData.GetUpgradeDamage(itemData, m_data.m_iUpgrade), m_data.m_iEvoGrade);
		}
		else if (GameData.IsReel(m_data.m_strItemID))
		{
			ItemReelData itemData = GameData.GetItemReel(m_data.m_strItemID);
			iDamage = GameData.GetEvolutionTotalDamage(GameData.GetUpgradeDamage(itemData, m_data.m_iUpgrade), m_data.m_iEvoGrade);
		}
		m_textItemDamage.LocalizedText = string.Format("{0} {1}", Localization.Get("#S7_MyInfo_RodDamage"), iDamage);

		m_listOptionValue = GameData.ParsingRodOption(m_data.m_strRodOption);
		if(D.L)Debug.Log("SetNameAndOptions - " + m_data.m_strRodOption + " " + m_listOptionValue.Count);

        Color c = colorOptionEquipped;

		// Slots with an index below the parsed option count are shown, colored and labeled, and
		// the rest are hidden. A slot is added to the scroll list only when its parent is not
		// named Mover.
		for(int i = 0; i < m_itemOptions.Length; i++)
		{
			if (i < m_listOptionValue.Count)
			{
				RodOptionValue optionValue = m_listOptionValue[i];

                UnityUtil.SetLayerRecursively(m_itemOptions[i], UnityLayer.Show_NoInput);
                m_itemOptions[i].spriteText.Color = c;
                m_itemOptions[i].Text = GameData.LocalizationRodOptionNameValue(optionValue);
                if (m_itemOptions[i].transform.parent.gameObject.name != "Mover")
                {
                    m_scrollListOption.AddItem(m_itemOptions[i]);
                }
			}
			else
			{
                UnityUtil.SetLayerRecursively(m_itemOptions[i], UnityLayer.Hide);
			}
		}

        m_scrollListOption.ScrollListTo(0);
        m_scrollListOption.UpdateCamera();
	}

    void ResizeDescArea()
    {
        float height = m_textDesc.TotalHeight;

        if (D.L) Debug.Log(height);

        // The viewable height follows the text height but is capped at 36, so shorter text shrinks
        // the area.
        if (height > 36) height = 36;

        m_scrollListDesc.viewableArea = new Vector2(m_scrollListDesc.viewableArea.x, height);
        m_scrollListDesc.UpdateCamera();
    }

	GameObject m_objTutBlackScreen;
	GameObject m_objTutArrow;
	/// <summary>
	/// Puts the tooltip button one unit in front of the tutorial black screen in z, and loads an
	/// arrow 3 units to its left, rotated 90 degrees.
	/// </summary>
	public void SetTutorial(GameObject objBlackScreen)
	{
		m_objTutBlackScreen = objBlackScreen;

		Vector3 pos = m_tmBtnTooltip.position;
		pos.z = m_objTutBlackScreen.transform.position.z - 1;
		m_tmBtnTooltip.position = pos;

		pos = m_tmBtnTooltip.localPosition;
		pos.x -= 3;
		m_objTutArrow = UnityUtil.LoadArrow(m_tmBtnTooltip.parent, pos, Quaternion.Euler(0, 0, 90));
	}

	public void OnToolTip()
	{
		GameObjectUtil.SmartActive(m_objTutArrow, false);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string strDesc = Localization.Get("#Evolution_MateralHelp");
		PopupTooltipCamera p = GParticleCamera.ShowToolTip(strDesc, m_btnToolTips.transform, TextAnchor.MiddleRight);
		// If the evolution tutorial is not yet complete when the tooltip closes, the black screen
		// is hidden and the tutorial event reward is requested. The response records the event as
		// entered and refreshes the shop detail UI.
		p.m_delHide = delegate()
		{
			if (PopupItemEvolutionCamera.IsCompleteTutorial() == false)
			{
				m_objTutBlackScreen.SetActive(false);
				FishingReqEventReward req = new FishingReqEventReward();
				req.m_strEventID = "EV_TUT_EVO";
				req.m_bDoNotSessionClear = true;
				PhpManager.Instance.SendRequest(req, delegate(FishingResEventReward res)
				{
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
					PopupShopV7Camera.Instance.m_detail.UpdateUI();
				});
			}
		};
	}

	List<string> m_listMaterialTips = new List<string>();
	/// <summary>
	/// Corrects the index by one list length, matching the prev and next buttons, which move by
	/// one. With 3 tips, -1 becomes 2 and shows "3/3", and 3 becomes 0 and shows "1/3".
	/// </summary>
	void Change_MaterialTip()
	{
		if (m_iCurDescPage < 0)
		{
			m_iCurDescPage += m_listMaterialTips.Count;
		}
		else if (m_iCurDescPage >= m_listMaterialTips.Count)
		{
			m_iCurDescPage -= m_listMaterialTips.Count;
		}

		m_textDesc.Text = m_listMaterialTips[m_iCurDescPage];

		m_textDescPage.Text = (m_iCurDescPage + 1) + "/" + m_listMaterialTips.Count;
		ResizeDescArea();
	}

	void OnDescPrevPage()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_iCurDescPage--;
		Change_MaterialTip();
	}

	void OnDescNextPage()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_iCurDescPage++;
		Change_MaterialTip();
	}

	public static void ResetPageNumber()
	{
		ms_iStartDescPageNum = 0;
	}

	/// <summary>
	/// Collects tips with two-digit numbered keys starting at 01, stopping at the first missing
	/// key. If 01 to 05 exist and 06 does not, the list has five tips.
	/// </summary>
	void Awake()
	{
        bool bExists = true;
        int iTipNumber = 1;
        while (bExists)
        {
            string strLocal = string.Format("#Evolution_NpcNotice_{0:00}", iTipNumber);
            if (Localization.IsExists(strLocal))
            {
                m_listMaterialTips.Add(Localization.Get(strLocal));
            }
            else
            {
                bExists = false;
                break;
            }

            iTipNumber++;
        }

        UnityUtil.SetButtonScript(this);

		// With 3 tips, successive instances start on pages 0, 1, 2, 0 and so on.
		m_iCurDescPage = ms_iStartDescPageNum;
		ms_iStartDescPageNum++;
		if (ms_iStartDescPageNum >= m_listMaterialTips.Count)
		{
			ms_iStartDescPageNum = 0;
		}
	}

	void Start () { }
	void Update () { }

    void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}

/*
 * Drives one pearl socket slot. An empty slot shows a tinted placeholder icon and a blinking
 * "#EquipPossible" label; a filled slot shows the pearl's icon and grade. Clicks are reported
 * through m_delPearlSlot with the slot's info and index. Icons load asynchronously through
 * ItemLoader, each load first tears down the previous icon, and OnDisable cancels pending loads. A
 * UIMarkProxy pulls evolution and main-pearl mark data from two callbacks registered in Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupShopPearlSlotBtn : MonoBehaviour
{
	public delegate void DelegateOnPearlSlot(EquipSocketItemInfo info, int iSlotIndex);

	public UIButton m_btnBG;

	public SpriteText m_textEquipPossible;

	private GameObject m_objIcon;

	private EquipSocketItemInfo m_info;

	public int m_iSlotIndex;

	public CommonGradeManager m_gradeManager;

	public DelegateOnPearlSlot m_delPearlSlot;

	private UIMarkProxy m_markProxy;

	private bool m_bEnableTextAni = true;

	private LoopAnimation m_aniAlpha = new LoopAnimation(1.5f);

	/// <summary>
	/// Tint for the placeholder icon while the slot is empty.
	/// </summary>
	private Color ColorDefaultIcon = new Color(42f / 255f, 95f / 255f, 85f / 255f);

	private Color ColorEquipText = new Color(221f / 255f, 1f, 228f / 255f);

	private UIMarkProxyData m_mpDataEvo = new UIMarkProxyData();

	private UIMarkProxyData m_mpDataMain = new UIMarkProxyData();

	/// <summary>
	/// Puts the slot into the same empty state as SetPearlInfo(null) and wires the mark callbacks
	/// before any info arrives.
	/// </summary>
	private void Awake()
	{
		m_markProxy = new UIMarkProxy(m_btnBG.transform);
		HideIcon();
		SetGradeUI(0);
		LoadDefaultIcon();
		if (m_bEnableTextAni)
		{
			m_aniAlpha.Play();
			m_textEquipPossible.Color = ColorEquipText;
			m_textEquipPossible.LocalizedText = "#EquipPossible";
		}
		m_markProxy.SetDelegateUpdateMark(UIMarkProxy.MarkType.PearlEvolution, UpdateEvolutionMark);
		m_markProxy.SetDelegateUpdateMark(UIMarkProxy.MarkType.MainPearl, UpdateMainPearlMark);
	}

	private void Start()
	{
		m_btnBG.scriptWithMethodToInvoke = this;
		// Start runs after Awake, so this grade-2 colour replaces ColorEquipText for the first
		// display.
		m_textEquipPossible.Color = ShopInfo.GetGradeColor(2);
		// Fades the label's alpha; each time it reaches 0, the loop stops and restarts after a 2
		// second pause, producing a blink.
		m_aniAlpha.SetAni(delegate(float v)
		{
			Color color = m_textEquipPossible.Color;
			color.a = v;
			m_textEquipPossible.Color = color;
			if (v <= 0f)
			{
				m_aniAlpha.Stop();
				StartCoroutine(RestartAlphaAni(2f));
			}
		});
	}

	private void Update()
	{
		if (m_bEnableTextAni)
		{
			m_aniAlpha.Update();
		}
	}

	private void OnDisable()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	private IEnumerator RestartAlphaAni(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		m_aniAlpha.Play();
	}

	public void EnableTextAni(bool bEnable)
	{
		m_bEnableTextAni = bEnable;
		if (!m_bEnableTextAni)
		{
			m_textEquipPossible.LocalizedText = string.Empty;
		}
	}

	public void SetPearlInfo(EquipSocketItemInfo info)
	{
		SetPearlInfo(info, PopupEquipDetailCamera.UIType.MyItem);
	}

	/// <summary>
	/// A null info restores the empty state and the blink. Otherwise the pearl icon loads, the
	/// grade shows and the label is cleared. Marks update only for MyItem.
	/// </summary>
	public void SetPearlInfo(EquipSocketItemInfo info, PopupEquipDetailCamera.UIType eType)
	{
		m_info = info;
		if (m_info == null)
		{
			HideIcon();
			SetGradeUI(0);
			LoadDefaultIcon();
			if (m_bEnableTextAni)
			{
				m_aniAlpha.Play();
				m_textEquipPossible.Color = ColorEquipText;
				m_textEquipPossible.LocalizedText = "#EquipPossible";
			}
			return;
		}
		LoadIcon();
		SetGradeUI(m_info.m_iGrade);
		m_aniAlpha.Stop();
		m_textEquipPossible.LocalizedText = string.Empty;
		if (eType == PopupEquipDetailCamera.UIType.MyItem)
		{
			m_markProxy.UpdateMarkAll();
		}
	}

	public void HideIcon()
	{
		if (m_objIcon != null)
		{
			m_objIcon.SetActive(false);
		}
		m_markProxy.HideMarkAll();
	}

	public void ChangeShopMode(Box eBoxState)
	{
		if (eBoxState == Box.Shop)
		{
			m_btnBG.controlIsEnabled = false;
			// In shop mode the slot becomes non-interactive and its icon is destroyed.
			UnityEngine.Object.Destroy(m_objIcon);
		}
		else
		{
			m_btnBG.scriptWithMethodToInvoke = this;
			m_btnBG.controlIsEnabled = true;
		}
	}

	private void LoadDefaultIcon()
	{
		if (m_objIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}
		// The placeholder is resized to 24, scaled 0.35 at z = -0.2 and tinted with
		// ColorDefaultIcon.
		ItemLoader.LoadIcon(this, "Ie_default_pearl", delegate(IconLoadResult result)
		{
			m_objIcon = result.go;
			if (m_objIcon != null)
			{
				m_objIcon.transform.parent = m_btnBG.transform;
				UnityUtil.ResizeIcon(m_objIcon, 24f);
				Transform transform = m_objIcon.transform;
				transform.localScale = new Vector3(0.35f, 0.35f, 1f);
				transform.localPosition = new Vector3(0f, 0f, -0.2f);
				SpriteRoot component = m_objIcon.GetComponent<SpriteRoot>();
				if (component != null)
				{
					component.Color = ColorDefaultIcon;
				}
				UnityUtil.AddSubjectOnParentPanel(m_objIcon);
			}
		}, false);
	}

	private void LoadIcon()
	{
		if (m_objIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}
		ItemLoader.LoadIcon(this, m_info.m_strItemID, delegate(IconLoadResult result)
		{
			m_objIcon = result.go;
			if (m_objIcon != null)
			{
				Transform transform = m_objIcon.transform;
				m_objIcon.transform.parent = m_btnBG.transform;
				transform.localPosition = new Vector3(0f, 0f, -0.2f);
				// Pearl icons are scaled 0.38 with no resize or tint, unlike the placeholder.
				transform.localScale = new Vector3(0.38f, 0.38f, 1f);
				UnityUtil.AddSubjectOnParentPanel(m_objIcon);
			}
		}, true);
	}

	private void SetGradeUI(int grade)
	{
		if (!(m_gradeManager == null))
		{
			m_gradeManager.SetGrade(CommonGradeAnchor.Center, grade, false);
		}
	}

	/// <summary>
	/// Shows the evolution mark at the top-right corner only when experience is exactly 100% and
	/// the grade is below 5; for example, grade 5 at 100% shows no mark.
	/// </summary>
	private UIMarkProxyData UpdateEvolutionMark()
	{
		m_mpDataEvo.Type = UIMarkProxy.MarkType.PearlEvolution;
		m_mpDataEvo.vScale = new Vector3(0.8f, 0.8f, 1f);
		m_mpDataEvo.vPos = new Vector3(m_btnBG.width * 0.4f, m_btnBG.height * 0.4f, -21f);
		bool bShow = false;
		if (m_info != null)
		{
			int jewelleryExpPercent = GameData.GetJewelleryExpPercent(m_info.m_iGrade, m_info.m_iExp);
			if (jewelleryExpPercent == 100 && m_info.m_iGrade < 5)
			{
				bShow = true;
			}
		}
		m_mpDataEvo.bShow = bShow;
		return m_mpDataEvo;
	}

	/// <summary>
	/// Shows a top-centre mark when this slot's pearl is the user's main socket item.
	/// </summary>
	private UIMarkProxyData UpdateMainPearlMark()
	{
		m_mpDataMain.Type = UIMarkProxy.MarkType.MainPearl;
		m_mpDataMain.vScale = Vector3.one * 0.9f;
		m_mpDataMain.vPos = new Vector3(0f, m_btnBG.height * 0.4f, -26f);
		bool bShow = false;
		if (m_info != null && m_info.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID)
		{
			bShow = true;
		}
		m_mpDataMain.bShow = bShow;
		return m_mpDataMain;
	}

	public void OnSlot()
	{
		// Ignored in tutorial mode. m_info is null for an empty slot, so the handler must accept
		// null.
		if (!InGameInfo.IsTutorialMode)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
			m_delPearlSlot(m_info, m_iSlotIndex);
		}
	}
}

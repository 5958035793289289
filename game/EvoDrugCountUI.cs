/*
 * Shows how many evolution drugs the player holds, premium or normal, with the matching icon,
 * label and tinted count read from UserInfo.Data. Init must run first: it records the mode, wires
 * the background button, starts the asynchronous icon loads and draws the first state. A component
 * set up as Both starts on premium, and Show switches between the two kinds. The icon callbacks
 * and UpdateUI both call SetIcon, so whichever finishes last still leaves the right icon visible.
 * Touches lock input briefly and then forward to m_delTouch.
 */
using UnityEngine;

public class EvoDrugCountUI : MonoBehaviour
{
	public SpriteText m_textRemainCount = null;
	public SpriteText m_textEvoDrugCount = null;
	public UIButton m_btnBg = null;
	public Transform m_tmImgEvoDrug = null;

	/// <summary>
	/// Called on each touch of the background button, after input is locked.
	/// </summary>
	public System.Action m_delTouch = null;

	public enum Type
	{
		Premium,
		Normal,
		Both,
	}

	Type m_type = Type.Premium;
	/// <summary>
	/// The kind currently displayed stays Premium or Normal, since Init maps Both to Premium and
	/// Show refuses Both.
	/// </summary>
	Type m_showType = Type.Premium;

	GameObject m_objImgEvoDrugPremium = null;
	GameObject m_objImgEvoDrugNormal = null;

	/// <summary>
	/// Channels are written as 0-255 values and divided into Unity's 0-1 range.
	/// </summary>
	static Color COLOR_DRUG_COUNT_PREMIUM = new Color(255/255.0f, 215/255.0f, 215/255.0f);
	static Color COLOR_DRUG_COUNT_NORMAL = new Color(221/255.0f, 255/255.0f, 216/255.0f);

	/** Functions **/
	void Start()
	{

	}

	public void Init(Type type)
	{
		m_type = type;

		m_btnBg.scriptWithMethodToInvoke = this;
		// The button calls its handler by this name, so renaming OnTouch breaks the link.
		m_btnBg.methodToInvoke = "OnTouch";

		m_textRemainCount.lineSpacing = 0.6f;

		if (type == Type.Both)
		{
			m_showType = Type.Premium;
		}
		else
		{
			m_showType = type;
		}

		LoadIcon();

		UpdateUI();
	}

	void LoadIcon()
	{
		bool isLoadPremium = (m_type == Type.Premium || m_type == Type.Both);
		// Load Icon
		if (isLoadPremium && m_objImgEvoDrugPremium == null)
		{
			ItemLoader.LoadIcon(this, "Ie_7001_01", delegate(IconLoadResult result) { // Premium Evo Drug
				m_objImgEvoDrugPremium = result.go;
				
				if (m_objImgEvoDrugPremium)
				{
					m_objImgEvoDrugPremium.transform.parent = m_tmImgEvoDrug;
					m_objImgEvoDrugPremium.transform.localPosition = Vector3.zero;
					m_objImgEvoDrugPremium.transform.localScale = Vector3.one;
				}

				// Visibility is reapplied because the icon may arrive after UpdateUI has already
				// run.
				SetIcon();
			}, true);
		}

		bool isLoadNormal = (m_type == Type.Normal || m_type == Type.Both);
		if (isLoadNormal && m_objImgEvoDrugNormal == null)
		{
			ItemLoader.LoadIcon(this, "Ie_7001_02", delegate(IconLoadResult result) { // Normal Evo Drug
				m_objImgEvoDrugNormal = result.go;
				
				if (m_objImgEvoDrugNormal)
				{
					m_objImgEvoDrugNormal.transform.parent = m_tmImgEvoDrug;
					m_objImgEvoDrugNormal.transform.localPosition = Vector3.zero;
					m_objImgEvoDrugNormal.transform.localScale = Vector3.one;
				}

				SetIcon();
			}, true);
		}
	}

	void Update()
	{

	}

	public void Show(Type type)
	{
		// Only a Both component can switch, and only to a single kind; Init(Premium) followed by
		// Show(Normal) does nothing.
		if (m_type != Type.Both || type == Type.Both)
		{
			return;
		}

		m_showType = type;
		UpdateUI();
	}

	void UpdateUI()
	{
		SetIcon();
		
		if (m_showType == Type.Premium)
		{
			m_textRemainCount.LocalizedText = "#Evolution_Adj_Premium_Remain";
			m_textEvoDrugCount.Text = "x" + Localization.GetRealCurrency(UserInfo.Data.m_iEvoDrugPremium);
			m_textEvoDrugCount.OutlineTextColor = COLOR_DRUG_COUNT_PREMIUM;
		}
		else if (m_showType == Type.Normal)
		{
			m_textRemainCount.LocalizedText = "#Evolution_Adj_Normal_Remain";
			m_textEvoDrugCount.Text = "x" + Localization.GetRealCurrency(UserInfo.Data.m_iEvoDrugNormal);
			m_textEvoDrugCount.OutlineTextColor = COLOR_DRUG_COUNT_NORMAL;
		}

		// Size and line fit are reset after each text change.
		m_textEvoDrugCount.SetCharacterSize(14.0f);
		m_textEvoDrugCount.ResizeByLineCount(1);
	}

	void SetIcon()
	{
		if (m_showType == Type.Premium)
		{
			if (m_objImgEvoDrugPremium != null)
			{
				UnityUtil.SetLayerRecursively(m_objImgEvoDrugPremium, UnityLayer.Show_NoInput);
			}
			if (m_objImgEvoDrugNormal != null)
			{
				UnityUtil.SetLayerRecursively(m_objImgEvoDrugNormal, UnityLayer.Hide);
			}
		}
		else if (m_showType == Type.Normal)
		{
			if (m_objImgEvoDrugPremium != null)
			{
				UnityUtil.SetLayerRecursively(m_objImgEvoDrugPremium, UnityLayer.Hide);
			}
			if (m_objImgEvoDrugNormal != null)
			{
				UnityUtil.SetLayerRecursively(m_objImgEvoDrugNormal, UnityLayer.Show_NoInput);
			}
		}
	}

	/** Event Handlers **/
	public void OnTouch()
	{
		if (D.L) Debug.Log("OnTouch");
		PluginManager.LockInputTimer(0.5f);

		if (m_delTouch != null)
		{
			m_delTouch();
		}
	}
}

/*
 * Shows a popup for accessory stats. It has four stat rows, the accessory's icon, a pearl-flour
 * counter, and an upgrade button that closes the popup and opens the bag. Callers get it from
 * Instantiate, call Init to build the contents, then call Show to push it onto the popup stack and
 * fade in a dark backdrop. OnClose, OnEscape and OnUpgrade all go through Hide. Its coroutine pops
 * the popup, dismisses the panel, waits for the fade to end, then destroys the object. Init also
 * uses the tutorial state to add either a pointing arrow or an upgrade mark to the button.
 */
using System.Collections;

using System.Collections.Generic;
using UnityEngine;

/**
*  @brief 특성
*/
public class PopupAbilityCamera : MonoBehaviour, IPopupCamera
{
    public	UIPanel			m_panel;				// UIPanel					: Panel contained in here

	public	SpriteRoot		m_imgBlack;				// SpriteRoot				: black image for defocus

    public UIButton m_btnUpgrade;
    public UIButton m_btnToolTip;
  
    public Transform m_tmPearlFlour;

    public Transform m_tmIconParent;
    public Transform m_tmItemParent;

    public SpriteText m_textTitle;
    public SpriteText m_textBtnOK;
    public SpriteText m_textBtnRefresh;

    /// <summary>
    /// The arrow and the upgrade mark are created on first use and then reused, so each exists at
    /// most once.
    /// </summary>
    private GameObject m_objArrow;
    private GameObject m_objUpgradeMark;
    
	private PearlFlourCountUI m_flourUI;
    private GameObject m_objItemInfoCommonUI;
    private ItemInfoCommonUI m_scriptItemInfo;
	private PopupNpcDialogCamera m_popupNpc;

    private List<PopupShopStatusItem> m_listItem = new List<PopupShopStatusItem>();

    /// <summary>
    /// Fade callback: alpha is half of v, so the fully shown backdrop is 50% black. The image is
    /// sized 1.1 times full screen and activated when showing begins, and it is deactivated once
    /// hiding ends.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow) 
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
        else if (ani == TimeAnimation.Ani.EndHide)
        {
			m_imgBlack.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// This placeholder is used until Awake builds the real animation.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	//
	// "IPopupCamera" methods

	/** escape키를 눌렀을 때 */
	public void OnEscape()
	{
        if (D.L) Debug.Log("OnEscape");
		OnClose();
	}

    void Awake()
	{
		// A 0.2 s fade that starts fully hidden without animating; Update advances it each frame.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start ()
	{		
		UnityUtil.SetButtonScript(this);
	}

	void Update ()
	{
		m_aniBlack.Update ();
	}

	//가운데 칸의 아이콘을 표시
    private void LoadCommonItemInfo()
    {
        // The old icon object is destroyed before a new one is made, so repeated calls leave only
        // one.
        if (m_objItemInfoCommonUI != null)
        {
            GameObject.Destroy(m_objItemInfoCommonUI);
        }

        Object obj = Resources.Load("UI/Common/ItemInfoCommonUI");
        m_objItemInfoCommonUI = GameObject.Instantiate(obj) as GameObject;

        Transform transLocal = m_objItemInfoCommonUI.transform;
        transLocal.parent = m_tmIconParent;
        transLocal.localPosition = Vector3.zero;

        m_scriptItemInfo = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();

        string strIcon = string.Empty;

		// The icon comes from the player's current accessory record. If there is no record, the
		// icon object stays but shows nothing.
		ItemAccData itemData = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);

		if(itemData != null)
		{
            strIcon = itemData.m_strIcon;

            m_scriptItemInfo.CreateItemInfo(strIcon, 0, string.Empty, 0, false);
        }
    }

    private void LoadFlourCountInfo()
    {
        // The counter is created once and only refreshed afterwards, so its tap handler is
        // attached a single time.
        if (m_flourUI != null)
        {
            m_flourUI.Refresh();
        }
        else
        {
            Object obj = Resources.Load("UI/Common/PearlFlourCountUI");
            GameObject newobj = GameObject.Instantiate(obj) as GameObject;
            newobj.name = "PearlFlourCountUI";
            newobj.transform.parent = m_tmPearlFlour;
            newobj.transform.localScale = Vector3.one;
            newobj.transform.localPosition = new Vector3(0f, 0f, -1f);

            m_flourUI = newobj.GetComponent<PearlFlourCountUI>();
            m_flourUI.Refresh();

            m_flourUI.m_delTouchFlour = () =>
            {
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

                string strDesc = "#PearlPower_Tooltip_Get";
                GParticleCamera.ShowPositionToolTip(strDesc, m_flourUI.transform, TextAnchor.LowerCenter, true);
            };
        }
    }

    /// <summary>
    /// Returns the accessory's level limit, or 0 when the accessory record is missing; each stat
    /// row gets this value.
    /// </summary>
    private int GetMaxLevel()
    {
        int iLevel = 0;
        ItemAccData accItemData = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);

        if(accItemData != null)
        {
            iLevel = accItemData.m_iLimitLevel;
        }
          
        return iLevel;
    }
    
	/// <summary>
	/// Call this once before Show: each call adds four more rows, and HideAfter reads m_flourUI,
	/// which Init creates.
	/// </summary>
	public void Init()
	{
        Object resource = Resources.Load("UI/PopupPanel/PopupShopStatusItem");
        GameObject objItem = null;
        Transform transItem = null;

        Vector3 stPos = Vector3.zero;
        stPos.z = -0.1f;

        int iMax = GetMaxLevel();

        float fHeight = 0f;

        // Rows stack downward with a 0.5 gap measured from the previous row. With height 3, the y
        // values are 0, -3.5, -7 and -10.5. Stat types 1 to 4 are used, one per row.
        for (int i=0; i<4; i++)
	    {
            objItem = GameObject.Instantiate(resource) as GameObject;
            transItem = objItem.transform;
            transItem.parent = m_tmItemParent;

            PopupShopStatusItem script = objItem.GetComponent<PopupShopStatusItem>();

            float gap = 0.5f;

            if (i > 0)
            {
                stPos.y = fHeight - ( script.GetHeight() + gap );
            }
            else
            {
                stPos.y = 0f;
            }

            fHeight = stPos.y;
            transItem.localPosition = stPos;
            script.InitForInfomation( (Season2StatusUser.StatType)(i + 1), iMax );
            m_listItem.Add(script);
        }

        m_btnUpgrade.scriptWithMethodToInvoke = this;
        m_btnToolTip.scriptWithMethodToInvoke = this;

        LoadCommonItemInfo();
        LoadFlourCountInfo();

        SetDefaultText();

        // Only the first matching case acts. On the first tutorial, an NPC dialog shows first, and
        // the arrow appears only after it closes. Otherwise an arrow or an upgrade mark is added,
        // never both.
        if (StatusInfo.IsFirstTut())
        {
			NpcDialogUISytle dialogStyle = new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);

			m_popupNpc = PopupNpcDialogCamera.Instantiate();
			m_popupNpc.ShowCustomDialog( "#Accessory_Tut_Upgrade", dialogStyle );
			m_popupNpc.m_delegateClose = () =>
			{
				StatusInfo.SendFirstEvent(() => {});

				SetTutorialArrow();
			};
        }
        else if (StatusInfo.IsExistTut(Season2StatusUser.StatType.CriticalDamage))
        {
            SetTutorialArrow();
        }
        else if (AccessoryLimitPassInfo.Instance.IsEnable == true)
        {
            SetUpgradeMark();
        }
        else if (StatusInfo.IsExistUpgradeStatus())
        {
            SetUpgradeMark();
        }
    }

    void SetTutorialArrow()
    {
        if (m_objArrow == null)
        {
            // The arrow sits at the button's left edge, turned 90 degrees.
            m_objArrow = UnityUtil.LoadArrow(m_btnUpgrade.transform, new Vector3(-m_btnUpgrade.width * 0.5f, 0f, -0.1f), Quaternion.Euler(new Vector3(0f, 0f, 90f)));
            UnityUtil.AddSubjectOnParentPanel(m_objArrow);
        }
    }

    void SetUpgradeMark()
    {
        if (m_objUpgradeMark == null)
        {
            // The mark sits near the button's upper-right corner, slightly in front.
            m_objUpgradeMark = UnityUtil.LoadEvolutionMark(m_btnUpgrade.transform, new Vector3(m_btnUpgrade.width * 0.46f, m_btnUpgrade.height * 0.43f, -0.5f));
            UnityUtil.AddSubjectOnParentPanel(m_objUpgradeMark);
        }
    }

	private void SetDefaultText()
	{
        m_textTitle.LocalizedText = "#AccessoryTitle";
        m_textBtnOK.LocalizedText = "#ButtonOK";
        m_textBtnRefresh.LocalizedText = "#Upgrade";
    }
	
	/** 보여주기 */
	public void Show()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		// Registering with the manager lets escape presses reach OnEscape.
		PopupCameraManager.Push(this, this.GetType().ToString());

		m_aniBlack.Show(true);

		m_panel.BringIn();
	}
	
	/** 감춘다 */
	private void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	/** coroutine to hide */
	IEnumerator HideAfter()
	{
		// Helper objects are turned off first so they do not stay visible while the panel leaves.
		GameObjectUtil.SmartActive(m_flourUI.gameObject, false);
        GameObjectUtil.SmartActive(m_objArrow, false);
        GameObjectUtil.SmartActive(m_objUpgradeMark, false);

		m_aniBlack.Show(false);
		
		PopupCameraManager.Pop(this);
		
		// dismiss UI panel
		m_panel.Dismiss();
		
		// wait till TimeAnimation finishes
		yield return new WaitForSeconds(0.3f);
		
		// The 0.3 s wait is longer than the 0.2 s fade, so the backdrop finishes hiding before the
		// object is destroyed.
		GameObject.Destroy(gameObject);		
	}
	
	//
	// SpriteUIButton delegates
	void OnUpgrade()
	{
		if (D.L) Debug.Log("OnUpgrade");

		// The popup closes before the bag opens.
		Hide();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        InGameSceneManager.Instance.OnMyBag();
    }

    void OnToolTipPress()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strDesc = "#S7_Tooltip_Status";

        GParticleCamera.ShowToolTip(strDesc, null, TextAnchor.MiddleCenter);
    }

    void OnClose()
	{
		if (D.L) Debug.Log("OnClose");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

        Hide();
	}
	
	/// <summary>
	/// Returns null if the prefab cannot be loaded or lacks this component; in the second case the
	/// stray instance is destroyed first.
	/// </summary>
	public static PopupAbilityCamera Instantiate()
	{
		Object resource = Resources.Load("UI/PopupPanel/PopupAbilityCamera");
		
		if (null == resource)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupAbilityCamera) fail");

			return null;
		}
		
		GameObject newObject = GameObject.Instantiate(resource) as GameObject;
		
		PopupAbilityCamera popup = newObject.GetComponent<PopupAbilityCamera>();
		if (null == popup)
		{
            if (D.L) Debug.LogError("Resources.Load(PopupAbilityCamera) -> GetComponent<PopupAbilityCamera>() fail");

			GameObject.Destroy(newObject);
			return null;
		}
		
		return popup;
	}
}

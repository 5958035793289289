/*
 * Runs the pearl rental popup. Instantiate loads the prefab, and Show pushes the popup onto
 * PopupCameraManager and starts ShowAfter. ShowAfter fills the page control, fades in a
 * half-transparent black backdrop, brings the panel in, then sets the description and the tutorial
 * arrow. Awake builds a 2-by-4 item list and a page control whose left and right buttons page that
 * list, and each page change places the tutorial arrow again. Picking a registered pearl opens
 * PopupPearlRentUseCamera, and any command from it closes this popup. Hide pops the camera, and
 * HideAfter dismisses the panel, writes the list order back to UserInfo, calls m_delHide and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupPearlRentCamera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateHide();
    public delegate void DelegateCommand(PopupPearlEquipCommandType type, PopupPearlEquipCommandData data);

    /// <summary>
    /// Defaults are empty lambdas, so HideAfter can call m_delHide even if no caller has set it.
    /// </summary>
    public DelegateHide m_delHide = () => { };
    public DelegateCommand m_delCommand = (type, data) => { };

	public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public Transform m_tmHead;
    public SpriteText m_textTitle;
    public UIButton m_btnBottom;
    public SpriteText m_textBtnBottom;

    public Transform m_tmBG;
    public PopupPearlEquipItemSortExtend m_sort;
    public UIScrollList m_sclDesc;
    public GameObject m_objDesc;
    public PopupPearlRentItemList m_PearlItemList;

	/// <summary>
	/// Not serialized: Awake creates this from the PopupPageControl prefab and parents it under
	/// m_tmBG.
	/// </summary>
	Transform m_tmPageControl;
	PopupPageControl m_pageControl;
	/// <summary>
	/// Assigned in Start from the item created inside m_sclDesc, and SetDesc writes to it, so
	/// SetDesc depends on Start having run.
	/// </summary>
	SpriteText m_textDesc;

	/// <summary>
	/// Starts as TimeAnimation.Empty and is replaced in Start by a 0.2-second animation that drives
	/// DelegateAniBlack; Update advances it every frame.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public Camera GetCamera() { return GetComponent<Camera>(); }

	public void OnEscape()
	{
        // Escape follows the same path as the close button, including the X-button sound.
        if (D.L) Debug.Log("OnEscape. Popup pearl rent camera");
        
        OnClose();
	}
    
	//--------------------------------------------------------------------------------------------
	//	UI Events
	//--------------------------------------------------------------------------------------------
	void OnClose()
	{
        // Plays the close sound, then starts Hide, which pops the camera and tears the popup down
        // one frame later.
        if (D.L) Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

    PearlTutInfo PearlTutoInfo
    {
        get { return PearlTutInfo.Instance;  }
    }

    /// <summary>
    /// Returns true when a rental tutorial is active. In that case, pushing the popup and starting
    /// ShowAfter happen inside the callback that PearlRentalTutorial.SetState invokes, and only if
    /// the state it reports equals the one requested. Show returns early on true so the popup is
    /// not pushed a second time.
    /// </summary>
    bool SetPearlTutorialDesc()
    {
        if (PearlTutoInfo.IsRentalTut() == false)
        {
            return false;
        }

        PearlRentalTutState eTutState = PearlTutoInfo.GetRentalTutState();
        PearlRentalTutorial.Instance.SetState(eTutState, (eState) =>
        {
            if (eTutState == eState)
            {
                PopupCameraManager.Push(this, GetType().ToString());
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
                StartCoroutine("ShowAfter");
            }
        });

        return true;
    }

    /// <summary>
    /// Aims the tutorial arrow at an item on the current page. It runs after the opening wait and
    /// after every page change, because the visible items change.
    /// </summary>
    void SetPearlTutorial()
    {
        if (PearlTutoInfo.IsExist() == false)
        {
            return;
        }

        PopupPearlRentItem[] arrChild = m_PearlItemList.ArrFriendRentItem;
        if (arrChild == null || arrChild.Length == 0)
        {
            if (D.L) Debug.LogError("item null || length 0");
            return;
        }

        // LoadArrow takes one-element arrays: the scale is left at 0, and the camera offset is (0,
        // 8, -30).
        float[] arrScale = new float[1];
        Vector3[] arrAdditionalCameraPosition = new Vector3[1];
        arrAdditionalCameraPosition[0] = new Vector3(0f, 8f, -30f);

        bool bSu = false;
        // 친구 꺼 등록하자!
        if (PearlTutoInfo.IsRentalFriendTut() == true)
        {
            // Friend tutorial: the first item with a registered pearl gets the arrow. Otherwise
            // the last item with socket UID -1 is kept as a fallback. An item matching neither
            // test hides all arrows, and a later match or the fallback loads the arrow again.
            PopupPearlRentItem itemDefault = null;
            foreach (PopupPearlRentItem item in arrChild)
            {
                bSu = FindTutorialItem(item);
                if (bSu == true)
                {
                    PearlRentalTutorial.Instance.LoadArrow(arrScale, arrAdditionalCameraPosition, item.transform);
                    break;
                }
                else
                {
                    // 찾았는데 없으면 다시 찾기 - 검색 가능한 대상 찾기
                    if (FindNpcItem(item) == true)
                    {
                        itemDefault = item;
                    }
                    else
                    {
                        PearlRentalTutorial.Instance.HideArrowAll();
                    }
                }
            }

            if (bSu == false && itemDefault != null)
            {
                PearlRentalTutorial.Instance.LoadArrow(arrScale, arrAdditionalCameraPosition, itemDefault.transform);
            }
        }
        // Npc 꺼 등록해라!
        else if (PearlTutoInfo.IsRentalNpcTut() == true)
        {
            // NPC tutorial: only an item with socket UID -1 gets the arrow, and if none is on this
            // page all arrows are hidden.
            foreach (PopupPearlRentItem item in arrChild)
            {
                bSu = FindNpcItem(item);
                if (bSu == true)
                {
                    PearlRentalTutorial.Instance.LoadArrow(arrScale, arrAdditionalCameraPosition, item.transform);
                    break;
                }
            }
            if (bSu == false)
            {
                PearlRentalTutorial.Instance.HideArrowAll();
            }
        }
    }

    /// <summary>
    /// True only for a friend-pearl item with data whose socket UID is exactly -1. Empty slots with
    /// null data and the add-friend button are excluded.
    /// </summary>
    bool FindNpcItem(PopupPearlRentItem item)
    {
        if (item.Data == null)
        {
            return false;
        }

        if (item.UIType == PopupPearlRentItem.Type.AddFriend)
        {
            return false;
        }

        if (item.Data.m_nSocketItemUID == -1L)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True for a friend-pearl item whose socket UID is neither -1 nor 0, so it never picks what
    /// FindNpcItem picks. PopupPearlRentItem shows UID 0 as unregistered.
    /// </summary>
    bool FindTutorialItem(PopupPearlRentItem item)
    {
        if (item.Data == null)
        {
            return false;
        }

        if (item.UIType == PopupPearlRentItem.Type.AddFriend)
        {
            return false;
        }

        if (item.Data.m_nSocketItemUID != -1L && item.Data.m_nSocketItemUID != 0L)
        {
            return true;
        }

        return false;
    }
    
    public void Show()
    {
        // The tutorial path opens the popup later from its callback; the normal path below opens
        // it right away.
        if (SetPearlTutorialDesc() == true)
        {
            return;
        }

		PopupCameraManager.Push(this, GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		StartCoroutine("ShowAfter");
    }

	/// <summary>
	/// Waits one frame, then sets the page text. Waits another frame, then starts the backdrop and
	/// the panel. After 0.3 seconds it sets the page again and runs SetDesc and SetPearlTutorial,
	/// so the arrow is placed only after this wait.
	/// </summary>
	IEnumerator ShowAfter()
	{
        yield return null;

		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);

		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();

		yield return new WaitForSeconds(0.3f);

		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
        SetDesc();
        SetPearlTutorial();
    }

    /// <summary>
    /// Picks the description key. With no friend list, or exactly one entry, it uses the
    /// need-friend text, and otherwise the orderly-use text. An active tutorial overrides this: the
    /// friend tutorial uses the orderly-use text and the NPC tutorial uses its own key.
    /// </summary>
    void SetDesc()
    {
        string strDesc = string.Empty;
        if (UserInfo.ListFriendMainPearl == null || UserInfo.ListFriendMainPearl.Count == 1)
        {
            strDesc = "#PopupPearlRent_Desc_Need_Friend";
        }
        else
        {
            strDesc = "#PopupPearlRent_Desc_Use_Orderly";
        }

        if(PearlTutoInfo.IsExist() == true)
        {
            if(PearlTutoInfo.IsRentalFriendTut() == true)
            {
                strDesc = "#PopupPearlRent_Desc_Use_Orderly";
            }
            else if(PearlTutoInfo.IsRentalNpcTut() == true)
            {
                strDesc = "#PopupPearlRent_Must_Use_Kamila_Pearl";
            }
        }

        m_textDesc.LocalizedText = strDesc;

        // The viewable height is capped at 18. Text 12 units tall gets a 12-unit area, while text
        // 30 units tall gets 18 and scrolls; UpdateCamera then applies the new area.
        float fHeight = 18f;
        if(m_textDesc.TotalHeight < 18f)
        {
            fHeight = m_textDesc.TotalHeight;

        }
        m_sclDesc.viewableArea = new Vector2(m_sclDesc.viewableArea.x, fHeight);

        m_sclDesc.UpdateCamera();
    }

	void Hide()
	{
		// Pops from PopupCameraManager at once; the rest of the teardown runs one frame later in
		// HideAfter.
		PopupCameraManager.Pop(this);
		StartCoroutine("HideAfter");
	}

	IEnumerator HideAfter()
	{
		yield return null;

        // Country flags on every rent item are turned off before the panel is dismissed.
        if(m_PearlItemList.ArrFriendRentItem != null)
        {
            foreach (PopupPearlRentItem item in m_PearlItemList.ArrFriendRentItem)
            {
                item.m_picCountry.SetActive(false);
            }
        }

        m_panel.Dismiss();
		m_aniBlack.Show(false);
        // Keeps the list's current sort order in UserInfo for the next time the popup opens.
        m_PearlItemList.SetToGlobal();
		// m_delHide runs while this object still exists, just before Destroy.
		m_delHide();
		Destroy(gameObject);
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// v scales the backdrop alpha to half: v = 1 gives 0.5 and v = 0.4 gives 0.2. On BeginShow
		// the backdrop is sized to 1.1 times full size and enabled, and on EndHide it is disabled.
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

    //--------------------------------------------------------------------------------------------
    //	Unity Events
    //--------------------------------------------------------------------------------------------
	void Awake()
	{
        //초기화
        m_PearlItemList.Init(2, 4);
        // The list must be initialized before the page control is created, because SetPage reads
        // the page text and button states that Init computes.
        m_PearlItemList.m_delSelectChild = DelegateSelectChild;

		Object obj = Resources.Load("UI/PopupPanel/PopupPageControl");
		GameObject goInst = Instantiate(obj) as GameObject;
		goInst.name = "4_PageControl";
		m_tmPageControl = goInst.transform;
		m_tmPageControl.parent = m_tmBG;
		m_tmPageControl.localPosition = new Vector3(0f, -55f, -0.1f);
		m_pageControl = goInst.GetComponent<PopupPageControl>();
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
		m_pageControl.m_delLeft = OnPrevPage;
		m_pageControl.m_delRight = OnNextPage;

        // Sort changes from m_sort go straight to the list's ChangeSort, which re-sorts and
        // redraws the current page.
        m_sort.m_ChangeSortOrderFunc = m_PearlItemList.ChangeSort;
        m_sort.InitForRent();

		m_textTitle.LocalizedText = "#PopupPearlRent_Title";
        m_textBtnBottom.LocalizedText = "#ButtonOK";
    }

	void Start()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// The backdrop starts hidden without playing the fade.
		m_aniBlack.HideJust();

		// The description line is created as an item of m_sclDesc from the m_objDesc template, and
		// the template is then hidden so only the copy shows.
		IUIListObject iuiListObj = m_sclDesc.CreateItem(m_objDesc);
		m_textDesc = iuiListObj.gameObject.GetComponent<SpriteText>();
		m_objDesc.SetActive(false);

        SetDesc();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	//--------------------------------------------------------------------------------------------
	//	Call
	//--------------------------------------------------------------------------------------------
	public static PopupPearlRentCamera Instantiate()
	{
		// Returns null, and destroys the instance, if the loaded prefab lacks this component;
		// otherwise the caller is expected to call Show.
		Object obj = Resources.Load("UI/PopupPanel/PopupPearlRentCamera");

		GameObject goInst = Instantiate(obj) as GameObject;

        PopupPearlRentCamera comp = goInst.GetComponent<PopupPearlRentCamera>();
        if (null == comp)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupPearlRentCamera) -> GetComponent<PopupPearlRentCamera>() fail");
            Destroy(goInst);
            return null;
        }

        return comp;
    }

    /// <summary>
    /// Both page buttons move the list, refresh the page text and button states, and place the
    /// tutorial arrow again for the new items.
    /// </summary>
    public void OnPrevPage()
	{
        m_PearlItemList.ChangePagePre();
        m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
        SetPearlTutorial();
    }

	public void OnNextPage()
	{
        m_PearlItemList.ChangePageNext();
        m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev, m_PearlItemList.IsEnableNext);
        SetPearlTutorial();
    }

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Shows the localized rent help text as a tooltip anchored middle-right on this transform.
		string strDesc = Localization.Get("#Pearl_Help_Rent");

		GParticleCamera.ShowToolTip(strDesc, transform, TextAnchor.MiddleRight);
	}

    /// <summary>
    /// Runs when a registered pearl is picked. It opens the rent-use popup for that pearl, and any
    /// command that popup sends closes this rental popup.
    /// </summary>
    public void DelegateSelectChild(FriendMainPearlData data)
    {
		PopupPearlRentUseCamera comp = PopupPearlRentUseCamera.Instantiate();
		comp.m_delCommand = (_data) => {
			Hide();
		};
		comp.Show(data);
    }
}

/*
 * Drives a fish-book popup with two panels: a main list of books and a sub list of the fish
 * entries inside one chosen book. Instantiate takes the pooled popup and either runs FirstInit,
 * which fits the lists to the camera and builds the main list, or runs Init plus a refresh. Init
 * pushes the popup onto PopupCameraManager, and OnExit pops it. Picking a main item, or calling
 * ShowSubFishBook, fills the sub list with a slice of the shared GameData.ListFishBook table.
 * m_eCurrUIState decides what Escape does, and Update runs the reward-button pulse and the
 * optional slide-in of the sub panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GetCamera and OnEscape are the IPopupCamera part of this class.
/// </summary>
public class PopupFishBookCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Invoked by OnExit after the popup has been deactivated and popped.
    /// </summary>
    public delegate void DelegateHide(PopupFishBookCamera popup);

    /// <summary>
    /// Main means the book list is shown and takes input; Sub means the fish list of one book is
    /// shown instead.
    /// </summary>
    enum FishBookUIState
    {
        Main = 0,
        Sub
    }

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; Show refreshes through this static rather than
	/// through this.
	/// </summary>
	public static PopupFishBookCamera Instance;
    public Camera m_cameraPopup = null;
	public GameObject m_objMainBookPanel = null;
	public GameObject m_objSubBookPanel = null;
    public SpriteRoot m_imgSubPanelTop = null;
	public SpriteRoot m_imgTopBarBG1 = null;
	public UIScrollList m_sclListMainFishBook = null;
	public UISlider m_sliderMainFishBook = null;
	public UIScrollList m_sclListSubFishBook = null;
	public UISlider m_sliderSubFishBook = null;
	public PackedSprite m_imgMainSliderBG = null;
	public PackedSprite m_imgSubSliderBG = null;
	public SpriteText m_textTitle = null;
	public SpriteText m_textDesc = null;
	public GameObject m_objBlackCover = null;
	public UIButton m_btnToolTip = null;

	private List<FishBookMainListItem> m_listMainFishBookScript = null;

	/// <summary>
	/// Stays false until FirstInit has finished; Instantiate uses it to choose between the one-time
	/// layout and a plain Init.
	/// </summary>
	private bool m_bFirstInit = false;
	/// <summary>
	/// Flipped every 0.5 s by UpdateAnimation, so the reward pulse runs for half a second and then
	/// rests for half a second.
	/// </summary>
	private bool m_bScaleAni = false;
	private bool m_bScaleUp = false;
	/// <summary>
	/// While true, OnEnterFishBook accepts only the main item whose id equals m_strEnabledItemId.
	/// </summary>
	private bool m_bBlockMainList = false;
	private string m_strEnabledItemId = null;
	/// <summary>
	/// Set by SetEnableNamedHelpWithBlackScreen and cleared, together with the black cover, by
	/// OnMainList and OnNamedHelp.
	/// </summary>
	public bool m_bBlockSubList = false;
	/// <summary>
	/// Pulses between 1 and 1.05 on x and y in UpdateBtnRewardAni.
	/// </summary>
	public Vector3 m_vRewardBtnScale = Vector3.one;
	/// <summary>
	/// Delay and run timers for the ScreenTop slide, used only while m_bAnim is true.
	/// </summary>
	private float m_fElapsedAnimDelayTime = 0f;
	private float m_fElapsedAnimTime = 0f;
	private bool m_bAnim = false;

	/// <summary>
	/// At most one info popup is open at a time; its hide delegate sets this back to null.
	/// </summary>
	private PopupFishBookInfoCamera m_popupInfo = null;
	private FishBookUIState m_eCurrUIState = FishBookUIState.Main;
	public DelegateHide m_delegateHide = null;
	public float m_fElapsedTime = 0f;
	/// <summary>
	/// Created lazily by ShowCommonTopbar, so HideCommonTopbar must not run before the topbar has
	/// been shown once.
	/// </summary>
	private TopbarCommonUI m_commonTopbar = null;
	public bool IsMainList { get { return m_eCurrUIState == FishBookUIState.Main; } }

	#region
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		// Escape on the main list closes the popup; on a sub list it returns to the main list.
		switch (m_eCurrUIState)
		{
			case FishBookUIState.Main:
				OnExit();
				break;

			case FishBookUIState.Sub:
				OnMainList();
                break;
		}
	}

	public bool IsFirstInit { get { return m_bFirstInit; } }
	#endregion

	void OnDestroy()
	{
		Instance = null;
	}

	void Awake()
	{
		Instance = this;
	}

	private void FirstInit()
    {
        m_bFirstInit = false;
		m_popupInfo = null;

		// The ratio scales list heights and slider widths to the camera: an orthographic size of
		// 120 gives a ratio of 1.2.
		float fCameraOrthographicSize = GetCamera().orthographicSize;
		float fRatio = fCameraOrthographicSize / 100f;
		if (D.L) Debug.LogWarning("fCameraOrthographicSize : " + fCameraOrthographicSize);
		if (D.L) Debug.LogWarning("fRatio : " + fRatio);

		m_bScaleAni = false;
		m_bScaleUp = true;
		m_vRewardBtnScale = Vector3.one;

		Vector2 viewableAreaFishMapScrollerInMap = m_sclListMainFishBook.viewableArea;
		viewableAreaFishMapScrollerInMap.y *= fRatio;
		m_sclListMainFishBook.viewableArea = viewableAreaFishMapScrollerInMap;
		m_sclListMainFishBook.UpdateCamera();

        // The old height is still in viewableArea here, and the new one is written only at the
        // end. For example, 400 becomes 480, and the list moves by 0.5*(400-480) = -40, which
        // keeps its top edge in place if the list is centred on its position.
        Vector2 viewableAreaFishMapScrollerInWorld = m_sclListSubFishBook.viewableArea;
		viewableAreaFishMapScrollerInWorld.y *= fRatio;
		float fDeltaHeight = 0.5f * (m_sclListSubFishBook.viewableArea.y - viewableAreaFishMapScrollerInWorld.y);
		Vector3 vPos = m_sclListSubFishBook.transform.localPosition;
		vPos.y += fDeltaHeight;
		m_sclListSubFishBook.transform.localPosition = vPos;
        m_sclListSubFishBook.viewableArea = viewableAreaFishMapScrollerInWorld;
		m_sclListSubFishBook.UpdateCamera();

		m_sliderMainFishBook.SetWidth(m_sliderMainFishBook.width * fRatio);
		m_sliderSubFishBook.SetWidth(m_sliderSubFishBook.width * fRatio);

		// Each slider background is the slider width plus 14, so a slider 300 wide gets a
		// background 314 wide.
		float fDeltaSliderWidth = 15f;
		m_imgMainSliderBG.SetWidth(m_sliderMainFishBook.width + fDeltaSliderWidth - 1);
		m_imgSubSliderBG.SetWidth(m_sliderSubFishBook.width + fDeltaSliderWidth - 1);

		UnityUtil.SetButtonScript(this);

		Vector2 vResolution;
		UnityUtil.GetResolutionWorldSpace(GetCamera(), out vResolution);
		// Top bars are 1.1 times the world-space screen width, so they overhang both edges.
		m_imgTopBarBG1.SetWidth(vResolution.x * 1.1f);
		m_imgSubPanelTop.SetWidth(vResolution.x * 1.1f);

		UnityUtil.SetResize3x3(this);	

		// The main list is built only here; later opens refresh the existing items through
		// UpdateMainBookList.
		m_listMainFishBookScript = new List<FishBookMainListItem>();
		AddMainBookList();

		// The flag is set before Init, so the next Instantiate takes the Init branch.
		m_bFirstInit = true;
		Init();
	}

	/// <summary>
	/// Resets the per-open state: pushes the popup under its type name, returns to Main, lifts both
	/// blocks, hides the cover, and gives the input layer to the main panel only.
	/// </summary>
	private void Init()
	{
		gameObject.SetActive(true);
		PopupCameraManager.Push(this, GetType().ToString());

		m_popupInfo = null;

		m_bScaleAni = false;
		m_bScaleUp = true;
		m_vRewardBtnScale = Vector3.one;

		m_eCurrUIState = FishBookUIState.Main;

		m_bBlockMainList = false;
		m_bBlockSubList = false;

		m_objBlackCover.SetActive(false);

		m_objMainBookPanel.SetActive(true);
		m_objSubBookPanel.SetActive(false);

		UnityUtil.SetLayerRecursively(m_objMainBookPanel, UnityLayer.Show_Input);
		UnityUtil.SetLayerRecursively(m_objSubBookPanel, UnityLayer.Hide);

		SetDefaultLocalization();
	}

	private void SetDefaultLocalization()
	{
		m_textTitle.LocalizedText = "#FishMainListTitle";
		m_textDesc.LocalizedText = "#FishBookDesc";
	}

	private int GetColletFishCount(FishBookData data)
	{
		int iColletFishCount = 0;

		string[] arrFishId = new string[] { data.m_strFishID1, data.m_strFishID2, data.m_strFishID3 };
		for (int i = 0; i < 3; ++i)
		{
			foreach (FishingRecord record in UserInfo.Data.m_listRecord)
			{
				if (0 == string.Compare(record.m_strFishID, arrFishId[i], true))
				{
					arrFishId[i] = "pass";
					++iColletFishCount;
					break;
				}
			}
		}

		return iColletFishCount;
	}

	/// <summary>
	/// Creates one main item per index from GetMainBookIdxList. Position i becomes the item's
	/// m_iIdx, which AddSubFishBookList later resolves through GetMainFishBookData.
	/// </summary>
	private void AddMainBookList()
	{
		// FishBookInfo is initialised first because the loop reads its index list and data params.
		FishBookInfo.Instance.Init();

		if (D.L) Debug.LogWarning("AddMainBookList()");

		if (m_listMainFishBookScript.Count > 0)
			m_listMainFishBookScript.Clear();

		GameObject go = Resources.Load("UI/FishBookPanel/FishBookMainListItem") as GameObject;
		if (null == go && D.L) Debug.LogError("Error! AddMainBookList");

		FishBookMainListItem script = null;
		IUIListObject IScrollList = null;
				
		List<int> arrMapIdx = FishBookInfo.Instance.GetMainBookIdxList();
		if (D.L) Debug.Log("ListMainBookIdx.Count : " + arrMapIdx.Count);
		FishBookData mapData = null;
		
		FishBookDataParam fishBookDataParam = null;
		int iColletFishCount = 0;
        
		int idx = 0;
        // -1 means no book with a new completion has been found yet.
        int iIdxBook = -1;
        for (int i = 0; i < arrMapIdx.Count; ++i)
        {
			idx = arrMapIdx[i];
			mapData = GameData.ListFishBook[idx];

			IScrollList = m_sclListMainFishBook.CreateItem(go);
			script = IScrollList.gameObject.GetComponent<FishBookMainListItem>();
			script.Init(i, mapData, new FishBookMainListItem.DelegateEnter(OnEnterFishBook));

			fishBookDataParam = FishBookInfo.Instance.GetDataParam(mapData.m_strFishBookID);
			iColletFishCount = fishBookDataParam.m_iGotFishCount;
			script.SetProgressText(iColletFishCount);

			// A book whose next index runs past the end of the fish book table has no sub entries.
			// It is still registered so UpdateMainBookList refreshes it and EnterSubFishBook finds it.
			if (fishBookDataParam.m_iNextIdx >= GameData.ListFishBook.Count)
            {
                script.SetNewComplete(false);
                m_listMainFishBookScript.Add(script);
                continue;
            }

            // A positive complete count marks the item as new-complete, and the first such
            // position is kept for scrolling.
            if (fishBookDataParam.m_iCompleteCnt > 0)
            {
                script.SetNewComplete(true);
                if (-1 == iIdxBook)
                {
                    iIdxBook = i;
                }
            }
            else
            {
                script.SetNewComplete(false);
            }

            m_listMainFishBookScript.Add(script);
		}

        // Scrolls only when that first book is fourth or later. For example, iIdxBook 5 scrolls to
        // item 5, while positions 0 to 2 leave the list at the top.
        if (iIdxBook > 2)
        {
            m_sclListMainFishBook.ScrollToItem(iIdxBook, 1f);
        }
	}

	/// <summary>
	/// Refreshes progress and the new-complete mark on the existing items without recreating them.
	/// Unlike the build, it asks IsExistNewComplete rather than reading m_iCompleteCnt.
	/// </summary>
	private void UpdateMainBookList()
	{
		foreach (FishBookMainListItem item in m_listMainFishBookScript)
		{
			item.SetProgressText(FishBookInfo.Instance.GetDataParam(item.m_data.m_strFishBookID).m_iGotFishCount);
            item.SetNewComplete(FishBookInfo.Instance.IsExistNewComplete(item.m_data.m_strFishBookID));
		}
		m_sclListMainFishBook.UpdateCamera();
	}

	private void ClearSubFishBookList()
	{
		m_sclListSubFishBook.ClearList(true);
	}

	/// <summary>
	/// Fills the sub list with the table rows from this book's m_iNextIdx up to the next book's
	/// m_iCurrIdx. For example, a start of 12 and a limit of 20 create rows 12 to 19, which is 8
	/// items.
	/// </summary>
	private void AddSubFishBookList(int idx)
	{
		GameObject go = Resources.Load("UI/FishBookPanel/FishBookSubListItem") as GameObject;
		if (null == go && D.L) Debug.LogError("Error! AddSubFishBookList");

		FishBookSubListItem script = null;
		IUIListObject IScrollList = null;

		// 추가되는 생선도감의 Idx
		FishBookData mapData = FishBookInfo.Instance.GetMainFishBookData(idx);
		FishBookData nextMapData = FishBookInfo.Instance.GetMainFishBookData(idx + 1);
		FishBookData fishBookData = null;

		// 만일 전체 생선 도감 리스트에서 해당 도감 Param에서 미리 필터링 된 생선도감의 시작 idx
		int iStartIdx = FishBookInfo.Instance.GetDataParam(mapData.m_strFishBookID).m_iNextIdx;

		// 다음 생선도감이 없는 경우 마지막 생선의 Idx
		int iMaxIdx = GameData.ListFishBook.Count;
		if (null != nextMapData)
			iMaxIdx = FishBookInfo.Instance.GetDataParam(nextMapData.m_strFishBookID).m_iCurrIdx;

		// Position of the first sub item in the PreRewardComplete state, 0 while none has been
		// found.
		int iIdxPreToReward = default(int);
        int iTotCnt = 0;
        for (int i = iStartIdx; i < iMaxIdx; ++i)
		{
			IScrollList = m_sclListSubFishBook.CreateItem(go);
			script = IScrollList.gameObject.GetComponent<FishBookSubListItem>();
			fishBookData = GameData.ListFishBook[i];
			script.Init(mapData.m_strFishBookID, fishBookData);
            // Each item gets callbacks for claiming a reward, opening fish info and opening the
            // inventory.
            script.m_delRewardComplete = OnFishBookRewardComplete;
            script.m_delRequestFishInfo = OnRequestFishInfo;
			script.m_delGoMyInven = OnMyInven;
			if (iIdxPreToReward == 0 && script.GetFishBookState() == FishBookState.PreRewardComplete)
			{
				iIdxPreToReward = iTotCnt;
			}
            ++iTotCnt;
        }
        
		// The height comes from the last item created, so it assumes all sub items are the same
		// height. With no items, script is still null here and the height is taken as 0.
		float fItemHeight = (null != script) ? script.m_imgBGItem.height : 0f;
        // With 10 items 50 high and spacing 5, fTotalHeight = 50*9 + 5*9 = 495; the slider and its
        // background show only if this is at least the viewable height.
        float fTotalSpacing = m_sclListSubFishBook.itemSpacing * (iTotCnt - 1);
        float fTotalHeight = fItemHeight * (iTotCnt - 1) + fTotalSpacing;
		if (fTotalHeight >= m_sclListSubFishBook.viewableArea.y)
		{
			m_sliderSubFishBook.Hide(false);
			m_imgSubSliderBG.Hide(false);
		}
		else
		{
			m_sliderSubFishBook.Hide(true);
			m_imgSubSliderBG.Hide(true);
		}

		// Scrolls only when the first pre-reward item is past position 3.
		if (iIdxPreToReward > 3)
		{
			m_sclListSubFishBook.ScrollToItem(iIdxPreToReward, 1f);
		}
	}

    /// <summary>
    /// Ignores the request while an info popup is open. The title shows the fish name only for a
    /// caught fish and "???" otherwise, but it is sized using the real name in both cases.
    /// </summary>
    private void OnRequestFishInfo(FishBookSubListItem script, string strFishId, bool bGotFish)
	{
        if (m_popupInfo != null) return;
        
	    m_popupInfo = PopupFishBookInfoCamera.Instantiate();
		m_popupInfo.m_delegateHide = (PopupFishBookInfoCamera a)=>
			{
				m_popupInfo = null;
			};
		m_popupInfo.m_delegateCommand = (PopupFishBookInfoCamera popup, bool yes) =>
			{
				popup.Hide();
			};

		var fishMainName = Localization.Get(strFishId);
		if (bGotFish)
		{
			m_popupInfo.m_textTitle.LocalizedText = fishMainName;
		}
		else
		{
			m_popupInfo.m_textTitle.LocalizedText = "???";
		}

		Localization.ResizeMultilineLocalizedText(m_popupInfo.m_textTitle, fishMainName);

		// The model, rare rate and habitat come from the fish table and go straight into Show.
		FishData fishData = GameData.GetFish(strFishId);
		string strFishModel	= fishData.m_strModel;
		int iGrade			= fishData.m_iRareRate;
		string strHabitat	= fishData.m_strHabitat;
       
        m_popupInfo.Show(strFishId, strFishModel, strHabitat, bGotFish, 63f, iGrade);
	}

    /// <summary>
    /// Hands the book id to FishBookInfo to record the claimed reward.
    /// </summary>
    private void OnFishBookRewardComplete(FishBookSubListItem script)
    {
		FishBookInfo.Instance.UpdateRewardComplete(script.m_data.m_strFishBookID);
    }

	/// <summary>
	/// Sets the shop's static box and category before Show. When the shop hides, the topbar comes
	/// back with OnMainList as its back action.
	/// </summary>
	private void OnMyInven()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		ShopPanel.s_box = Box.MyKit;
		ShopPanel.s_category = Category.Rod;
		ShopInfo.Instance.m_delegateHide = ()=>
		{
			ShowCommonTopbar(TopbarUIType.FishBook, OnMainList);
		};
		ShopInfo.Instance.Show();
	}

	void Update()
	{
		UpdateAnimation();
	}

	/// <summary>
	/// Runs two animations each frame: the reward pulse, gated by a 0.5 s on/off toggle, and the
	/// ScreenTop slide while m_bAnim is set.
	/// </summary>
	private void UpdateAnimation()
	{
        m_fElapsedTime += Time.deltaTime;
		if (m_fElapsedTime > 0.5f)
		{
			m_fElapsedTime = 0f;
			m_bScaleAni = !m_bScaleAni;
		}
        if (m_bScaleAni)
		{
            UpdateBtnRewardAni(0.5f);
		}

		// The slide holds ScreenTop at minus half the camera height for 0.5 s, then eases it up to
		// plus half over 0.4 s. With orthographic size 5 it moves from -5 to 5.
		if (m_bAnim)
		{
			float fDuration = 0.4f;
			float fDelay = 0.5f;
			float fTotalHeight = m_cameraPopup.orthographicSize * 2;
			float fElapsedPercent = m_fElapsedAnimTime / fDuration;
			float fCurPosY = -fTotalHeight * 0.5f;
			Transform tf = m_objSubBookPanel.transform.FindChild("ScreenTop");
			
			m_fElapsedAnimDelayTime += Time.deltaTime;
			if (m_fElapsedAnimDelayTime > fDelay)
			{
				m_fElapsedAnimTime += Time.deltaTime;
				// Clamped so the run time never passes the 0.4 s duration and the final frame ends
				// the animation.
				if (m_fElapsedAnimTime > fDuration)
					m_fElapsedAnimTime = fDuration;

				fCurPosY = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, fElapsedPercent, 1, -fTotalHeight * 0.5f, fTotalHeight * 0.5f);
				TransformUtil.LocalPositionY(tf, fCurPosY);
				// At the end the timers reset, m_bAnim clears, and the sub panel itself is put
				// back at y 0.
				if (m_fElapsedAnimTime >= fDuration)
				{
					m_fElapsedAnimTime = 0f;
					m_fElapsedAnimDelayTime = 0f;
					m_bAnim = false;
					TransformUtil.LocalPositionY(m_objSubBookPanel.transform, 0f);
				}
			}
			else
			{
				TransformUtil.LocalPositionY(tf, -fTotalHeight * 0.5f);
			}
		}
	}

	/// <summary>
	/// Ping-pongs the scale at fSpeed per second: at 0.5, going from 1 to 1.05 takes 0.1 s.
	/// Crossing a limit clamps the value and reverses the direction.
	/// </summary>
	private void UpdateBtnRewardAni(float fSpeed)
	{
		if (m_bScaleUp)
			m_vRewardBtnScale += Vector3.one * (Time.deltaTime * fSpeed);
		else
			m_vRewardBtnScale -= Vector3.one * (Time.deltaTime * fSpeed);
		
		if (m_vRewardBtnScale.x > 1.05f)
		{
			m_bScaleUp = false;
			m_vRewardBtnScale = new Vector3(1.05f, 1.05f, 1f);
		}

		else if (m_vRewardBtnScale.x < 1f)
		{
			m_bScaleUp = true;
			m_vRewardBtnScale = Vector3.one;
		}
	}

	/// <summary>
	/// The topbar is created and initialised once, then shown with the given back action on every
	/// call.
	/// </summary>
	private void ShowCommonTopbar(TopbarUIType uiType, TopbarCommonUI.DelegateBack delBack)
	{
		if (m_commonTopbar == null)
		{
			m_commonTopbar = TopbarCommonUI.Instantiate();
			m_commonTopbar.Init();
		}
		m_commonTopbar.Show(uiType, delBack);
	}

	private void HideCommonTopbar()
	{
		m_commonTopbar.Hide();
	}

	/// <summary>
	/// While the main list is blocked, any item other than the enabled id is ignored; entering a
	/// book lifts the block and hides the cover.
	/// </summary>
	private void OnEnterFishBook(FishBookMainListItem fishbookMainListItem)
	{
		if (D.L) Debug.Log("OnEnterFishBook - map idx : " + fishbookMainListItem.m_iIdx);
		if (m_bBlockMainList && !m_strEnabledItemId.Equals(fishbookMainListItem.m_data.m_strFishBookID))
			return;

		m_bBlockMainList = false;
		m_objBlackCover.SetActive(false);

		m_eCurrUIState = FishBookUIState.Sub;

        ShowCommonTopbar(TopbarUIType.FishBook, OnMainList);

		m_objSubBookPanel.SetActive(true);
		m_objMainBookPanel.SetActive(false);

		UnityUtil.SetLayerRecursively(m_objMainBookPanel, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_objSubBookPanel, UnityLayer.Show_Input);

		// Only this book id opens the named help, removes the arrow clone next to the enter text,
		// resets that parent's z to 0, and points the tooltip button at OnNamedHelp.
		if (fishbookMainListItem.m_data.m_strFishBookID == "Co_5001_00")
		{
			NamedHelper.ShowCollectionDetailDesc();
			Transform parentT = fishbookMainListItem.m_textEnter.transform.parent;
			Transform arrow = null;
			if (UnityUtil.GetChild(parentT, "feb_arrow_01(Clone)", out arrow))
			{
				GameObject.Destroy(arrow.gameObject);
				Vector3 pos = parentT.localPosition;
				pos.z = 0;
				parentT.localPosition = pos;
			}
			m_btnToolTip.methodToInvoke = "OnNamedHelp";
		}
		else
			m_btnToolTip.methodToInvoke = "OnToolTipPress";

		// The list is cleared first so items from the previous book do not pile up.
		ClearSubFishBookList();
		AddSubFishBookList(fishbookMainListItem.m_iIdx);
	}

	/// <summary>
	/// Opens a sub list by book id, comparing ids without regard to case against the built main
	/// items.
	/// </summary>
	private void EnterSubFishBook(string strMainBookId)
	{
		m_objSubBookPanel.SetActive(true);
		m_objMainBookPanel.SetActive(false);

		UnityUtil.SetLayerRecursively(m_objMainBookPanel, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_objSubBookPanel, UnityLayer.Show_Input);

		if (strMainBookId == "Co_5001_00")
		{
			m_btnToolTip.methodToInvoke = "OnNamedHelp";
			NamedHelper.ShowHelpArrow();
		}
		else
			m_btnToolTip.methodToInvoke = "OnToolTipPress";

		ClearSubFishBookList();
		// Find returns null when no main item has this id, and reading m_iIdx then throws.
		int iIdx = m_listMainFishBookScript.Find(obj => (0 == string.Compare(obj.m_data.m_strFishBookID, strMainBookId, true)) ? true : false).m_iIdx;
		AddSubFishBookList(iIdx);
	}

	/// <summary>
	/// Back action of the common topbar: lifts the named-help block, returns to Main and swaps the
	/// panel layers.
	/// </summary>
	private void OnMainList()
	{
		if (m_bBlockSubList)
		{
			m_objBlackCover.SetActive(false);
			m_bBlockSubList = false;
		}
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_eCurrUIState = FishBookUIState.Main;

		HideCommonTopbar();

		if (D.L) Debug.Log("OnMapList()");

		m_objMainBookPanel.SetActive(true);
		m_objSubBookPanel.SetActive(false);

		UnityUtil.SetLayerRecursively(m_objMainBookPanel, UnityLayer.Show_Input);
		UnityUtil.SetLayerRecursively(m_objSubBookPanel, UnityLayer.Hide);

        // Refreshes the main items so progress and new-complete marks reflect what changed while
        // in the sub list.
        UpdateMainBookList();
	}

	/// <summary>
	/// Switches the in-game light back on when the last map left was a map, matching Show and
	/// ShowSubFishBook, which switch it off. It then deactivates, pops, and calls the hide
	/// delegate.
	/// </summary>
	private void OnExit()
	{
		SoundManager.Instance.PlayXButtonSound();

		if (D.L) Debug.Log("OnExit()");
		if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
			Singleton<InGameProc>.Instance.EnableInGameLight(true);

		gameObject.SetActive(false);
		PopupCameraManager.Pop(this);

		if (m_delegateHide != null)
		{
			m_delegateHide.Invoke(this);
		}
	}

	/// <summary>
	/// Plays the popup sound, refreshes the main list and turns off the in-game light when the last
	/// map left was a map.
	/// </summary>
	public void Show()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        Instance.UpdateMainBookList();

		if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
			Singleton<InGameProc>.Instance.EnableInGameLight(false);
	}

	/// <summary>
	/// Opens the popup directly on one book's sub list. With bAnim, ScreenTop is first placed below
	/// the screen and the timers are reset, so the slide starts from the bottom.
	/// </summary>
	public void ShowSubFishBook(string strMainBookId, bool bAnim = false)
	{
		m_bAnim = bAnim;

		if (m_bAnim)
		{
			float fTotalHeight = m_cameraPopup.orthographicSize * 2;
			Transform tf = m_objSubBookPanel.transform.FindChild("ScreenTop");
			TransformUtil.LocalPositionY(tf, -fTotalHeight * 0.5f);
			m_fElapsedAnimDelayTime = 0f;
			m_fElapsedAnimTime = 0f;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_objBlackCover.SetActive(false);

		m_eCurrUIState = FishBookUIState.Sub;

		UpdateMainBookList();
		EnterSubFishBook(strMainBookId);

		if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
			Singleton<InGameProc>.Instance.EnableInGameLight(false);

		ShowCommonTopbar(TopbarUIType.FishBook, OnMainList);
	}

	/// <summary>
	/// Takes the popup from ObjectPool. If the component is missing, the object is destroyed and
	/// null is returned.
	/// </summary>
	public static PopupFishBookCamera Instantiate()
	{
		GameObject go = ObjectPool.Instantiate("UI/PopupPanel/PopupFishBookCamera");
		PopupFishBookCamera script = go.GetComponent<PopupFishBookCamera>();
		if (null == script)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupFishBookCamera) -> GetComponent<PopupFishBookCamera>() fail");
			GameObject.Destroy(go);
			return null;
		}

		// 두번째 pop후부터는 초기화를 한다.
		if (!script.IsFirstInit)
		{
			script.FirstInit();
		}
		else
		{
            // 정보가 바껴있을 수 있으니 다시 셋팅한다.
			script.Init();
            script.UpdateMainBookList();
		}
		return script;
	}

    /// <summary>
    /// Scrolls to the top only while the main list is shown.
    /// </summary>
    private void OnGoToTheTop()
    {
		if (IsMainList)
			m_sclListMainFishBook.ScrollToItem(0, 0.3f);
    }

    /// <summary>
    /// Lifts the named-help block and cover, removes the arrow clone under the tooltip button and
    /// sets the button's z.
    /// </summary>
    private void OnNamedHelp()
    {
		if (D.L) Debug.Log("Named Help");
		m_bBlockSubList = false;
		m_objBlackCover.SetActive(false);

		Transform parentT = m_btnToolTip.transform;
		Transform arrow = null;
        if (UnityUtil.GetChild(parentT, "feb_arrow_01(Clone)", out arrow))
        {
            GameObject.Destroy(arrow.gameObject);
            Vector3 pos = parentT.localPosition;
            pos.z = -0.3599854f;
            parentT.localPosition = pos;
        }
        NamedHelper.OpenedHelpText();
    }

	private void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        GParticleCamera.ShowToolTip("#FishBookToolTip", null, TextAnchor.MiddleCenter);
	}

	/// <summary>
	/// Darkens the screen and leaves only the main item with this id enterable until
	/// OnEnterFishBook accepts it.
	/// </summary>
	public void SetEnableOneMainListWithBlackScreen(string strMainBookId)
	{
		m_strEnabledItemId = strMainBookId;
		m_bBlockMainList = true;
		m_objBlackCover.SetActive(true);
	}

	/// <summary>
	/// Darkens the screen for the named help until OnNamedHelp or OnMainList lifts the block.
	/// </summary>
	public void SetEnableNamedHelpWithBlackScreen()
	{
		m_bBlockSubList = true;
		m_objBlackCover.SetActive(true);
	}
}

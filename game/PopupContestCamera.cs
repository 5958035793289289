/*
 * Shows a popup listing up to four fishing contests for the current map, with one tab for ongoing
 * contests and one for results. InstantiateAndShow loads the prefab, then Init builds the slot
 * list and opens the schedule tab, and Show sets the title, pushes the popup and fades in the
 * backdrop. Each tab switch re-sorts the contest data, swaps the tab sprites and text colors, then
 * hides and unloads all four slots and refills them in order. A schedule slot's Go Fishing
 * callback requests live ranking and, on success, stores the response in ContestInfo and moves to
 * the game scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupContestCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel          m_panel = null;

	public SpriteRoot       m_imgBlack = null;

	public SpriteRoot		m_imgScheduleOff = null;
	public SpriteRoot		m_imgScheduleOn = null;
	public SpriteRoot		m_imgResultOff = null;
	public SpriteRoot		m_imgResultOn = null;

	public SpriteText       m_textSchedule = null;
	public SpriteText       m_textResult = null;
	public SpriteText       m_textContestTitle = null;

	public PopupContestItem	m_contestItem1 = null;
	public PopupContestItem	m_contestItem2 = null;
	public PopupContestItem	m_contestItem3 = null;
	public PopupContestItem m_contestItem4 = null;

	/// <summary>
	/// Static, so every instance shares one list; each Init replaces it with the four serialized
	/// items in display order, and its Count caps how many contests are shown.
	/// </summary>
	static List<PopupContestItem> m_listItem;

	/// <summary>
	/// Combined title built in Show and handed to each slot whenever a tab is filled.
	/// </summary>
	private string m_strContestTitle = null;

	private TimeAnimation   m_aniBlack = null;

	/// <summary>
	/// Text color of the unselected tab button; the selected one uses white.
	/// </summary>
	Color ButtonOffTextColor = new Color(0.15f, 0.37f, 0.58f);

	public delegate void DelegateHide();
	/// <summary>
	/// Called at the end of Hide; the empty default lets Hide call it without a null check.
	/// </summary>
	public DelegateHide m_delHide = delegate { return; };

	//--------------------------------------------------------------------------

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			UnityEngine.Debug.Log("OnEscape");
		OnClose();
	}

	void Start()
	{
	}

	//--------------------------------------------------------------------------
	// 초기화
	void Init()
	{
		// The order of adding fixes which slot each contest fills: the first contest in a list
		// goes to item 1.
		m_listItem = new List<PopupContestItem>();
		m_listItem.Add(m_contestItem1);
		m_listItem.Add(m_contestItem2);
		m_listItem.Add(m_contestItem3);
		m_listItem.Add(m_contestItem4);

		// Backdrop fade lasting 0.2 seconds; DelegateAniBlack receives its progress, and Update
		// must tick it every frame for it to advance.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		UnityUtil.SetButtonScript(this);

		m_textSchedule.LocalizedText = "#ContestSchedule";
		m_textResult.LocalizedText = "#ContestResult";

		// The schedule tab is the one open by default.
		SetContestScheduleUI();
	}

	void Update()
	{
		// Null until Init creates the animation, so an Update before Init does nothing.
		if (m_aniBlack != null)
			m_aniBlack.Update();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the progress, so v = 1 gives 0.5 and the backdrop never goes fully opaque.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow) {
			// Before the fade-in the image is stretched to 1.1 times full size and enabled; it is
			// disabled again only once the fade-out has ended.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		} else if (ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	//--------------------------------------------------------------------------
	// 버튼
	void SetShowLayer(SpriteRoot img)
	{
		UnityUtil.SetLayerRecursively(img, UnityLayer.Hide);
	}
	void SetHideLayer(SpriteRoot img)
	{
		UnityUtil.SetLayerRecursively(img, UnityLayer.Show_NoInput);
	}

	void OnChangeContestSchedule()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SetContestScheduleUI();
	}

	void OnChangeContestResult()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SetContestResultUI();
	}

	//--------------------------------------------------------------------------
	// 버튼 상태 UI
	private void SetContestScheduleBtn()
	{
		// The selected tab shows its On sprite and white text, and the other tab shows its Off
		// sprite and ButtonOffTextColor; SetContestResultBtn is the mirror image of this.
		m_imgScheduleOff.Hide(true);
		m_imgScheduleOn.Hide(false);
		m_imgResultOff.Hide(false);
		m_imgResultOn.Hide(true);

		m_textSchedule.Color = Color.white;
		m_textResult.Color = ButtonOffTextColor;
	}

	private void SetContestResultBtn()
	{
		m_imgScheduleOff.Hide(false);
		m_imgScheduleOn.Hide(true);
		m_imgResultOff.Hide(true);
		m_imgResultOn.Hide(false);

		m_textSchedule.Color = ButtonOffTextColor;
		m_textResult.Color = Color.white;
	}

	//--------------------------------------------------------------------------
	// 개최 대기중인지 검사
	private bool CheckWaitingState(DateTime today, DateTime beginDate)
	{
		if (today.Month > beginDate.Month)
		{
			return false;
		}
		else
		{
			if (today.Day > beginDate.Day)
				return false;
			else
			{
				if (today.Hour < beginDate.Hour)
					return false;
				else
				{
					if (today.Minute < beginDate.Minute)
						return false;
					else
						return true;
				}
			}
		}
	}

	private void SetContestScheduleData()
	{
		// Every slot is cleared first, so slots left over by a shorter list stay hidden and hold
		// no fish model.
		foreach (PopupContestItem item in m_listItem)
		{
			item.UnloadContestFish();
			UnityUtil.SetLayerRecursively(item, UnityLayer.Hide);
		}

		List<FishingContest> listDoingContest = ContestInfo.GetDoingContestList(MapInfo.currentMap.m_strID);

		int i = 0;
		foreach (FishingContest item in listDoingContest)
		{
			// Contests beyond the slot count are dropped: with six ongoing contests, only the
			// first four are shown.
			if (i > m_listItem.Count - 1)
				break;

			UnityUtil.SetLayerRecursively(m_listItem[i], UnityLayer.Show_NoInput);
			// Only schedule slots get the Go Fishing callback; the result fill does not assign it.
			m_listItem[i].m_delGoFishing = DelegateGoFishing;
			// True marks a schedule slot, and the result fill passes false. i advances only here,
			// after its slot is filled.
			m_listItem[i++].Init(m_strContestTitle, item, true);
		}
	}

	private void SetContestResultData()
	{
		foreach (PopupContestItem item in m_listItem)
		{
			item.UnloadContestFish();
			UnityUtil.SetLayerRecursively(item, UnityLayer.Hide);
		}

		List<FishingContest> listResultContest = ContestInfo.GetResultContestList(MapInfo.currentMap.m_strID);

		int i = 0;
		foreach (FishingContest item in listResultContest)
		{
			if (i > m_listItem.Count - 1)
				break;

			UnityUtil.SetLayerRecursively(m_listItem[i], UnityLayer.Show_NoInput);
			m_listItem[i++].Init(m_strContestTitle, item, false);
		}
	}

	private void SetContestScheduleUI()
	{
		// Sorting before the fill means the slot order follows the sorted data each time a tab
		// opens.
		ContestInfo.SortingContestData();

		SetContestScheduleBtn();
		SetContestScheduleData();
	}

	private void SetContestResultUI()
	{
		ContestInfo.SortingContestData();

		SetContestResultBtn();
		SetContestResultData();
	}

	// 팝업 닫을 때 처리
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	//--------------------------------------------------------------------------
	// Go_Fishing 호출 시 처리
	private void DelegateGoFishing()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);
		// The contest is looked up again by map rather than taken from the pressed slot; if none
		// is found, only the sound plays.
		FishingContest data = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);
		if (data != null)
		{
			// The loading screen is raised before the request goes out.
			LoadingCamera.BringIn(true);
			FishingReqGetContestLiveRanking req = new FishingReqGetContestLiveRanking();
			req.m_strContestID = data.m_strID;
			PhpManager.Instance.SendRequest(req, delegate(FishingResGetContestLiveRanking res)
			{
				// On failure the loading screen is dismissed and the popup stays open; on success
				// the popup is popped before the scene change.
				if (res.IsReturnFail)
				{
					LoadingCamera.Dismiss();
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				PopupCameraManager.Pop(this);
				// The response and its arrival time are left in ContestInfo for the game scene to
				// read.
				ContestInfo.m_res = res;
				ContestInfo.m_lastResTime = System.DateTime.Now;
				UnityScene.GoGame();
			});
		}
	}

	//--------------------------------------------------------------------------
	// show, hide
	public void Show(string strMapNameTag)
	{
		// The fade starts here, but it only advances as Update ticks it.
		m_aniBlack.Show(true);

		string currentMapName = Localization.Get(strMapNameTag);
		string contestMapName = Localization.Get("#Contest");
		// The title joins the localized map name with the localized contest word.
		m_strContestTitle = ContestInfo.WordCombination(currentMapName, contestMapName);
		m_textContestTitle.LocalizedText = m_strContestTitle;

		// Pushed under its type name; Hide and DelegateGoFishing pop this same instance.
		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		// Destroy takes effect at the end of the frame, so m_delHide still runs after it.
		Destroy(gameObject);
		m_delHide();
	}

	static public PopupContestCamera InstantiateAndShow(string strMapNameTag)
	{
		// Loads the prefab by resource path; if the clone lacks this component it is destroyed and
		// null is returned, so callers must check the result.
		UnityEngine.Object o = Resources.Load("UI/PopupPanel/PopupContestCamera");
		GameObject obj = Instantiate(o) as GameObject;
		PopupContestCamera instance = obj.GetComponent<PopupContestCamera>();
		if (null == instance)
		{
			if (D.L)
				UnityEngine.Debug.LogError("Resources.Load(PopupContestCamera) -> GetComponent<PopupContestCamera>() fail");
			Destroy(obj);
			return null;
		}

		// Init must run before Show, because Show uses m_aniBlack, which Init creates.
		instance.Init();
		instance.Show(strMapNameTag);
		return instance;
	}
}

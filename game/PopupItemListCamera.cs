/*
 * Shows a dimmed popup with a grid of item icons, each of which opens an item detail popup when
 * tapped. Instantiate loads the prefab, then Show fills the title and scroll text, has
 * LoadItemInfo build one icon slot per item, wires each slot's select delegate and starts
 * ShowAfter. A frame later, ShowAfter pushes the popup on PopupCameraManager, fades in the
 * backdrop and brings in the panel. Escape or Hide runs HideAfter, which pops the popup, dismisses
 * the panel, fades out the backdrop, calls m_delegateClose and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PopupItemListCamera : MonoBehaviour, IPopupCamera
{
	#region DELEGATE

	public delegate void DelegateClose();

	#endregion DELEGATE

	#region MEMBER_VAR


	#region INSPECTOR_LINK

	       public UIPanel m_panel;
	       public SpriteRoot m_imgBlack;
	       public SpriteText m_textTitle;
	       public Transform m_tmItemListParent;
	       public UIScrollText m_sclText;
	       public SpriteText m_textButtonOK;

	#endregion INSPECTOR_LINK


	       List<ItemInfoCommonUI> m_listInfo;
	private List<FishingItem> m_listItem;

		   /// <summary>
		   /// Cached lazily by GetCamera on its first call.
		   /// </summary>
		   Camera m_Camera;

	#region DELEGATES

	       /// <summary>
	       /// Starts as an empty lambda, so HideAfter can call it even when no caller assigned one.
	       /// </summary>
	       public DelegateClose m_delegateClose = () => {};

	#endregion DELEGATES


	#region TimeAnimation

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	#endregion TimeAnimation

	#endregion MEMBER_VAR

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Backdrop alpha is half the animation value, so the fully shown backdrop is 50% opaque.
		m_imgBlack.Color = new Color(1,1,1,v*0.5f);
		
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

	public Camera GetCamera()
	{
		if (m_Camera == null)
			m_Camera = this.GetComponent<Camera>();
		return m_Camera;
	}

	/// Event from PopupCameraManager
	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape"); }

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnClose();
	}

	void Awake ()
	{
		// A 0.2-second fade that drives DelegateAniBlack; HideJust starts it hidden, and Update
		// must tick it every frame.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_sclText.Init();

		m_textButtonOK.LocalizedText = "#ButtonOK";
	}

	void Start ()
	{
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	private void OnClose()
	{
		Hide();
	}

	#region INSTANTIATE

	public void Show(List<FishingItem> listItem,
					 string title = "#RewardInfoTitle",
					 string desc = "#RewardInfoDesc_Touch_To_ShowDetail")
	{
		if (null == listItem || 0 == listItem.Count)
		{
			Destroy(this);
			return;
		}

		m_textTitle.LocalizedText = title;
		m_sclText.SetText(desc);

		m_listItem = listItem;
		LoadItemInfo(listItem.Count);

		// LoadItemInfo made exactly one slot per item, so index i pairs each slot with its item.
		for (int i = 0; i < m_listInfo.Count; i++)
		{
			ItemInfoCommonUI info = m_listInfo[i];
			FishingItem item = m_listItem[i];
			info.CreateItemInfo(item, true);
			info.m_delOnSelect2 = delegate(FishingItem itemInfo, int iGrade) {
				if (D.L) { Debug.Log(itemInfo.m_strItemID); }
				PluginManager.LockInputTimer(0.5f);
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
				
				// Item detail
				PopupItemDetailCamera popupItemDetail = PopupItemDetailCamera.Instantiate();
				popupItemDetail.Show(itemInfo.m_strItemID, itemInfo.m_iCount, 0, string.Empty, Box.Shop);
			};
		}

		// Showing is deferred to a coroutine, so the popup is pushed and brought in one frame
		// after the slots are built.
		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		yield return null;
		yield return new WaitForSeconds(0.3f);
	}

	private IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		yield return null;

		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		if (m_delegateClose != null)
		{
			m_delegateClose();
		}
		// Destroys the whole popup object, not just this component, after the close callback has
		// run.
		Destroy(gameObject);
	}

	private void LoadItemInfo(int count)
	{
		m_listInfo = new List<ItemInfoCommonUI>();

		// 한 로우에 최대5개 배치
		int iTotalLine = 1;
		int iColCount = count;
		// Rows hold at most 5 icons. For example, count 7 gives 5 columns and ceil(7/5) = 2 rows.
		if (5 < iColCount)
		{
			iColCount = 5;
			iTotalLine = (int)Mathf.Ceil(count / (float)iColCount);
		}

		// 아이템 아이콘 간격
		float fInterval = 24.0f;
		float fMaxInterval = iColCount * fInterval;

		// 스케일팩터 (리스트 영역이 넘지 않도록 축소시킨다.)
		float fMaxLimit = 90.0f;
		// Shrinks the grid to fit 90 units. For 5 columns, 90/120 = 0.75; 3 or fewer columns give
		// a value of 1 or more, clamped to 1.
		float fScaleFactor = fMaxLimit / fMaxInterval; 
		if (1.0f < fScaleFactor)
		{
			fScaleFactor = 1.0f;
		}

		for (int i = 0; i < count; i++)
		{
			int iIndexRow = i / iColCount;
			int iIndexCol = i % iColCount;
			// The last row may be short (2 icons for count 7), so its own count centres it.
			int iRealCol = System.Math.Min(count - (iIndexRow * iColCount), iColCount);

			GameObject o = new GameObject("Test_Item");
			Transform t = o.transform;
				t.parent = m_tmItemListParent;

			// For count 7, icon 5 is in row 1, column 0, with 2 icons in that row: x = (0 - 12) *
			// 0.75 = -9, y = (-24 + 12) * 0.75 = -9.
			float fXPos = (iIndexCol * fInterval - ((iRealCol - 1) * fInterval) / 2.0f) * fScaleFactor;
			float fYPos = (-iIndexRow * fInterval + ((iTotalLine - 1) * fInterval) / 2.0f) * fScaleFactor;

			t.localPosition = new Vector3(fXPos, fYPos, -1.0f);

			t.localScale = Vector3.one;

			CommonItemInfoManager cm = o.AddComponent<CommonItemInfoManager>();
			cm.ScaleFactor = fScaleFactor;

			ItemInfoCommonUI ic = cm.LoadCommonItemInfo();

			m_listInfo.Add(ic);
		}
	}

	public static PopupItemListCamera Instantiate()
	{
		Object o = Resources.Load("UI/PopupPanel/PopupItemListCamera");
		
		if (null == o)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupItemListCamera) fail"); }
			return null;
		}
		
		// Returns null if the prefab is missing or lacks this component; in the second case the
		// stray instance is destroyed first.
		GameObject instance = Instantiate(o) as GameObject;
		PopupItemListCamera cs = instance.GetComponent<PopupItemListCamera>();
		if (null == cs)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupItemListCamera) -> GetComponent<PopupItemListCamera>() fail"); }
			Destroy(instance);
			return null;
		}

		return cs;
	}

	#endregion INSTANTIATE
}

/*
 * Runs the quest list popup for one map. Instantiate loads the prefab, and Init builds one
 * MainQuestListItem per quest on the map and prepares the dimming overlay; Show pushes the popup
 * onto PopupCameraManager a frame later. Picking a row hides the list and shows that quest for
 * review; when the review closes, every row is refreshed and the list is restored. Back and Hide
 * both dismiss, pop and destroy the popup, and differ only in which owner delegate they call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMapQuestCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public SpriteRoot m_imgBlack;
	public UIScrollList m_sclMainQuest;
	public UIPanel m_panel;
	public SpriteText m_textQuestMap;
	public SpriteText m_textOKBtnName;
	private string m_strMapId;

	public delegate void DelegateBack();
	/// <summary>
	/// m_delBack and m_delHide are called without a null check when the popup closes, so both must
	/// be set before Back, Hide or OnEscape can run.
	/// </summary>
	public DelegateBack m_delBack;

	public delegate void DelegateHide();
	public DelegateHide m_delHide;

	TimeAnimation m_aniBlack;
	List<MainQuestListItem> m_listItemScript = new List<MainQuestListItem>();

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.65f);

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
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		Back();
	}

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
		// m_aniBlack is created only in Init, so Update must tolerate frames that come before it.
		if (m_aniBlack != null)
			m_aniBlack.Update();
	}

	public void Init(string strMapId)
	{
		m_strMapId = strMapId;
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		m_textQuestMap.LocalizedText = m_strMapId + "_Name";
		m_textOKBtnName.LocalizedText = "#ButtonOK";
		AddMainQuestListInfo();
	}

	private void AddMainQuestListInfo()
	{
		GameObject goItemOrigin = Resources.Load("UI/QuestPanel/MainQuestListItem") as GameObject;
		IUIListObject item = null;
		MainQuestListItem itemScript = null;
		m_listItemScript.Clear();

		int idx = 0;
		List<QuestDataAndParam> list = QuestInfo.Instance.GetByMapID(m_strMapId);
		QuestDataAndParam qp = QuestInfo.Instance.GetDoingQuest(m_strMapId);

		// -1 stands for no quest in progress, and MainQuestListItem then treats every unfinished
		// row as locked.
		int iCurrDoingQuestIdx = -1;
		if (qp != null)
			iCurrDoingQuestIdx = qp.m_iQuestIdxInMap;
		int iTotalMapQuest = QuestInfo.Instance.GetByMapID(m_strMapId).Count;

		foreach (QuestDataAndParam quest in list)
		{
			item = m_sclMainQuest.CreateItem(goItemOrigin);
			itemScript = item.gameObject.GetComponent<MainQuestListItem>();
			itemScript.Init(idx++, iCurrDoingQuestIdx, quest);
			// Each row's handler captures the total computed once here, not a value read at click
			// time.
			itemScript.m_delSelect = (MainQuestListItem selectedItem) => {
				ShowDescPopup(selectedItem.GetData(), iTotalMapQuest);
			};
			m_listItemScript.Add(itemScript);
		}
	}

	private void UpdateMainQuestListInfo()
	{
		QuestDataAndParam qp = QuestInfo.Instance.GetDoingQuest(m_strMapId);
		int iCurrDoingQuestIdx = -1;
		if (qp != null)
			iCurrDoingQuestIdx = qp.m_iQuestIdxInMap;

		foreach (MainQuestListItem itemScript in m_listItemScript)
		{
			itemScript.UpdateData(iCurrDoingQuestIdx);
		}
	}

	private void ShowDescPopup(QuestDataAndParam qp, int iTotalMapQuest)
	{
		// The list is hidden by scaling it to zero one frame later. On the quest's close callback,
		// the rows are refreshed with the new current index and the list reappears after 0.2
		// seconds.
		StartCoroutine(HideListPanel());
		QuestInfo.Instance.ShowQuest(qp.m_data.m_strID, 0f, () =>
		{
			UpdateMainQuestListInfo();
			StartCoroutine(ShowListPanel());
		}, bReview:true);
	}

	private IEnumerator ShowListPanel()
	{
		yield return new WaitForSeconds(0.2f);
		m_panel.transform.localScale = Vector3.one;
	}

	private IEnumerator HideListPanel()
	{
		yield return null;
		m_panel.transform.localScale = Vector3.zero;
	}

	public void Show()
	{
		StartCoroutine(ShowAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();
	}

	public void Back()
	{
		StartCoroutine(HideAfter(true));
	}

	public void Hide()
	{
		StartCoroutine(HideAfter(false));
	}

	private IEnumerator HideAfter(bool back)
	{
		yield return null;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		m_panel.Dismiss();
		if (back)
		{
			m_delBack();
		}
		else
		{
			m_delHide();
		}

		// Pop runs after the owner delegate, and the object is destroyed one frame after the pop.
		PopupCameraManager.Pop(this);
		yield return null;
		DestroyImmediate(gameObject);
	}

	private void OnOK()
	{
		Hide();
	}

	private void OnBack()
	{
		Back();
	}

	public static PopupMapQuestCamera Instantiate()
	{
		Object resource = Resources.Load("UI/PopupPanel/PopupMapQuestCamera");
		if (null == resource)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupMapQuestCamera) fail");
			return null;
		}

		// With one argument this call resolves to Unity's Object.Instantiate, not to this
		// parameterless factory.
		GameObject go = (GameObject)Instantiate(resource);
		PopupMapQuestCamera cam = go.GetComponent<PopupMapQuestCamera>();
		if (null == cam)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupMapQuestCamera) -> GetComponent<PopupMapQuestCamera>() fail");
			Destroy(go);
			return null;
		}
		return cam;
	}
}

/*
 * Shows one map in the quest map list. Init looks up the quest currently being done on that map.
 * SetUI treats a null result as every quest on the map being finished, and otherwise shows the
 * progress as a fraction. SetTextPosition then moves the done and progress labels so they sit
 * after the title. QuestLock lets the owner force the dark, locked look after Init.
 */
using UnityEngine;

public class MapQuestListItem : MonoBehaviour
{
	public UIButton m_btnBG;
	public GameObject m_objImgBright;
	public GameObject m_objImgDark;
	public GameObject m_objComplete;
	public GameObject m_objLock;
	public GameObject m_objBtnList;
	public SpriteText m_textIdx;
	public SpriteText m_textTitle;
	public SpriteText m_textProgress;
	public SpriteText m_textLock1;
	public SpriteText m_textLock2;
	public SpriteText m_textComplete;

	public delegate void DelegateSelect(MapQuestListItem item);
	public DelegateSelect m_delSelect = (MapQuestListItem item) => {
		if (D.L) Debug.LogError("Please set m_delSelect");
		return;
	};

	private int m_iItemIndex;
	private string m_strMapId;
	private QuestDataAndParam m_data;

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
	}

	public void Init(int idx, string mapId)
	{
		m_iItemIndex = idx;
		m_strMapId = mapId;
		m_data = QuestInfo.Instance.GetDoingQuest(m_strMapId);

		m_textIdx.LocalizedText = string.Empty + (m_iItemIndex + 1);
		// The title key is the map id plus "_Name", with no leading "#".
		m_textTitle.LocalizedText = mapId + "_Name";
		m_objLock.SetActive(false);
		m_objComplete.SetActive(false);

		SetDefaultText();
		SetUI();
	}

	/// <summary>
	/// Leaves the progress label as SetUI set it, and also disables the background button through
	/// SetBackgroundImage.
	/// </summary>
	public void QuestLock()
	{
		SetBackgroundImage(false);
		SetListButton(false);
		SetLockText(true);
		SetComplete(false);
	}

	private void SetDefaultText()
	{
		m_textLock1.LocalizedText = "#Lock";
		m_textLock2.LocalizedText = "#Lock";
		// The done text is localized here and wrapped in parentheses before it is assigned.
		string strComplete = string.Format("({0})", Localization.Get("#QuestDone_Complete"));
		m_textComplete.LocalizedText = strComplete;
	}

	public string GetItemMapId()
	{
		return m_strMapId;
	}

	public QuestDataAndParam GetData()
	{
		return m_data;
	}

	private void SetUI()
	{
		// 이미 모든 퀘스트 완료
		if (m_data == null)
		{
			SetProgressText(false);
			SetBackgroundImage(true);
			SetListButton(true);
			SetLockText(false);
			SetComplete(true);
		}
		else // 예정 진행중
		{
			SetBackgroundImage(true);
			SetListButton(true);
			SetLockText(false);
			SetComplete(false);

			int iTotalMapQuest = QuestInfo.Instance.GetByMapID(m_strMapId).Count;
			// Example: a quest index in the map of 3, on a map with 10 quests, gives "(3 / 10)".
			string strFraction = string.Format("({0} / {1})", m_data.m_iQuestIdxInMap, iTotalMapQuest);
			m_textProgress.LocalizedText = strFraction;
		}

		SetTextPosition();
	}

	private void SetListButton(bool bShow)
	{
		m_objBtnList.SetActive(bShow);
	}

	private void SetLockText(bool bShow)
	{
		m_objLock.SetActive(bShow);
	}

	private void SetProgressText(bool bShow)
	{
		m_textProgress.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// Both labels are placed by their centre: x = title x + title width + 2 + half the label
	/// width. A title at 10 with width 40 and a progress label 20 wide puts the label at 62, so its
	/// left edge sits 2 past the end of the title.
	/// </summary>
	private void SetTextPosition()
	{
		float fTitleLocalX = m_textTitle.transform.localPosition.x;
		float fTotalWidth = m_textTitle.TotalWidth;
		float fTitleRightEndPos = fTitleLocalX + fTotalWidth;

		Transform compTransform = m_objComplete.transform;
		Transform proTransform = m_textProgress.transform;

		float fHalfCompWidth = m_textComplete.TotalWidth * 0.5f;
		float fHalfProWidth = m_textProgress.TotalWidth * 0.5f;
		float fTextMargin = 2f;

		Vector3 compLocal = compTransform.localPosition;
		compLocal.x = fTitleRightEndPos + fTextMargin + fHalfCompWidth;
		compTransform.localPosition = compLocal;

		Vector3 proLocal = proTransform.localPosition;
		proLocal.x = fTitleRightEndPos + fTextMargin + fHalfProWidth;
		proTransform.localPosition = proLocal;
	}

	private void SetBackgroundImage(bool bActive)
	{
		if (bActive == true)
		{
			m_objImgBright.SetActive(true);
			m_objImgDark.SetActive(false);
		}
		else
		{
			m_objImgBright.SetActive(false);
			m_objImgDark.SetActive(true);
		}
		m_btnBG.controlIsEnabled = bActive;
	}

	private void SetComplete(bool bShow)
	{
		m_objComplete.SetActive(bShow);
	}

	private void OnSelectScrollItem()
	{
		m_delSelect(this);
	}
}

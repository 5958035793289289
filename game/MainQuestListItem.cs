/*
 * Shows one row of a map's main quest list in one of three looks: done, locked or in progress.
 * SetUI picks the look from the quest's completion flag and the index of the quest now being done.
 * Init sets the fixed texts once. UpdateData only swaps that index and reruns SetUI, so the same
 * rows can be refreshed after a quest is played. Clicks play a sound and are passed to
 * m_delSelect.
 */
using UnityEngine;

public class MainQuestListItem : MonoBehaviour
{
	public UIButton m_btnBG;
	public GameObject m_objImgBright;
	public GameObject m_objImgDark;
	public GameObject m_objComplete;
	public GameObject m_objLock;
	public SpriteText m_textIdx;
	public SpriteText m_textTitle;
	public SpriteText m_textProgress;
	public SpriteText m_textLock1;
	public SpriteText m_textLock2;
	public SpriteText m_textComplete;

	public delegate void DelegateSelect(MainQuestListItem item);
	public DelegateSelect m_delSelect = (MainQuestListItem item) => {
		if (D.L) Debug.LogError("Please set m_delSelect");
		return;
	};
	LoopAnimation m_aniDoing = new LoopAnimation(0.7f);
	private int m_iItemIndex;
	private int m_iCurrDoingQuestIdx;
	private QuestDataAndParam m_data;

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
		// 진행중 버튼이 활성화 되었을때만 Update()
		if (m_textProgress.gameObject.activeSelf == true)
		{
			m_aniDoing.Update();
		}
	}

	public void Init(int idx, int currDoingQuestIdx, QuestDataAndParam qp)
	{
		m_iItemIndex = idx;
		m_iCurrDoingQuestIdx = currDoingQuestIdx;
		m_data = qp;

		if (m_data == null)
			if (D.L) Debug.LogError("m_data null");

		// Item indices are zero-based, so the first row shows 1.
		m_textIdx.LocalizedText = string.Empty + (m_iItemIndex + 1);
		m_textTitle.LocalizedText = "#" + m_data.m_param.m_strQuestID;
		m_objLock.SetActive(false);
		m_objComplete.SetActive(false);

		SetDefaultText();
		SetUI();
	}

	public void UpdateData(int currDoingQuestIdx)
	{
		m_iCurrDoingQuestIdx = currDoingQuestIdx;

		SetUI();
	}

	private void SetDefaultText()
	{
		m_textLock1.LocalizedText = "#Lock";
		m_textLock2.LocalizedText = "#Lock";
		m_textComplete.LocalizedText = "#QuestDone_Complete";
	}

	public QuestDataAndParam GetData()
	{
		return m_data;
	}

	private void SetUI()
	{
		bool bComplete = m_data.IsComplete;
		if (bComplete == true) // 완료
		{
			SetBackgroundImage(true);
			SetComplete(true);
			SetProgressText(false);
			SetLockText(false);
		}
		else // 예정 진행중
		{
			SetComplete(false);
			// A row is locked only while the current quest index is below its position. With index
			// 2, row 3 locks, and rows 0 to 2 show in progress if they are not done. An index of
			// -1 therefore locks every unfinished row.
			if (m_iCurrDoingQuestIdx < m_iItemIndex) // 예정
			{
				SetBackgroundImage(false);
				SetLockText(true);
				SetProgressText(false);
			}
			else // 진행중
			{
				SetBackgroundImage(true);
				SetLockText(false);
				SetProgressText(true);
			}
		}
	}

	private void SetLockText(bool bShow)
	{
		m_objLock.SetActive(bShow);
	}

	private void SetProgressText(bool bShow)
	{
		m_textProgress.gameObject.SetActive(bShow);

		if (bShow)
		{
			// Play and SetAni run again on every refresh that shows the label, and Update drives
			// the animation only while the label is active.
			m_aniDoing.Play();
			m_aniDoing.SetAni(
				(float v) =>
				{
					m_textProgress.Color = new Color(1, 1, 1, v);
				}
			);

			m_textProgress.maxWidth = 30f;
			m_textProgress.LocalizedText = "#Ing";
			m_textProgress.ResizeByLineCount(1);
		}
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
		// Locked rows also disable the background button, so they cannot be selected.
		m_btnBG.controlIsEnabled = bActive;
	}

	private void SetComplete(bool bShow)
	{
		m_objComplete.SetActive(bShow);
	}

	private void OnSelectScrollItem()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		m_delSelect(this);
	}
}

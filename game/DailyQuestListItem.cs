/*
 * Shows one daily quest row. Init stores the quest, fills the localized texts and then picks the
 * done or the in-progress look; Update pulses the in-progress label's alpha only while the row is
 * not done. A selection goes to whichever handler replaced m_delSelect.
 */
using UnityEngine;

public class DailyQuestListItem : MonoBehaviour
{
	public GameObject m_objComplete;
	public SpriteRoot m_imgCompleteLine;
	public SpriteText m_textTitle;
	public SpriteText m_textIng;
	public SpriteText m_textComplete;

	public delegate void DelegateSelect(DailyQuestListItem item);
	/// <summary>
	/// The default handler only logs, so the owner must assign its own before the row can be
	/// clicked.
	/// </summary>
	public DelegateSelect m_delSelect = (DailyQuestListItem item) => {
		if (D.L) Debug.LogError("Please set m_delSelect");
		return;
	};

	private bool m_bComplete = false;
	private string m_strQuestId;
	private QuestDataAndParam m_data;

	LoopAnimation m_aniTextIng = new LoopAnimation(0.8f);

	private void Start()
	{
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
		if (m_bComplete == false)
			m_aniTextIng.Update();
	}

	public void Init(int idx, QuestDataAndParam qd)
	{
		m_data = qd;
		m_strQuestId = m_data.m_param.m_strQuestID;
	
		// Must run after the quest id is stored, because the title key is built from m_strQuestId.
		SetDefaultText();
		// Done needs both IsComplete and a param equal to "c", compared ignoring case; a complete
		// quest with any other param still shows as in progress.
		if (m_data.IsComplete && string.Compare(m_data.m_param.m_strParam, "c", true) == 0)
		{
			SetComplete(true);
		}
		else
		{
			SetComplete(false);
			m_aniTextIng.Play();
			m_aniTextIng.SetAni(
				(float v) =>
				{
					m_textIng.Color = new Color(1, 1, 1, v);
				}
			);
		}
	}

	public string GetItemQuestId()
	{
		return m_strQuestId;
	}

	public bool IsComplete()
	{
		return m_bComplete;
	}

	public QuestDataAndParam GetData()
	{
		return m_data;
	}

	private void SetDefaultText()
	{
		m_textIng.maxWidth = 30f;
		m_textIng.LocalizedText = "#Ing";
		m_textComplete.LocalizedText = "#QuestDone_Complete";
		m_textTitle.LocalizedText = "#" + m_strQuestId;
		m_textIng.ResizeByLineCount(1);			
	}

	private void SetComplete(bool bShow)
	{
		m_bComplete = bShow;
		m_textIng.gameObject.SetActive(!m_bComplete);
		m_objComplete.SetActive(m_bComplete);
		m_objComplete.transform.localPosition = new Vector3(33.90213f, 0f, -0.2f);
		// The line image is stretched to the title's rendered width plus 3 and keeps its own
		// height.
		m_imgCompleteLine.SetSize(m_textTitle.TotalWidth+3, m_imgCompleteLine.height);
	}

	private void OnSelectScrollItem()
	{
		m_delSelect(this);
	}
}

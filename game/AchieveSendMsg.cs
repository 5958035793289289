/// <summary>
/// One achievement notice queued for the in-game achievement panel (AchieveMsg): the title, and
/// while still in progress, the progress count shown beside it.
/// </summary>
public class AchieveSendMsg
{
	public bool		m_bProgress;
	public string	m_strAchieveTitle;
	public string	m_strAchieveProgressCnt;
}

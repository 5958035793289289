using System;

/// <summary>
/// 길드 버프 타임 아웃에 의한 이벤트들을 subscriber 에게 전달하는 역할.
/// </summary>
public class GuildBuffTimeOutEventArgs : System.EventArgs
{
	/// <summary>
	/// Carried to subscribers so they know which buff expired.
	/// </summary>
	public int			m_iBuffID = 0;

	/// <summary>
	/// 길드 버프 타임 아웃 이벤트를 넘겨줌.
	/// </summary>
	public GuildBuffTimeOutEventArgs(int iBuffID)
	{

		m_iBuffID = iBuffID;
	}
}

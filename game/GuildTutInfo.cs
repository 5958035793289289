/*
 * Static helpers for the guild tutorial. Each step is marked finished by sending its event string
 * to EventInfo, and IsFinish checks for it. The NPC dialogs share one popup. ShowLimitLevel
 * refuses to open while that popup exists, and the other steps reuse it. When the first localized
 * line of a step is missing, the loading tip is shown instead.
 */
using UnityEngine;

public class GuildTutInfo
{
	public const string LIMIT_LEVEL				= "#Guild_Tut_LevelLimit";

	public const string EV_SATISFY				= "EV_GUILD_SL";
	public const string SATISFY_LEVEL			= "#Guild_Tut_SatisfyLevel";

	public const string EV_FIRST_ENTER			= "EV_GUILD_FE";
	public const string FIRST_ENTER				= "#Guild_Tut_FirstEnter";
	
	public const string EV_SEARCH               = "EV_GUILD_SE";

	/// <summary>
	/// When true, IsFinish reports every step unfinished.
	/// </summary>
	public static bool bTest = false;

	static NpcDialogUISytle				m_npcDlgStyle = new NpcDialogUISytle(NpcType.Victor);
	static PopupNpcDialogCamera			m_popupNpc;

	public static bool IsFinish(string strEvent)
	{
		if(bTest)
		{
			if(D.L)
			{
				Debug.LogError("Run testcode");
			}
			return false;
		}

		return EventInfo.IsExistEvent(strEvent);
	}	
	
	/// <summary>
	/// Returns null while the shared popup is held.
	/// </summary>
	public static PopupNpcDialogCamera ShowLimitLevel()
	{
		if(m_popupNpc != null)
		{
			return null;
		}

		m_popupNpc = PopupNpcDialogCamera.Instantiate();

		if(Localization.IsExists("#Guild_Tut_LevelLimit_01"))
		{
			m_popupNpc.ShowCustomDialog(LIMIT_LEVEL, m_npcDlgStyle);
		}
		else
		{
			m_popupNpc.ShowCustomDialog("#Tip_Tut_Loading", m_npcDlgStyle);
		}

		return m_popupNpc;
	}
	
	/// <summary>
	/// The completion event is sent before the dialog opens, so the step counts as done even if the
	/// popup is closed at once.
	/// </summary>
	public static PopupNpcDialogCamera ShowSatisfyLevel()
	{
		EventInfo.SendEvent(EV_SATISFY);

		if(m_popupNpc == null)
		{
			m_popupNpc = PopupNpcDialogCamera.Instantiate();
		}

		if(Localization.IsExists("#Guild_Tut_SatisfyLevel_01"))
		{
			m_popupNpc.ShowCustomDialog(SATISFY_LEVEL, m_npcDlgStyle);
		}
		else
		{
			m_popupNpc.ShowCustomDialog("#Tip_Tut_Loading", m_npcDlgStyle);
		}

		return m_popupNpc;
	}
	
	public static PopupNpcDialogCamera ShowFirstEnter()
	{
		EventInfo.SendEvent(EV_FIRST_ENTER);

		if(m_popupNpc == null)
		{
			m_popupNpc = PopupNpcDialogCamera.Instantiate();
		}

		if(Localization.IsExists("#Guild_Tut_FirstEnter_01"))
		{
			m_popupNpc.ShowCustomDialog(FIRST_ENTER, m_npcDlgStyle);
		}
		else
		{
			m_popupNpc.ShowCustomDialog("#Tip_Tut_Loading", m_npcDlgStyle);
		}

		return m_popupNpc;
	}

    /// <summary>
    /// True until the EV_SEARCH event has been recorded.
    /// </summary>
    public static bool IsGuildSearchNew()
    {
        return !IsFinish(EV_SEARCH);
    }

    /// <summary>
    /// Records the event and removes the GUILD_SEARCH new marker, so IsGuildSearchNew becomes
    /// false.
    /// </summary>
    public static void SaveGuildSearchNew()
    {
        EventInfo.SendEvent(EV_SEARCH);
        GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_SEARCH);
    }
}

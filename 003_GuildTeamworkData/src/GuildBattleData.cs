using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GuildBattleData {

    public enum eBattleType {
        WORLD_STRATEGY = 1,  //월드공략.
        GUILD_TITLE = 2, //길드전
        GUILD_MATCHING_SP = 3, //연합친선전.
    }
    public enum eGBStrategyState {	//월드공략(인트로없이 hide되고 로비 복구) or 길드타이틀전(Intro show 유지된채로 dotween으로 League 변화) Control 하기 위한 Enum.
        STRATEGY_UI_TYPE_ENTER = 0,		//Lobby에서 입장	: Intro NONE / Battle SHOW
        STRATEGY_UI_TYPE_REFRESH = 1,	//refresh			: Intro NONE / Battle SHOW
        STRATEGY_MOVE_TYPE_ENTER = 2,	//맵헥사에서 길드배틀탭 : Intro SHOW / Battle NONE
        STRATEGY_MOVE_TYPE_EXIT = 3,	//월드으로 복귀		: Intro NONE / Battle NONE

        TITLE_UI_TYPE_ENTER = 100,		//Lobby에서 입장	: Intro NONE / Battle SHOW
        TITLE_UI_TYPE_REFRESH = 101,	//refresh			: Intro NONE / Battle SHOW
        TITLE_MOVE_TYPE_ENTER = 102,	//맵헥사에서 길드배틀탭 : Intro SHOW / Battle NONE
    }

    public const int BATTLE_TYPE_WORLD_STRATEGY = 1;		//월드공략.
    public const int BATTLE_TYPE_TITLE = 2;					//(일단 아직 쓰지는않음.)길드전 승급/유지.
    public const int BATTLE_TYPE_SPECIAL_TITLE = 3;			//연합 친선전.

    public enum GBResult
    {
        Unknown = -1,
        None = 0,
        Win,
        Lose,
        Draw,
        Promotion,
    }

	public static FishingGuildBattleResult LastResultData = null;

    public static Guild m_myGuild = new Guild();
    public static Guild m_rivalGuild = new Guild();
    public static List<FishingGuildBattleHistory> m_listBattleHistory = new List<FishingGuildBattleHistory>();
    public static meVectors WorldMapDetailRecord = new meVectors();

    public static FishingGuildBattleResult LastResult { get { return LastResultData; } }

    static public void SetMyGuild(FishingGuildInfo fishingGuildInfo) {
        m_myGuild.SetLeaderInfo(fishingGuildInfo.GetGuildLeader());
        m_myGuild.SetRefereeInfo(fishingGuildInfo.GetGuildReferee());
        m_myGuild.m_strEmblem = fishingGuildInfo.m_strIcon;
        m_myGuild.m_strName = fishingGuildInfo.m_strName;
        m_myGuild.SetMyApply(GuildInfo.Battle.m_iBattleType);	//다른 서버 패킷으로 받아 첰..
        m_myGuild.m_iLeague = fishingGuildInfo.m_iLeague;

		if (typeof(GuildPopup) == UIManager.GetOpenPopupType()) {
			PopupGuildBattleCamera popup = PopupGuildBattleCamera.GetShowPopup(PopupGuildBattleCamera.UIType.Apply);
			if (popup != null) {
				popup.ForceRefreshGuildInfo();
			}
		}
    }

    static public void SetRivalGuild(JSONObject jsonTargetGuildInfo) {
		GBTargetGuildInfo targetGuildInfo = new GBTargetGuildInfo(jsonTargetGuildInfo);
		m_rivalGuild.SetLeaderInfo(targetGuildInfo.m_guildLeader);
		m_rivalGuild.SetRefereeInfo(targetGuildInfo.m_guildReferee);
		m_rivalGuild.m_strEmblem = targetGuildInfo.m_strIcon;
		m_rivalGuild.m_strName = targetGuildInfo.m_strName;
		m_rivalGuild.isApplyMyleader = false;
		m_rivalGuild.m_iLeague = targetGuildInfo.m_iLeague;

        if (typeof(GuildPopup) == UIManager.GetOpenPopupType()) {
            PopupGuildBattleCamera popup = PopupGuildBattleCamera.GetShowPopup(PopupGuildBattleCamera.UIType.Apply);
            if (popup != null) {
                popup.ForceRefreshGuildInfo();
            }
        }
    }

    static public void SetTitleMemberInfo(JSONObject jres)
    {
        m_myGuild.m_listTitleMember.Clear();
        if (jres.IsExists("my_contribution_rank1"))
        {
            JSONObject jsonContribution = jres["my_contribution_rank1"];
            foreach (JSONObject jsonItem in jsonContribution.list)
            {
                eMEMBER_TITLE_TYPE memberType = GuildInfo.ConvertBattleMemberRankType(jsonItem["rank_type"].str);
                m_myGuild.m_listTitleMember.Add(new GuildBattleMemberRankRecord(jsonItem, memberType, m_myGuild.m_strEmblem));
            }
        }
    }
    
    #region PopupApplyNotice
    static public EventHandler EventShowPopupMine = delegate (object a, EventArgs b) { };
    static public EventHandler EventShowPopupRival = delegate (object a, EventArgs b) { };
	#endregion

	#region inner class
	public class Guild
    {
        public string m_strEmblem = string.Empty;
        public string m_strName = string.Empty;

        public string m_strLeaderHubId = string.Empty;
        public bool isLeaderApplyMe = false;
		public GuildMemebrInfo m_guildLeader;

		public string m_strRefereeHubId = string.Empty;
        public bool isRefereeApplyMe = false;
		public GuildMemebrInfo m_guildReferee;

		public List<GuildBattleMemberRankRecord> m_listTitleMember = new List<GuildBattleMemberRankRecord>();

        public int m_iTotalMapPoint = 0;
        public int m_iLeague = 0;
        public bool isApplyMyleader = false;	//Leader가 "참가 신청" or "참가 미신청" (내가 속한 팀일 경우에만 노티팝업 UI display)

#if UNITY_EDITOR
        public void Release()
        {
            m_strEmblem = string.Empty;
            m_strName = string.Empty;

            m_strLeaderHubId = string.Empty;
            isLeaderApplyMe = false;
            m_guildLeader.ReleaseByEditor();

            m_strRefereeHubId = string.Empty;
            isRefereeApplyMe = false;
            m_guildReferee.ReleaseByEditor();

            m_listTitleMember.Clear();

            m_iTotalMapPoint = 0;
            m_iLeague = 0;
            isApplyMyleader = false;
        }
#endif

        public void SetLeaderInfo(FishingGuildMember member)
        {
            m_strLeaderHubId = member.m_strHubID;

            m_guildLeader.reset();
            m_guildLeader.m_strHubId = member.m_strHubID;
            m_guildLeader.m_strName = member.m_strName;
            m_guildLeader.m_iLevel = member.m_iLevel;
            m_guildLeader.m_strProfileImgUrl = member.m_strProfileImgUrl;
        }
        public void SetRefereeInfo(FishingGuildMember member)
        {
            m_strRefereeHubId = member.m_strHubID;
            
            m_guildReferee.reset();
            m_guildReferee.m_strHubId = member.m_strHubID;
            m_guildReferee.m_strName = member.m_strName;
            m_guildReferee.m_iLevel = member.m_iLevel;
            m_guildReferee.m_strProfileImgUrl = member.m_strProfileImgUrl;
        }
        public void SetMyApply(int iBattleType)
        {
            bool bMyLeaderApply = false;
            bool bRefApply = false;
            if (iBattleType == GuildBattleData.eBattleType.WORLD_STRATEGY.GetHashCode()) {
                bMyLeaderApply = GuildInfo.Battle.m_bApply;
                bRefApply = true;
            }
            else if (iBattleType == GuildBattleData.eBattleType.GUILD_TITLE.GetHashCode()) {
                bMyLeaderApply = GuildInfo.TitleBattle.m_bMyGuildLeaderApply;
                bRefApply = GuildInfo.TitleBattle.m_bMyRefereeApply;
            }
            else if (iBattleType == GuildBattleData.eBattleType.GUILD_MATCHING_SP.GetHashCode()) {
                bMyLeaderApply = GuildInfo.Battle.m_bApply;
                bRefApply = GuildInfo.Battle.m_bApply;
            }

            isLeaderApplyMe |= bMyLeaderApply;
            isRefereeApplyMe |= bRefApply;
        }
    }
	#endregion
}

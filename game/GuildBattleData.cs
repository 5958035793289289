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

    
    #region PopupApplyNotice
    static public EventHandler EventShowPopupMine = delegate (object a, EventArgs b) { };
    static public EventHandler EventShowPopupRival = delegate (object a, EventArgs b) { };
	#endregion

}

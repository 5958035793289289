using UnityEngine;

/// <summary>
/// Invalid is -1, so a zero-initialised state reads Idle.
/// </summary>
public enum CREDIT_STATE
{
	Invalid = -1,
	Idle,
	Ready,
	Casting,
	Waiting,
	Hooking,
	Braking,
	Fighting,
	Landing,
	Ending,
}

public enum CASTING_RESUME_STATE
{
	Invalid = -1,
	
	ResumeShow,
	ResumeCasting,
}

/// <summary>
/// Invalid is -1 and Init is 0, so a default value reads Init.
/// </summary>
public enum CASTING_STATE
{
	Invalid = -1,
	
	Init,
	Ready,
	
	Show,
	
	Hide,
	
	Pause,
	Resume,
	
	Casting,
}

public enum CREDIT_UI_STATE
{
	InvalidState = -1,
	Idle,			// 크레딧 UI가 존재하지 않았을 경우..
	Scroll,			// 스크롤 되는 상황날..
	LastCredit,		// 마지막 크레딧
	WhiteOut,		// 화면 밝게..
	Ending,			// 모든 연출 끝..
}

/// <summary>
/// Idle is pinned to 0 so that a default value reads Idle.
/// </summary>
public enum CAST_POINT_STATE
{
	InvalidState = -1,
	
	Idle = 0,
	
	Visible,
	BackAndForth,
	
	FadeAway,
	FadeAwayAnimate,
}

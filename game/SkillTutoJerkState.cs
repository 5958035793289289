using UnityEngine;
using System.Collections;

//=================================================================================================
//
//  PracticeSkillTutorial_Jerk
//	컨트롤키 설명
//
//=================================================================================================
public class SkillTutoJerkState : SkillTutoState
{
	/// <summary>
	/// Jerk skill practice tutorial with four description pages shown in this order.
	/// </summary>
	public enum EXCUTE_STATE
	{
		JerkingExplain1,			// 스킬 연습 설명1 : 스킬 연습이 뭔지?
		JerkingExplain2,			// 스킬 연습 설명2 : 카운트에 따른 스킬 만족, 미스 설명 
		JerkingExplain3,			// 스킬 연습 설명3 : 컨트롤 방식이 좌,중,우 중에 하나라는 설명
		JerkingExplain4,			// 스킬 연습 설명4 : 좌중우 조작법에 대한 설명, 장력 설명
	}
	
	/// <summary>
	/// Strings must equal the coroutine method names and stay in EXCUTE_STATE order.
	/// ChangeNextExcute walks this array, not the enum.
	/// </summary>
	public string[] ExcuteStateList = new string[]
	{
		"JerkingExplain1",
		"JerkingExplain2",
		"JerkingExplain3",
		"JerkingExplain4",
	};

	//=================================================================================================
	// Base Method
	//=================================================================================================
	protected override IEnumerator Enter ()
	{
		// Each page coroutine sets its own look as well, so the values set here only cover the
		// moment before the first page runs.
		if( D.L )
			Debug.Log( "Enter SkillTutoJerkState" );

		// 현재 설명 페이지는 1번으로
		m_curPageIndex = 0;

		// llust UI에 대한 기본 세팅
		m_npcType = NpcType.Rachel_Small;
		m_align = DescAlignment.Left;

		// 카테고리 텍스트는 스킬연습 보상 모드 리스트에서 받아온다
		m_textCategory = GameData.GetSkillPracticeData( i_curModeIndex ).m_strCategory;

		// 다음 실행

		SetExcuteState( ExcuteStateList[ (int)EXCUTE_STATE.JerkingExplain1 ] );

		yield return null;
	}

	protected override System.Collections.IEnumerator Excute()
	{
		yield return null;
	}
	
	protected override System.Collections.IEnumerator Exit ()
	{
		yield return null;
	}

	// 다음 설명 실행
	public override bool ChangeNextExcute()
	{		
		// Returns false after JerkingExplain4 or when the current state is not in the list. The
		// caller can then treat the tutorial as finished.
		int curIndex = 0;
		for( ; curIndex < ExcuteStateList.Length ; curIndex++ )
		{
			if( ExcuteStateList[ curIndex ] == cur_ExcuteState )
			{
				if( curIndex < ExcuteStateList.Length - 1 )
				{
					SetExcuteState( ExcuteStateList[ curIndex + 1 ] );
					m_curPageIndex++;
					return true;
				}
			}
		}
		
		return false;
	}

	//=================================================================================================
	// Etc. Method
	//=================================================================================================
	// 스킬 연습 설명1 : 스킬 연습이 뭔지?
	IEnumerator JerkingExplain1 ()
	{
		if( D.L )
			Debug.Log( "JerkingExplain1" );

		m_npcType = NpcType.Rachel_Small;
		m_align = DescAlignment.Left;
		m_aniState = TutorialSummary.TutorialAnimation.Idle;

		// Key example: category "Jerk" on page 1 gives "#SkillPractice_Jerk_Desc_01".
		m_curDescText = str_startCategoryText + m_textCategory + str_startDescText + (1).ToString();

		// The coroutine stays alive until ChangeNextExcute moves to another page, then finishes
		// one frame later.
		while( cur_ExcuteState == ExcuteStateList[ (int)EXCUTE_STATE.JerkingExplain1 ] )
		{
			yield return null;
		}
		yield return null;
	}

	// 스킬 연습 설명2 : 레이첼이 쳐줄 때 카운트에 따른 스킬 만족, 미스 설명 
	IEnumerator JerkingExplain2 ()
	{
		if( D.L )
			Debug.Log( "JerkingExplain2" );

		// No guide character is shown on the animation pages, and the text moves to the right.
		m_npcType = NpcType.None;
		m_aniState = TutorialSummary.TutorialAnimation.SkillJerking;
		m_align = DescAlignment.Right;
		m_curDescText = str_startCategoryText + m_textCategory + str_startDescText + (2).ToString();
		
		while( cur_ExcuteState == ExcuteStateList[ (int)EXCUTE_STATE.JerkingExplain2 ] )
		{
			yield return null;
		}
		yield return null;
	}

	// 스킬 연습 설명3 : 컨트롤 방식이 좌,중,우 중에 하나라는 설명
	IEnumerator JerkingExplain3 ()
	{
		if( D.L )
			Debug.Log( "JerkingExplain3" );

		m_npcType = NpcType.None;
		m_aniState = TutorialSummary.TutorialAnimation.SkillJerking2;
		m_align = DescAlignment.Right;
		m_curDescText = str_startCategoryText + m_textCategory + str_startDescText + (3).ToString();

		while( cur_ExcuteState == ExcuteStateList[ (int)EXCUTE_STATE.JerkingExplain3 ] )
		{
			yield return null;
		}
		yield return null;
	}

	// 스킬 연습 설명4 : 좌중우 조작법에 대한 설명, 장력 설명
	IEnumerator JerkingExplain4 ()
	{
		if( D.L )
			Debug.Log( "JerkingExplain4" );

		// Rachel returns for the last page, with left-aligned text.
		m_npcType = NpcType.Rachel_Small;
		m_aniState = TutorialSummary.TutorialAnimation.Idle;
		m_align = DescAlignment.Left;
		m_curDescText = str_startCategoryText + m_textCategory + str_startDescText + (4).ToString();

		while( cur_ExcuteState == ExcuteStateList[ (int)EXCUTE_STATE.JerkingExplain4 ] )
		{
			yield return null;
		}
		yield return null;
	}
}

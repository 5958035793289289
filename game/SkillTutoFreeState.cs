/*
 * Runs a one-page skill tutorial. Enter sets the Victor speaker, left alignment and the category
 * from the practice data for the mode index, then starts FreeExplain1 by name through the base
 * class. FreeExplain1 fills in the description text key.
 */
using UnityEngine;
using System.Collections;

public class SkillTutoFreeState : SkillTutoState
{
	public enum EXCUTE_STATE
	{
		FreeExplain1,
	}
	
	/// <summary>
	/// Each entry must match a coroutine method name exactly, because SetExcuteState starts it by
	/// string.
	/// </summary>
	public string[] ExcuteStateList = new string[]
	{
		"FreeExplain1",
	};

	//=================================================================================================
	// Base Method
	//=================================================================================================
	protected override IEnumerator Enter ()
	{
		if( D.L )
			Debug.Log( "Enter SkillTutoFreeState" );

		m_curPageIndex = 0;
		m_npcType = NpcType.Victor;
		m_align = DescAlignment.Left;

		m_textCategory = GameData.GetSkillPracticeData( i_curModeIndex ).m_strCategory;

		SetExcuteState( ExcuteStateList[ (int)EXCUTE_STATE.FreeExplain1 ] );

		yield return null;
	}

	
	protected override IEnumerator Excute()
	{
		yield return null;
	}
	
	protected override IEnumerator Exit ()
	{
		yield return null;
	}

	// 다음 설명 실행
	public override bool ChangeNextExcute()
	{		
		int curIndex = 0;
		for( ; curIndex < ExcuteStateList.Length ; curIndex++ )
		{
			if( ExcuteStateList[ curIndex ] == cur_ExcuteState )
			{
				// With one entry, the match is at index 0 and 0 < 0 fails, so this returns false
				// and the page index stays 0.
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
	
	IEnumerator FreeExplain1 ()
	{
		if( D.L )
			Debug.Log( "FreeExplain1" );

		m_npcType = NpcType.Victor;
		m_align = DescAlignment.Left;
		m_aniState = TutorialSummary.TutorialAnimation.Idle;

		// Gives "#SkillPractice_" + category + "_Desc_0" + "1", so the key ends in "_Desc_01".
		m_curDescText = str_startCategoryText + m_textCategory + str_startDescText + (1).ToString();

		yield return null;
	}
}

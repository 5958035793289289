/*
 * Base class for skill tutorial steps. Init stores the mode index, and SetTutoState starts the
 * Enter, Excute or Exit coroutine named by the enum value. Subclasses move between pages with
 * SetExcuteState and publish what each page shows through the public fields.
 */
using UnityEngine;
using System.Collections;

public abstract class SkillTutoState : MonoBehaviour
{
	public enum	TutoState
	{
		Enter,
		Excute,
		Exit,
	}
	
	protected const string			str_startCategoryText	= "#SkillPractice_";
	protected const string			str_startDescText		= "_Desc_0";

	public TutorialSummary.TutorialAnimation		m_aniState;
	public NpcType					m_npcType;
	public DescAlignment			m_align;
	public string					m_curDescText;
	public int						m_curPageIndex;
	
	protected int					i_curModeIndex;
	
	protected TutoState	cur_TutoState;
	protected string	cur_ExcuteState;

	protected string m_textCategory = string.Empty;

	protected abstract IEnumerator Enter();
	protected abstract IEnumerator Excute();
	protected abstract IEnumerator Exit();

	public abstract bool ChangeNextExcute();

	public int iModeIndex
	{
		get{ return i_curModeIndex; }
		private set{}
	}

	protected void SetExcuteState( string setState )
	{
		// Skipping an unchanged name keeps the running step coroutine from being started a second
		// time.
		if( cur_ExcuteState != setState )
		{
			cur_ExcuteState = setState;
			StartCoroutine( cur_ExcuteState );
		}
	}

	public void Init( int iModeIndex )
	{
		i_curModeIndex = iModeIndex;
	}
	
	public void SetTutoState( TutoState setState )
	{
		cur_TutoState = setState;
		StartCoroutine( cur_TutoState.ToString() );
	}
	
}

/*
 * Writes the localized #DungeonStep text, formatted with the given level, into each step label.
 */
using UnityEngine;

public class PopupDungeonStepItem : MonoBehaviour
{
	#region UI 변수
	public SpriteRoot m_imgBG;
	public SpriteText[] m_arrTextStep;
	#endregion
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	public void Init( int iLevel )
	{
		for( int i = 0; i < m_arrTextStep.Length; ++i )
		{
			m_arrTextStep[i].LocalizedText = Localization.Get("#DungeonStep", iLevel);
		}
	}
}

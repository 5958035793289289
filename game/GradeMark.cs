/*
 * Shows a fish grade as one sprite from m_arrSpriteGrade over a gold or silver background inside
 * m_panel. PlayAnimation first hides every mark and background with zero alpha and the Hide layer,
 * then calls SetGrade and brings the panel in, either at once or after a delay through a
 * coroutine. SetGrade moves only the chosen mark and background back to a visible layer and,
 * through SetGradeColor, back to opaque white, remembering them in m_spriteCurrMark and
 * m_spriteCurrBG.
 */
using UnityEngine;
using System.Collections;

public class GradeMark : MonoBehaviour
{
	public UIPanel m_panel;
	
	public GameObject m_objGradeBgGold;
	public GameObject m_objGradeBgSilver;
	public PackedSprite[]	m_arrSpriteGrade;
	public SpriteRoot m_spirteGradeD;
	public SpriteRoot m_spirteGradeC;
	public SpriteRoot m_spirteGradeB;
	public SpriteRoot m_spirteGradeA;
	public SpriteRoot m_spirteGradeS;
	public SpriteRoot m_spirteGradeSS;
	public SpriteRoot m_spirteGradeSSS;
	
	public const int Grade_D = 1;
	public const int Grade_C = 2;
	public const int Grade_B = 3;
	public const int Grade_A = 4;
	public const int Grade_S = 5;
	public const int Grade_SS = 6;
	public const int Grade_SSS = 7;
	
	[HideInInspector]
	public FishingAquaFish m_eGrade;
	public int m_iGrade;
	
	SpriteRoot m_spirteBgGold;
	SpriteRoot m_spirteBgSilver;
	
	SpriteRoot m_spriteCurrMark;
	SpriteRoot m_spriteCurrBG;
	
	// Use this for initialization
	void Start () {
		UnityUtil.SetRenderCamera( this );
		
		m_spirteBgGold = m_objGradeBgGold.GetComponent<SpriteRoot>();
		m_spirteBgSilver = m_objGradeBgSilver.GetComponent<SpriteRoot>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void HideAllObject()
	{
		Color c = new Color( 1, 1, 1, 0 );
		foreach( SpriteRoot sprite in m_arrSpriteGrade )
		{
			sprite.Color = c;
			UnityUtil.SetLayerRecursively( sprite.transform , UnityLayer.Hide );
		}
		
		// Start may not have cached the background sprites yet when this runs, so they are fetched
		// here on demand.
		if( m_spirteBgGold == null )
			m_spirteBgGold = m_objGradeBgGold.GetComponent<SpriteRoot>();
		if( m_spirteBgSilver == null )
			m_spirteBgSilver = m_objGradeBgSilver.GetComponent<SpriteRoot>();
		
		m_spirteBgGold.Color = c;
		m_spirteBgSilver.Color = c;
		UnityUtil.SetLayerRecursively( m_spirteBgGold.transform , UnityLayer.Hide );
		UnityUtil.SetLayerRecursively( m_spirteBgSilver.transform , UnityLayer.Hide );
	}
	
	public void PlayAnimation( int iGrade , float fDelay )
	{
		HideAllObject();
		
		m_panel.transform.localScale = Vector3.one;
		
		if( fDelay > 0 )
		{
			if( m_spriteCurrMark != null )
				UnityUtil.SetLayerRecursively( m_spriteCurrMark.transform , UnityLayer.Hide );
			if( m_spriteCurrBG != null )
				UnityUtil.SetLayerRecursively( m_spriteCurrBG.transform , UnityLayer.Hide );
			
			// Each delayed call starts its own coroutine, and an earlier one still applies its
			// grade when its own delay ends.
			StartCoroutine( PlayAnimationAfter( iGrade , fDelay ) );
		}
		else
		{
			SetGrade( iGrade );
			
			m_panel.BringIn();
		}
	}
	
	IEnumerator PlayAnimationAfter( int iGrade , float fDelay )
	{
		yield return new WaitForSeconds ( fDelay );
		SetGrade( iGrade );
		m_panel.BringIn();
	}
	
	public void SetGradeColor( Color c )
	{
		// Does nothing until SetGrade has picked both a mark and a background.
		if( m_spriteCurrMark == null || m_spriteCurrBG == null )
			return;
		
		m_spriteCurrMark.Color = c;
		m_spriteCurrBG.Color = c;
	}
	
	public void SetGrade( int iGrade )
	{
		m_iGrade = iGrade;
		
		if( m_arrSpriteGrade == null )
		{
			if( D.L ){ Debug.LogError ( "m_arrSpriteGrade null" ); }
			return;
		}
		
		for( int i=0 ; i<m_arrSpriteGrade.Length ; i++ )
		{
			// Grades are 1-based against the array: grade 5 (Grade_S) shows element 4, while 0 or
			// a grade beyond the array shows no mark.
			if( i+1 == m_iGrade )
			{
				UnityUtil.SetLayerRecursively( m_arrSpriteGrade[i] , UnityLayer.Show_NoInput );
				m_spriteCurrMark = m_arrSpriteGrade[i];
			}
			else
			{
				UnityUtil.SetLayerRecursively( m_arrSpriteGrade[i] , UnityLayer.Hide );
			}
		}
		
		// With grade 0 any earlier mark and background stay remembered, so the white color below
		// goes to sprites that remain on the Hide layer.
		if( m_iGrade == 0 )
		{
			//물고기 없음
			UnityUtil.SetLayerRecursively( m_objGradeBgGold , UnityLayer.Hide );
			UnityUtil.SetLayerRecursively( m_objGradeBgSilver , UnityLayer.Hide );
		}
		else if( m_iGrade >= Grade_A )
		{
			UnityUtil.SetLayerRecursively( m_objGradeBgGold , UnityLayer.Show_NoInput );
			UnityUtil.SetLayerRecursively( m_objGradeBgSilver , UnityLayer.Hide );
			
			m_spriteCurrBG = m_spirteBgGold;
		}
		else
		{
			UnityUtil.SetLayerRecursively( m_objGradeBgGold , UnityLayer.Hide );
			UnityUtil.SetLayerRecursively( m_objGradeBgSilver , UnityLayer.Show_NoInput );
			
			m_spriteCurrBG = m_spirteBgSilver;
		}
		SetGradeColor( Color.white );
	}
}

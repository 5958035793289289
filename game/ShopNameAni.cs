/*
 * Sizes and shows a shop name banner. Init sets the text and width and resizes the background
 * sprites to fit the number of displayed lines. Toggle(true) tints and reveals the panel after a
 * short delay, and Toggle(false) moves it to the hidden layer.
 */
using UnityEngine;
using System.Collections;

public class ShopNameAni : MonoBehaviour {

	public UIPanel		m_panel;
	public SpriteRoot[]	m_arrBG;
	public SpriteText	m_text;

	string	m_strName;
	float	m_fWidth;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init( string name, float fWidth)
	{
		bool bChanged = false;
		// Character size is forced to 5 on every call, so the height below always uses that size.
		m_text.characterSize = 5.0f;
		if( m_fWidth != fWidth ) {
			m_fWidth = fWidth;
			
			m_text.SetMaxWidth(fWidth);
			bChanged = true;
		}
		
		if( m_strName != name) {
			m_strName = name;
			
			m_text.LocalizedText = name;
		}
		
		// Height example: with 2 displayed lines and lineSpacing 0.6, fSizeY = 5*2 + (2 - 0.6) +
		// 2.5 = 13.9.
		float fOffSetSizeY = m_text.characterSize * 0.5f;
		float fSizeY = ( m_text.characterSize * m_text.GetDisplayLineCount() ) + ( m_text.GetDisplayLineCount() - 1  * m_text.lineSpacing) + fOffSetSizeY;
		// Backgrounds are resized when the width changed or when the first background's height
		// differs from the computed one; the height check also catches a new name that wraps to a
		// different line count.
		if( m_arrBG.Length > 0 && m_arrBG[0].height != fSizeY ) {
			bChanged = true;
		}
		
		if( bChanged == true ) {
			foreach(SpriteRoot BG in m_arrBG) {
				BG.SetSize(fWidth,  fSizeY);
			}
		}
	}
	
	public void Toggle( bool bOn)
	{
		if( bOn == true ) {
			StartCoroutine(PlayAfter());	
		}
		else {		// Off
			End();
		}
	}
	
	IEnumerator PlayAfter()
	{
		yield return null;

		// Every background gets the first background's colour at full alpha.
		Color tempColor = m_arrBG[0].Color;
		tempColor.a = 1;
		foreach( SpriteRoot BG in m_arrBG) {
			BG.Color = tempColor;
		}
		
		// The text colour comes from a grade picked by the current shop box; any other box keeps
		// the existing colour.
		if( ShopPanel.s_box == Box.Shop )
		{
			m_text.Color = ShopInfo.GetGradeColor(3);
		}
		else if(ShopPanel.s_box == Box.MyKit )
		{
			m_text.Color = ShopInfo.GetGradeColor(2);				
		}
		else if(ShopPanel.s_box == Box.GuildShop )
		{
			m_text.Color = ShopInfo.GetGradeColor(5);
		}
		else if(ShopPanel.s_box == Box.PackageStore)
		{
			m_text.Color = ShopInfo.GetGradeColor(4);							
		}	
		
		UnityUtil.SetLayerRecursively(m_panel.gameObject, UnityLayer.Show_NoInput);
		
		// The panel stays on the no-input layer for 0.8 s before BringIn.
		yield return new WaitForSeconds(0.8f);
		
		m_panel.BringIn();
	}
	
	public void End()
	{
		UnityUtil.SetLayerRecursively(m_panel.gameObject, UnityLayer.Hide);
	}
}

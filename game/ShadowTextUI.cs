/*
 * Draws text with a drop shadow using two child SpriteText objects: a foreground, and a background
 * offset by m_ShadowOffset. The children come from the assigned objects or are found lazily by
 * name, then cached. Each setter stores its value first and pushes it to the children only when
 * both exist. OnValidate, which also runs in the editor, copies the inspector fields to both
 * layers.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

[ExecuteInEditMode]
public class ShadowTextUI : MonoBehaviour 
{
	public TextAsset m_font;
	public Material m_fontMaterial;
	public string m_text = string.Empty;
	public float m_fontSize = 10f;
	public float m_maxWidth;
		
	public SpriteText.Anchor_Pos m_Anchor;
	public SpriteText.Alignment_Type m_Alignment;
	public Vector3 m_ShadowOffset = new Vector3(0.3f, -0.3f, 0);
	public Color m_foregroundColor = new Color(255, 255, 255);
	public Color m_backgroundColor = new Color(0, 0, 0);
	
	public GameObject m_goTextFg;
	public GameObject m_goTextBg;
	
	/// <summary>
	/// Exact child names searched for when m_goTextFg or m_goTextBg is not assigned.
	/// </summary>
	static string OBJ_FG = "TEXT_FG";
	static string OBJ_BG = "TEXT_BG";
    string              m_localizedText = string.Empty;
	
	private SpriteText _textFg;    
	private SpriteText _textBg;
	
	public string Text
	{
		set
		{ 
			// Stored even when the children are missing, so OnValidate can apply it later.
			m_text = value;    
			if(m_textFg && m_textBg)
			{
				m_textFg.Text = m_text;
				m_textBg.Text = m_text;
			}
		}
	}

	public string LocalizedText
	{
		set
		{
			m_localizedText = value;
			
			if(m_textFg && m_textBg)
			{						
				// root 에세 이미지 주소 부분 제거를 위해
				Regex rx = new Regex( @"(\[\#\w*\])" );
				string strReplacement = "";
				string strLastText = Localization.Get(m_localizedText);
				
				string bgtext = rx.Replace(strLastText, strReplacement);
				
				// The foreground receives the key and localizes it itself; the background receives
				// the already localized text with the tokens stripped.
				m_textFg.LocalizedText = m_localizedText;
				m_textBg.LocalizedText = bgtext;
			}
		}
	}			
	
	private SpriteText m_textFg
	{
		get
		{
			if (_textFg != null) 
			{
				return _textFg;
			}
			
			if(m_goTextFg == null)
			{
				// GetComponentsInChildren without includeInactive skips inactive children, so an
				// inactive TEXT_FG is not found; this object's own SpriteText is checked as well.
				foreach(SpriteText t in this.gameObject.GetComponentsInChildren(typeof(SpriteText)))
				{
					if(t.name.CompareTo(OBJ_FG) == 0)
					{
						m_goTextFg = t.gameObject;
						break;
					}
				}		
			}

			// No text until the object is found; the search runs again on the next access.
			if(m_goTextFg == null)
			{
				return null;
			}
			
			// A found object without a SpriteText gets one added.
			_textFg = (SpriteText)m_goTextFg.GetComponent(typeof(SpriteText));
			
			if(_textFg == null)
			{
				_textFg = (SpriteText)m_goTextFg.AddComponent(typeof(SpriteText));
			}
				
			if(_textFg == null && D.L)
				Debug.LogError("_textFg is NULL !!!");
			
			return _textFg;
		}		
	}
		
	private SpriteText m_textBg
	{
		get
		{
			if (_textBg != null) 
			{
				return _textBg;
			}
			
			if(m_goTextBg == null)
			{
				foreach(SpriteText t in this.gameObject.GetComponentsInChildren(typeof(SpriteText)))
				{
					if(t.name.CompareTo(OBJ_BG) == 0)
					{
						m_goTextBg = t.gameObject;
						break;
					}
				}
			}

			if(m_goTextBg == null)
			{
				return null;
			}
			
			_textBg = (SpriteText)m_goTextBg.GetComponent(typeof(SpriteText));
			
			if(_textBg == null)
			{
				_textBg = (SpriteText)m_goTextBg.AddComponent(typeof(SpriteText));
			}
				
			if(_textBg == null && D.L)
				Debug.LogError("_textBg is NULL !!!");
			
			return _textBg;
		}			
	}	
	
	void OnValidate () 
	{	
		SpriteText textFg = m_textFg;
		SpriteText textBg = m_textBg;
		
		if (textFg != null && textBg != null) 
		{
			// foreground
			textFg.SetCharacterSize(m_fontSize);
			if (m_font != null && m_fontMaterial != null) 
			{
				textFg.SetFont(m_font, m_fontMaterial);
			}	
			textFg.Text = m_text;
			// The foreground sits at z -0.1, while the shadow sits at m_ShadowOffset (z 0 by
			// default), so the two layers do not share a depth.
			TransformUtil.LocalPosition(textFg.transform, 0, 0, -0.1f);
			textFg.SetAnchor(m_Anchor);
			textFg.SetAlignment(m_Alignment);
			textFg.SetColor (m_foregroundColor);
			textFg.maxWidth = m_maxWidth;
		
			// background
			textBg.SetCharacterSize(m_fontSize);
			if (m_font != null && m_fontMaterial != null) 
			{    
				textBg.SetFont(m_font, m_fontMaterial);
			}    
			textBg.Text = m_text;
			// The shadow is placed at the offset itself, (0.3, -0.3, 0) by default.
			textBg.transform.localPosition = m_ShadowOffset;
			textBg.SetAnchor(m_Anchor);
			textBg.SetAlignment(m_Alignment);
			textBg.SetColor (m_backgroundColor);			
			textBg.maxWidth = m_maxWidth;			
		}
	}
	
	public void SetForegroundColor(Color c)
	{
		m_foregroundColor = c;
		
		// Only the foreground is needed here, unlike the setters that require both layers.
		if(m_textFg)
			m_textFg.SetColor (m_foregroundColor);
	}

	public void SetBackgroundColor(Color c)
	{
		m_backgroundColor = c;
		
		if(m_textBg)
			m_textBg.SetColor (m_backgroundColor);
	}
	
	public void SetTextSize(int size)
	{
		// The int size is stored as the float character size.
		m_fontSize = size;
		
		if(m_textFg && m_textBg)
		{
			// foreground
			m_textFg.SetCharacterSize( m_fontSize);

			// background
			m_textBg.SetCharacterSize( m_fontSize );
		}
	}
	
	public void SetAnchor(SpriteText.Anchor_Pos anchor)
	{
		this.m_Anchor = anchor;
		
		if(m_textFg && m_textBg)
		{
			// foreground
			m_textFg.SetAnchor(this.m_Anchor);
			
			// background
			m_textBg.SetAnchor(this.m_Anchor);
		}				
	}
	
	public void SetAlignment(SpriteText.Alignment_Type alighment)
	{
		this.m_Alignment = alighment;
				
		if(m_textFg && m_textBg)
		{
			// foreground
			m_textFg.SetAlignment(this.m_Alignment);
			
			// background
			m_textBg.SetAlignment(this.m_Alignment);
		}				
	}
}

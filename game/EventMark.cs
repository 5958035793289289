/*
 * Shows an event label whose text alpha pulses without end. Start binds the render camera and,
 * after a short delay, starts the fade coroutine on m_textEvent.
 */
using UnityEngine;
using System.Collections;

public class EventMark : MonoBehaviour
{
	public SpriteText m_textEvent;
	
	void Start()
	{
		UnityUtil.SetRenderCamera( this );
		StartCoroutine( StartAfter( 0.1f ) );	
	}

	IEnumerator StartAfter( float fDelay )
	{
		TimeHolder timer = new TimeHolder( fDelay );
		while ( timer.Update() );
		yield return null;
		// bPlay is true and nothing sets it false, so this animation runs for as long as the
		// object lives.
		StartCoroutine( OnTextColorAni( true, m_textEvent ) );
	}

	public void SetFullAlpha()
	{
		m_textEvent.Color = Color.white;
	}
	
	void Update()
	{
	}
	
	IEnumerator OnTextColorAni( bool bPlay, SpriteText targetText )
	{
		bool bPlayFlag = bPlay;
		
		Color text_color = new Color(1, 1, 1, 0);
		targetText.SetColor(text_color);
		while ( bPlay )
		{
			if ( text_color.a <= 1 && bPlayFlag )
			{
				// Mathf.Lerp(0, 1, t) gives t clamped to [0, 1]. At 60 fps the fade-in adds about
				// 0.05 per frame up to 0.8, then about 0.004 per frame. It stops at 0.99 and fades
				// out by about 0.05 per frame down to 0.1, then repeats.
				if ( text_color.a < 0.8f )
				{
					text_color.a += Mathf.Lerp( 0, 1, Time.deltaTime * 3.0f );
				}
				else
				{
					text_color.a += Mathf.Lerp( 0, 1, Time.deltaTime * 0.25f );
				}
				
				targetText.SetColor(text_color);
				
				if(text_color.a >= 0.99f)
				{
					text_color.a = 0.99f;
					bPlayFlag = false;
				}
				yield return null;
			}
			
			if(text_color.a > 0 && !bPlayFlag)
			{
				text_color.a -= Mathf.Lerp(0, 1, Time.deltaTime * 3.0f);
				
				targetText.SetColor(text_color);
				
				if(text_color.a <= 0.1f)
				{
					text_color.a = 0.1f;
					
					bPlayFlag = true;
				}
				yield return null;
			}
			
			yield return null;
		}
	}
}

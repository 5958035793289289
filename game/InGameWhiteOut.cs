/*
 * Runs a white full-screen flash as a frame-driven state machine. A start state activates the
 * sprite at zero alpha and enlarges it, and the fade-in state raises alpha to 1. A coroutine then
 * waits briefly, sets the fish to Hanging and starts the fade-out, after which Dismiss deactivates
 * the sprite and returns to Idle. The big-fish path fades in far more slowly and also ends the
 * lens effect.
 */
using UnityEngine;
using System.Collections;

public class InGameWhiteOut : MonoBehaviour
{
	public PackedSprite m_spriteWhite;
	
	/// <summary>
	/// The state is held as an int in a BCryptInt and cast to and from WHITE_OUT_STATE by the
	/// property below.
	/// </summary>
	private BCryptInt __eWhiteOutState = new BCryptInt(true);
	private WHITE_OUT_STATE m_eWhiteOutState
	{
		get { return (WHITE_OUT_STATE)__eWhiteOutState.val; }
		set { __eWhiteOutState.val = (int)value; }
	}
	private float m_fAlpha;
	
	private Vector2 m_vWorldSize;
	
	// Use this for initialization
	void Start ()
	{
		m_eWhiteOutState = WHITE_OUT_STATE.Idle;
		m_fAlpha = 0.0f;
		
		m_spriteWhite.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_eWhiteOutState)
		{
		case WHITE_OUT_STATE.Idle:
			UpdateIdle();
			break;
		case WHITE_OUT_STATE.StartWhiteOut:
			UpdateStartWhiteOut();
			break;
		case WHITE_OUT_STATE.WhiteOut:
			UpdateWhiteOut();
			break;
		case WHITE_OUT_STATE.DecreaseWhiteOut:
			UpdateDecreaseWhiteOut();
			break;
		case WHITE_OUT_STATE.Dismiss:
			UpdateDismiss();
			break;
		case WHITE_OUT_STATE.BigFishStartWhiteOut:
			BigFishUpdateStartWhiteOut();
			break;
		case WHITE_OUT_STATE.BigFishWhiteOut:
			BigFishUpdateWhiteOut();
			break;
		}
	}
	
	public void SetWhiteOutState(WHITE_OUT_STATE eState)
	{
		if (m_eWhiteOutState == eState) return;
		
		m_eWhiteOutState = eState;
	}
	
	void UpdateIdle()
	{
	}
	
	void UpdateStartWhiteOut()
	{
		m_spriteWhite.gameObject.SetActive(true);
		Color sColor = Color.white;
		sColor.a = 0.0f;
		m_fAlpha = 0.0f;
		m_spriteWhite.SetColor(sColor);
		
		UnityUtil.SetFullSizeMore(m_spriteWhite, 5.0f);
		
		SetWhiteOutState(WHITE_OUT_STATE.WhiteOut);
	}
	
	void BigFishUpdateStartWhiteOut()
	{
		m_spriteWhite.gameObject.SetActive(true);
		Color sColor = Color.white;
		sColor.a = 0.0f;
		m_fAlpha = 0.0f;
		m_spriteWhite.SetColor(sColor);
		
		UnityUtil.SetFullSizeMore(m_spriteWhite, 5.0f);
		
		SetWhiteOutState(WHITE_OUT_STATE.BigFishWhiteOut);
	}
	
	void UpdateWhiteOut()
	{
		// At 20 per second alpha reaches 1 in about 0.05 s, roughly three frames at 60 fps.
		m_fAlpha += Time.deltaTime * 20f;
		
		if (m_fAlpha > 1.0f)
		{
			m_fAlpha = 1.0f;
			StartCoroutine(BackToBeNormal());
			// Idle freezes alpha at full white while the coroutine waits its 0.07 s.
			SetWhiteOutState(WHITE_OUT_STATE.Idle);
		}
		
		Color sColor = Color.white;
		sColor.a = m_fAlpha;
		m_spriteWhite.SetColor(sColor);
	}
	
	void BigFishUpdateWhiteOut()
	{
		// At 0.5 per second this fade-in takes about 2 s.
		m_fAlpha += Time.deltaTime * 0.5f;
		
		if (m_fAlpha > 1.0f)
		{
			m_fAlpha = 1.0f;
			StartCoroutine(BackToBeNormal());
			SetWhiteOutState(WHITE_OUT_STATE.Idle);
			
			if (Singleton<InGameProc>.Instance != null )
				Singleton<InGameProc>.Instance.m_LensEffectObject.SetLensEffState(LENS_EFF_STATE.EndLensEffect);
		}
		
		Color sColor = Color.white;
		sColor.a = m_fAlpha;
		m_spriteWhite.SetColor(sColor);
	}
	
	void UpdateDecreaseWhiteOut()
	{
		// At 0.333 per second fading from 1 down to 0 takes about 3 s.
		m_fAlpha -= Time.deltaTime * 0.333f;
		
		if (m_fAlpha < 0.0f)
		{
			m_fAlpha = 0.0f;
			SetWhiteOutState(WHITE_OUT_STATE.Dismiss);
		}
		
		Color sColor = Color.white;
		sColor.a = m_fAlpha;
		m_spriteWhite.SetColor(sColor);
	}
	
	void UpdateDismiss()
	{
		m_spriteWhite.gameObject.SetActive(false);
		SetWhiteOutState(WHITE_OUT_STATE.Idle);
		
	}
			
	IEnumerator BackToBeNormal()
	{
		yield return new WaitForSeconds(0.07f);
		
		// The singleton used depends on the active scene; in any other scene the fish state is
		// untouched but the fade-out still starts.
		if (UnityScene.IsInGame)
		{
			Singleton<InGameProc>.Instance.m_FishObject.SetFishState(FISH_STATE.Hanging);
		}
		else if (UnityScene.IsInGameSkill) 
		{
			Singleton<InGameSkillProc>.Instance.m_FishObject.SetFishState(FISH_STATE.Hanging);
		}
		
		SetWhiteOutState(WHITE_OUT_STATE.DecreaseWhiteOut);		
	}
}

/*
 * Shows a blinking "touch again" message after a missed attack and hides it once a normal attack
 * hits. ShowMissAttack starts a coroutine that keeps running until FightingAbilityProcData reports
 * a hit. HideMissUI sets that hit flag itself, so it also ends a running loop on its next frame.
 * The text and image switch between the Hide and Show_NoInput layers whenever the panel is shown
 * or dismissed.
 */
using UnityEngine;
using System.Collections;

public class FightingMsgV2 : MonoBehaviour
{
	public UIPanel		m_panelMiss;
	public PackedSprite	m_ImgMissInfo;
	public SpriteText	m_textMissInfo;
	/// <summary>
	/// Neither lock flag is read or written by this class's code.
	/// </summary>
	private	bool		m_CriticalPlayLock = false;
	private bool		m_MissPlayLock = false;

	// Use this for initialization
	void Start () 
	{
		m_textMissInfo.LocalizedText = "#TouchAgainPlease";

		// The panel starts dismissed, so nothing shows until ShowMissAttack is called.
		m_panelMiss.Dismiss();
		
		// UniWebView가 NGUI 렌더를 가릴 경우 별도의 layer를 통해 해결해야 함.
		UnityUtil.SetLayerRecursively(m_textMissInfo.transform, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_ImgMissInfo.transform, UnityLayer.Hide);
	}

	public void ShowMissAttack()
	{
		StartCoroutine(StartShowMissAttackLoop());
	}

	public void HideMissUI()
	{
		if(gameObject == null) {
			if(D.L) Debug.LogWarning("Skip HideMissUI. FightingMsgV2 is null");
			return;
		}

		m_panelMiss.Dismiss();

		// UniWebView가 NGUI 렌더를 가릴 경우 별도의 layer를 통해 해결해야 함.
		UnityUtil.SetLayerRecursively(m_textMissInfo.transform, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_ImgMissInfo.transform, UnityLayer.Hide);

		// Setting the hit flag makes the while condition in StartShowMissAttackLoop false, so a
		// running loop dismisses the panel and stops.
		FightingAbilityProcData.SetNormalAttackHit(true);
	}

	private IEnumerator StartShowMissAttackLoop()
	{
		float fTime = 0.0f;
		float fTimeAlpha = 0.0f;
		float curAlpha = 0.0f;

		m_textMissInfo.LocalizedText = "#TouchAgainPlease";

		m_panelMiss.BringIn();
		Singleton<InGameProc>.Instance.m_SoundObject.PlayEffectSound(INGAME_EFFECT_SOUND.Miss);

		// Texts longer than 25 characters get a different image setup, while shorter ones keep the
		// image as it is.
		if (m_textMissInfo.Text.Length > 25)
			m_ImgMissInfo.Setup(80f,8f);

		UnityUtil.SetLayerRecursively(m_textMissInfo.transform, UnityLayer.Show_NoInput);
		UnityUtil.SetLayerRecursively(m_ImgMissInfo.transform, UnityLayer.Show_NoInput);

		while(false == FightingAbilityProcData.IsNormalAttackHit)
		{
			fTime		+= Time.deltaTime;
			fTimeAlpha	+= Time.deltaTime * 4.1f;
			
			// BringIn is called again every 0.75 seconds while the loop runs.
			if(fTime > 0.75f)
			{
				m_panelMiss.BringIn();
				fTime = 0.0f;
			}
			
			if(FightingAbilityProcData.IsNormalAttackHit)
			{
				m_panelMiss.Dismiss();

				UnityUtil.SetLayerRecursively(m_textMissInfo.transform, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_ImgMissInfo.transform, UnityLayer.Hide);
			}

			// fTimeAlpha grows by 4.1 per second, so one fade cycle over the range 0 to 2 lasts
			// about 2 / 4.1, or 0.49 seconds, before the reset below.
			if(fTimeAlpha <= 1.0f)
				curAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, fTimeAlpha, 1.0f, 0.0f, 1.0f);
			else
				curAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, fTimeAlpha, 2.0f, 1.0f, 0.0f);
			
			if(fTimeAlpha > 2.0f)
				fTimeAlpha = 0.0f;
			
			m_textMissInfo.SetColor( new Color(1.0f, 1.0f, 1.0f, curAlpha) );
			
			yield return null;
		}
		
		m_panelMiss.Dismiss();

		UnityUtil.SetLayerRecursively(m_textMissInfo.transform, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_ImgMissInfo.transform, UnityLayer.Hide);
		
		yield return null;
	}
}

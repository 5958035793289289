/*
 * Animates a heart sprite over a 0.7 timer: it starts yellow at scale 1, then blue and alpha are
 * eased toward opposite ends while the scale grows toward 3. When the timer expires, the effect
 * deactivates and reports its end.
 */
using UnityEngine;
using System.Collections;

public class PearlFavEffect : AbstractEffect 
{
	public SpriteRoot m_imgHeart;

	private static Color ColorYellow = new Color(1f, 1f, 0f);

	public override void Init()
	{
		base.Init();
		SetActive(false);
	}
	
	public override void Play(EffectPlayArgs arg)
	{
		base.Play(arg);
		SetActive(true);
		// Color and scale are reset on every Play, because a finished or stopped run leaves them
		// changed.
		m_imgHeart.Color = ColorYellow;
		m_imgHeart.transform.localScale = Vector3.one;

		StartCoroutine("PlayAfter");
	}
	
	public void Play()
	{
		Play(null);
	}

	IEnumerator PlayAfter()
	{
		yield return null;

		TimeHolder timer = new TimeHolder(0.7f);
		timer.Reset();

		Color c = m_imgHeart.Color;
		do
		{
			timer.Update();
			// Blue is eased between 0 and 1 and alpha between 1 and 0. Raising blue on the yellow
			// base moves the heart toward white as it fades.
			c.b = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, timer.Ratio, 1f, 0f, 1f);
			c.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, timer.Ratio, 1f, 1f, 0f);
			m_imgHeart.Color = c;
			m_imgHeart.transform.localScale = Vector3.one * UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, timer.Ratio, 1f, 1f, 3f);
			yield return null;
		} while (timer.IsLive);

		SetActive(false);
		OnEffectEnd(null);
	}

	public override void Stop()
	{
		base.Stop();
		SetActive(false);
		// Stopping by name matches the string form of StartCoroutine used in Play.
		StopCoroutine("PlayAfter");
		OnEffectEnd(null);
	}
	
	protected override void OnEffectEnd(EffectEndArgs e)
	{
		base.OnEffectEnd(e);
	}
}

/*
 * Plays every particle system in m_arrParticle together. It polls each frame until none is
 * playing, then deactivates and reports the effect's end. Stop ends the effect early the same way.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffect : AbstractEffect 
{
	public ParticleSystem[] m_arrParticle;

	public override void Init()
	{
		base.Init();
		SetActive(false);
		for (int i = 0; i < m_arrParticle.Length; ++i)
		{
			// Keeps the systems from starting on activation alone, so only Play starts them.
			m_arrParticle[i].playOnAwake = false;
		}
	}

	public override void Play(EffectPlayArgs arg)
	{
		base.Play(arg);

		SetActive(true);
		foreach (ParticleSystem particle in m_arrParticle)
		{
			particle.Play();
		}

		StartCoroutine("PlayAfter");
	}

	public void Play()
	{
		Play(null);
	}

	IEnumerator PlayAfter()
	{
		// 효과가 끝날 때까지 대기.
		yield return null;
		// Waits one frame first so that systems just started report isPlaying. The effect then
		// ends no sooner than one frame after the last system stops.
		bool isDoneAll = true;
		do
		{
			isDoneAll = true;
			foreach (ParticleSystem ps in m_arrParticle)
			{
				if (ps.isPlaying)
				{
					isDoneAll = false;
					break;
				}
			}
			yield return null;
		} while (isDoneAll == false);

		SetActive(false);
		OnEffectEnd(null);
	}

	public override void Stop()
	{
		base.Stop();
		SetActive(false);
		// Stopping by name matches the string form of StartCoroutine used in Play.
		StopCoroutine("PlayAfter");
		foreach (ParticleSystem particle in m_arrParticle)
		{
			particle.Stop(true);
		}
		OnEffectEnd(null);
	}

	protected override void OnEffectEnd(EffectEndArgs e)
	{
		base.OnEffectEnd(e);
	}
}

/*
 * Plays a set of particle fireworks one after another at random intervals, each with a sound, then
 * hides itself and signals the end. Init caches each particle's transform and starting local
 * position. Play may first move the particles to positions supplied by the caller, and Stop
 * cancels the sequence.
 */
using UnityEngine;
using System.Collections;

public class FireworksEffect : AbstractEffect
{
	public ParticleSystem[] m_arrParticles = null;
	Transform[] m_arrTmParticles = null;
	Vector3[] m_arrPosParticles = null;

	// Functions
	void Awake()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		SetActive(false);

		m_arrTmParticles = new Transform[m_arrParticles.Length];
		m_arrPosParticles = new Vector3[m_arrParticles.Length];

		for (int i = 0; i < m_arrParticles.Length; ++i)
		{
			m_arrParticles[i].playOnAwake = false;
			m_arrTmParticles[i] = m_arrParticles[i].GetComponent<Transform>();
			// Kept so Prepare can restore particles that receive no position.
			m_arrPosParticles[i] = m_arrTmParticles[i].localPosition;
		}
	}

	void Prepare(FireworksPlayArgs args)
	{
		if (args == null)
		{
			if (D.L) Debug.LogWarning("FireworksEffect.Prepare() - args is null.");
			return;
		}

		if (args.ListPosition == null)
		{
			if (D.L) Debug.LogWarning("FireworksEffect.Prepare() - args.ListPosition is null.");
			return;
		}

		// A count mismatch only warns: extra positions are ignored, and with 5 particles and 3
		// positions, particles 3 and 4 return to their cached spots.
		if (args.ListPosition.Count != m_arrTmParticles.Length)
		{
			if (D.L) Debug.LogWarning("FireworksEffect.Prepare() - args.ListPosition.Count is invalid. particles=" + m_arrPosParticles.Length + ", args.ListPosition.Count=" + args.ListPosition.Count);
		}

		for (int i = 0; i < m_arrTmParticles.Length; ++i)
		{
			if (i < args.ListPosition.Count)
			{
				m_arrTmParticles[i].localPosition = args.ListPosition[i];
			}
			else
			{
				m_arrTmParticles[i].localPosition = m_arrPosParticles[i];
			}
		}
	}

	public override void Play(EffectPlayArgs args)
	{
		base.Play(args);
		if (args != null && args is FireworksPlayArgs)
		{
			Prepare(args as FireworksPlayArgs);
		}

		SetActive(true);
		// Started by name so that Stop can cancel it with the same string.
		StartCoroutine("PlayAfter");
	}

	IEnumerator PlayAfter()
	{
		yield return null;
		UnityUtil.Shuffle(m_arrParticles);

		foreach (ParticleSystem pt in m_arrParticles)
		{
			pt.loop = false;
			pt.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			// The wait follows every burst, so 4 particles take 1.6 to 2.8 seconds before the end
			// is signalled.
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}
		
		SetActive(false);
		OnEffectEnd();
	}
	
	public override void Stop()
	{
		base.Stop();
		SetActive(false);
		StopCoroutine("PlayAfter");

		foreach (ParticleSystem pt in m_arrParticles)
		{
			pt.Stop(true);
		}

		OnEffectEnd();
	}

	protected override void OnEffectEnd(EffectEndArgs e = null)
	{
		base.OnEffectEnd(e);
	}
}

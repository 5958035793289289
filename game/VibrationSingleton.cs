using UnityEngine;

/// <summary>
/// Device vibration for the fishing scenes: single pulses, patterns, and a pulse while reeling
/// that follows the line tension. The device only knows on and off, so a pulse of any length
/// vibrates once.
/// </summary>
public class VibrationSingleton
{
	private static VibrationSingleton s_instance;
	public static VibrationSingleton Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new VibrationSingleton();
			return s_instance;
		}
	}

	private static float s_fTension;

	// Pattern being played: pause and pulse lengths in milliseconds, alternating, from the first pause.
	private long[] m_arrPattern;
	private int m_iPatternIdx;
	private int m_iRepeatIdx;
	private float m_fNextTime;
	private float m_fReelingVibeTime;

	/// <summary>
	/// Records the line tension (0 to 1) that UpdateVibrateInReeling reads.
	/// </summary>
	public static void InputTension(float fTension)
	{
		s_fTension = fTension;
	}

	public static float GetTension()
	{
		return s_fTension;
	}

	public void Vibe(long lMilliseconds)
	{
		if (lMilliseconds <= 0)
			return;
		Handheld.Vibrate();
	}

	/// <summary>
	/// Plays a pattern of pause and pulse lengths. iRepeat is the index to loop back to, or -1 to
	/// play it once. The pattern advances each time UpdateVibrateInReeling or VibePattern runs.
	/// </summary>
	public void VibePattern(long[] arrPattern, int iRepeat)
	{
		m_arrPattern = arrPattern;
		m_iRepeatIdx = iRepeat;
		m_iPatternIdx = 0;
		m_fNextTime = Time.realtimeSinceStartup;
		StepPattern();
	}

	public void VibeCancel()
	{
		m_arrPattern = null;
		m_iPatternIdx = 0;
	}

	/// <summary>
	/// Called every reeling frame: the higher the tension, the shorter the gap between pulses
	/// (1 s at no tension down to 0.1 s at full tension).
	/// </summary>
	public void UpdateVibrateInReeling(float fTension)
	{
		StepPattern();

		fTension = Mathf.Clamp01(fTension);
		if (fTension <= 0f)
			return;

		m_fReelingVibeTime += Time.deltaTime;
		float fGap = Mathf.Lerp(1.0f, 0.1f, fTension);
		if (m_fReelingVibeTime >= fGap)
		{
			m_fReelingVibeTime = 0f;
			Vibe((long)(fTension * 100f));
		}
	}

	private void StepPattern()
	{
		if (m_arrPattern == null)
			return;

		while (m_arrPattern != null && Time.realtimeSinceStartup >= m_fNextTime)
		{
			if (m_iPatternIdx >= m_arrPattern.Length)
			{
				if (m_iRepeatIdx < 0 || m_iRepeatIdx >= m_arrPattern.Length)
				{
					m_arrPattern = null;
					return;
				}
				m_iPatternIdx = m_iRepeatIdx;
			}

			long lLength = m_arrPattern[m_iPatternIdx];
			// Odd entries are pulses, even entries pauses.
			if ((m_iPatternIdx & 1) == 1)
				Vibe(lLength);
			m_fNextTime += lLength * 0.001f;
			m_iPatternIdx++;
		}
	}
}

/// <summary>
/// Counters and flags of the current fight: reel combos, long runs, over-tension and stun
/// damage. Reset clears them for the next fight; the thresholds stay.
/// </summary>
public static class FightingInfo
{
	// Thresholds: whole reel turns in one streak for each combo message, seconds of running for
	// each long-run message, and turns that count before a rotation combo starts.
	public static float m_fReelingCombo01 = 5f;
	public static float m_fReelingCombo02 = 10f;
	public static float m_fReelingCombo03 = 15f;
	public static float m_fReelingCombo04 = 20f;
	public static float m_fReelingCombo05 = 30f;
	public static float m_fLongRunTime = 10f;
	public static float m_fLongRun2Time = 20f;
	public static float m_fLongRun3Time = 30f;
	public static float m_fLongRun4Time = 40f;
	public static int m_iRotComboBase = 3;
	// The stun gauge runs from 0 to this (shown as a fraction of 100).
	public static float m_fStunDamageMax = 100f;

	public static float m_fCurrRot;
	public static bool m_bReelingCombo01;
	public static bool m_bReelingCombo02;
	public static bool m_bReelingCombo03;
	public static bool m_bReelingCombo04;
	public static bool m_bReelingCombo05;
	public static int m_iReelingCombo01Cnt;
	public static int m_iReelingCombo02Cnt;
	public static int m_iReelingCombo03Cnt;
	public static int m_iReelingCombo04Cnt;
	public static int m_iReelingCombo05Cnt;

	public static int m_iLongRunCnt;
	public static int m_iLongRun2Cnt;
	public static int m_iLongRun3Cnt;
	public static int m_iLongRun4Cnt;

	public static int m_iRotComboCnt;
	public static int m_iRotComboOldCnt;

	public static float m_fCurrStunDamage;
	public static float m_fPrevStunDamage;

	public static float m_fMomentIncTension;
	public static bool m_bEscapeLineBreak;
	public static bool m_bOverTensionGage;
	public static bool m_bAniOverTension;
	public static bool m_bActivePowerZone;
	public static int m_iOverTensionCnt;

	public static bool m_bGroggy;
	public static int m_iGroggyCnt;
	public static int m_iFishHPTimes;

	public static void Reset()
	{
		m_fCurrRot = 0f;
		m_bReelingCombo01 = m_bReelingCombo02 = m_bReelingCombo03 = m_bReelingCombo04 = m_bReelingCombo05 = false;
		m_iReelingCombo01Cnt = m_iReelingCombo02Cnt = m_iReelingCombo03Cnt = m_iReelingCombo04Cnt = m_iReelingCombo05Cnt = 0;
		m_iLongRunCnt = m_iLongRun2Cnt = m_iLongRun3Cnt = m_iLongRun4Cnt = 0;
		m_iRotComboCnt = m_iRotComboOldCnt = 0;
		m_fCurrStunDamage = m_fPrevStunDamage = 0f;
		m_fMomentIncTension = 0f;
		m_bEscapeLineBreak = false;
		m_bOverTensionGage = false;
		m_bAniOverTension = false;
		m_bActivePowerZone = false;
		m_iOverTensionCnt = 0;
		m_bGroggy = false;
		m_iGroggyCnt = 0;
		m_iFishHPTimes = 0;
	}
}

/*
 * Shows the division tier reward, the gold bonus percentage and the earned gold. UpdateUI picks
 * the running layout (state 2), with gold at the left anchor and a tooltip button, or the ready
 * layout, with gold at the right anchor and the total cleared. PlayIncreaseGold animates the
 * change from m_iPrevEarnGold to m_iEarnGold, and the shared flag m_bPlayingIncreaseAni blocks
 * overlapping runs. The strike animation is set up by Init, prepared by InitBeforeStrikeAni,
 * started by PlayStrikeAni and snapped to its end by ResetPosition.
 */
using UnityEngine;
using System.Collections;

public class InGameDivisionTierGoldItem : MonoBehaviour
{
	public Transform			m_tmGoldPosLeft;
	public Transform			m_tmGoldPosRight;
	public Transform			m_tmGold;
	public Transform			m_tmGoldArrow;
	public SpriteText			m_textTierReward;
	public SpriteText			m_textGoldPercent;
	public SpriteText			m_textTotalGold;
	public ButtonStrikeAni		m_aniStrike;
	public IncreaseArrowAni		m_aniIncrease;
	public UIButton				m_btnBGToolTip;
	public GameObject			m_imgBG;
	public ParticleSystem		m_particleGold;

	/// <summary>
	/// The strike animation starts 50 units to the right on x and ends at the local origin.
	/// </summary>
	private Vector3 m_vStartAniPos = new Vector3(50.0f, 0, 0);

	// Use this for initialization
	void Start ()
	{	

	}

	void OnDisable()
	{
		// 게임 시작 시 정산.
		// 연출하는 중간에 레디패널로 바꿀 경우, 레디패널UI- 못올라가는 스트라이크 아웃 UI때문에 이전 금액을 복구한다.
		if(UserInfo.Division.m_bPlayingIncreaseAni == true)
		{
			// Making the previous gold equal the earned gold means a later PlayIncreaseGold
			// returns early, because iBegin equals iEnd.
			UserInfo.Division.InGameRanking.m_iPrevEarnGold = UserInfo.Division.InGameRanking.m_iEarnGold;
			UserInfo.Division.m_bPlayingIncreaseAni = false;
			m_aniIncrease.Init();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Init()
	{
		// 위치 이동을 위해, 위치 초기화는 다른 곳에서 해야 함.
		m_aniStrike.Init(m_vStartAniPos, Vector3.zero);
		m_aniIncrease.gameObject.SetActive(false);
	}

	public void InitBeforeStrikeAni()
	{
		m_aniStrike.Ready();
	}

	public void ResetPosition()
	{
		m_aniStrike.ForceEnd();
	}

	public void PlayStrikeAni(float fDelay)
	{
		StartCoroutine(PlayStrikeAniAfter(fDelay));
	}

	private IEnumerator PlayStrikeAniAfter(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		m_aniStrike.Play(0.3f);
	}

	public void PlayIncreaseGold()
	{
		// Inactive objects cannot run coroutines, so the call is dropped here.
		if( isActiveAndEnabled == false ) // 레디 패널에서의 연출을 이어서 못하도록.
			return;

		int iBegin = UserInfo.Division.InGameRanking.m_iPrevEarnGold;
		int iEnd = UserInfo.Division.InGameRanking.m_iEarnGold;
		
		if(iBegin == iEnd)
			return;

		if(UserInfo.Division.m_bPlayingIncreaseAni)
			return;

		StartCoroutine(PlayIncreaseGoldAfter(iBegin, iEnd));
	}

	private IEnumerator PlayIncreaseGoldAfter(int iBegin, int iEnd)
	{
		// The flag is set before waiting, so calls that arrive during the waits below return
		// early.
		UserInfo.Division.m_bPlayingIncreaseAni = true;

		// The animation waits until every popup is closed and the in-game animation window is
		// open.
		while(PopupCameraManager.StackSize > 0)
		{
			yield return null;
		}

		while(UserInfo.Division.m_bInGameAnimationTime == false)
		{
			yield return null;
		}

		PlayIncreaseArrow(iBegin, iEnd);

		// The arrow object deactivates itself in the PlayAnimation completion callback, which ends
		// this wait.
		while(m_aniIncrease.gameObject.activeSelf == true)
		{
			yield return null;
		}

		SetGold(iEnd);

		{
			TimeHolder timer = new TimeHolder(0.2f);
			do
			{
				timer.Update();
				yield return null;
			}while(timer.IsLive == true);
		}

		// The new gold becomes the baseline only after a 0.2 second hold, and only then is the
		// flag released.
		UserInfo.Division.InGameRanking.m_iPrevEarnGold = iEnd;
		UserInfo.Division.m_bPlayingIncreaseAni = false;
	}

	private void PlayIncreaseArrow(int iBegin, int iEnd)
	{
		m_aniIncrease.gameObject.SetActive(true);

		string strTextFormat = "{0:n0}";
		m_aniIncrease.PlayAnimation(strTextFormat, iBegin, iEnd, false,
		                            () =>
		{
			m_aniIncrease.gameObject.SetActive(false);
		});

		// 화살표만 남기기
		Transform tmArrowImg = m_aniIncrease.m_imgArrow.transform;
		Vector3 vArrowPos = tmArrowImg.localPosition;
		// Places the arrow left of the first text, offset by that text's width plus 0.5.
		vArrowPos.x = -m_aniIncrease.m_arrMoreText[0].TotalWidth - 0.5f;
		tmArrowImg.localPosition = vArrowPos;

		m_particleGold.Play();


		SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
	}

	private void SetGold(int gold)
	{
		m_textTotalGold.TextSP = Localization.GetRealCurrency(gold);
	}

	public void UpdateUI()
	{
		if(UserInfo.Division.m_iStateForUI == 2)
			SetDivisionRunningUI();
		else
			SetDivisionReadyUI();
	}
	
	private void SetDivisionReadyUI()
	{
		m_textTierReward.LocalizedText = "#DivisionTierReward";
		m_textTotalGold.TextSP = string.Empty;
		m_btnBGToolTip.gameObject.SetActive(false);
		m_imgBG.gameObject.SetActive(true);
		
		m_tmGold.parent = m_tmGoldPosRight;
		m_tmGold.localPosition = Vector3.zero;
		
		SetGoldBonus();
	}

	private void SetDivisionRunningUI()
	{
		m_textTierReward.LocalizedText = string.Empty;
		
		m_btnBGToolTip.scriptWithMethodToInvoke	= this;
		m_btnBGToolTip.methodToInvoke			= "OnToolTipPress";
		m_btnBGToolTip.gameObject.SetActive(true);
		m_imgBG.gameObject.SetActive(false);
		
		
		SetGoldBonus();
		
		int iGold = UserInfo.Division.InGameRanking.m_iEarnGold;
		m_textTotalGold.TextSP = Localization.GetRealCurrency(iGold);
		
		m_tmGold.parent = m_tmGoldPosLeft;
		m_tmGold.localPosition = Vector3.zero;
	}
	
	private void SetGoldBonus()
	{
		float fPer = UserInfo.Division.InGameRanking.m_fGoldBonusRatio;
		// For example, a ratio of 0.5 displays "50%".
		m_textGoldPercent.TextSP = fPer * 100 + "%";
		
		Vector3 vArrowPos = m_tmGoldArrow.localPosition;
		// The arrow follows the percent text, 3 units past its width.
		vArrowPos.x = m_textGoldPercent.TotalWidth + 3;
		m_tmGoldArrow.localPosition = vArrowPos;
	}

	private void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm);

		GParticleCamera.ShowToolTip("#DivisionGoldRewardToolTip", null, TextAnchor.MiddleRight);
	}
}

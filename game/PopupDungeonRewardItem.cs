/*
 * Drives the claim button for one dungeon level reward. Init chooses a state: Lock when there is
 * no data or bLock is set, Default when the step is not cleared, and otherwise Possible or
 * Complete from the reward JSON. UpdateRewardBtn turns a state into visibility, enablement, label
 * text and the name of the method the button invokes: OnNotClear, OnReward or OnAlreadyComplete.
 * OnReward moves to PreComplete and sends the claim request. The response either reverts the
 * button to Possible or settles it on Complete and passes the added amount to the delegate set by
 * SetRewardComplete.
 */
using UnityEngine;

public class PopupDungeonRewardItem : MonoBehaviour
{
	#region Text 정의
	const string TEXT_BTN_DEFAULT = "#DungeonRewardBtn";
	const string TEXT_BTN_COMPLETE = "#DungeonRewardBtn_Complete";
	const string TEXT_BTN_POSSIBLE = "#DungeonRewardBtn_Possible";
	#endregion

	#region UI 변수
	public UIButton m_btnReward;
	public SpriteText[] m_arrBtnName;
	public GameObject m_objEnable;
	public GameObject m_objCover;
	public UIPanel m_panelComplete;

	public CommonItemInfoManager m_commonInfoMgr;
	#endregion

	JSONObject m_jsonReward;			// 보상 단계 관리
	DungeonTurnData m_data;				// 던전 턴 데이터
	
	ButtonAni2 m_aniScript;             // 버튼 깜빡임 있는 버튼
	DungeonRewardState m_eState = DungeonRewardState.Default;			// 현재 상태
	public delegate void DelegateRewardComplete( int iDiffFlour );
	DelegateRewardComplete m_delRewardComplete;

	void Start()
	{
		
	}



	void Update()
	{
		
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void Init( DungeonTurnData data, JSONObject jData, bool bStepClear, bool bLock )
	{
		// With no data the button is locked, and the method returns before the button's target
		// script or m_data is set.
		if( null == data )
		{
			UpdateRewardBtn(DungeonRewardState.Lock);
			return;
		}
		
		m_btnReward.scriptWithMethodToInvoke = this;
		
		m_data				= data;

		if( bLock )
		{
			UpdateRewardBtn(DungeonRewardState.Lock);
			
			// A locked reward clears the shared item info display instead of loading the reward
			// item into it.
			ItemInfoCommonUI commonUI = m_commonInfoMgr.LoadCommonItemInfo();
			if( null != commonUI )
			{
				commonUI.ResetNone();
			}
		}
		else
		{
			// 아이템 정보 로드
			m_commonInfoMgr.LoadCommonItemInfo(data.m_strRewardItem, 0, "x", data.m_iRewardItemCnt, false);
			m_jsonReward		= jData;

			if( false == bStepClear )
			{
				UpdateRewardBtn(DungeonRewardState.Default);
			}
			else
			{
				// The JSON holds one flag per level, e.g. level 3 reads field lv_3; true means the
				// reward was already received.
				bool bGet = m_jsonReward.GetField("lv_" + data.m_iLevel).safeBool;	// 이미 받으면 true, 못받으면 false

				if( false == bGet )	{	UpdateRewardBtn(DungeonRewardState.Possible);	}
				else				{	UpdateRewardBtn(DungeonRewardState.Complete);	}
			}
		}
	}

	public void SetRewardComplete( DelegateRewardComplete delRewardComplete )
	{
		m_delRewardComplete = delRewardComplete;
	}

	/// <summary>
	/// 버튼 및 상태값에 따른 컨트롤.
	/// </summary>
	void UpdateRewardBtn( DungeonRewardState eState )
	{
		m_eState = eState;
		// Lock shows the cover and disables the button. Complete disables it and shows the
		// completion panel. Default, Possible and PreComplete leave the button enabled without the
		// cover.
		bool bDefault	= eState == DungeonRewardState.Lock	? true : false;
		bool bEnable	= eState == DungeonRewardState.Lock || eState == DungeonRewardState.Complete ? false : true;
		bool bComp		= eState == DungeonRewardState.Complete ? true : false;
		
		m_panelComplete.gameObject.SetActive(bComp);
		m_btnReward.controlIsEnabled = bEnable;			// 버튼이 잠김
		m_objEnable.SetActive(false == bDefault);		// 던전 클리어 이미지가 보여짐
		m_objCover.SetActive(bDefault);					// 커버가 보여짐.
		
		string strText = TEXT_BTN_DEFAULT;
		Color c = Color.white;
		// Lock sets no method name because the button is disabled in that state.
		if( DungeonRewardState.Lock == m_eState )
		{
			strText = TEXT_BTN_DEFAULT;
		}
		else if( DungeonRewardState.Default == eState )
		{
			strText = TEXT_BTN_DEFAULT;
			m_btnReward.methodToInvoke = "OnNotClear";
		}
		else if( DungeonRewardState.Possible == eState )
		{
			strText = TEXT_BTN_POSSIBLE;
			m_btnReward.methodToInvoke = "OnReward";

			if( null == m_aniScript )
			{
				// The blinking component is added once and then reused; the complete states pause
				// it rather than remove it.
				m_aniScript = m_btnReward.gameObject.AddComponent<ButtonAni2>();
			}
		}
		else if( DungeonRewardState.PreComplete == eState || DungeonRewardState.Complete == eState )
		{
			strText = TEXT_BTN_COMPLETE;
			m_btnReward.methodToInvoke = "OnAlreadyComplete";
			c = Color.gray;

			if( null != m_aniScript )
			{
				m_aniScript.Pause();
			}
		}

		// Only the first label turns gray in the complete states, while every label gets the same
		// text key.
		if( 0 < m_arrBtnName.Length )	{	m_arrBtnName[0].SetColor(c);		}

		foreach( SpriteText each in m_arrBtnName )
		{
			each.LocalizedText	= strText;
		}
	}

	public bool IsExistReward()
	{
		// PreComplete does not count as a pending reward, so a claim that is still in flight is
		// not reported.
		return m_eState == DungeonRewardState.Possible ? true : false;
	}

	/// <summary>
	/// 던전 클리어 안해서 받지 못할 떄
	/// </summary>
	void OnNotClear()
	{
		PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#DungeonRewardFail_NeedClear", null);
	}
	
	void OnAlreadyComplete()
	{
		if( D.L ){ Debug.Log("OnAlreadyComplete"); } else{}
	}

	/// <summary>
	/// 보상받기 완료
	/// </summary>
	void PlayCompleteStamp()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelComplete.gameObject.SetActive(true);
		m_panelComplete.BringIn();
	}

	void PlayCompleteAni( int iAddPearlFlour )
	{
		if( null != m_delRewardComplete )
		{
			m_delRewardComplete(iAddPearlFlour);
		}
	}

	void OnReward()
	{
		if( D.L ){ Debug.LogError("OnReward"); } else{}

		if( null == m_data )	{	return;		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// Switching to PreComplete before sending makes further taps call OnAlreadyComplete
		// instead of sending a second request.
		UpdateRewardBtn(DungeonRewardState.PreComplete);
		PlayCompleteStamp();

		FishingReqDungeonLevelReward req = new FishingReqDungeonLevelReward();
		req.m_strMapId = m_data.m_strMapID;
		req.m_iRewardLevel = m_data.m_iLevel;
		
		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();

		PhpManager.Instance.SendRequest(req, delegate(FishingResDungeonLevelReward res)	// 성공
			{
				PluginManager.Instance.HideLoading();
				UIManager.SafeUnlockInput();

				if( res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					
					// Reverting to Possible hides the stamp panel again and rebinds the button to
					// OnReward, so the claim can be retried.
					UpdateRewardBtn(DungeonRewardState.Possible);
					return;
				}
				
				// On success, input is blocked for half a second before the state becomes Complete
				// and the added amount is reported.
				PluginManager.LockInputTimer(0.5f);
				UpdateRewardBtn(DungeonRewardState.Complete);
				PlayCompleteAni(res.m_iAddPearlFlour);
			} );	
	}
}

/*
 * A popup that offers the daily reset and shows its reward item, chosen by the player's level,
 * with an icon, a count, a name and a grade colour. Start prepares the buttons, the 0.2-second
 * black backdrop fade and the reward display. Show enables the object at once but turns on the
 * camera only one frame later in ShowAfter, which also pushes the popup onto PopupCameraManager.
 * Hide reverses that: it pops the popup, dismisses the panel, fades the backdrop out and destroys
 * the object after half a second. The Yes and No buttons only forward the choice through
 * m_delegateCommand.
 */
using UnityEngine;
using System.Collections;

public class PopupDailyResetCamera : MonoBehaviour, IPopupCamera
{
	public			SpriteRoot		m_imgBlack;
	public			UIPanel			m_panel;

	public			SpriteText		m_textTitle;
	public			SpriteText		m_textReward_notchange;
	public			SpriteText		m_textContents;
	public			SpriteText		m_textLeftResetTime;

	public			SpriteText		m_textRewardItemName;		

	public			UIButton		m_buttonYes;
	
	public			UIButton		m_btnClose;
					
					bool			m_show;
					TimeAnimation	m_aniBlack;
					System.DateTime	m_dateReset = System.DateTime.Now;

					float			m_fTimeLast;

	public			delegate	void	DelegateHide(PopupDailyResetCamera popup);
	public			delegate	void	DelegateCommand(PopupDailyResetCamera popup, bool yes);

	/// <summary>
	/// Both delegates default to empty lambdas, so OnYes can call m_delegateCommand without a null
	/// check unless a caller assigns null.
	/// </summary>
	public			DelegateHide	m_delegateHide		= (a) => {};			
	public			DelegateCommand	m_delegateCommand	= (a, b) => {};		

	public			SpriteRoot		m_imgItemGrade;
	public			SpriteText		m_textRewardCount;
	public			Transform		m_tmRewardItem;


	GameObject						m_objLoadItem;							


	string							m_strItemId;							// 보상으로 지급하는 ItemID
	int								m_iItemCount;							// 보상으로 지급하는 Item 갯수


	public bool		IsShow { get { return m_show; } }

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if(D.L) { Debug.Log("OnEscape"); }

		// Escape takes the same path as the close button: it plays the X-button sound, then hides.
		OnClose();
	}

	void Start()
	{
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();

		UnityUtil.SetResize3x3(this);
		UnityUtil.SetButtonScript(this);
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());

		// The fade is driven by Update, which ticks m_aniBlack every frame.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

		// 보상 아이템 설정
		SetReward();
	}
	
	void OnYes()
	{
		// Confirming does not hide the popup; the handler assigned to m_delegateCommand decides
		// what happens next.
		m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void OnNo()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (m_delegateCommand != null)
		{
			m_delegateCommand(this, false);
		}
	}

	public static PopupDailyResetCamera Instantiate()
	{
		// Loads the prefab from Resources. If the instance lacks this component, the instance is
		// destroyed and the method returns null.
		Object loadPrefab = Resources.Load("UI/PopupPanel/PopupDailyResetCamera");
		GameObject objectPopup = (GameObject)GameObject.Instantiate(loadPrefab);
		PopupDailyResetCamera popup = objectPopup.GetComponent<PopupDailyResetCamera>();
		
		if(null == popup)
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupDailyResetCamera) -> GetComponent<PopupDailyResetCamera>() fail"); }

			GameObject.Destroy(objectPopup);
			return null;
		}

		return popup;
	}
	
	public string GetRewardItemId(int i_playerLv)
	{
		// Returns an empty string when no reset data exists for the level or when that data has no
		// item id.
		string str_rewardId = string.Empty;

		DailyQuestResetData o_resetData = GameData.GetDailyQuestResetData(i_playerLv);
		if(o_resetData == null)
		{
			if(D.L) { Debug.LogError("not found Reset reward Data"); }
			return string.Empty;
		}
		else
		{
			if(o_resetData.m_strItemID != null)
			{
				str_rewardId = o_resetData.m_strItemID;
			}
			else
			{
				if(D.L) { Debug.LogError("not found Reset reward str_rewardId"); }
				return string.Empty;
			}
		}

		return str_rewardId;
	}

	public int GetRewardItemCount(int i_playerLv)
	{
		int i_rewardCount = 0;

		DailyQuestResetData o_resetData = GameData.GetDailyQuestResetData(i_playerLv);
		if(o_resetData == null)
		{
			if(D.L) { Debug.LogError("not found Reset reward Data"); }
			// With no reset data the count is 0.
			return 0;
		}
		else
		{
			i_rewardCount = o_resetData.m_iCount;
		}
		
		return i_rewardCount;
	}

	public void SetReward()
	{
		// Both values come from the current user level, and each getter looks up the reset data
		// separately.
		m_strItemId 	= GetRewardItemId(UserInfo.Data.m_iLevel);
		m_iItemCount 	= GetRewardItemCount(UserInfo.Data.m_iLevel);

		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, m_strItemId,
			delegate(IconLoadResult result)
			{
				m_objLoadItem = result.go;
				if (m_objLoadItem == null)
				{
					if (D.L) Debug.LogError("Load Icon Fail. id=" + m_strItemId);
					return;
				}
				
				// Puts the icon under m_tmRewardItem at half scale, at the local origin with z set
				// to -0.2.
				m_objLoadItem.transform.parent	= m_tmRewardItem;

				Vector3 tmpScale				= Vector3.zero;
				tmpScale.z						= -0.2f;

				m_objLoadItem.transform.localScale		= new Vector3(0.5f, 0.5f, 1f);
				m_objLoadItem.transform.localPosition	= tmpScale;
			}, true);

		// A count of 3 shows as "x3".
		m_textRewardCount.Text 				= "x" + m_iItemCount.ToString();
		m_textRewardCount.OutlineLineColor	= Color.black;
		m_textRewardCount.OutlineTextColor	= Color.white;

		int grade = 0;

		// 보상으로 지급되는 아이템은 아래의 5가지 경우가 모두 가능하다.
		// 그래서 Check는 5가지 경우 모두 해준다.
		if(GameData.IsRod(m_strItemId))
		{
			grade = GameData.GetItemRod(m_strItemId).m_iGrade;
			m_textRewardItemName.LocalizedText = m_strItemId;			
		}
		else if(GameData.IsReel(m_strItemId))
		{
			grade = GameData.GetItemReel(m_strItemId).m_iGrade;		
			m_textRewardItemName.LocalizedText = m_strItemId;
		}
		else if(GameData.IsLine(m_strItemId))
		{
			grade = GameData.GetItemLine(m_strItemId).m_iGrade;		
			m_textRewardItemName.LocalizedText = m_strItemId;
		}
		else if(GameData.IsLure(m_strItemId))
		{
			grade = GameData.GetItemLure(m_strItemId).m_iGrade;
			m_textRewardItemName.LocalizedText = m_strItemId;
		}
		else
		{
			// Any id that is not a rod, reel, line or lure is looked up as an etc item to get its
			// grade.
			grade = GameData.GetItemEtc(m_strItemId).m_iGrade;
			m_textRewardItemName.LocalizedText = m_strItemId;
		}

		// Item 등급별 색상 설정
		m_imgItemGrade.Color = ShopInfo.GetGradeColor(grade);
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	void OnItemInfo()
	{
		if(D.L) { Debug.Log("OnItemInfo()"); }

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(m_strItemId, m_iItemCount, 0, string.Empty, Box.MyKit);
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The backdrop alpha is half the animation value, so a fully shown fade (v = 1) reaches
		// 0.5 opacity.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			// When showing begins, the backdrop is enlarged to 1.1 times full size and activated.
			// It is deactivated once hiding ends.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// The camera stays off for the first frame and is switched on in ShowAfter.
		GetComponent<Camera>().enabled = false;
		StartCoroutine(ShowAfter());
	}
	
	IEnumerator ShowAfter()
	{
		yield return null;
		
		gameObject.SetActive(true);
		GetComponent<Camera>().enabled = true;
		
		m_aniBlack.Show(true);
		// The popup registers under its type name, and HideAfter pops the same instance.
		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		// IsShow turns true only after the deferred frame has run.
		m_show = true;
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator HideAfter()
	{
		// The reward count is hidden at once, before the one-frame wait.
		m_textRewardCount.Hide(true);
		float start = 0f;
		yield return null;
		
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		start = Time.realtimeSinceStartup;
		// Measures real time, so the half-second wait for the fade does not depend on
		// Time.timeScale.
		while (Time.realtimeSinceStartup - start < 0.5f)
		{
			yield return null;
		}
		Destroy(gameObject);

		m_show = false;
	}

	void OnDestroy()
	{
		// Cancels a reward icon load that is still pending when the popup is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}
}

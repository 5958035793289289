/*
 * Shows a division season result popup and animates old to new tier, rank and tier points. Init
 * stores the result and derives the flags, then SetUI fills in the starting texts and icons. Show
 * asks the priority manager to display the popup, while ShowNow pushes the camera and runs
 * ShowAfter. ShowAfter locks input and chains PlayPromotion, ShowRankAni and PlayTierPoint
 * according to those flags. Ranks 1 to 3 are drawn with the m_arrImgRank sprites and other ranks
 * with text, and the rank helpers pick their target by that split. Hide runs HideAfter, which pops
 * the camera, invokes m_delegateClose and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class PopupDivisionLastResultCamera : MonoBehaviour, IPopupCamera
{
	#region Delegate
	public delegate void DelegateClose();
	/// <summary>
	/// Starts as an empty lambda so that HideAfter can invoke it when no caller has assigned one.
	/// </summary>
	public DelegateClose m_delegateClose = () => {};
	#endregion


	#region Var
	public Camera m_cameraPopup;

	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public Transform m_tmFireworkParent;
	public Transform m_tmStarGlow;
	public SpriteRoot m_imgStarGlow;
	public GameObject m_goPromotion;

	public UIButton m_buttonClose;

	public SpriteText m_textTitle;
	public SpriteText m_textMsgLargeWin;
	public SpriteText m_textMsgSmallWin;

	public SpriteText m_textTierPoint;
	public SpriteText m_textTierPointAdd;

	public WhiteOut m_whiteOut;
	public ParticleSystem[] m_arrParticle;

	public SpriteRoot[] m_arrImgRank;
	public Transform m_tmTierRankVal;
	public SpriteText m_textTierRankVal;
	public SpriteText m_textTierRankValOld;

	public UIPanel m_panelProfile;
	public DivisionIconManager m_divisionIconManager;

	private DivisionIcon m_divisionIcon;
	private IEffectController m_fxFireworkControl;

	/// <summary>
	/// Set by Init and read by every animation step, so Init has to run with a non-null result
	/// before ShowNow.
	/// </summary>
	private UserDivisionData.LastResultData m_data;

	private bool m_bPromotion;
	private bool m_bRankUp;
	/// <summary>
	/// True when the rank text counts through numbers instead of stamping the new rank element.
	/// SetUI sets it, and SetOldRank and ShowRankAni read it.
	/// </summary>
	private bool m_bRankCount;

	private bool m_bShowRankDiff;
	private bool m_bShowTPDiff;

	private int m_iTPDiff;
	private int m_iRankDiff;

	private Color m_cRank;
	private Color m_cTPAdd;
	#endregion


	#region UnityMethod
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Drives the dim backdrop at up to half alpha. It sizes and activates the image when showing
	/// starts and deactivates it once hiding ends.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);			
		}
	}

	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);

		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	private void Start()
	{
		m_buttonClose.scriptWithMethodToInvoke = this;
		m_buttonClose.LocalizedText ="#ButtonOK";

		m_fxFireworkControl = EffectManager.GetController(m_tmFireworkParent, "Fireworks", new Vector3(0f,0f, -5f), null);
		m_fxFireworkControl.Stop();

		// The 0.1 second fade is created here, so m_aniBlack stays TimeAnimation.Empty until Start
		// has run.
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	private void Update()
	{
		m_aniBlack.Update();
		// Spins the star glow at 45 degrees per second for as long as the popup exists.
		m_tmStarGlow.transform.Rotate(Vector3.forward, Time.deltaTime*45f);
	}

	#endregion


	#region Control
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		m_fxFireworkControl.Stop();
		Hide();
	}
	#endregion


	#region Implement
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}
	
	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");

		Hide();
	}

	public void Init(UserDivisionData.LastResultData result)
	{
		// A null result leaves m_data unset, and any later ShowNow would then read null data.
		if(result == null)
			return;

		m_data = result;

		// Lower rank numbers are better, so a negative rank difference is an improvement. For
		// example, old rank 12 and new rank 5 give a difference of -7, which sets m_bRankUp.
		m_iTPDiff = m_data.m_iNewTierPoint - m_data.m_iOldTierPoint;
		m_iRankDiff = m_data.m_iNewRank - m_data.m_iOldRank;

		m_bPromotion = (m_data.m_iNewTier > m_data.m_iOldTier);
		m_bRankUp = (m_iRankDiff < 0);
		m_bShowRankDiff = (System.Math.Abs(m_iRankDiff) > 0);
		m_bShowTPDiff = (m_iTPDiff != 0);

		PictureManager.Instance.RequestProfile(UserInfo.HubUID, (tex) => {
			if(tex == null)
				return;

			// Unity's overloaded null check catches a popup destroyed before the profile request
			// returns.
			if(this == null)
				return;

			// The fetched texture is set as _MainTex on the material of the renderer under the
			// firework parent.
			m_tmFireworkParent.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		});

		SetUI();
	}

	private void SetUI()
	{		
		// Every rank image starts on the Popup layer, and SetOldRank or SetRankLayer later move a
		// single element to World.
		foreach(SpriteRoot sp in m_arrImgRank)
		{
			UnityUtil.SetLayerRecursively(sp, UILayer.Popup);
		}

		string strTitle = string.Empty;
		string strMsgBig = string.Empty;
		string strMsgSmall = string.Empty;

		m_goPromotion.SetActive(false);

		m_textTierPoint.TextSP = m_data.m_iOldTierPoint.ToString();
		if(m_iTPDiff > 0)
			m_textTierPointAdd.TextSP = "+" + m_iTPDiff;
		else	
			m_textTierPointAdd.TextSP = m_iTPDiff.ToString();
	
		m_cRank = m_textTierRankVal.Color;
		m_bRankCount = false;
		// Counting is used only for a jump of 5 or more that ends outside the top three. For
		// example, going from 12 to 5 counts down in text that starts at 12. Going from 5 to 2
		// instead hides the text (alpha 0) and later stamps the rank 2 image.
		if(System.Math.Abs(m_iRankDiff) >= 5 &&
		   m_data.m_iNewRank > 3)
		{
			m_bRankCount = true;

			m_cRank.a = 1f;
			m_textTierRankVal.Color = m_cRank;
			m_textTierRankVal.TextSP = m_data.m_iOldRank.ToString();
		}
		else
		{
			m_cRank.a = 0f;
			m_textTierRankVal.Color = m_cRank;
			m_textTierRankVal.TextSP = m_data.m_iNewRank.ToString();
		}

		strTitle = "#DivisionOverTitle";
		// Reward takes priority over absence. Each branch picks a pair of localization keys and a
		// vertical offset for the small message.
		if(m_data.m_bIsReward)
		{
			strMsgBig = "#Congratulation";
			strMsgSmall = "#RewardToMailBox3";
			m_textMsgSmallWin.gameObject.transform.localPosition = new Vector3(0f, -39.5f, -2f);
		}
		else if(m_data.m_bIsSleep)
		{
			strMsgBig = string.Empty;
			strMsgSmall = "#DivisionResult_Absence";
			m_textMsgSmallWin.gameObject.transform.localPosition = new Vector3(0f, -35.5f, -2f);
		}
		else
		{
			strMsgBig = string.Empty;
			strMsgSmall = "#Reward_NoResult";
			m_textMsgSmallWin.gameObject.transform.localPosition = new Vector3(0f, -35.5f, -2f);
		}

		m_textMsgLargeWin.LocalizedText = strMsgBig;
		m_textMsgSmallWin.LocalizedText = strMsgSmall;
		m_textMsgSmallWin.ResizeByLineCount(2);

		// On promotion the old tier icon is shown first, and PlayPromotion switches it to the new
		// tier under the white flash.
		if(m_bPromotion)	SetTier(m_data.m_iOldTier);
		else 				SetTier(m_data.m_iNewTier);

		m_textTitle.LocalizedText = strTitle;
	}

	public void Show() 
	{
		PopupPriorityManager.ShowRequest(this);
	}
	public void ShowNow()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		StartCoroutine(ShowAfter());
	}
	public void Hide() { StartCoroutine(HideAfter()); }

	private IEnumerator ShowAfter()
	{
		// Waits one frame before the sequence begins.
		yield return null;

		m_aniBlack.Show(true);
		m_fxFireworkControl.Stop();

		m_cTPAdd = m_textTierPointAdd.Color;
		m_cTPAdd.a = 0f;
		// The +/- tier point label stays invisible until PlayTierPoint fades it in.
		m_textTierPointAdd.Color = m_cTPAdd;

		m_textTierPoint.TextSP = m_data.m_iOldTierPoint.ToString();

		SetOldRank();

		if(m_bPromotion)
		{
			m_imgStarGlow.Color = new Color(1f, 1f, 1f, 0f);
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_panel.BringIn();
		// Input stays locked until every awaited step below finishes. The unlock is skipped if the
		// coroutine is stopped first, for example by destroying the object.
		UIManager.instance.LockInput();	

		if(m_bPromotion ||
		   m_bRankUp)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
			yield return new WaitForSeconds(0.5f);
		}
		
		if(m_bPromotion)
		{
			yield return StartCoroutine(PlayPromotion());
		}

		yield return new WaitForSeconds(0.5f);		
		// When tier points also changed, the rank animation runs alongside the point count.
		// Otherwise it is awaited, and the count sound is stopped after 0.5 seconds.
		if(m_bShowRankDiff)
		{
			if(m_bShowTPDiff)
			{
				StartCoroutine(ShowRankAni(m_bRankCount, m_data.m_iOldRank, m_data.m_iNewRank));
			}
			else
			{
				SoundManager.Instance.PlayUISound(UI_SOUND.CountLength);
				StartCoroutine(StopUISound(0.5f));
				yield return StartCoroutine(ShowRankAni(m_bRankCount, m_data.m_iOldRank, m_data.m_iNewRank));
			}
		}

		if(m_bShowTPDiff)
		{
			yield return StartCoroutine(PlayTierPoint());
		}

		UIManager.instance.UnlockInput();
		
		if(m_bPromotion ||
		   m_bRankUp)
		{
			m_fxFireworkControl.Play();
		}
	}
	private IEnumerator HideAfter()
	{
		// Waits one frame, then removes the camera and starts the panel and backdrop hide. A
		// second frame passes before the close callback runs and the object is destroyed.
		yield return null;

		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		yield return null;

		if(m_delegateClose != null)
			m_delegateClose();

		Destroy(gameObject);
	}


	/// <summary>
	/// Plays a 0.1s white flash, swaps to the new tier icon and brings in the profile panel. It
	/// then plays particles 0 and 1, fades the star glow in over 0.2s, and finally shows the
	/// promotion object with particle 2. m_arrParticle must therefore hold at least three entries.
	/// </summary>
	private IEnumerator PlayPromotion()
	{
		m_whiteOut.SetMinAlpha(0f);
		m_whiteOut.SetMaxAlpha(1f);
		m_whiteOut.Play(0.1f, 0.1f);

		yield return new WaitForSeconds(0.1f);

		SetTier(m_data.m_iNewTier);
		m_panelProfile.BringIn();

		yield return new WaitForSeconds(0.1f);

		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_arrParticle[0].Play();
		m_arrParticle[1].Play();

		yield return new WaitForSeconds(0.2f);

		TimeHolder timer = new TimeHolder(0.2f);
		timer.Reset();

		Color c = Color.white;
		do 
		{
			timer.Update();
			c.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.SinusIn, timer.Ratio, 1f, 0f, 1f);
			m_imgStarGlow.Color = c;
			yield return null;

		} while(timer.IsLive);

		m_goPromotion.SetActive(true);
		m_arrParticle[2].Play();
	}

	/// <summary>
	/// Picks the element that shows the old rank before the animation. If counting is on, the
	/// old-rank text is cleared, because the counting text already starts at the old value. If the
	/// old rank is outside 1 to 3, the old text is moved to World and shows that number, or stays
	/// empty when the new rank is a top-three image. If the old rank is 1 to 3, its image moves to
	/// World.
	/// </summary>
	private void SetOldRank()
	{
		foreach(SpriteRoot sp in m_arrImgRank)
		{
			UnityUtil.SetLayerRecursively(sp, UILayer.Popup);
		}
		UnityUtil.SetLayerRecursively(m_textTierRankValOld, UILayer.Popup);

		if(m_bRankCount)
		{
			m_textTierRankValOld.TextSP = string.Empty;
			return;
		}

		int iRankBefore = m_data.m_iOldRank;
		int iRankAfter  = m_data.m_iNewRank;

		Color c = m_textTierRankValOld.Color;
		c.a = 1f;
		m_textTierRankValOld.Color = c;

		if(iRankBefore > 3 ||
		   iRankBefore <= 0)
		{
			if(iRankAfter <=3 &&
			   iRankAfter > 0)
			{
				m_textTierRankValOld.Text = string.Empty;
			}
			else
			{
				m_textTierRankValOld.TextSP = iRankBefore.ToString();
			}

			UnityUtil.SetLayerRecursively(m_textTierRankValOld, UILayer.World);
		}
		else if(iRankBefore > 0)
		{
			UnityUtil.SetLayerRecursively(m_arrImgRank[iRankBefore - 1], UILayer.World);
		}
	}
	/// <summary>
	/// Uses the same three-way choice as SetRankLayer and SetRankUIValues: an image for ranks 1 to
	/// 3, the old text for the old rank, otherwise the new rank text. Here the transform comes from
	/// m_tmTierRankVal and the color from m_textTierRankVal.
	/// </summary>
	private void GetRankCurrentUIValues(int rank, out Vector3 scale, out Vector3 pos, out Color c)
	{
		if(rank > 0 && rank <= 3)
		{
			SpriteRoot sp = m_arrImgRank[rank - 1];
			Transform tm = sp.transform;
			scale = tm.localScale;
			pos = tm.localPosition;
			c = sp.Color;
		}
		else if(rank == m_data.m_iOldRank)
		{
			Transform tm = m_textTierRankValOld.transform;
			scale = tm.localScale;
			pos = tm.localPosition;
			c = m_textTierRankValOld.Color;
		}
		else
		{
			Transform tm = m_tmTierRankVal;
			scale = tm.localScale;
			pos = tm.localPosition;
			c = m_textTierRankVal.Color;
		}
	}

	private void SetRankLayer(int rank, int nLayer)
	{
		if(rank > 0 && rank <= 3)
		{
			SpriteRoot sp = m_arrImgRank[rank - 1];
			UnityUtil.SetLayerRecursively(sp, nLayer);
		}
		else if(rank == m_data.m_iOldRank)
		{
			UnityUtil.SetLayerRecursively(m_textTierRankValOld, nLayer);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmTierRankVal, nLayer);
		}
	}


	private void SetRankUIValues(int rank, Vector3 scale, Vector3 pos, Color c)
	{
		if(rank > 0 && rank <= 3)
		{
			SpriteRoot sp = m_arrImgRank[rank - 1];
			Transform tm = sp.transform;
			tm.localScale = scale;
			tm.localPosition = pos;
			sp.Color = c;
		}
		else if(rank == m_data.m_iOldRank)
		{
			Transform tm = m_textTierRankValOld.transform;
			tm.localScale = scale;
			tm.localPosition = pos;
			m_textTierRankValOld.Color = c;
		}
		else
		{
			Transform tm = m_tmTierRankVal;
			tm.localScale = scale;
			tm.localPosition = pos;
			m_textTierRankVal.Color = c;
		}
	}


	private IEnumerator ShowRankAni(bool bRankCount, int rankBefore, int rankAfter)
	{
		// Ranks that are equal have nothing to animate, so the coroutine ends at once.
		if(rankBefore == rankAfter)	yield break;

		TimeHolder timer = new TimeHolder(0.5f);

		if(bRankCount)
		{
			timer.Reset(0.5f);
			do 
			{	
				timer.Update();
				// The cast truncates each interpolated value, so the counter moves through whole
				// ranks between the two values.
				int iVal = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, rankBefore, rankAfter);
				m_textTierRankVal.TextSP = iVal.ToString();
				yield return null;
				
			} while(timer.IsLive);
		}
		else
		{
			SetRankLayer(rankAfter, UILayer.World);
			// Fades the old rank out while the new one is stamped in.
			StartCoroutine(FadeOutOldRank());


			Vector3 scale; Vector3 vPos; Color c;
			GetRankCurrentUIValues(rankAfter, out scale, out vPos, out c);

			timer.Reset(0.3f);
			do
			{
				timer.Update();

				// In the tail, from ratio 0.7 on, s = |(1 - ratio) - 0.15| / 0.2 + 0.25. This
				// gives 1.0 at ratio 0.7, 0.25 at 0.85 and 1.0 at 1.0, a dip and rebound after the
				// eased part.
				float ratio = 1f - timer.Ratio;
				float s = 1f;
				if(timer.Ratio < 0.7f)
				{
					s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, timer.Ratio/0.7f, 1f, 5f, 1f);
				}
				else
				{
					s = Mathf.Abs(ratio - 0.15f)/0.2f + 0.25f;
				}

				if(timer.Ratio < 0.5f)
				{
					c.a = 0f + (timer.Ratio*2f);
				}
				else
				{
					c.a = 1f;
				}

				// Holds the new rank at z -20 while it animates. The stored position, scale 1 and
				// full alpha are restored after the loop.
				SetRankUIValues(rankAfter, Vector3.one*s, new Vector3(vPos.x, vPos.y, -20f), c);

				yield return null;
			} while(timer.IsLive);

			SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

			c.a = 1f;
			SetRankUIValues(rankAfter, Vector3.one, vPos, c);
		}
	}

	private IEnumerator FadeOutOldRank()
	{
		int iOldRank = m_data.m_iOldRank;
		Vector3 scale; Vector3 vPos; Color c;
		GetRankCurrentUIValues(iOldRank, out scale, out vPos, out c);

		TimeHolder timer = new TimeHolder(0.2f);
		do 
		{
			timer.Update();
			float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, 1f, 1.2f);

			if(timer.Ratio < 0.5f)
			{
				c.a = 1f-(timer.Ratio*2f);
			}
			else
			{
				c.a = 0f;
			}
			SetRankUIValues(iOldRank, Vector3.one*s, vPos, c);

			yield return null;
		} while(timer.IsLive);

		// Once the old rank has faded, it goes back to the Popup layer with its original scale and
		// full alpha.
		SetRankLayer(iOldRank, UILayer.Popup);
		c.a = 1f;
		SetRankUIValues(iOldRank, scale, vPos, c);
	}

	private IEnumerator PlayTierPoint()
	{
		TimeHolder timer = new TimeHolder(0.5f);

		timer.Reset();
		SoundManager.Instance.PlayUISound(UI_SOUND.CountLength);

		do 
		{	
			timer.Update();
			// Counts the displayed points with truncated interpolated values, then writes the
			// exact new total after the loop.
			int iPoint = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, m_data.m_iOldTierPoint, m_data.m_iNewTierPoint);
			m_textTierPoint.TextSP = iPoint.ToString();
			yield return null;

		} while(timer.IsLive);
		m_textTierPoint.TextSP = m_data.m_iNewTierPoint.ToString();

		StartCoroutine(StopUISound(0.2f));

		// PlayTierPoint is only started when m_bShowTPDiff is set. The label fades in using the
		// color saved in ShowAfter and rises by the interpolated amount, then HideTierPointAdd
		// fades it out without being awaited.
		if(m_bShowTPDiff)
		{
			timer.Reset(0.3f);
			Transform tmAdd = m_textTierPointAdd.GetComponent<Transform>();
			Vector3 vPos = tmAdd.localPosition;

			do 
			{
				timer.Update();
				
				m_cTPAdd.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.SinusOut, timer.Ratio, 1f, 0f, 1f);
				m_textTierPointAdd.Color = m_cTPAdd;

				vPos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.SinusOut, timer.Ratio, 1f, 0f, 4f);
				tmAdd.localPosition = vPos;

				yield return null;
			} while(timer.IsLive);

			StartCoroutine(HideTierPointAdd());
		}

		yield return new WaitForSeconds(0.2f);
	}
	
	private IEnumerator HideTierPointAdd()
	{
		TimeHolder timer = new TimeHolder(0.3f);

		Color cTPAdd = m_textTierPointAdd.Color;

		do 
		{
			timer.Update();
			cTPAdd.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, 1f, 0f);
			m_textTierPointAdd.Color = cTPAdd;
			yield return null;
		} while(timer.IsLive);
	}

	private IEnumerator StopUISound(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SoundManager.Instance.StopUISound();
	}


	private void SetTier(int tier)
	{
		// The first call loads the icon and rescans the popup's children. Later calls only
		// retarget the existing icon's tier.
		if(m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);

			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}
		else m_divisionIcon.Tier = tier;
	}
	#endregion

	#region Instantiate
	public static PopupDivisionLastResultCamera Instantiate()
	{
		// Returns null, after logging when D.L is set, if the prefab is missing or has no
		// PopupDivisionLastResultCamera component. In the second case the spawned instance is
		// destroyed first.
		Object oPrefab = Resources.Load("UI/PopupPanel/PopupDivisionLastResultCamera");
		if(null == oPrefab)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupDivisionLastResultCamera) fail");
			return null;
		}
		
		GameObject goInstance = Instantiate(oPrefab) as GameObject;
		PopupDivisionLastResultCamera popup = goInstance.GetComponent <PopupDivisionLastResultCamera>();
		if(null == popup)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupDivisionLastResultCamera) -> GetComponent<PopupDivisionLastResultCamera>() fail" );
			Destroy(goInstance);
			return null;
		}
		
		return popup;
	}
	#endregion
}

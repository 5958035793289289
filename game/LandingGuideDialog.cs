/*
 * Runs a paged tutorial overlay over the landing success popup, with a dimmed screen, an animated
 * arrow and tip text that point out one popup element per page while that element is scaled up. A
 * singleton is built from a prefab and parented to the first UI camera, and Init must run before
 * paging: it picks one of four setups from m_guideStyle and battle mode and destroys the widgets
 * that setup does not use. Each tap goes through GoPageNext, which either runs the two-step lure
 * sequence or starts PrintState. PrintState advances m_guideState, refills m_listGuideInfo via
 * SetEmphasizeObject and waits on the scale coroutines through cur_printState. Reaching state 10
 * calls HideAndDestroy, which fires the close callback and clears the singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component on the LANDING_DialogUI prefab; at most one instance is tracked at a time through
/// sInstance.
/// </summary>
public class LandingGuideDialog : MonoBehaviour
{
	/// <summary>
	/// Callback that HideAndDestroy invokes before it tears the dialog down.
	/// </summary>
	public delegate void DelegateGuideClose();

	private const float INPUT_FIRST_LOCK_TIME = 1.4f;
	private const float INPUT_LOCK_TIME = 0.7f;
	/// <summary>
	/// Local z depth for an emphasized element (-70) and its resting depth (-2); the coroutines
	/// write these same values as literals.
	/// </summary>
	private const float m_new_Vpos = -70f;
	private const float m_old_Vpos = -2f;
	/// <summary>
	/// Index of the current page into m_listGuideInfo, from 0 to 9, with 10 meaning the guide is
	/// finished; the guild-info setup starts it at 7.
	/// </summary>
	private int m_guideState;
	/// <summary>
	/// Last page whose elements were scaled up; -1 makes the first PrintState always scale up.
	/// </summary>
	private int m_guideOldState = -1;
	/// <summary>
	/// Peak alpha of the dim layer; DelegateAniBlack multiplies animation progress by it, so v =
	/// 0.5 gives alpha 0.25.
	/// </summary>
	private float m_fBlackScreenAlpha = 0.5f;
	/// <summary>
	/// Empty callback so Update can tick it before an Init method swaps in one bound to
	/// DelegateAniBlack; battle mode never swaps it, but Update returns early there.
	/// </summary>
	private TimeAnimation m_aniBlack = new TimeAnimation(1f, delegate(float v, TimeAnimation.Ani ani)
	{
	});
	/// <summary>
	/// Alpha of the press prompt, kept between 0.3 and 1 by UpdatePressTextAni.
	/// </summary>
	private float m_fTextAlpha = 1f;
	private Camera m_cam;
	private Transform m_tm;
	public Transform m_tmRight;
	/// <summary>
	/// Popup elements emphasized on the current page, set by SetEmphasizeObject or MakeLurePageNext
	/// and read by the scale coroutines; null until first set, so PrintState skips its first
	/// shrink.
	/// </summary>
	private Transform[] m_tmSclaeUp;
	/// <summary>
	/// InitForDefault adds ten entries, indices 0 to 9, and SetEmphasizeObject replaces the entry
	/// for each page it shows.
	/// </summary>
	public List<LandingGuideInfo> m_listGuideInfo = new List<LandingGuideInfo>();
	public SpriteRoot m_imgBlackScreen;
	public SpriteRoot m_btnInputBlock;
	public SpriteRoot m_imgDescBG;
	public SpriteRoot m_NpcFace1;
	public SpriteRoot m_imgWhiteLine1;
	public SpriteRoot m_NpcFaceForBattle;
	public SpriteRoot m_imgDescBGForBattle;
	public SpriteText m_textPress;
	public SpriteText m_textSubject;
	public SpriteText m_textContents;
	public SpriteText m_textPageNum;
	public SpriteText m_textBattleTip;
	public UIPanel m_shortDescPanel;
	public GameObject m_objBattleUI;
	public Transform m_tmNpcPosForBattle;
	/// <summary>
	/// Starts as an empty delegate so HideAndDestroy can call it without a null check.
	/// </summary>
	public LandingGuideDialog.DelegateGuideClose m_delegateClose = delegate
	{
	};
	private bool m_bInit;
	private bool m_bInputOnlyGuide;
	private string m_strCurrMapId;
	private string m_strCustomTag;
	/// <summary>
	/// Index of the next text chunk within the current page's text list.
	/// </summary>
	private int m_iDescNum;
	private List<UIPanel> m_listUIComponent;
	/// <summary>
	/// True while a page step runs; GoPageNext and PageNext will not start another PrintState until
	/// PrintState or the Update timer clears it.
	/// </summary>
	private bool m_bInputBlock;
	private bool m_bAlphaUp;
	private float m_fElapsedTime;
	/// <summary>
	/// Starts at 1.4 s for the first block; Update drops it to 0.7 s after the first timed release.
	/// </summary>
	private float m_fInputLockTime = 1.4f;
	private Vector3 m_UIoldPos;
	public PopupLandingSuccessCamera m_popupSuccessCam;
	/// <summary>
	/// Denominator of the page counter; set by InitForDefault, or to 2 by InitForGuildInfo.
	/// </summary>
	private int m_iPageAllCnt;
	private int m_iCurAllCnt;
	public Transform m_tmArrow1;
	private Animation m_aniArrow1;
	/// <summary>
	/// When false, PrintState skips page 9.
	/// </summary>
	public bool m_bBringAuto;
	/// <summary>
	/// Set by every Init call; affects the page count and whether page 7 is shown.
	/// </summary>
	public bool m_bMakeBait;
	public GuideStyle m_guideStyle;
	/// <summary>
	/// Handshake between PrintState and the scale coroutines: All_SCALEUP while growing, All_RESET
	/// once growth ends, All_PAGESET once shrinking ends.
	/// </summary>
	private PrintGuideState cur_printState;

	/// <summary>
	/// Alpha follows animation progress scaled by m_fBlackScreenAlpha; on BeginShow the layer is
	/// resized to 110% of the screen and activated, on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlackScreen.Color = new Color(1f, 1f, 1f, v * m_fBlackScreenAlpha);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);
			m_imgBlackScreen.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlackScreen.gameObject.SetActive(false);
		}
	}

	private static LandingGuideDialog sInstance = null;

	/// <summary>
	/// Creates the dialog on first access; if Instantiate returns null, the field stays null and
	/// the next access tries again.
	/// </summary>
	public static LandingGuideDialog Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = LandingGuideDialog.Instantiate();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Parents the dialog under the first UI camera at z 10 and takes PopupLandingSuccessCamera
	/// from that camera's object; SetEmphasizeObject and MakeLurePageNext dereference
	/// m_popupSuccessCam.
	/// </summary>
	private void Awake()
	{
		m_bInit = false;
		m_tm = base.transform;
		m_cam = UIManager.instance.uiCameras[0].camera;
		m_tm.parent = m_cam.transform;
		m_popupSuccessCam = m_tm.parent.GetComponent<PopupLandingSuccessCamera>();
		if (m_popupSuccessCam == null && D.L)
		{
			Debug.LogError("Get (PopupLandingSuccessCamera) fail");
		}
		m_tm.localPosition = new Vector3(0f, 0f, 10f);
		UnityUtil.SetRenderCamera(this);
	}

	public void InitMakeLureText()
	{
		m_textPageNum.Text = string.Empty;
		m_textPress.LocalizedText = "#PressScreen";
		m_textContents.LocalizedText = "#LandingTip_FishMake_01";
	}

	/// <summary>
	/// In battle, the tip width is 90% of the background minus the NPC face and a 6-unit margin: a
	/// 400-wide background with a 100-wide face gives 360 - 100 - 6 = 254.
	/// </summary>
	public void InitLocalizationText()
	{
		if (InGameInfo.IsBattleMode)
		{
			float fMargin = 6f;
			m_textBattleTip.maxWidth = m_imgDescBGForBattle.width * 0.9f - m_NpcFaceForBattle.width - fMargin;
			// Random.Range on ints excludes the upper bound, so the key runs from #BattleTip_01 to
			// #BattleTip_10.
			string tKey = string.Format("#BattleTip_{0:00}", UnityEngine.Random.Range(1, 11));
			m_textBattleTip.LocalizedText = Localization.Get(tKey, new object[0]);
		}
		else
		{
			m_textPageNum.Text = string.Empty;
			m_textPress.LocalizedText = "#PressScreen";
			m_textContents.LocalizedText = "#LandingTip_FishIntro_01";
		}
	}

	/// <summary>
	/// m_bMakeBait is updated on every call, but setup runs once; the Init* methods set m_bInit.
	/// The style checks take precedence over battle mode.
	/// </summary>
	public void Init(bool b_makeBait)
	{
		m_bMakeBait = b_makeBait;
		if (m_bInit)
		{
			return;
		}
		if (m_guideStyle == GuideStyle.GUIDE_FIRST_MAKELURE)
		{
			UnityEngine.Object.Destroy(m_objBattleUI);
			InitForMakeLure();
		}
		else if (m_guideStyle == GuideStyle.GUIDE_FIRST_GUILDINFO)
		{
			UnityEngine.Object.Destroy(m_objBattleUI);
			InitForGuildInfo();
		}
		else if (InGameInfo.IsBattleMode)
		{
			// In battle only the battle UI remains, so the input blocker, dim layer and
			// description panel are destroyed.
			UnityEngine.Object.Destroy(m_btnInputBlock.gameObject);
			UnityEngine.Object.Destroy(m_imgBlackScreen.gameObject);
			UnityEngine.Object.Destroy(m_shortDescPanel.gameObject);
			InitForBattle();
		}
		else
		{
			UnityEngine.Object.Destroy(m_objBattleUI);
			InitForDefault();
		}
	}

	private void InitForMakeLure()
	{
		m_bInit = true;
		UnityUtil.SetFullSizeMore(m_btnInputBlock, 1.1f);
		UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);
		UnityUtil.SetFullWidth(m_imgWhiteLine1);
		UnityUtil.SetFullWidth(m_imgDescBG);
		UnityUtil.SetResize3x3(this);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack = new TimeAnimation(0.5f, DelegateAniBlack);
		UnityUtil.SetButtonScript(this);
		m_tmArrow1.gameObject.SetActive(false);
		m_aniArrow1 = m_tmArrow1.gameObject.GetComponentInChildren<Animation>();
		InitMakeLureText();
		InitScreenPlacementForDefault();
	}

	/// <summary>
	/// Runs the full default setup, which sets the intro text and page count, then overrides both:
	/// the contents key, a start at state 7 and a count of 2 must come after InitForDefault.
	/// </summary>
	private void InitForGuildInfo()
	{
		m_bInit = true;
		UnityUtil.SetFullSizeMore(m_btnInputBlock, 1.1f);
		UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);
		UnityUtil.SetFullWidth(m_imgWhiteLine1);
		UnityUtil.SetFullWidth(m_imgDescBG);
		UnityUtil.SetResize3x3(this);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack = new TimeAnimation(0.5f, DelegateAniBlack);
		UnityUtil.SetButtonScript(this);
		m_tmArrow1.gameObject.SetActive(false);
		m_aniArrow1 = m_tmArrow1.gameObject.GetComponentInChildren<Animation>();
		m_textPageNum.Text = string.Empty;
		m_textPress.LocalizedText = "#PressScreen";
		InitForDefault();
		m_textContents.LocalizedText = "#LandingTip_Guild_00";
		m_guideState = 7;
		m_iPageAllCnt = 2;
	}

	/// <summary>
	/// Every path sets the count: below level 7 it is 8; at 7 or above it is 9 with bait and 8
	/// without. At level 18 or above, guild membership then decides 9 or 8, and no target fish
	/// forces 5. Example: level 20, bait, no guild gives 9, then 8.
	/// </summary>
	private void InitForDefault()
	{
		// Ten entries give PrintState and SetEmphasizeObject indices 0 to 9 to overwrite.
		for (int i = 0; i < 10; i++)
		{
			LandingGuideInfo landingGuideInfo = new LandingGuideInfo();
			landingGuideInfo.m_guideState = 0;
			landingGuideInfo.m_listGuideContentsText = new List<string>();
			m_listGuideInfo.Add(landingGuideInfo);
		}
		m_bInit = true;
		UnityUtil.SetFullSizeMore(m_btnInputBlock, 1.1f);
		UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);
		UnityUtil.SetFullWidth(m_imgWhiteLine1);
		UnityUtil.SetFullWidth(m_imgDescBG);
		UnityUtil.SetResize3x3(this);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack = new TimeAnimation(0.5f, DelegateAniBlack);
		m_iCurAllCnt = 0;
		m_iPageAllCnt = 10;
		if (UserInfo.Data.m_iLevel < 7 && !m_bMakeBait)
		{
			m_iPageAllCnt = 8;
		}
		else if (UserInfo.Data.m_iLevel < 7 && m_bMakeBait)
		{
			m_iPageAllCnt = 8;
		}
		else if (UserInfo.Data.m_iLevel >= 7 && m_bMakeBait)
		{
			m_iPageAllCnt = 9;
		}
		else if (UserInfo.Data.m_iLevel >= 7 && !m_bMakeBait)
		{
			m_iPageAllCnt = 8;
		}
		if (UserInfo.Data.m_iLevel >= 18 && !GuildInfo.IsJoined())
		{
			m_iPageAllCnt = 8;
		}
		else if (UserInfo.Data.m_iLevel >= 18 && GuildInfo.IsJoined())
		{
			m_iPageAllCnt = 9;
		}
		if (!TargetFishInfo.IsFish)
		{
			m_iPageAllCnt = 5;
		}
		m_iDescNum = 0;
		m_listUIComponent = new List<UIPanel>();
		UnityUtil.SetButtonScript(this);
		m_tmArrow1.gameObject.SetActive(false);
		m_aniArrow1 = m_tmArrow1.gameObject.GetComponentInChildren<Animation>();
		InitLocalizationText();
		InitScreenPlacementForDefault();
	}

	/// <summary>
	/// Falls back to the first UI camera when the background has no render camera. The background
	/// is stretched to 110% of the world-space screen width at its current height.
	/// </summary>
	private void InitForBattle()
	{
		m_bInit = true;
		Camera camera = m_imgDescBGForBattle.RenderCamera;
		if (null == camera)
		{
			camera = UIManager.instance.uiCameras[0].camera;
			if (null == camera && D.L)
			{
				Debug.LogError("camera is null");
			}
		}
		Vector2 zero;
		UnityUtil.GetResolutionWorldSpace(camera, out zero);
		zero.y = m_imgDescBGForBattle.height;
		m_imgDescBGForBattle.SetSize(zero.x * 1.1f, zero.y);
		UnityUtil.SetResize3x3(this);
		UnityUtil.SetRenderCamera(this);
		UnityUtil.SetButtonScript(this);
		m_tmArrow1.gameObject.SetActive(false);
		InitLocalizationText();
		InitScreenPlacementForBattle();
	}

	/// <summary>
	/// Writes vPos into the first animation parameter of the BringInForward transition, then shows
	/// the panel so it animates in using that value.
	/// </summary>
	public void SetShortPanelPos(Vector3 vPos)
	{
		if (m_shortDescPanel.gameObject.activeSelf && m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec != vPos)
		{
			m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec = vPos;
		}
		else
		{
			m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec = vPos;
		}
		m_shortDescPanel.gameObject.SetActive(true);
		m_shortDescPanel.BringIn();
	}

	/// <summary>
	/// orthographicSize * aspect is half the view width; with size 160 and aspect 1.5, the press
	/// text sits at x 240, y -160 + 92 = -68, and the contents and subject sit at x -235.
	/// </summary>
	private void InitScreenPlacementForDefault()
	{
		m_NpcFace1.anchor = SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT;
		Vector3 localPosition = m_NpcFace1.transform.localPosition;
		localPosition.x = m_cam.orthographicSize * m_cam.aspect * -1f;
		m_NpcFace1.transform.localPosition = localPosition;
		localPosition = m_textPress.transform.localPosition;
		localPosition.x = m_cam.orthographicSize * m_cam.aspect * 1f;
		localPosition.y = m_cam.orthographicSize * -1f + 92f;
		m_textPress.transform.localPosition = localPosition;
		localPosition = m_textContents.transform.localPosition;
		localPosition.x = m_cam.orthographicSize * m_cam.aspect * -1f + 5f;
		m_textContents.transform.localPosition = localPosition;
		localPosition = m_textSubject.transform.localPosition;
		localPosition.x = m_cam.orthographicSize * m_cam.aspect * -1f + 5f;
		m_textSubject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Places the battle NPC anchor at the bottom-left corner of the view and the tip background on
	/// the bottom edge.
	/// </summary>
	private void InitScreenPlacementForBattle()
	{
		Vector3 localPosition = m_tmNpcPosForBattle.localPosition;
		localPosition.x = -m_cam.orthographicSize * m_cam.aspect;
		localPosition.y = -m_cam.orthographicSize;
		m_tmNpcPosForBattle.localPosition = localPosition;
		localPosition = m_imgDescBGForBattle.transform.localPosition;
		localPosition.y = -m_cam.orthographicSize;
		m_imgDescBGForBattle.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Shows the guide: re-resolves the camera if needed, stores the close callback, brings in the
	/// panel and fades in the dim layer.
	/// </summary>
	public void SetShortPanelPos(LandingGuideDialog.DelegateGuideClose funcClose)
	{
		UnityUtil.SetRenderCamera(this);
		if (m_cam == null)
		{
			m_cam = UIManager.instance.uiCameras[0].camera;
		}
		m_delegateClose = funcClose;
		m_shortDescPanel.gameObject.SetActive(true);
		m_shortDescPanel.BringIn();
		ActiveBlackScreen();
	}

	/// <summary>
	/// Calls the close callback first, then resets the page state, hides the panel and dim layer,
	/// destroys the object and clears sInstance so the next Instance access builds a new dialog.
	/// </summary>
	public void HideAndDestroy()
	{
		m_delegateClose();
		m_guideOldState = -1;
		m_guideState = 0;
		m_shortDescPanel.Dismiss();
		m_shortDescPanel.gameObject.SetActive(false);
		DisActiveBlackScreen();
		UnityUtil.SetLayerRecursively(m_btnInputBlock, UnityLayer.Hide);
		UnityEngine.Object.DestroyObject(base.gameObject);
		LandingGuideDialog.sInstance = null;
	}

	/// <summary>
	/// The lure path has no m_bInputBlock check, so each tap starts another MakeLurePageNext; the
	/// default path ignores taps while a page step is running.
	/// </summary>
	public void GoPageNext()
	{
		if (m_guideStyle == GuideStyle.GUIDE_FIRST_MAKELURE)
		{
			StartCoroutine(MakeLurePageNext());
		}
		else
		{
			if (D.L)
			{
				Debug.Log("PageNext");
			}
			PluginManager.LockInputTimer(0.2f);
			if (!m_bInputBlock)
			{
				m_bInputBlock = true;
				StartCoroutine(PrintState());
			}
		}
	}

	/// <summary>
	/// Two taps finish the lure guide: state 0 enlarges the lure button and points the arrow at it;
	/// state 1 shrinks it back and destroys the dialog. Other states do nothing.
	/// </summary>
	public IEnumerator MakeLurePageNext()
	{
		if (D.L)
		{
			Debug.Log("MakeLurePageNext");
		}
		PluginManager.LockInputTimer(0.2f);
		if (m_guideState == 0)
		{
			m_tmSclaeUp = new Transform[1];
			m_tmSclaeUp[0] = m_popupSuccessCam.m_btnMakeLure.transform;
			m_tmArrow1.gameObject.SetActive(true);
			m_aniArrow1 = m_tmArrow1.gameObject.GetComponentInChildren<Animation>();
			m_aniArrow1.Play();
			Vector3 pos2 = m_tmArrow1.position;
			pos2.x = 40f;
			pos2.y = m_tmSclaeUp[0].position.y;
			m_tmArrow1.position = pos2;
			Vector3 vscale = new Vector3(1f, 1f, 1f);
			float fTime = 0f;
			// fTime grows 10 per second and the loop ends once it reaches 0.3, so Lerp(1, 1.5,
			// 0.3) gives about 1.15 before the scale snaps to 1.3.
			do
			{
				fTime += Time.deltaTime * 10f;
				foreach (Transform t2 in m_tmSclaeUp)
				{
					Vector3 vPos = t2.localPosition;
					vPos.z = -70f;
					t2.localPosition = vPos;
					t2.localScale = Vector3.Lerp(vscale, new Vector3(1.5f, 1.5f, 1.5f), fTime);
				}
				yield return null;
			}
			while (fTime < 0.3f);
			foreach (Transform t in m_tmSclaeUp)
			{
				t.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			}
			m_textContents.LocalizedText = "#LandingTip_FishMake_02";
			m_guideState++;
		}
		else if (m_guideState == 1)
		{
			Vector3 vscale = new Vector3(1.3f, 1.3f, 1.3f);
			float fTime = 0f;
			do
			{
				fTime += Time.deltaTime * 10f;
				foreach (Transform t2 in m_tmSclaeUp)
				{
					Vector3 vPos2 = t2.localPosition;
					vPos2.z = -2f;
					t2.localPosition = vPos2;
					t2.localScale = Vector3.Lerp(vscale, new Vector3(1f, 1f, 1f), fTime);
				}
				yield return null;
			}
			while (fTime < 0.3f);
			// Waits one more frame before restoring scale and depth and destroying the dialog.
			yield return null;
			foreach (Transform t in m_tmSclaeUp)
			{
				t.localScale = new Vector3(1f, 1f, 1f);
				Vector3 vPos2 = t.localPosition;
				vPos2.z = -2f;
				t.localPosition = vPos2;
			}
			HideAndDestroy();
		}
		yield break;
	}

	/// <summary>
	/// Same step as the default GoPageNext path, plus moving the input-block button to the
	/// Hide_Input layer.
	/// </summary>
	public IEnumerator PageNext()
	{
		if (!m_bInputBlock)
		{
			m_bInputBlock = true;
			StartCoroutine(PrintState());
			UnityUtil.SetLayerRecursively(m_btnInputBlock, UnityLayer.Hide_Input);
		}
		yield return null;
	}

	/// <summary>
	/// Loads and clones the prefab; when the clone lacks this component, the clone is destroyed and
	/// null is returned.
	/// </summary>
	public static LandingGuideDialog Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/NPC_DIalogPanel/LANDING_DialogUI");
		if (null == prefab && D.L)
		{
			Debug.LogError("Resources.Load(LANDING_DialogUI) fail");
		}
		GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
		LandingGuideDialog landingGuideDialog = game.GetComponent<LandingGuideDialog>();
		if (null == landingGuideDialog)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(LANDING_DialogUI) -> GetComponent<LandingGuideDialog>() fail");
			}
			UnityEngine.Object.Destroy(game);
		}
		return landingGuideDialog;
	}

	/// <summary>
	/// Nothing runs in battle. While blocked, the prompt is fully transparent and time accumulates;
	/// after the lock time (1.4 s first, then 0.7 s) the block clears. When PrintState clears the
	/// block first, the partial count is kept for the next block.
	/// </summary>
	private void Update()
	{
		if (InGameInfo.IsBattleMode)
		{
			return;
		}
		if (m_bInputBlock)
		{
			m_textPress.Color = new Color(0f, 0f, 0f, 0f);
			m_fElapsedTime += Time.deltaTime;
			if (m_fInputLockTime < m_fElapsedTime)
			{
				m_fInputLockTime = 0.7f;
				m_bInputBlock = false;
				m_fElapsedTime = 0f;
			}
		}
		else
		{
			UpdatePressTextAni();
		}
		m_aniBlack.Update();
	}

	/// <summary>
	/// Triangle wave at 1 alpha per second between 0.3 and 1, so a full pulse takes about 1.4 s.
	/// </summary>
	private void UpdatePressTextAni()
	{
		if (!m_bAlphaUp)
		{
			m_fTextAlpha -= Time.deltaTime;
		}
		else
		{
			m_fTextAlpha += Time.deltaTime;
		}
		if (m_fTextAlpha <= 0.3f)
		{
			m_fTextAlpha = 0.3f;
			m_bAlphaUp = true;
		}
		else if (m_fTextAlpha >= 1f)
		{
			m_fTextAlpha = 1f;
			m_bAlphaUp = false;
		}
		m_textPress.Color = new Color(0.45f, 0.835f, 1f, m_fTextAlpha);
	}

	/// <summary>
	/// The field stays 0.5 in this code, so the Show(true) branch is the one that runs.
	/// </summary>
	private void ActiveBlackScreen()
	{
		if (m_fBlackScreenAlpha == 0f)
		{
			m_aniBlack.HideJust();
		}
		else
		{
			if (m_fBlackScreenAlpha == 1f)
			{
				m_aniBlack.Show(false);
			}
			m_aniBlack.Show(true);
		}
	}

	private void DisActiveBlackScreen()
	{
		m_aniBlack.HideJust();
	}

	/// <summary>
	/// Splits on spaces and adds each word plus a space to the current chunk, counting only word
	/// letters; a chunk closes once its count reaches 1000. An empty string gives an empty list,
	/// because its single empty word counts zero. A missing key gives null.
	/// </summary>
	private List<string> MakeGuideTextList(string localizeTextName)
	{
		string fullText = Localization.Get(localizeTextName, new object[0]);
		if (fullText != null)
		{
			List<string> chunks = new List<string>();
			int chunkLength = 0;
			string[] words = fullText.Split(new char[]
			{
				' '
			});
			string chunk = string.Empty;
			foreach (string word in words)
			{
				if (chunkLength < 1000)
				{
					chunk = chunk + word + " ";
					chunkLength += word.Length;
					if (chunkLength >= 1000)
					{
						chunkLength = 0;
						chunks.Add(chunk);
						chunk = string.Empty;
					}
				}
			}
			if (chunkLength > 0)
			{
				chunks.Add(chunk);
			}
			return chunks;
		}
		if (D.L)
		{
			Debug.Log("no string item");
		}
		return null;
	}

	/// <summary>
	/// Grows x and y by 10 per second until the last element's scale reaches the target, so 1 to
	/// 1.5 takes about three frames at 60 fps. Then it snaps every element to the target with z
	/// scale 1 and signals All_RESET.
	/// </summary>
	private IEnumerator IconScaleUp(float fScaleUp)
	{
		cur_printState = PrintGuideState.All_SCALEUP;
		Vector3 vscale = new Vector3(1f, 1f, 1f);
		do
		{
			foreach (Transform t2 in m_tmSclaeUp)
			{
				Vector3 vPos = t2.localPosition;
				vPos.z = -70f;
				t2.localPosition = vPos;
				vscale = t2.localScale;
				vscale.x += Time.deltaTime * 10f;
				vscale.y += Time.deltaTime * 10f;
				t2.localScale = vscale;
			}
			yield return null;
		}
		while (vscale.x < fScaleUp || vscale.y < fScaleUp);
		foreach (Transform t in m_tmSclaeUp)
		{
			t.localScale = new Vector3(fScaleUp, fScaleUp, 1f);
		}
		cur_printState = PrintGuideState.All_RESET;
		yield break;
	}

	/// <summary>
	/// Shrinks x and y by 10 per second until the last element reaches 1, then restores scale 1 and
	/// depth -2 and signals All_PAGESET.
	/// </summary>
	private IEnumerator IconScaleReset()
	{
		cur_printState = PrintGuideState.All_RESET;
		Vector3 vscale = new Vector3(1f, 1f, 1f);
		do
		{
			foreach (Transform t2 in m_tmSclaeUp)
			{
				Vector3 vPos = t2.localPosition;
				vPos.z = -2f;
				t2.localPosition = vPos;
				vscale = t2.localScale;
				vscale.x -= Time.deltaTime * 10f;
				vscale.y -= Time.deltaTime * 10f;
				t2.localScale = vscale;
			}
			yield return null;
		}
		while (vscale.x > 1f || vscale.y > 1f);
		foreach (Transform t in m_tmSclaeUp)
		{
			t.localScale = new Vector3(1f, 1f, 1f);
			Vector3 vPos = t.localPosition;
			vPos.z = -2f;
			t.localPosition = vPos;
		}
		cur_printState = PrintGuideState.All_PAGESET;
		yield break;
	}

	/// <summary>
	/// Shows the 1-based page over m_iPageAllCnt; the guild style at state 8 is fixed to "2/count".
	/// </summary>
	private void UpdateCurPage()
	{
		if (m_guideState >= 0)
		{
			if (m_guideStyle == GuideStyle.GUIDE_FIRST_GUILDINFO && m_guideState == 8)
			{
				m_textPageNum.Text = string.Format("{0}/{1}", 2, m_iPageAllCnt);
			}
			else
			{
				m_textPageNum.Text = string.Format("{0}/{1}", m_guideState + 1, m_iPageAllCnt);
			}
		}
	}

	/// <summary>
	/// SetEmphasizeObject runs first, so the page's text list is rebuilt before it is indexed. On
	/// the last chunk of a page (or on page 0) the elements shrink first. For pages after 0,
	/// m_iDescNum is bumped so the count check below fails and the page advances.
	/// </summary>
	private IEnumerator PrintState()
	{
		SetEmphasizeObject(m_guideState);
		if (m_tmSclaeUp != null && 
			(m_listGuideInfo[m_guideState].m_listGuideContentsText.Count - 1 == m_iDescNum || m_guideState == 0))
		{
			StartCoroutine(IconScaleReset());
			while (cur_printState != PrintGuideState.All_PAGESET)
			{
				yield return null;
			}
			if (m_guideState > 0)
			{
				m_iDescNum++;
			}
		}
		if (m_listGuideInfo[m_guideState].m_listGuideContentsText.Count > m_iDescNum)
		{
			m_textContents.Text = m_listGuideInfo[m_guideState].m_listGuideContentsText[m_iDescNum];
			m_iDescNum++;
		}
		else
		{
			m_iDescNum = 0;
			m_guideState++;
			// Without a target fish, the fish-related pages from 5 onward are skipped, matching
			// the page count of 5.
			if (m_guideState == 5 && !TargetFishInfo.IsFish)
			{
				m_guideState = 9;
			}
			// Example: level 5, GUIDE_LANDING style, m_bBringAuto false goes 7 to 8 here, to 9
			// below under level 18, then to 10 and the guide finishes.
			if (m_guideState == 7 && UserInfo.Data.m_iLevel < 7)
			{
				m_guideState++;
			}
			if (m_guideState == 7 && UserInfo.Data.m_iLevel >= 7 && UserInfo.Data.m_iLevel < 18 && !m_bMakeBait)
			{
				m_guideState++;
			}
			// In GUIDE_LANDING style, page 8 is shown only from level 18 and only once a guild is
			// joined.
			if (m_guideState == 8 && m_guideStyle == GuideStyle.GUIDE_LANDING && 
				(UserInfo.Data.m_iLevel < 18 || !GuildInfo.IsJoined()))
			{
				m_guideState++;
			}
			if (!m_bBringAuto && m_guideState == 9)
			{
				m_guideState++;
			}
			SetEmphasizeObject(m_guideState);
			// State 10 has no list entry, so only states up to 9 are read.
			if (m_guideState != 10)
			{
				if (m_listGuideInfo[m_guideState].m_listGuideContentsText.Count - 1 >= m_iDescNum)
				{
					m_textContents.Text = m_listGuideInfo[m_guideState].m_listGuideContentsText[m_iDescNum];
				}
			}
		}
		UpdateCurPage();
		if (m_guideState != 10)
		{
			// Pages 6 to 8 scale their elements to 1.2, the rest to 1.5.
			float fScaleUp = 1.5f;
			if (m_guideState == 7 || m_guideState == 6 || m_guideState == 8)
			{
				fScaleUp = 1.2f;
			}
			// Scales up only when the page changed, so further chunks of the same page keep the
			// elements enlarged without regrowing them.
			if (m_tmSclaeUp != null && m_guideOldState != m_guideState)
			{
				StartCoroutine(IconScaleUp(fScaleUp));
				m_guideOldState = m_guideState;
				while (cur_printState == PrintGuideState.All_SCALEUP)
				{
					yield return null;
				}
			}
		}
		else
		{
			// On finishing, the elements are restored to scale 1 and depth -2 before the dialog is
			// destroyed.
			foreach (Transform t in m_tmSclaeUp)
			{
				t.localScale = Vector3.one;
				Vector3 vPos = t.localPosition;
				vPos.z = -2f;
				t.localPosition = vPos;
			}
			HideAndDestroy();
			yield break;
		}
		// Releases the input block now instead of waiting for Update's timer.
		m_bInputBlock = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// For each state 0 to 9, rebuilds that page's text chunks from its localization key, sets the
	/// elements to emphasize, and moves the arrow to the first element's height. The arrow is at
	/// m_tmStamp2's x, or 15 left of the button on pages 7 and 8. State 10 only shows the arrow;
	/// other values log an error.
	/// </summary>
	private void SetEmphasizeObject(int i_state)
	{
		m_tmArrow1.gameObject.SetActive(true);
		m_aniArrow1 = m_tmArrow1.gameObject.GetComponentInChildren<Animation>();
		m_aniArrow1.Play();
		UnityUtil.SetLayerRecursively(m_textPageNum.transform, UnityLayer.Show_NoInput);
		if (i_state != 0)
		{
			if (i_state != 1)
			{
				if (i_state != 3)
				{
					if (i_state != 4)
					{
						if (i_state != 2)
						{
							if (i_state != 6)
							{
								if (i_state != 5)
								{
									if (i_state != 7)
									{
										if (i_state != 8)
										{
											if (i_state != 9)
											{
												if (i_state != 10)
												{
													if (D.L)
													{
														Debug.LogError("Get starTransform fail");
													}
												}
											}
											else
											{
												if (D.L)
												{
													Debug.Log(i_state);
												}
												LandingGuideInfo landingGuideInfo = default(LandingGuideInfo);
												landingGuideInfo.m_guideState = 9;
												landingGuideInfo.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishFinish_01");
												m_listGuideInfo[9] = landingGuideInfo;
												m_tmSclaeUp = new Transform[]
												{
													m_popupSuccessCam.m_btnLandingGuide.transform
												};
												UnityUtil.SetLayerRecursively(m_popupSuccessCam.m_btnLandingGuide.transform, UnityLayer.Show_NoInput);
												// The final page hides the page counter, which every
												// other call shows.
												UnityUtil.SetLayerRecursively(m_textPageNum.transform, UnityLayer.Hide);
												Vector3 position = this.m_tmArrow1.position;
												position.x = m_popupSuccessCam.m_tmStamp2.position.x;
												position.y = m_tmSclaeUp[0].position.y;
												this.m_tmArrow1.position = position;
											}
										}
										else
										{
											LandingGuideInfo landingGuideInfo2 = default(LandingGuideInfo);
											landingGuideInfo2.m_guideState = 8;
											landingGuideInfo2.m_listGuideContentsText = MakeGuideTextList("#LandingTip_Guild_01");
											m_listGuideInfo[8] = landingGuideInfo2;
											m_tmSclaeUp = new Transform[]
											{
												m_popupSuccessCam.m_btnAquaGuild.transform
											};
											Vector3 position2 = this.m_tmArrow1.position;
											position2.x = m_tmSclaeUp[0].position.x - 15f;
											position2.y = m_tmSclaeUp[0].position.y;
											this.m_tmArrow1.position = position2;
										}
									}
									else
									{
										LandingGuideInfo landingGuideInfo3 = default(LandingGuideInfo);
										landingGuideInfo3.m_guideState = 7;
										landingGuideInfo3.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishMake_02");
										m_listGuideInfo[7] = landingGuideInfo3;
										m_tmSclaeUp = new Transform[]
										{
											m_popupSuccessCam.m_btnMakeLure.transform
										};
										Vector3 position3 = this.m_tmArrow1.position;
										position3.x = m_tmSclaeUp[0].position.x - 15f;
										position3.y = m_tmSclaeUp[0].position.y;
										this.m_tmArrow1.position = position3;
									}
								}
								else
								{
									if (D.L)
									{
										Debug.Log(i_state);
									}
									LandingGuideInfo landingGuideInfo4 = default(LandingGuideInfo);
									landingGuideInfo4.m_guideState = 5;
									landingGuideInfo4.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishTank_01");
									m_listGuideInfo[5] = landingGuideInfo4;
									m_tmSclaeUp = new Transform[]
									{
										m_popupSuccessCam.m_tmFishFullGrowthReward
									};
									Vector3 position4 = this.m_tmArrow1.position;
									position4.x = m_popupSuccessCam.m_tmStamp2.position.x;
									position4.y = m_tmSclaeUp[0].position.y;
									this.m_tmArrow1.position = position4;
								}
							}
							else
							{
								LandingGuideInfo landingGuideInfo5 = default(LandingGuideInfo);
								landingGuideInfo5.m_guideState = 6;
								landingGuideInfo5.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishPlace_01");
								m_listGuideInfo[6] = landingGuideInfo5;
								m_tmSclaeUp = new Transform[1];
								// Emphasizes the small aqua button when the guild button is
								// active, otherwise the regular one.
								if (m_popupSuccessCam.m_tmButtonGuild.gameObject.activeSelf)
								{
									m_tmSclaeUp[0] = m_popupSuccessCam.m_btnAquaSmall.transform;
								}
								else
								{
									m_tmSclaeUp[0] = m_popupSuccessCam.m_btnAqua.transform;
								}
								Vector3 position5 = this.m_tmArrow1.position;
								position5.x = m_popupSuccessCam.m_tmStamp2.position.x;
								position5.y = m_tmSclaeUp[0].position.y;
								this.m_tmArrow1.position = position5;
							}
						}
						else
						{
							LandingGuideInfo landingGuideInfo6 = default(LandingGuideInfo);
							landingGuideInfo6.m_guideState = 2;
							landingGuideInfo6.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishPoint_01");
							m_listGuideInfo[2] = landingGuideInfo6;
							m_tmSclaeUp = new Transform[]
							{
								m_popupSuccessCam.m_tmAllPointsText
							};
							Vector3 position6 = this.m_tmArrow1.position;
							position6.x = m_popupSuccessCam.m_tmStamp2.position.x;
							position6.y = m_tmSclaeUp[0].position.y;
							this.m_tmArrow1.position = position6;
						}
					}
					else
					{
						LandingGuideInfo landingGuideInfo7 = default(LandingGuideInfo);
						landingGuideInfo7.m_guideState = 4;
						landingGuideInfo7.m_listGuideContentsText = MakeGuideTextList("#LandingTip_GuildPoint_01");
						m_listGuideInfo[4] = landingGuideInfo7;
						m_tmSclaeUp = new Transform[]
						{
							m_popupSuccessCam.m_textGuildPoint[0].transform
						};
						Vector3 position7 = this.m_tmArrow1.position;
						position7.x = m_popupSuccessCam.m_tmStamp2.position.x;
						position7.y = m_tmSclaeUp[0].position.y;
						this.m_tmArrow1.position = position7;
					}
				}
				else
				{
					LandingGuideInfo landingGuideInfo8 = default(LandingGuideInfo);
					landingGuideInfo8.m_guideState = 3;
					landingGuideInfo8.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishSell_02");
					m_listGuideInfo[3] = landingGuideInfo8;
					// Three reward texts grow together; the arrow follows the first.
					m_tmSclaeUp = new Transform[]
					{
						m_popupSuccessCam.m_textExp[0].transform,
						m_popupSuccessCam.m_textGold[0].transform,
						m_popupSuccessCam.m_textPxp[0].transform
					};
					Vector3 position8 = this.m_tmArrow1.position;
					position8.x = m_popupSuccessCam.m_tmStamp2.position.x;
					position8.y = m_tmSclaeUp[0].position.y;
					this.m_tmArrow1.position = position8;
				}
			}
			else
			{
				LandingGuideInfo landingGuideInfo9 = default(LandingGuideInfo);
				landingGuideInfo9.m_guideState = 1;
				landingGuideInfo9.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishLength_01");
				m_listGuideInfo[1] = landingGuideInfo9;
				// The grade transform and the length text grow together; the arrow follows the
				// grade.
				m_tmSclaeUp = new Transform[]
				{
					m_popupSuccessCam.GetTransformLenGrade(),
					m_popupSuccessCam.m_textFishLength[0].transform
				};
				Vector3 position9 = this.m_tmArrow1.position;
				position9.x = m_popupSuccessCam.m_tmStamp2.position.x;
				position9.y = m_tmSclaeUp[0].position.y;
				this.m_tmArrow1.position = position9;
			}
		}
		else
		{
			LandingGuideInfo landingGuideInfo10 = default(LandingGuideInfo);
			landingGuideInfo10.m_guideState = 0;
			landingGuideInfo10.m_listGuideContentsText = MakeGuideTextList("#LandingTip_FishStar_01");
			m_listGuideInfo[0] = landingGuideInfo10;
			m_tmSclaeUp = new Transform[]
			{
				m_popupSuccessCam.m_tmStars
			};
			Vector3 position10 = this.m_tmArrow1.position;
			position10.x = m_popupSuccessCam.m_tmStamp2.position.x;
			position10.y = m_tmSclaeUp[0].position.y;
			this.m_tmArrow1.position = position10;
		}
	}
}

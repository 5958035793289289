/*
 * A popup main menu drawn by its own camera. Instantiate loads a single prefab instance, and Init
 * must run before Show: it sets localized labels and button transitions and builds the three
 * TimeAnimations. Show pushes the camera onto PopupCameraManager and runs a coroutine that fades
 * in the black backdrop, then the lines, then the buttons, 0.2 s apart with input locked. When the
 * buttons finish showing, the quest and new marks are redrawn once. Button handlers either open
 * child popups whose close callbacks redraw the marks, or pop this camera and change scene. Escape
 * plays the same steps in reverse, then pops the camera and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupMenuCamera : MonoBehaviour, IPopupCamera {
public delegate void DelegateHide();
/// <summary>
/// Set by Instantiate and cleared in OnDestroy, so Instantiate keeps returning this object until it
/// is destroyed.
/// </summary>
public static PopupMenuCamera Instance;
	
	public Camera m_camera;
	
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgLine1;
	public SpriteRoot m_imgLine2;
	
	public SpriteText m_textFishList;
	public SpriteText m_textQuest;
	public SpriteText m_textHub;
	public SpriteText m_textOption;
	public SpriteText m_textHubBonusCash;
	public SpriteText m_textAchievement;
	public SpriteText m_textSkillPractice;
	public SpriteText m_textFriendInvitation;
	public SpriteText m_textGuildAchievement;
	public GameObject m_objHubBonusCash;
	
	public GameObject m_objIconHub;
	public GameObject m_objIconHubAndFacebook;
	
	public Transform m_center;
	public Transform[] m_buttons;
	public Transform[] m_lines;
	
	/// <summary>
	/// Each mark object returned by IconMarkUtil is stored here and passed back on the next update
	/// of the same mark.
	/// </summary>
	private GameObject m_objInvitationQuestMark = null;
	private GameObject m_objFishBookNewMark = null;
	private GameObject m_objAchieveNewMark = null;
	private GameObject m_objGuildAchieveNewMark = null;
	private GameObject m_objPracticeNewMark = null;
	
	
	/// <summary>
	/// Called at the start of HideAfter, before any hide animation runs; when null, nothing is
	/// called.
	/// </summary>
	public DelegateHide m_delegateHide = null;

	TimeAnimation m_aniButtons;
	TimeAnimation m_aniLines;
	/// <summary>
	/// One flag per entry of m_buttons, created in Init. Show sets them all to true, and
	/// DelegateAniButtons reads them to choose each button's alpha and input layer.
	/// </summary>
	bool[] m_bEnables;
	
	TimeAnimation m_aniBlack;
	
	/// <summary>
	/// Backdrop callback: alpha is v × 0.65, so 0.65 at v = 1. On BeginShow the image is sized to
	/// cover the screen with a 1.1 margin before it is activated, and on EndHide it is deactivated.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v*0.65f);
		if (TimeAnimation.Ani.BeginShow == ani) {
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		} else if (TimeAnimation.Ani.EndHide == ani)
			m_imgBlack.gameObject.SetActive(false);
	}
	
	public Camera GetCamera()
	{
		return m_camera;
	}
	
	/// <summary>
	/// Escape takes the same close path as OnHide, including the sound and the reversed animation.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		OnHide();
	}

	// Use this for initialization
	void Awake () {
	}
	
	/// <summary>
	/// Clearing Instance makes the next Instantiate load a fresh prefab instead of returning a
	/// destroyed object.
	/// </summary>
	void OnDestroy() {
		Instance = null;
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Guests see the bonus-cash badge with cash outline colours. In both cases the plain hub icon
	/// is shown and the hub-and-Facebook icon is hidden.
	/// </summary>
	void SetHubIcon()
	{
		if (Hub2Manager.Instance.IsGuest) {
			m_objHubBonusCash.SetActive(true);
			
			m_textHubBonusCash.OutlineLineColor = ShopInfo.colorCash_OnBrightBG;
			m_textHubBonusCash.OutlineTextColor = Color.white;
		} else {
			m_objHubBonusCash.SetActive(false);
		}
			
		m_objIconHub.SetActive(true);
		m_objIconHubAndFacebook.SetActive(false);
	}
	
	/// <summary>
	/// Creates m_bEnables and the three animations that Show, Update and the button callback rely
	/// on, so it must be called before Show.
	/// </summary>
	public void Init()
	{
		foreach(UIButton uibutton in GetComponentsInChildren<UIButton>())
		{
			uibutton.Transitions = UnityUtil.DefaultButtonAnimation();
		}
		UnityUtil.CheckRenderCamera(this, m_camera);
		UnityUtil.SetButtonScript(this);
		foreach(Transform o in m_lines)
		{
			SpriteRoot i = o.gameObject.GetComponent<SpriteRoot>();
			UnityUtil.SetResize3x3(i);
		}
		foreach(UIButton uibutton in GetComponentsInChildren<UIButton>())
		{
			uibutton.Transitions = UnityUtil.DefaultButtonAnimation();
		}
		
		m_textFishList.LocalizedText = "#MainTitle_List";
		m_textQuest.LocalizedText = "#MainTitle_Quest";
		m_textHub.LocalizedText = "#MainTitle_Hub";
		m_textOption.LocalizedText = "#MainTitle_Option";
		m_textAchievement.LocalizedText = "#MainTitle_Achieve";
		
		m_textGuildAchievement.LocalizedText = "#GuildAchieveTitle";
		
		m_textSkillPractice.LocalizedText = "#SkillPractice";
		m_textFriendInvitation.LocalizedText = "#MainTitle_FriendInvitation";
		SetHubIcon();

		// A skill-practice label that wraps past two lines is reflowed to fit into two.
		if(m_textSkillPractice.GetDisplayLineCount() > 2)
		{
			Localization.ResizeToCustomLineLocalizedText(m_textSkillPractice, m_textSkillPractice.Text, 2);			
		}
		
		m_center.localPosition = Vector3.zero;
		
		// Sized to m_buttons so the loop in DelegateAniButtons can index both arrays with the same
		// i.
		m_bEnables = new bool[m_buttons.Length];
		for (int i=0; i<m_buttons.Length; ++i)
			m_bEnables[i] = true;
		
		// buttons
		m_aniButtons = new TimeAnimation(0.1f, DelegateAniButtons);
		m_aniButtons.HideJust();
		
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
		
		// lines
		m_aniLines = new TimeAnimation(0.2f, DelegateAniLines);
		m_aniLines.HideJust();
	}
	
	/// <summary>
	/// Puts the quest mark on m_buttons[8] when MainTitleScene reports a friend quest, so m_buttons
	/// needs at least nine entries.
	/// </summary>
	public void UpdateQuestMark()
	{
		m_objInvitationQuestMark = IconMarkUtil.SetQuestMark(
			m_objInvitationQuestMark, 
			MainTitleScene.IsExistFriendQuest,
			m_buttons[8].transform, new Vector3(0, 10, -0.2f));
	}
	
	void UpdateNewMark()
	{
		// Unity's overloaded equality makes this true once the menu has been destroyed. The
		// child-popup close callbacks can still call this method after that.
		if (this == null)
			return;
		
		// Marks are tied to buttons by index: 0 for the fish book, 6 for achievements, 4 for guild
		// achievements and 7 for practice. The practice mark uses its own offset.
		m_objFishBookNewMark = IconMarkUtil.SetNewMark(
			m_objFishBookNewMark, 
			MainTitleScene.IsNewFishbook,
			m_buttons[0].transform, new Vector3(8, 7.8f, -1));
		
		m_objAchieveNewMark = IconMarkUtil.SetNewMark(
			m_objAchieveNewMark, 
			MainTitleScene.IsNewUserAchieve,
			m_buttons[6].transform, new Vector3(8, 7.8f, -1));
		
		m_objGuildAchieveNewMark = IconMarkUtil.SetNewMark(
			m_objGuildAchieveNewMark, 
			MainTitleScene.IsNewGuildAchieve,
			m_buttons[4].transform, new Vector3(8, 7.8f, -1));
		
		m_objPracticeNewMark = IconMarkUtil.SetNewMark(
			m_objPracticeNewMark, 
			MainTitleScene.IsNewPractice,
			m_buttons[7].transform, new Vector3(6f, 6.4f, -2));
	}
	
	// Update is called once per frame
	void Update () {
		// Before Init no animations exist, so nothing is advanced.
		if (null == m_aniBlack)
			return;
		
		// Anipack Update
		m_aniBlack.Update();
		m_aniButtons.Update();
		m_aniLines.Update();
	}
	
	/// <summary>
	/// Lines scale and fade together, with v setting both the x/y scale and the alpha. They are
	/// activated on BeginShow and deactivated on EndHide.
	/// </summary>
	void DelegateAniLines(float v, TimeAnimation.Ani ani) {
		foreach (Transform tm in m_lines) {
			tm.localScale = new Vector3(v, v, 1);
			SpriteRoot sr = tm.gameObject.GetComponent<SpriteRoot>();
			sr.Color = new Color(1, 1, 1, v);
			
			if (TimeAnimation.Ani.BeginShow == ani) {
				sr.gameObject.SetActive(true);
			} else if (TimeAnimation.Ani.EndHide == ani) {
				sr.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Set when a show begins and cleared after the first enabled button finishes showing, so the
	/// marks are redrawn once per show.
	/// </summary>
	bool m_bNeedMarkUpdate;
	void DelegateAniButtons(float v, TimeAnimation.Ani ani) {
		float x = v;
		Vector3 size = new Vector3(x, x, 1);
		
		foreach (Transform tm in m_buttons) {
			tm.localScale = size;
		}
		
		for (int i=0; i<m_bEnables.Length; ++i) {
			bool bEnabled = m_bEnables[i];
			// Alpha comes from an eased interpolation of v. Enabled buttons pass 1 and disabled
			// ones 0.5 as the last argument, and the button's label gets the same colour.
			float transparency = UnityUtil.Interpolation(
				(EZAnimation.EASING_TYPE)41, v, 1, 0, (bEnabled ? 1f : 0.5f));
			Color c = new Color(1, 1, 1, transparency);
			UIButton uiButton = m_buttons[i].gameObject.GetComponent<UIButton>();
			uiButton.Color = c;
			if (null != uiButton.spriteText) {
				uiButton.spriteText.Color = c;
			}
			
			if (TimeAnimation.Ani.BeginShow == ani) {
				m_bNeedMarkUpdate = true;
				m_buttons[i].gameObject.SetActive(true);
			} else if (TimeAnimation.Ani.EndShow == ani) {
				if (bEnabled) {
					m_buttons[i].gameObject.layer = (int)UILayers.UI;
					if (m_bNeedMarkUpdate) {
						UpdateQuestMark();
						UpdateNewMark();
						m_bNeedMarkUpdate = false;
					}
				} else {
					m_buttons[i].gameObject.layer = UnityLayer.Show_NoInput;
				}
			} else if (TimeAnimation.Ani.EndHide == ani) {
				m_buttons[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Re-enables every button, pushes this camera onto PopupCameraManager, activates the object
	/// and starts the staged show.
	/// </summary>
	public void Show() {
		for (int i=0; i<m_bEnables.Length; ++i)
			m_bEnables[i] = true;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.OpenMenu);
		
		PopupCameraManager.Push(this, this.GetType().ToString());

		gameObject.SetActive(true); 
		StartCoroutine(ShowAfter());
	}
	
	IEnumerator ShowAfter()
	{
		// Input stays locked until the button animation has been started. One frame passes before
		// the first stage begins.
		UIManager.instance.LockInput();
		// Yield 1 frame
		yield return null;
		
		// 1. show black
		m_aniBlack.Show(true);
		// Waits 0.2 s (20/100) of real time, which Time.timeScale does not slow, before the next
		// stage.
		float fStart = Time.realtimeSinceStartup;
		while(20f / 100f > Time.realtimeSinceStartup - fStart) {
			yield return null;
		}
		
		// 2. show line
		m_aniLines.Show(true);
		fStart = Time.realtimeSinceStartup;
		while(20f / 100f > Time.realtimeSinceStartup - fStart) {
			yield return null;
		}
		
		// 3. show button
		m_aniButtons.Show(true);
		
		UIManager.instance.UnlockInput();
	}
	
	/// <summary>
	/// Only the sound is immediate; the rest of the close runs in HideAfter.
	/// </summary>
	void OnHide()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.CloseMenu);
		
		StartCoroutine(HideAfter());
	}
	
	/// <summary>
	/// Runs the show steps backwards: m_delegateHide first, then buttons, lines and backdrop 0.2 s
	/// apart. Closing therefore takes about 0.6 s before the camera is popped, input is unlocked
	/// and the object is destroyed.
	/// </summary>
	IEnumerator HideAfter() 
	{	
		UIManager.instance.LockInput();
		
		if (null != m_delegateHide) {
			m_delegateHide();
		}
		m_aniButtons.Show(false);
		
		float fStart = Time.realtimeSinceStartup;
		while(20f / 100f > Time.realtimeSinceStartup - fStart) {
			yield return null;
		}
		
		
		// 2. hide line
		m_aniLines.Show(false);
		fStart = Time.realtimeSinceStartup;
		while(20f / 100f > Time.realtimeSinceStartup - fStart) {
			yield return null;
		}

		// 1. hide black
		m_aniBlack.Show(false);
		fStart = Time.realtimeSinceStartup;
		while(20f / 100f > Time.realtimeSinceStartup - fStart) {
			yield return null;
		}
		
		PopupCameraManager.Pop(this);
		
		UIManager.instance.UnlockInput();
		Destroy(gameObject);
	}
	
	void OnRanking()
	{
		if (D.L)Debug.Log("OnRanking");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupRankingCamera.InstantiateAndShow(delegate() {
		});
	}
	
	void OnFishList()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// The popup is kept in m_popupFishBook. When the fish book closes, its new-mark flag is
		// recomputed before the marks are redrawn.
		m_popupFishBook = PopupFishBookCamera.Instantiate();
		m_popupFishBook.m_delegateHide = delegate(PopupFishBookCamera p) {
			MainTitleScene.IsNewFishbook = IconMarkInfo.CheckNewMark(IconMarkInfo.FishBook);
			UpdateNewMark();
		};
		m_popupFishBook.Show();
	}
	
	void OnQuest()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupQuestV2Camera p = PopupQuestV2Camera.Instantiate();
		// The quest popup is initialised before it is shown.
		p.Init();
		p.Show();
	}
	
	void OnAchievement()
	{
		if(D.L)Debug.Log("OnAchievement");
		
		// Selects default tab index 0 for the achievement scene; OnGuildAchievement selects 1 for
		// the same scene.
		AchievementInfo.m_iDefaultTabIdx = 0;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// The menu object's name is recorded in AchievementInfo. The camera is then popped without
		// the hide animation before the scene change.
		AchievementInfo.SetOldCamera(gameObject.name);
		
		PopupCameraManager.Pop(this);
			
		UnityScene.GoAchievement();
		
	}
	
	void OnGuildAchievement()
	{
		if(D.L)Debug.Log("OnGuildAchievement");
		
		AchievementInfo.m_iDefaultTabIdx = 1;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		AchievementInfo.SetOldCamera(gameObject.name);
		
		PopupCameraManager.Pop(this);
		
		UnityScene.GoAchievement();
	}	
	
	
	void OnFriendInvitation()
	{
		if (D.L)Debug.Log("OnFriendInvitation");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// Guests get the friend popup and others get the invite popup; a further press returns at
		// once while m_popupInvite is set. Both close callbacks redraw the title scene's marks and
		// this menu's marks.
		if (Hub2Manager.Instance.IsGuest) {
			PopupFriendV3Camera.InstantiateAndShow(delegate() {
				MainTitleScene.Instance.UpdateNewMark();
				UpdateNewMark();
			});
		} else {
			if (null != m_popupInvite) {
				return;
			}
			
			m_popupInvite = PopupFriendV3InviteCamera.Instantiate();
			m_popupInvite.m_delegateHide = delegate() {
				MainTitleScene.Instance.UpdateNewMark();
				UpdateNewMark();
			};
			m_popupInvite.Show();
		}
	}
	
	PopupFishBookCamera m_popupFishBook = null;
	PopupFriendV3InviteCamera m_popupInvite = null;
	
	void OnPractice()
	{
		if (D.L)Debug.Log("OnPractice");
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// Pops without animation, then brings in the loading screen at progress 0 before loading
		// the practice scene.
		PopupCameraManager.Pop(this);
		
		LoadingCamera.BringIn(true);
				LoadingCamera.UpdateProgress(0);
		UnityScene.GoSkillPractice();
	}
	
	/// <summary>
	/// Returns the existing instance if there is one, otherwise loads the prefab from Resources. A
	/// missing prefab, or a missing component (after the created object is destroyed), returns
	/// null. Init and Show are left to the caller.
	/// </summary>
	public static PopupMenuCamera Instantiate()
	{
		if (null != Instance)
			return Instance;
		
		Object pfRes = Resources.Load("UI/PopupPanel/PopupMenuCamera");
		if (null == pfRes) {
			if (D.L)Debug.LogError("Resources.Load(PopupMenuCamera) fail");
			return null;
		}
		
		GameObject objRes = GameObject.Instantiate(pfRes) as GameObject;
		
		Instance = objRes.GetComponent<PopupMenuCamera>();
		if (null == Instance) {
			if (D.L)Debug.LogError("Resources.Load(PopupMenuCamera) -> GetComponent<PopupMenuCamera>() fail");
			Destroy(objRes);
			return null;
		}
		
		return Instance;
	}
	
	void OnHub()
	{
		if (D.L)Debug.Log("OnHub: is_guest=" + Hub2Manager.Instance.IsGuest);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		// Guests go to the login view, while signed-in users get the hub dialog with an empty
		// callback.
		if (Hub2Manager.Instance.IsGuest) {
			PluginManager.Instance.ShowHubLoginView();
		} else {
			Hub2Manager.Instance.ShowDialog(delegate() {
			});
		}
	}
	
	void OnOption()
	{
		if (D.L)Debug.Log("OnOption");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupCameraManager.Pop(this);
				
		// MainOption 화면으로 변경
		UnityScene.GoOption();
	}
}

/*
 * Shows the outcome of a finished battle: fish name, size, relay count and either a reward item or
 * a no-reward message, over a dark overlay with fireworks. A caller creates a fresh instance with
 * Instantiate, fills it with Init and then calls Show or ShowForce. Yes and no both report to
 * m_delegateCommand and then close. Closing pops the popup from PopupCameraManager, dismisses the
 * panel, fades the overlay, calls m_delegateHide and destroys the object, either a frame later
 * through Hide or at once through HideForce.
 */
using UnityEngine;
using System.Collections;

public class PopupBattleResultCamera : MonoBehaviour, IPopupCamera
{
    public UIPanel m_panel;
    public SpriteText m_textTitle;
	public SpriteText m_textRewardDesc;
    public UIButton m_buttonYes;
    public UIButton m_buttonNo;
	public SpriteRoot m_imgBG;
    public SpriteRoot m_imgBlack;
	public Transform m_tmHead;
	public Transform m_tmTail;
	public Transform m_tmItemObj;
	public Transform m_tmGiveUpRewardPos;
	public PackedSprite m_imgItemColor;
	public SpriteText m_textItemName;
	public SpriteText m_textItemCount;
	public SpriteText m_textFishNameTitle;
	public SpriteText m_textFishName;
	public SpriteText m_textInfoCountTitle;
	public SpriteText m_textInfoCount;
	public SpriteText m_textFishSizeTitle;
	public SpriteText m_textFishSize;
	public SpriteText m_textRewardTitle;
	public SpriteText m_textNoReward;
	public ParticleSystem[] m_particle;	
	
    public delegate void DelegateHide(PopupBattleResultCamera popup);
    /// <summary>
    /// Empty defaults let the button and hide paths call these delegates without null checks.
    /// </summary>
    public DelegateHide m_delegateHide = delegate(PopupBattleResultCamera a) {};

    public delegate void DelegateCommand(PopupBattleResultCamera popup, bool yes);
    public DelegateCommand m_delegateCommand = delegate(PopupBattleResultCamera a, bool b) {};

	string m_strItemId = null;
	int m_iItemCnt = 0;
	
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
        m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		if (ani ==TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}	
    public Camera GetCamera()
    {
        // Looked up on every call, not cached.
        return GetComponent<Camera>();
	}
			
    public void OnEscape()
    {
        if( D.L ) Debug.Log("OnEscape");
		SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    void Awake()
    {
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);
        // Starts fully hidden so the overlay is not visible before the popup is brought in.
        m_aniBlack = new TimeAnimation(0.2f,  DelegateAniBlack);
        m_aniBlack.HideJust();

        m_textTitle.Text = string.Empty;
        m_buttonYes.LocalizedText = "#ButtonOK";
     
        m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
        m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
    }

	void Start()
	{
		StopParticle();
	}

    void Update()
    {
        m_aniBlack.Update();        
    }
	
	void StopParticle()
	{
		ParticleSystem particle = null;
		for (int i = 0; i < m_particle.Length; i++)
		{
			// stop & hide
			particle = m_particle[i];
			particle.Stop();
			// Besides stopping, each effect is moved to the hidden layer; ShowAfter moves it back
			// to a visible layer before playing.
			particle.gameObject.layer = UnityLayer.Hide;
		}		
	}

    void OnItemInfo()
    {
		if( D.L ) Debug.Log("OnItemInfo()");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);		
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		// Uses the id and count saved by SetRewardItem.
		popup.Show(m_strItemId, m_iItemCnt, 0, string.Empty, Box.MyKit);
    }

    void OnYes()
    {
        // The command is reported before the sound and the deferred Hide.
        m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        Hide();
    }

    void OnNo()
    {
        m_delegateCommand(this, false);
		SoundManager.Instance.PlayXButtonSound();
		// Only the no path stops the fireworks before closing.
		StopParticle();
		
        Hide();
    }

    public void Init(FishingResBattleReward res)
    {
		if( D.L ) Debug.Log("BattleResultCamera init");

		string strItemId = null;
		int iItemCount = 0;

		BattleData data = BattleInfo.Instance.GetData();
		// Missing battle data only logs, and the method carries on.
		if (data == null)
		{
			if( D.L ) Debug.LogError("data null");
		}
		
		strItemId = res.m_strRewardItemID;
		iItemCount = res.m_iRewardItemCount;		
				
		float fLengthOfFish = 0;
		// In game the current fish's length is shown; elsewhere the previously caught fish's.
		if (UnityScene.IsInGame)
			fLengthOfFish = BattleInfo.Instance.GetFishLength();
		else
			fLengthOfFish = BattleInfo.Instance.GetPrevGotFishLength();
						
		m_textTitle.LocalizedText = "#BattleReward";
		m_textRewardDesc.LocalizedText = "#RewardToMail";
		
		m_textFishNameTitle.LocalizedText = "#BattleInfoFishNameTitle";
		m_textFishSizeTitle.LocalizedText ="#BattleInfoFishSizeTitle";
		m_textInfoCountTitle.LocalizedText = "#BattleInfoCount";
		m_textRewardTitle.LocalizedText = "#Reward";

		m_textFishName.LocalizedText = BattleInfo.Instance.GetFishID();
		m_textFishSize.LocalizedText = Localization.GetLengthOfFish(fLengthOfFish);
		
		int iRelayCnt = BattleInfo.Instance.GetRelayCnt();
		// In game the displayed count is one above the stored relay count, so a stored 2 shows as
		// 3.
		if (UnityScene.IsInGame)
			iRelayCnt++;
				
		m_textInfoCount.LocalizedText = iRelayCnt.ToString();
				
		SetRewardItem(strItemId, iItemCount);
    }
	
	void SetRewardItem(string strItemId, int iItemCount)
	{
		// A null id means no reward: the message goes to a no-input visible layer and the item
		// group is hidden; otherwise the item group is shown on an input layer and the message
		// hidden.
		if (strItemId == null)
		{
			m_textNoReward.LocalizedText = "#NoGiveUpReward";
			
			UnityUtil.SetLayerRecursively(m_textNoReward.transform, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmItemObj, UnityLayer.Hide);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textNoReward.transform, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmItemObj, UnityLayer.Show_Input);
		}

		// Saved before the early return so OnItemInfo reads the latest values, including a null
		// id.
		m_strItemId = strItemId;
		m_iItemCnt = iItemCount;
				
		if (strItemId == null)
			return;
				

		LoadRewardItem(strItemId);
		
		int iGrade = GameData.GetGrade(strItemId);
		m_textItemName.Color = ShopInfo.GetGradeColor(iGrade);
		m_textItemName.LocalizedText = strItemId;
		// The count carries an x prefix, for example x3.
		m_textItemCount.Text=  ("x" + iItemCount);
	}
	
	private void LoadRewardItem(string strItemId)
	{
		// 캔슬하지 않으면, 예전 예약된 icon로드가 바뀐 스트링을 가지고 팝업을 만든다
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, strItemId, delegate(IconLoadResult result) 
		{
			GameObject goIcon = result.go;
			
			if (goIcon == null)
			{
				if( D.L ) Debug.LogError( "Load Icon Fail. id="  + strItemId );
				return;
			}
			
			// The loaded icon is placed under the reward anchor at half scale and -0.2 on z, then
			// resized to 24.
			goIcon.transform.parent = m_tmGiveUpRewardPos;
			goIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			goIcon.transform.localPosition = new Vector3(0f, 0f, -0.2f);			
			UnityUtil.ResizeIcon(goIcon, 24f);		
			UnityUtil.AddSubjectOnParentPanel(goIcon);
				
			int iGrade = GameData.GetGrade(strItemId);
			// The frame behind the icon takes the item's grade color, matching the name text.
			m_imgItemColor.Color = ShopInfo.GetGradeColor(iGrade);
		}, true);
	}
    public void Show()
    {
        // Without an argument the popup appears after 0.1 seconds.
        StartCoroutine(ShowAfter(0.1f));
    }



    public void Show( float delay )
    {
        StartCoroutine(ShowAfter(delay));
    }

    public void ShowForce()
    {
        // Skips the delay, reward sound and fireworks of the coroutine path.
        PopupCameraManager.Push(this, GetType().ToString());
        m_aniBlack.Show(true);
        m_panel.BringIn();
    }

	public void HideForce()
	{
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
        m_aniBlack.Show(false);
        m_delegateHide(this);
		// Destroys at once instead of at the end of the frame, unlike HideAfter.
		DestroyImmediate(this.gameObject);		
	}

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    IEnumerator ShowAfter(float delay)
    {
		yield return new WaitForSeconds(delay);

		
		
        PopupCameraManager.Push(this, GetType().ToString());
        m_aniBlack.Show(true);
        m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
		
        // Fireworks play once each in shuffled order, one sound per burst, spaced by a random 0.4
        // to 0.7 s; with 5 effects the last starts 1.6 to 2.8 s after the first.
        UnityUtil.Shuffle(m_particle);
        ParticleSystem p = null;
        for (int i = 0; i < m_particle.Length; i++)
        {
			p = m_particle[i];
			p.gameObject.layer = UnityLayer.Show_NoInput;
			p.loop = false;
            p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
        }
    }

    IEnumerator HideAfter()
    {
        // Closing waits one frame before popping and destroying.
        yield return null;
        PopupCameraManager.Pop(this);
        m_panel.Dismiss();
        m_aniBlack.Show(false);
        m_delegateHide(this);
        Destroy(gameObject);
    }

    public static PopupBattleResultCamera Instantiate()
    {
        // No instance is cached: every call loads the prefab and creates a new popup.
        Object obj = Resources.Load("UI/PopupPanel/PopupBattleResultCamera");
        if (null == obj)
        {
            if( D.L ) Debug.LogError("Resources.Load(PopupBattleResultCamera) fail");
            return null;
        }
        GameObject goPopup = Instantiate(obj) as GameObject;
        PopupBattleResultCamera popup = goPopup.GetComponent<PopupBattleResultCamera>();
        if (null == popup)
        {
            if( D.L ) Debug.LogError("Resources.Load(PopupBattleResultCamera) -> GetComponent<PopupBattleResultCamera>() fail");
            // The created object is destroyed when the component is missing, so a failed call
            // leaves nothing behind.
            Destroy(goPopup);
            return null;
        }
        return popup;
    }
	
	private void OnDestroy()
	{
		// Cancels any icon load still pending for this popup, so none remains tied to it after
		// destruction.
		ItemLoader.CancelLoadIcon(this);
	}
}

/*
 * Shows a friend's profile popup with the display name, last-connection text, profile picture,
 * country flag and labels for visiting or deleting the friend. Init takes the list row the popup
 * was opened from, fills the texts and asks PictureManager for both textures by hub uid. Show and
 * Hide are each put off one frame, push or pop the popup on PopupCameraManager and fade a black
 * backdrop whose TimeAnimation Update advances. Visiting sends a request and stores the response
 * and friend uid in AquaInfo with social mode on. It then starts hiding and calls
 * m_delGoFriendAqua.
 */
using System.Collections;
using UnityEngine;

public class PopupFriendInfoCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateOnDeleteFriend(PopupFriendInfoCamera info);
	public DelegateOnDeleteFriend	m_delOnDeleteFriend	= null;
	
	public delegate void DelegateGoFriendAqua();
	/// <summary>
	/// Called after a successful visit request; it may stay null, in which case only the popup
	/// closes.
	/// </summary>
	public DelegateGoFriendAqua		m_delGoFriendAqua	= null;
    
    /////////////////////////////////////////////////////////////////

	public	UIPanel					m_panel				= null;
	public	GameObject				m_picCountry		= null;
	public	GameObject				m_picProfile		= null;

	public	SpriteRoot				m_imgBlack			= null;
	public	SpriteText				m_textTitle			= null;
	public	SpriteText				m_textId			= null;
    public  SpriteText              m_textLastConnection = null;
	public	SpriteText				m_textDesc			= null;
	public	SpriteText				m_textGoAqua		= null;
	public	SpriteText				m_textDeleteFriend	= null;

	/// <summary>
	/// The friend row this popup shows, the source of its uid, name, last-connection text and
	/// index.
	/// </summary>
	private PopupFriendV2Item		m_data				= null;

    private	TimeAnimation			m_aniBlack			= TimeAnimation.Empty;

	private void		DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Halves the fade value, so a fully shown backdrop has alpha 0.5; BeginShow turns it on
		// and EndHide turns it off.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
/////////////////////////////////////////////////////////////////
// event callback
/////////////////////////////////////////////////////////////////
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		OnHide();
	}
/////////////////////////////////////////////////////////////////
// base interface
/////////////////////////////////////////////////////////////////
    void Awake()
    {
    	// panel
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

	}

    /// <summary>
    /// Render camera and button wiring run in Start here, while the fade is built in Awake.
    /// </summary>
    void Start()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// data must not be null; both setup steps read from it.
	/// </summary>
	public void Init(PopupFriendV2Item data)
	{
		m_data = data;

		SetDefaultText();
		SetUserInfoTexture();
	}

	private void SetUserInfoTexture()
	{
		PictureManager.Instance.RequestProfile(m_data.GetData().hub_uid, (Texture tex) =>
		{
			m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		});
		PictureManager.Instance.RequestCountryFlag(m_data.GetData().hub_uid, (Texture tex) =>
		{
			// The flag is moved to a visible layer only when a texture arrives, but the texture is
			// assigned either way, even a null one.
			if (tex != null)
			{
				UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Show_NoInput);
			}
			m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		});
	}

	private void SetDefaultText()
	{
		m_textTitle.LocalizedText		= "#FriendInfo";
		// German and French get a tighter 0.75 line spacing for the guide text.
		if (Localization.IsDE || Localization.IsFR)
		{
			m_textDesc.lineSpacing = 0.75f;
		}
		m_textDesc.LocalizedText		= "#VisitFriendAquaGuide";
		m_textGoAqua.LocalizedText		= "#VisitAqua";
		m_textDeleteFriend.LocalizedText = "#DeleteFriend";

		m_textId.LocalizedText			= m_data.GetData().display_name;
		// Copies the already formatted text from the row instead of formatting it again.
		m_textLastConnection.LocalizedText = m_data.m_textLastConnection.Text;
	}

	public int GetRemoveItemIdx()
	{
		// Gives the row index so the caller can find the entry to remove.
		return m_data.GetIndex();
	}

    public void Show()
    {
    	StartCoroutine(ShowAfter());
    }
    private IEnumerator ShowAfter()
    {
    	// Waits one frame, where the battle detail popup waits 0.1 seconds.
    	yield return null;
		PopupCameraManager.Push(this, GetType().ToString());
        m_aniBlack.Show(true);
        m_panel.BringIn();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    public void Hide()
	{
		StartCoroutine(HideAfter());
	}

    private IEnumerator HideAfter()
    {
    	// This Hide calls no hide delegate; after one frame it pops, dismisses, starts the
    	// fade-out and destroys the object.
    	yield return null;
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		Destroy(gameObject);
    }

	private void OnHide()
	{
		if (D.L) Debug.Log("OnHide");
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// The loading indicator is hidden as soon as the response arrives, before the result is
	/// checked. On failure AquaInfo is left unchanged and the popup stays open.
	/// </summary>
	private void OnGoFriendAqua()
	{
		// Sound
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);

		// Php
		PluginManager.Instance.ShowLoading();

		FishingReqVisitFriendAqua req		= new FishingReqVisitFriendAqua();
		req.m_nFriendHubUID				= m_data.GetData().hub_uid;
		PhpManager.Instance.SendRequest(req, (FishingResVisitFriendAqua res) =>
		{
			PluginManager.Instance.HideLoading();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			// 데이터 세이브
			AquaInfo.m_resFriendAqua	= res;
			// Uses the uid carried on the request, which is the friend's hub uid from the row.
			AquaInfo.m_nFriendHubUID	= req.m_nFriendHubUID;
			AquaInfo.m_bSocialMode		= true;
			if (D.L) Debug.Log("[Friend]");
			if (D.L) Debug.Log("MainAquaId : " + AquaInfo.m_resFriendAqua.m_strMainAquaID);
			if (D.L) Debug.Log("ItemId : " + AquaInfo.m_resFriendAqua.m_strItemID);
			if (D.L) Debug.Log("ItemCount : " + AquaInfo.m_resFriendAqua.m_iItemCount);
			if (D.L) Debug.Log("FishCount : " + AquaInfo.m_resFriendAqua.m_listAquaFish.Count);

			// 빠른 접속을 위해 팝업 닫기.
			Hide();

			// 본격 실행
			if (m_delGoFriendAqua != null)
			{
				// Runs in the same callback as Hide, so the visit starts before HideAfter's frame
				// delay has passed.
				m_delGoFriendAqua();
			}
		});
	}
/////////////////////////////////////////////////////////////////
// static function
/////////////////////////////////////////////////////////////////
	public static PopupFriendInfoCamera Instantiate()
	{
		Object	obj	= Resources.Load("UI/PopupPanel/PopupFriendInfoCamera");
		
		if ( null==obj ) { if (D.L) Debug.LogError("Resources.Load(PopupFriendInfoCamera) fail"); return null; }
		
		GameObject	go	= Instantiate(obj) as GameObject;
		PopupFriendInfoCamera	script = go.GetComponent<PopupFriendInfoCamera>();
		
		if ( null==script ) { if (D.L) Debug.LogError("Resources.Load(PopupFriendInfoCamera) -> GetComponent<PopupFriendInfoCamera>() fail"); Destroy(go); return null;}

		return script;
	}
}

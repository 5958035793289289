/*
 * Shows a notice popup on its own camera, over a fading black backdrop. The static factories load
 * the prefab, fill in the text, hide the No button and header, and wire the command delegate to
 * Hide before calling Show. Show can first fetch a picture from a comma-separated string, then
 * resize the picture and background to its aspect ratio and lay a clickable button over it. After
 * a short delay Show pushes the popup onto PopupCameraManager and brings the panel in. Hide waits
 * one frame, pops it, calls m_delegateHide and destroys the GameObject, while Update drives the
 * backdrop animation every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupNoticeCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public SpriteText m_textContents;
	public SpriteText m_textCheckBoxDesc;
	public UIButton m_buttonYes;
	public UIButton m_buttonNo;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBlack;
	public Transform m_tmCheckBoxParent;
	public GameObject m_objCheckBox;
	public SpriteRoot m_imgCheck;
	public Transform m_tmHead;
	public Transform m_tmTail;
	public GameObject m_picNotice;
	/// <summary>
	/// When true, OnEscape does nothing, so the device back key cannot close the popup; only
	/// SetBlockDeviceInput changes it.
	/// </summary>
	private bool m_bBlockDeviceInput;
	[HideInInspector]
	public bool m_bDefaultSound;

	public delegate void DelegateHide(PopupNoticeCamera popup);
	public delegate void DelegateCommand(PopupNoticeCamera popup, bool yes);
	public delegate void DelegateCheckBox(PopupNoticeCamera popup, bool isCheck);
	/// <summary>
	/// All three delegates start as empty lambdas, so invoking them before a caller assigns one
	/// does not throw.
	/// </summary>
	public DelegateHide m_delegateHide = (a) => { };
	public DelegateCommand m_delegateCommand = (a, b) => { };
	public DelegateCheckBox m_delegateCheckBox = (a, b) => { };
	private bool m_bCheck;

	/// <summary>
	/// Awake replaces this with the real 0.2 second animation, whose callback is DelegateAniBlack.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Base local scale for the notice picture's width; the height becomes this value times the
	/// texture's height/width ratio.
	/// </summary>
	private float m_fResizeScale = 5.5f;

	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }

	
	/// <summary>
	/// Backdrop alpha is half the animation value, so a value of 1 gives 0.5. On BeginShow it is
	/// sized to the screen before being activated, and on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}			
				
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");
		// Escape is treated as pressing No, which reaches m_delegateCommand with false.
		if(!m_bBlockDeviceInput)	{OnNo();	}
	}	

	void Awake()
	{
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() );

		// SpriteButton 구성 
		UnityUtil.SetButtonScript( this );

		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		// Starts the backdrop hidden, so it appears only when ShowAfter or ShowForce runs.
		m_aniBlack.HideJust();
		
		//------------------
		m_textTitle.Text = string.Empty;
		m_buttonYes.LocalizedText = "#ButtonOK";
		m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	void OnYes()
	{
		// In every factory below, the command delegate calls Hide whatever the answer, so Yes, No
		// and escape all close the popup.
		m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm);

	}
	
	void OnNo()
	{
		m_delegateCommand(this, false);
		SoundManager.Instance.PlayXButtonSound( );
	}
	
	void OnCheckBox()
	{
		// Toggles the local check state; the check mark is shown on a no-input layer or hidden,
		// and the optional delegate receives the new state.
		m_bCheck = !m_bCheck;
		if(m_bCheck)
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		}
		// Null-checked because a caller may assign null over the default empty delegate.
		if(m_delegateCheckBox != null)
			m_delegateCheckBox(this, m_bCheck);
	}
	
	public void Show()
	{
		Show(null);
	}

	/// <summary>
	/// With a null argument no picture is requested. Otherwise the string is read as
	/// "pictureURL,eventNo": for "a.png,77" pictureURL is "a.png" and mercury_no is "77", and
	/// without a comma mercury_no stays empty.
	/// </summary>
	public void Show(string strNoticeURL)
	{
		if(strNoticeURL != null)
		{
			if(D.L) Debug.Log("mercury strNoticeURL :" + strNoticeURL);

			string pictureURL = string.Empty;
			string mercury_no = string.Empty;

			string [] encodedURL = strNoticeURL.Split(',');
			if(encodedURL.Length > 0)
				pictureURL = encodedURL[0];
			if(encodedURL.Length > 1)
				mercury_no = encodedURL[1];

				

			// The picture stays on the hidden layer until a texture arrives, so a failed request
			// leaves nothing visible.
			m_picNotice.gameObject.layer = UnityLayer.Hide;

			PictureManager.Instance.RequestProfile(pictureURL, delegate(Texture tex) {

				if(tex == null) {

					if(D.L) Debug.LogError("tex null");
					return;
				}

				// Unity's overloaded equality reports a destroyed component as null, so this stops
				// the callback when the popup was closed before the texture loaded.
				if(this == null){

					if(D.L) Debug.LogError("this null");
					return;
				}

				m_picNotice.gameObject.layer = UnityLayer.Show_Input;

				m_picNotice.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);

				Transform pictureTransform = m_picNotice.transform;

				float iheight = tex.height;
				float iwidth = tex.width;

				// Every branch sets x to m_fResizeScale and y to m_fResizeScale*ratio. A 300x600
				// texture gives ratio 2, so the scale is 5.5 by 11; a 400x200 texture gives 0.5,
				// so the scale is 5.5 by 2.75.
				float ratio = iheight / iwidth;
				
				Vector3 localScale = pictureTransform.localScale;

				if ( ratio > 1.0f )
				{
					localScale.x = m_fResizeScale ;
					localScale.y = m_fResizeScale * ratio;
				}
				else if( ratio == 1.0f)
				{
					localScale.x = m_fResizeScale;
					localScale.y =	m_fResizeScale;
				}
				else
				{
					
					localScale.x = m_fResizeScale ;
					localScale.y = m_fResizeScale * ratio;
				}

				pictureTransform.localScale = localScale;

				// 텍스처가 왜곡되므로 강제로 크기 변경 
				m_imgBG.SetSize(m_imgBG.width, m_imgBG.height * ratio );
				m_imgBG.UpdateCamera();
				

				Vector3 p = m_tmTail.localPosition;
				// Head and tail are placed at 0.49 of the resized background height above and
				// below its centre.
				p.y = m_imgBG.transform.localPosition.y - (m_imgBG.height * 0.49f);// 선 보다 픽처가 조금 더 뒤에 있으므로. 
				m_tmTail.localPosition = p;

				p = m_tmHead.localPosition;
				p.y = m_imgBG.transform.localPosition.y + (m_imgBG.height * 0.49f);
				m_tmHead.localPosition = p;

				// The click overlay is added only after a texture loads, so a failed picture
				// request leaves no clickable area.
				AppendMercuryEvent(mercury_no);	
			});
		}

		// The show delay runs whether or not a picture was requested, so the picture may arrive
		// before or after the panel appears.
		StartCoroutine( ShowAfter(0.1f) );
	}

	/// <summary>
	/// Adds a child UIButton the size of the background on the picture. On release it calls the
	/// plugin with the hub UID and -15, passing either an empty string or a JSON object whose
	/// mq_redirect field holds event_id.
	/// </summary>
	private void AppendMercuryEvent(string event_id)
	{
		//clickable한 영역을 UIButton으로 덤으로 이미지위에 얹는다.
		{
			GameObject goMercury = new GameObject();
			UnityUtil.SetLayerRecursively(goMercury.transform, UnityLayer.Hide_Input);

			goMercury.name = "GoMercury";

			var onMercuryClick = goMercury.AddComponent<UIButton>();
			onMercuryClick.transform.parent = m_picNotice.transform;
			var pos = Vector3.zero;
			onMercuryClick.transform.localPosition = pos;
			onMercuryClick.SetSize(m_imgBG.width, m_imgBG.height);
			onMercuryClick.SetCustomMeshResize3x3();

			onMercuryClick.AddInputDelegate(delegate(ref POINTER_INFO ptr) {
				if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
				{
					var mq_redirect = string.Empty;
					// A null or empty event_id sends an empty redirect string instead of JSON.
					if(event_id != null && event_id.Length > 0)
					{
						var json_mq_redirect = JSONObject.obj;
						json_mq_redirect.SetField("mq_redirect", event_id);
						mq_redirect = json_mq_redirect.ToString();
					}

					PluginManager.Instance.Mercury_mercuryShowEx(UserInfo.HubUID, -15, mq_redirect);
				}
			});
		}
	}

	
	public void Show( float delay )
	{
		StartCoroutine( ShowAfter(delay) );
		
	}
	
	/// <summary>
	/// Unlike ShowAfter, this runs at once, fits the background to the text line count and plays no
	/// popup sound.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		this.PopupSizeFitable();
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}
	
	/// <summary>
	/// Runs the same steps as HideAfter without waiting a frame, destroying the GameObject
	/// immediately.
	/// </summary>
	public void HideForce( )
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide(this);
		DestroyImmediate(gameObject);
	}
	
	public void Hide( )
	{
		StartCoroutine( HideAfter() );
	}
	
	
	private IEnumerator ShowAfter( float delay )
	{
		yield return new WaitForSeconds(delay);
		
		
		
		// Pushes the popup using its type name, then starts the backdrop fade and the panel
		// entrance.
		PopupCameraManager.Push(this, GetType().ToString());
		m_aniBlack.Show(true);
		m_panel.BringIn();
	
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
	}
	
	private IEnumerator HideAfter( )
	{
		yield return null;	//	팝업을 띄운 후 바로 다시 끌 경우 닫기 애니메이션이 재생되지 않는 문제를 방지하기 위해
		// The pop and dismiss come before m_delegateHide, so the callback runs after the popup has
		// left the camera stack.
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide(this);
		
		DestroyImmediate(gameObject);
	}
	
	
	// 오리지널 resource prefab을 이용하여 새로운 팝업 생성 
	public static PopupNoticeCamera Instantiate()
	{
		//원본 리소스 읽기 
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupNoticeCamera");
		// Returns null when the prefab cannot be loaded.
		if(null == obj){
			if(D.L) Debug.LogError("Resources.Load(PopupNoticeCamera) fail");
			return null;
		}
		
		//인스턴스 생성 
		GameObject inst = Instantiate(obj) as GameObject;
		PopupNoticeCamera data = inst.GetComponent<PopupNoticeCamera>();
		// A prefab without this component is destroyed again instead of leaving a stray instance.
		if(null == data){
			if(D.L) Debug.LogError("Resources.Load(PopupNoticeCamera) -> GetComponent<PopupNoticeCamera>() fail");
			Destroy(inst);
			return null;
		}

		return data;
	}

	/// <summary>
	/// Shows a one-button message and, unlike the void variants below, returns the popup so the
	/// caller can keep adjusting it.
	/// </summary>
	public static PopupNoticeCamera InstantiateSimple(string text)
	{
		PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
		popup.m_textContents.LocalizedText = text;
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (a) => { };
		popup.m_delegateCommand = (a,b) => {
			popup.Hide();
		};
		// Hiding the No button and header leaves only the confirm button.
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);

		popup.Show();
		return popup;
	}

	public static void InstantiateErrorResIsNull()
	{
		PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
		popup.m_textContents.LocalizedText = "#Error_ResIsNull";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (a) => { };
		popup.m_delegateCommand = (a,b) => {
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.Show();
	}
	
	public static void InstantiateErrorResDbFail()
	{
		PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
		popup.m_textContents.LocalizedText = "#Error_ResFail";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (a) => { };
		popup.m_delegateCommand = (a,b) => {
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.Show();
	}

	public static void InstantiateSendItemByMail(string item_id)
	{
		if(D.L) Debug.LogWarning("item_id : " + item_id);

		string msg = string.Empty;
		// If item_id is a localization key, its localized name is formatted into the new-mail
		// message; otherwise a generic message with no item name is used.
		if(Localization.IsExists(item_id) == true)
		{
			string item_name = Localization.Get(item_id);
			msg = Localization.Get("#Error_NewMail", item_name);
		}
		else
		{
			msg = Localization.Get("#Error_NewMail_None");
		}

		msg = msg.Trim();

		PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (a) => { };
		popup.m_delegateCommand = (a,b) => {
			popup.Hide();
		};

		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.Show();
	}

	public static void InstantiateSendItemByMailKeyword(string msg)
	{
		if(D.L) Debug.LogWarning("msg : " + msg);

		// An unknown key is replaced by the localized fallback text, while a known key is passed
		// on unchanged for LocalizedText.
		if(Localization.IsExists(msg) == false)
		{
			msg = Localization.Get("#Error_NewMail_None");
		}

		msg = msg.Trim();

		PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (a) => { };
		popup.m_delegateCommand = (a,b) => {
			popup.Hide();
		};
		
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.Show();
	}


	/// <summary>
	/// The background height is 10 per displayed line plus 40, so 3 lines give 70. The tail then
	/// sits 25 below the background centre (half height minus 10) and the head 35 above it.
	/// </summary>
	public void PopupSizeFitable()
	{
		int lineCount = m_textContents.GetDisplayLineCount();

		m_imgBG.SetHeight(10 * lineCount + 40);
		Vector3 p = m_tmTail.localPosition;
		p.y = m_imgBG.transform.localPosition.y - (m_imgBG.height * 0.5f) + 10f;// 선 보다 픽처가 조금 더 뒤에 있으므로. 
		m_tmTail.localPosition = p;
		
		p = m_tmHead.localPosition;
		p.y = m_imgBG.transform.localPosition.y + (m_imgBG.height * 0.5f);
		m_tmHead.localPosition = p;
	}

	/// <summary>
	/// Lets callers stop the back key from closing the popup through OnEscape.
	/// </summary>
	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}
}

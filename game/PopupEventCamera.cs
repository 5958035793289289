/*
 * Shows a modal event-package offer with a live countdown and either 3D gear models or a 2D icon.
 * Init stores the end time, builds the black-backdrop fade and fills in the default texts. Show
 * pushes the popup onto PopupCameraManager, builds the content from an ItemBoxData, and reveals
 * everything one frame later in ShowAfter. While the countdown runs, Update refreshes it every
 * frame; when the time runs out, the popup hides itself and calls AppendFirstEnter with
 * "EV_PACK1". The buttons report back through m_delCommand, and HideAfter pops the popup, releases
 * the render texture and destroys the objects before calling m_delClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupEventCamera : MonoBehaviour, IPopupCamera
{
	// 수동으로 대입하는 레퍼런스
	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	
	public SpriteRoot m_imgPriceBG;
	
	// 낚시터 무기 3D
	public Renderer m_renderTopShopModelNormal;
	public Camera m_cameraShopModelNormal;
	/// <summary>
	/// Set only on the 3D model path of Show. HideAfter checks it for null, so a popup that never
	/// built models skips the texture cleanup.
	/// </summary>
	RenderTexture m_texShopModelNormal = null;
	public GameObject m_objRenderTexture;
	public GameObject m_objRTBG;
	public Transform m_tmShopModelRod = null;
	public Transform m_tmShopModelReel = null;
	public Transform m_tmShopModelLure = null;
	public Transform m_tmShopModelLine = null;
	
	public Transform m_tmIconPos;
	
	public Transform m_tmStarGlow;
	
	public Transform m_tmCash;
	public Transform m_tmGold;
	
	/// <summary>
	/// Each slot has a current model and a parked Temp model. When a slot is swapped, the old model
	/// is moved to the Hide layer and parked. CreateModel* returns the parked model if its name
	/// matches the request; otherwise it destroys it.
	/// </summary>
	[HideInInspector] public GameObject m_goShopModelRod = null;
	[HideInInspector] public GameObject m_goShopModelRodTemp = null;
	[HideInInspector] public GameObject m_goShopModelReel = null;
	[HideInInspector] public GameObject m_goShopModelReelTemp = null;
	[HideInInspector] public GameObject m_goShopModelLure = null;
	[HideInInspector] public GameObject m_goShopModelLureTemp = null;
	[HideInInspector] public GameObject m_goShopModelLine = null;
	[HideInInspector] public GameObject m_goShopModelLineTemp = null;
	
	public SpriteText m_textPopupTitle;
	public SpriteText m_textFreeTag;
	public SpriteText m_textValueTag;
	public SpriteText m_textPrice;
	public SpriteText m_textDesc;
	public SpriteText m_textRemainTimeDesc;
	public SpriteText m_textItemInfoDesc;
	
	// ButtonStart
	public SpriteText m_textFree;
	public SpriteText m_textPackage;
	
	// ButtonBefore
	public SpriteText m_textBtnLater;
	
	// ButtonNextPage
	public SpriteText m_textBtnYes;
	
	// 코드에서 대입하는 레퍼런스
	DateTime m_startDate;
	DateTime m_endDate;
	ItemBoxData m_data;
	/// <summary>
	/// In Show, a value of 0 selects the render-texture model path and any other value selects the
	/// icon path. In Update, a value of 1 also spins m_tmStarGlow.
	/// </summary>
	int m_iUIType;	// 타입 구분
	
	/// <summary>
	/// Init sets this flag and UpdateRemainTimeText clears it once the countdown reaches zero.
	/// Clearing it stops Update from calling Hide and AppendFirstEnter again on later frames.
	/// </summary>
	bool m_bRemainTime;
	
	/// <summary>
	/// Called as (popup, bLater, bYes). OnNo passes (false, false), OnLater passes (true, false),
	/// and OnYes and the item-info confirm pass (false, true).
	/// </summary>
	public DelegateCommand m_delCommand = null;
	public DelegateClose m_delClose = null;
	
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	public Camera GetCamera () { return m_camera; }
	
	public delegate void DelegateCommand(PopupEventCamera popup, bool bLater, bool bYes);
	public delegate void DelegateClose();
	
	/// <summary>
	/// The backdrop alpha is v times 0.5, so it peaks at half opacity. BeginShow activates the
	/// image and stretches it to 1.1 times full size before it fades in. EndShow pins the alpha at
	/// exactly 0.5, and EndHide deactivates the image.
	/// </summary>
	void DelegateAniBlack (float v, TimeAnimation.Ani ani) {
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if (ani == TimeAnimation.Ani.BeginShow) {
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		
		else if (ani == TimeAnimation.Ani.EndShow) {
			m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
			m_imgBlack.gameObject.SetActive(true);
			m_imgBlack.Color = new Color(1f, 1f, 1f, 0.5f);
		}
		else if (ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public void OnEscape () {
		if (D.L)
			Debug.Log("OnEscape");
		// 취소
		OnNo();
	}

	/// <summary>
	/// Opens an item-info popup for the current m_data. Its confirm hides only that child popup and
	/// forwards a purchase, (false, true), to m_delCommand. There is no null check on this path, so
	/// m_delCommand must already be set.
	/// </summary>
	public void OnItemInfo()
	{
		if (D.L)
			Debug.Log("OnItemInfo");
		
		PopupBoxItemInfoCamera popup = PopupBoxItemInfoCamera.Instantiate();
		popup.m_delCommand = delegate(bool bYes) { 
			popup.Hide();
			
			if (bYes)
			{
				if (D.L)
					Debug.Log("OnItemInfo Yes");
					
				m_delCommand(this, false, true);
			}
		};
		
		popup.Show(m_data);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// 화면 페이드 인/아웃
		m_aniBlack.Update();
		
		if (m_bRemainTime)
		{
			if (m_iUIType == 1)
			{
				// Only the icon-style layout (type 1) spins the glow, and only while the countdown
				// is active.
				m_tmStarGlow.RotateAround(Vector3.forward, Time.deltaTime);
			}
			UpdateRemainTimeText();
		}
	}

	/// <summary>
	/// Must run before the countdown can work, because m_bRemainTime stays false until this sets
	/// it. The fade lasts 0.2 seconds.
	/// </summary>
	public void Init(DateTime eventEndDate)
	{
		if (D.L)
			Debug.Log("PopupEventCamera Init");
		UnityUtil.SetButtonScript(this);
		// 화면 페이드 인 준비
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_bRemainTime = true;
		m_endDate = eventEndDate;
		
		SetDefaultLocalization();
	}

	// Localization 초기화
	void SetDefaultLocalization()
	{
		// 타이틀 문구
		string strTitleText = string.Format("{0}!", Localization.Get("#EventLimitedTitle"));
		m_textPopupTitle.LocalizedText = strTitleText;
		
		string freeTagText = string.Format("{0}!", Localization.Get("#Free"));
		m_textFreeTag.LocalizedText = freeTagText;
		
		// 가치 문구
		m_textValueTag.LocalizedText = "#EventValue";
		
		m_textDesc.LocalizedText = "#EventDESC";
		// Shows a fixed time until the first Update after Init, which replaces it with the live
		// remaining time.
		m_textRemainTimeDesc.LocalizedText = Localization.Get("#EventRemainTimeDESC", new string[] { "72:00:00" });
		m_textItemInfoDesc.LocalizedText = "#EventItemInfoDESC";
		
		// 패키지 가격 갱신
		SetValueText(149);
		
		// "무료!" 문구
		m_textFree.LocalizedText = "#Free";
		
		// "패키지" 문구
		m_textPackage.LocalizedText = "#Package";
		
		// "나중에..." 문구
		m_textBtnLater.LocalizedText = "#ButtonLater";
		
		// "예" 문구
		m_textBtnYes.LocalizedText = "#BuyMapTicketButtonBuyCash";
		
		// The price background is sized to the text width plus 8 units, and the cash icon is
		// placed at its negative width. For example, a 40-unit-wide text gives a 48-unit
		// background and puts the icon at x = -48.
		float textSize = m_textPrice.TotalWidth;
		m_imgPriceBG.SetWidth(textSize + 8);
		
		Vector3 tempPosition = m_tmCash.localPosition;
		tempPosition.x = -m_imgPriceBG.width;
		m_tmCash.localPosition = tempPosition;
		
		m_textPrice.Color = ShopInfo.colorCash_OnDarkBG;
		
		// The gold icon is moved to the Hide layer, so only the cash icon is shown next to the
		// price.
		UnityUtil.SetLayerRecursively(m_tmGold, UnityLayer.Hide);
	}
	
	void SetValueText(int totalCash)
	{
		m_textPrice.Text = Localization.GetRealCurrency(totalCash);
	}
	
	/// <summary>
	/// The gap is the end date minus DateTime.Now, compared by raw ticks. m_endDate must therefore
	/// be in local time, or the result is off by the UTC offset.
	/// </summary>
	void UpdateRemainTimeText()
	{
		TimeSpan gapTime;
		gapTime = TimeSpan.FromTicks(m_endDate.Ticks - DateTime.Now.Ticks);
		
		// A gap of zero or less hides the popup and clears m_bRemainTime. The text below is still
		// written for that final frame.
		if (gapTime.Ticks > 0)
		{
			m_bRemainTime = true;
		}
		else
		{
			if (D.L)
				Debug.Log("Hide - end event");
			Hide();
			UserInfo.Instance.AppendFirstEnter("EV_PACK1");
			m_bRemainTime = false;
		}
		
		int nCalcDay = gapTime.Days;
		// Days are folded into the hour field so the count never wraps at 24. For example, 2 days
		// 3:05:09 becomes 51:03:09.
		string strCalc = string.Format("{0:00}:{1:00}:{2:00}", gapTime.Hours + nCalcDay * 24, gapTime.Minutes, gapTime.Seconds);
		// The count is wrapped in colour tags: white for the time, then back to grey for the rest
		// of the localized sentence.
		string strColor = "[#FFFFFF]" + strCalc + "[#929292]";
		{
			m_textRemainTimeDesc.LocalizedText = Localization.Get("#EventRemainTimeDESC", new string[] { strColor });
		}
	}

	public void Show(ItemBoxData data)
	{
		// The manager push comes before the null check. With null data the method returns without
		// building content or starting ShowAfter.
		PopupCameraManager.Push(this, GetType().ToString());
		
		m_data = data;
		
		if (m_data == null)
			return;
		
		m_iUIType = m_data.m_iUIType;
		m_iUIType = 0;
		
		// Type 0 renders the models through m_cameraShopModelNormal into a texture on
		// m_renderTopShopModelNormal. Other types hide that surface and load a 2D icon under
		// m_tmIconPos instead.
		if (m_iUIType == 0)
		{
			m_objRenderTexture.SetActive(true);
			m_objRTBG.SetActive(true);
			m_tmIconPos.gameObject.SetActive(false);
			
			// New 1024x1024 target for each Show; it is released with the renderer's material on
			// hide, before the camera and renderer using it are destroyed.
			m_texShopModelNormal = new RenderTexture(1024, 1024, 16, RenderTextureFormat.ARGB32);
			m_texShopModelNormal.wrapMode = TextureWrapMode.Clamp;
			m_texShopModelNormal.useMipMap = false;
			m_texShopModelNormal.isPowerOfTwo = true;
			m_texShopModelNormal.filterMode = FilterMode.Bilinear;
			m_texShopModelNormal.Create();
			
			// The aspect is set explicitly rather than taken from the square 1024x1024 target.
			m_cameraShopModelNormal.aspect = 1.75f;
			m_cameraShopModelNormal.depth = 0f;
			m_cameraShopModelNormal.targetTexture = m_texShopModelNormal;
			m_cameraShopModelNormal.depthTextureMode = DepthTextureMode.None;
			
			// Reading Renderer.material gives a per-renderer material instance, which HideAfter
			// destroys itself.
			m_renderTopShopModelNormal.material.SetTexture("_MainTex", m_texShopModelNormal);
			
			string strItemId = string.Empty;
			
			// Each slot takes the first matching item, because the null checks skip any further
			// items of the same kind. Line and lure set their fields synchronously. Rod and reel
			// set theirs in ItemLoader callbacks, so for them the null check depends on when the
			// load completes.
			foreach (BoxData boxData in m_data.m_listItem)
			{
				strItemId = boxData.m_strItemId;
				
				// Rod
				if (m_goShopModelRod == null && GameData.IsRod(strItemId))
				{
					SetModelRod(strItemId);
				}
				// Line
				else if (m_goShopModelLine == null && GameData.IsLine(strItemId))
				{
					SetModelLine(strItemId);
				}
				// Lure
				else if (m_goShopModelLure == null && GameData.IsLure(strItemId))
				{
					SetModelLure(strItemId);
				}
				// Reel
				else if (m_goShopModelReel == null && GameData.IsReel(strItemId))
				{
					SetModelReel(strItemId);
				}
			}
			
			// 패키지 가격 갱신
			SetValueText(data.m_iTotalCash);
			
			
		}
		else
		{
			m_objRenderTexture.SetActive(false);
			m_objRTBG.SetActive(false);
			m_tmIconPos.gameObject.SetActive(true);
			
			// Any icon request still pending for this component is dropped before the new one
			// starts.
			ItemLoader.CancelLoadIcon(this);
			ItemLoader.LoadIcon(this, m_data.m_strID, delegate(IconLoadResult result) {
				GameObject goIcon = result.go;
				
				if (goIcon == null)
				{
					if (D.L)
						Debug.LogError("Load icon fail. id=" + m_data.m_strID);
					return;
				}
				
				Transform tmIcon = goIcon.transform;
				tmIcon.parent = m_tmIconPos;
				// The icon is enlarged 1.5 times and moved to z -1 under m_tmIconPos.
				tmIcon.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				tmIcon.localPosition = new Vector3(0f, 0f, -1f);
				UnityUtil.AddSubjectOnParentPanel(goIcon);
			
			}, true); // isForce
		}
		
		StartCoroutine(ShowAfter());
	}
	
	public void Hide()
	{
		// The coroutine needs an active GameObject, so Hide only works while the popup is active.
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		// Activation, the fade-in, the panel entrance and the sound all wait one frame after Show
		// has built the content.
		yield return null;
		
		gameObject.SetActive(true);
		
		m_aniBlack.Show(true);
		
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	/// <summary>
	/// The camera's target is cleared before Release, so the camera no longer renders into the
	/// freed texture. The model camera, the display renderer and the popup itself are then
	/// destroyed at once, and m_delClose runs last.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		// pop은 아무때나 호출해도 UI 팝업 순서를 제대로 정리하는 특성이 있으므로
		// 팝업창이 완전히 사라지기 전에 pop을 호출해도 괜찮음. 때로는 이렇게 해야 도움이 됨.
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
		
		gameObject.SetActive(false);
		if (m_texShopModelNormal != null)
		{
			m_cameraShopModelNormal.targetTexture = null;
			m_texShopModelNormal.Release();
			Destroy(m_texShopModelNormal);
			Destroy(m_renderTopShopModelNormal.material);
			m_texShopModelNormal = null;
		}
		DestroyImmediate(m_cameraShopModelNormal.gameObject);
		DestroyImmediate(m_renderTopShopModelNormal.gameObject);
		DestroyImmediate(gameObject);
		
		if (m_delClose != null)
			m_delClose();
	}

	/// <summary>
	/// This is the only button handler that hides the popup, and only when m_delCommand is set.
	/// OnLater and OnYes leave closing to the delegate, which receives the popup instance.
	/// </summary>
	void OnNo()
	{
		SoundManager.Instance.PlayXButtonSound();
		if (m_delCommand == null)
			return;

		m_delCommand(this, false, false);
		Hide();
	}
	
	void OnLater()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if (m_delCommand == null)
			return;

		m_delCommand(this, true, false);
	}
	
	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if (m_delCommand == null)
			return;

		m_delCommand(this, false, true);
	}
	
	/// <summary>
	/// Loads the prefab from Resources and clones it. If the clone has no PopupEventCamera
	/// component, the clone is destroyed and null is returned.
	/// </summary>
	public static PopupEventCamera Instantiate()
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupEventCamera");
		GameObject dirlight = GameObject.Instantiate(obj) as GameObject;

		PopupEventCamera src = dirlight.GetComponent<PopupEventCamera>();
		if (null == src)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupEventCamera) -> GetComponent<PopupEventCamera>() fail");
			Destroy(dirlight);
			return null;
		}
		
		return src;
	}
	
	/// <summary>
	/// Keeps the current reel when its GameObject name already equals the data's model name.
	/// Otherwise it parks the old reel and loads the new one asynchronously. The callback parents,
	/// poses and layers the model only if a GameObject came back.
	/// </summary>
	void SetModelReel(string reelid)
	{
		ItemReelData data = GameData.GetItemReel(reelid);
		if (data == null)
		{
			if (D.L)
				Debug.LogError("SetModelReel data null. reel id : " + reelid);
			return;
		}
		string str = data.m_strReelModel;
		
		GameObject tempGO = null;
		if (m_goShopModelReel != null)
		{
			if (m_goShopModelReel.name == str)
				return;
			
			tempGO = m_goShopModelReel;
		}
		
		ItemLoader.LoadItem(this, str, delegate(ItemLoadResult result) {
				
				if (result.go)
				{
					m_goShopModelReel = result.go;
					m_goShopModelReel.transform.parent = m_tmShopModelReel;
					
					SetModelReelGoodPosition();
					
					UnityUtil.SetLayerRecursively(m_goShopModelReel, UnityLayer.ShopModel);
				}
				
			}, ItemLoader.ModelType.Reel);
		
		if (tempGO != null)
		{
			UnityUtil.SetLayerRecursively(tempGO, UnityLayer.Hide);
			m_goShopModelReelTemp = tempGO;
		}
	}
	
	/// <summary>
	/// The current rod's name is compared with the item id itself, not a model name. The load uses
	/// rodData.m_strModel, so rodData must not be null for the id.
	/// </summary>
	void SetModelRod(string id)
	{
		GameObject tempGO = null;
		if (m_goShopModelRod != null)
		{
			if (m_goShopModelRod.name == id)
				return;
			
			tempGO = m_goShopModelRod;
		}
		
		ItemRodData rodData = GameData.GetItemRod(id);
		
		ItemLoader.LoadItem(this, rodData.m_strModel, delegate(ItemLoadResult result) {
				
				if (result.go)
				{
					m_goShopModelRod = result.go;
					m_goShopModelRod.transform.parent = m_tmShopModelRod;
					
					SetModelRodGoodPosition();
					
					UnityUtil.SetLayerRecursively(m_goShopModelRod, UnityLayer.ShopModel);
				}
				
			}, ItemLoader.ModelType.Rod);
		
		if (tempGO != null)
		{
			UnityUtil.SetLayerRecursively(tempGO, UnityLayer.Hide);
			m_goShopModelRodTemp = tempGO;
		}
	}
	
	/// <summary>
	/// CreateModelLure reads the Temp slot before this method parks the outgoing lure. Reuse
	/// therefore only applies to a model parked by an earlier swap.
	/// </summary>
	void SetModelLure(string id)
	{
		GameObject tempGO = null;
		if (m_goShopModelLure != null)
		{
			if (m_goShopModelLure.name == id)
				return;
			
			tempGO = m_goShopModelLure;
		}
		
		m_goShopModelLure = CreateModelLure(id);
		m_goShopModelLure.transform.parent = m_tmShopModelLure;
		
		SetModelLureGoodPosition();
		
		UnityUtil.SetLayerRecursively(m_goShopModelLure, UnityLayer.ShopModel);
		
		if (tempGO != null)
		{
			UnityUtil.SetLayerRecursively(tempGO, UnityLayer.Hide);
			m_goShopModelLureTemp = tempGO;
		}
	}
	
	void SetModelLine(string id)
	{
		GameObject tempGO = null;
		if (m_goShopModelLine != null)
		{
			if (m_goShopModelLine.name == id)
				return;
			
			tempGO = m_goShopModelLine;
		}
		
		m_goShopModelLine = CreateModelLine(id);
		m_goShopModelLine.transform.parent = m_tmShopModelLine;
		
		SetModelLineGoodPosition();
		
		UnityUtil.SetLayerRecursively(m_goShopModelLine, UnityLayer.ShopModel);
		
		if (tempGO != null)
		{
			UnityUtil.SetLayerRecursively(tempGO, UnityLayer.Hide);
			m_goShopModelLineTemp = tempGO;
		}
	}
	
	/// <summary>
	/// Reuses the parked model if its name equals the requested model name. For example, if "X" is
	/// parked and "X" is requested, it is returned and the slot is cleared. If "Y" is requested
	/// instead, "X" is destroyed and a new model is created.
	/// </summary>
	GameObject CreateModelReel(string id)
	{
		ItemReelData data = GameData.GetItemReel(id);
		
		id = data.m_strReelModel;
		
		// 인게임과 동일한 컨셉
		if (m_goShopModelReelTemp != null)
		{
			if (m_goShopModelReelTemp.name == id)
			{
				GameObject goTemp = m_goShopModelReelTemp;
				m_goShopModelReelTemp = null;
				return goTemp;
			}
			
			Destroy(m_goShopModelReelTemp);
			m_goShopModelReelTemp = null;
		}
		
		GameObject go = GameData.CreateReel(data);
		
		return go;
	}
	
	GameObject CreateModelRod(string id)
	{
		// 인게임과 동일한 컨셉
		if (m_goShopModelRodTemp != null)
		{
			if (m_goShopModelRodTemp.name == id)
			{
				GameObject goTemp = m_goShopModelRodTemp;
				m_goShopModelRodTemp = null;
				return goTemp;
			}
			
			Destroy(m_goShopModelRodTemp);
			m_goShopModelRodTemp = null;
		}
		
		ItemRodData rodData = GameData.GetItemRod(id);
		
		GameObject go = GameData.CreateRod(rodData);
		
		return go;
	}
	
	GameObject CreateModelLure(string id)
	{
		// 인게임과 동일한 컨셉
		if (m_goShopModelLureTemp != null)
		{
			if (m_goShopModelLureTemp.name == id)
			{
				GameObject goTemp = m_goShopModelLureTemp;
				m_goShopModelLureTemp = null;
				return goTemp;
			}
			
			Destroy(m_goShopModelLureTemp);
			m_goShopModelLureTemp = null;
		}
		
		ItemBaitData lureData = GameData.GetItemLure(id);
		GameObject go = GameData.CreateLure(lureData);
		
		return go;
	}
	
	GameObject CreateModelLine(string id)
	{
		// 인게임과 동일한 컨셉
		if (m_goShopModelLineTemp != null)
		{
			if (m_goShopModelLineTemp.name == id)
			{
				GameObject goTemp = m_goShopModelLineTemp;
				m_goShopModelLineTemp = null;
				return goTemp;
			}
			
			Destroy(m_goShopModelLineTemp);
			m_goShopModelLineTemp = null;
		}
		
		ItemLineData lineData = GameData.GetItemLine(id);
		GameObject go = GameData.CreateLine(lineData);
		
		return go;
	}
	
	/// <summary>
	/// Mesh "msh_rod004" is raised to y 0.2658691 and gets its own rotation. Meshes 001 to 003 and
	/// any unlisted mesh share one pose. Every rod gets the same scale.
	/// </summary>
	void SetModelRodGoodPosition()
	{
		Transform tm = m_goShopModelRod.transform;
		
		string mesh_name = GameData.GetRodMeshName(tm);
		if (mesh_name == "msh_rod004")
		{
			tm.localPosition = new Vector3(0.0f, 0.2658691f, 0.0f);
	        tm.localRotation = Quaternion.Euler(273.8185f, 113.4075f, 304.1161f);
	        tm.localScale = new Vector3(13.42501f, 13.42500f, 13.425f);
		}
		else if (mesh_name == "msh_rod001" || mesh_name == "msh_rod002" || mesh_name == "msh_rod003")
		{
			tm.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	        tm.localRotation = Quaternion.Euler(273.2251f, 159.0724f, 258.5281f);
	        tm.localScale = new Vector3(13.42501f, 13.42500f, 13.425f);
		}
		else // 별도로 배치를 지정하지 않았다면
		{
			tm.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	        tm.localRotation = Quaternion.Euler(273.2251f, 159.0724f, 258.5281f);
	        tm.localScale = new Vector3(13.42501f, 13.42500f, 13.425f);
		}
	}
	
	void SetModelReelGoodPosition()
	{
		Mesh mesh = m_goShopModelReel.GetComponent<MeshFilter>().mesh;
		// Reading MeshFilter.mesh creates an instance whose name ends in " Instance". Stripping
		// that suffix leaves the asset name used in the checks below.
		string strMesh = mesh.name.Replace(" Instance", string.Empty);
		
		Transform tm = m_goShopModelReel.transform;
		if (strMesh == "msh_reel001")
		{
			tm.localPosition = new Vector3(0.0f, -0.005126f, 0.0f);
	        tm.localRotation = Quaternion.Euler(359.8224f, 149.5589f, 3.596307f);
	        tm.localScale = new Vector3(25.88697f, 25.88697f, 25.88697f);
		}
		else if (strMesh == "msh_reel002")
		{
			tm.localPosition = new Vector3(0.0f, -0.4191895f, 0.0f);
	        tm.localRotation = Quaternion.Euler(82.45776f, 317.2282f, 180f);
	        tm.localScale = new Vector3(25.88697f, 25.88697f, 25.88697f);
		}
		else if (strMesh == "msh_reel003")
		{
			tm.localPosition = new Vector3(0.0f, -0.03454588f, 0.0f);
	        tm.localRotation = Quaternion.Euler(13.6792f, 137.2282f, 2.216926f);
	        tm.localScale = new Vector3(25.88697f, 25.88697f, 25.88697f);
		}
		else if (strMesh == "msh_reel004")
		{
			tm.localPosition = new Vector3(-0.2340238f, -0.04211426f, 0.682495f);
	        tm.localRotation = Quaternion.Euler(30.10106f, 165.3172f, 3.551008f);
	        tm.localScale = new Vector3(25.88697f, 25.88697f, 25.88697f);
		}
		else // 별도로 배치를 지정하지 않았다면
		{
			// An unknown reel mesh is logged and reset to the identity pose with unit scale.
			if (D.L)
				Debug.LogError("SetModelReelGoodPosition: mesh_name = " + strMesh);
			tm.localPosition = Vector3.zero;
	        tm.localRotation = Quaternion.Euler(0f, 0f, 0f);
	        tm.localScale = Vector3.one;
		}
	}
	
	void SetModelLureGoodPosition()
	{
		Mesh mesh = m_goShopModelLure.GetComponent<MeshFilter>().mesh;
		string strMesh = mesh.name.Replace(" Instance", string.Empty);
		
		Transform tm = m_goShopModelLure.transform;
		if (strMesh == "msh_lure001")
		{
			tm.localPosition = new Vector3(0.0f, -0.3228759F, 0.0f);
	        tm.localRotation = Quaternion.Euler(5.606957f, 237.0225f, 6.434086f);
	        tm.localScale = new Vector3(16.78842F, 16.78842F, 16.78842f);
		}
		else if (strMesh == "msh_lure002")
		{
			tm.localPosition = new Vector3(0.0F, -0.1451416F, 0.0F);
	        tm.localRotation = Quaternion.Euler(359.4806f, 246.3369F, 1.7f);
	        tm.localScale = new Vector3(16.78842f, 16.78842F, 16.78842f);
		}
		else if (strMesh == "msh_lure003")
		{
			tm.localPosition = new Vector3(0.0F, 0.04797363F, 0.0F);
	        tm.localRotation = Quaternion.Euler(8.29151f, 250.1656F, -0.000514f);
	        tm.localScale = new Vector3(16.78842F, 16.78842F, 16.78842f);
		}
		else if (strMesh == "msh_lure004")
		{
			tm.localPosition = new Vector3(0.0F, 0.04797363F, 0.0F);
	        tm.localRotation = Quaternion.Euler(14.06943f, 250.1655F, -0.000522F);
	        tm.localScale = new Vector3(16.78842F, 16.78842F, 16.78842F);
		}
		else // 별도로 배치를 지정하지 않았다면
		{
			if (D.L)
				Debug.LogError("SetModelLureGoodPosition: mesh_name = " + strMesh);
			// Unknown lure meshes fall back to the identity pose, as reels do.
			tm.localPosition = Vector3.zero;
	        tm.localRotation = Quaternion.Euler(0f, 0f, 0f);
	        tm.localScale = Vector3.one;
		}
	}
	
	void SetModelLineGoodPosition()
	{
		// Lines have no per-mesh pose table and always get the identity pose under
		// m_tmShopModelLine.
		Transform tm = m_goShopModelLine.transform;
		// 별도로 배치를 지정하지 않았다면
		tm.localPosition = Vector3.zero;
        tm.localRotation = Quaternion.Euler(0f, 0f, 0f);
        tm.localScale = Vector3.one;
	}
	
	void OnDestroy()
	{
		// Cancels any icon request still pending for this component when it is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}
}

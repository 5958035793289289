/*
 * Shows a detail popup for one fish: a 3D model of the fish, rarity stars, map or habitat text,
 * the player's own best catch and the world best with the catcher's name and picture. After
 * Instantiate, which also runs Init, the caller sets m_delegateHide and m_delegateCommand and then
 * calls a Show overload. The overload that takes a fish ID fills in data from GameData, and
 * ShowDivisionfish rearranges the layout for a division fish. The full Show either uses the
 * division data directly or fetches records from the server, then calls _Show(true). _Show(true)
 * pushes the camera and runs ShowAfter, which loads the model and dims the main light. Hide undoes
 * this, and HideAfter finally calls m_delegateHide and destroys the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupFishBookInfoCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupFishBookInfoCamera popup);
	public DelegateHide		m_delegateHide;

	public delegate void DelegateCommand(PopupFishBookInfoCamera popup, bool yes);
	public DelegateCommand	m_delegateCommand;

	public Camera		m_cameraPopup;

	public UIPanel		m_panel;
	public Transform	m_tmFishPosDummy;

	public SpriteText	m_textTitle;
	// Type : Button
	public UIButton		m_btnClose;
	public SpriteText	m_textClose;

	public SpriteText	m_textBestTitle;
	public SpriteText	m_textBestLength;
	public TextMesh		m_textBestUserName;
	public SpriteText	m_textBestGotFishDate;

	public SpriteText	m_textMapInfoTitle;
	public SpriteText	m_textMapInfo;

	public SpriteText	m_textMyBestRecordTitle;
	public SpriteText	m_textMyBestRecord;
	public SpriteText	m_textMyGotFishDate;

	public SpriteRoot	m_imgBlack;

	public UIScrollList	m_sclMapInfo;

	public PackedSprite[]	m_arrStar;
	public PackedSprite[]	m_arrRainbowStar;

	public Transform	m_tmStars;
	public Transform	m_tmRainbowStars;
	public Transform	m_tmFishBG;

	public GameObject	m_objBestUserPicture;

	/// <summary>
	/// The fish model instance created in ShowAfter. Each new show, each hide and OnDestroy
	/// destroys it.
	/// </summary>
	private GameObject	m_objFish;

	private string		m_strFishId;
	private string		m_strPrefabId;
	private string		m_strMapInfo;
	/// <summary>
	/// The scene object named MainLight, which ShowAfter switches off while the popup is open. Hide
	/// switches it back on.
	/// </summary>
	private GameObject 	m_objMainLight = null;

	/// <summary>
	/// When true, the full Show skips the server request and fills the best length from
	/// m_divisionFishData.
	/// </summary>
	private bool		m_isDivisionFish = false;
	private UserDivisionData.DivisionFishData	m_divisionFishData;
    public PackedSprite m_imgBGBase;
    public Transform m_tmLineUnder, m_tmTop, m_tmBottom, m_tmBestUser;
	[HideInInspector]
	public bool			m_bDefaultSound = false;

	#region TimeAnimtion
	private TimeAnimation	m_aniBlack;

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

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
	#endregion

	#region IPopupCamera
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}
	public void OnEscape()
	{
		if (D.L) Debug.Log ("OnEscape");

		OnNo ();
	}
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);
	}
	/// <summary>
	/// Cleans up the fish model and the best-user picture in case the popup is destroyed without
	/// going through Hide.
	/// </summary>
	void OnDestroy()
	{
		if (m_objFish != null)
		{
			Destroy (m_objFish);
		}
		if (m_objBestUserPicture != null)
		{
			Destroy (m_objBestUserPicture);
		}
		m_objFish = null;
		m_objBestUserPicture = null;
	}
	#endregion

	#region Init Function. - appear only once
	/// <summary>
	/// Called once by Instantiate. The backdrop animation only exists after this runs.
	/// </summary>
	private void Init()
	{
		UnityUtil.SetResize3x3(this);
		
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);

		Localization.ResizeToSinglelineLocalizeText(m_textBestTitle, "#TotalBestRecord");
		Localization.SetSpriteText(m_textMyBestRecordTitle, "#MyBestRecord");
		Localization.SetSpriteText(m_textMapInfoTitle, "#FishMapInfo");
		m_textClose.LocalizedText = "#ButtonOK";
	}
	#endregion
	
	private void Update()
	{
		// m_aniBlack is created only in Init, so this check covers any frame that runs before
		// Init.
		if (m_aniBlack != null)
		{
			m_aniBlack.Update();
		}
	}
	
	#region UIButton Control Function.
	// OK, Cancel Button Call This Function.
	void OnYes()
	{
		// Both handlers report the choice through m_delegateCommand, which must be set, and then
		// play their own sound. Neither one hides the popup; that only happens through Hide.
		m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_bDefaultSound = true;
	}
	void OnNo()
	{
		m_delegateCommand(this, false);
		SoundManager.Instance.PlayXButtonSound();
		m_bDefaultSound = true;
	}
	#endregion
	
	/// <summary>
	/// Looks up the model, rarity and habitat from GameData. The fish name it fetches is not passed
	/// on.
	/// </summary>
	public void Show(string strFishId, bool bGotFish)
	{
		string fishName = Localization.Get(strFishId);
		
		FishData data = GameData.GetFish(strFishId);
		string strPrefabId = data.m_strModel;
		int iRarity = data.m_iRareRate;
		string strMapInfo = data.m_strHabitat;
		
		// Uses a fixed fish scale of 63 for normal fish; ShowDivisionfish passes its own scale
		// instead.
		Show(strFishId, strPrefabId, strMapInfo, bGotFish, 63, iRarity);
	}

	/// <summary>
	/// Before showing, sets the background height to 105 and moves the fish background, stars,
	/// best-record texts, line and top anchor down by 10 units. The bottom anchor moves up by 10.
	/// These shifts are relative to the current positions.
	/// </summary>
	public void ShowDivisionfish(UserDivisionData.DivisionFishData fishData, string fishId, string prefabId, string strMapInfo, bool bGotBossFish, float fFishScale, int iRarity)
	{
		m_isDivisionFish = true;
		m_divisionFishData = fishData;
        m_imgBGBase.height = 105f;
        TransformUtil.LocalPositionY(m_tmFishBG.transform, m_tmFishBG.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_tmStars.transform, m_tmStars.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_tmRainbowStars.transform, m_tmRainbowStars.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_textBestTitle.transform, m_textBestTitle.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_textBestLength.transform, m_textBestLength.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_tmLineUnder.transform, m_tmLineUnder.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_tmTop.transform, m_tmTop.transform.localPosition.y - 10f);
        TransformUtil.LocalPositionY(m_tmBottom.transform, m_tmBottom.transform.localPosition.y + 10f);

        // A division fish shows only today's best, so the personal record, the scrolling map info
        // and the best-user block are hidden.
        m_textMyBestRecordTitle.gameObject.SetActive(false);
		m_textMyBestRecord.gameObject.SetActive(false);
		m_sclMapInfo.gameObject.SetActive(false);
        m_tmBestUser.gameObject.SetActive(false);
	
		Show(fishId, prefabId, strMapInfo, bGotBossFish, fFishScale, iRarity);
	}

    /// <summary>
    /// Stores the IDs and habitat text that ShowAfter reads, and resets every record field to a
    /// placeholder. Fields that get no data from the server therefore show "---" or stay blank.
    /// </summary>
    public void Show(string fishId, string prefabId, string strMapInfo, bool bGotBossFish, float fFishScale, int iRarity)
    {
        m_strFishId = fishId;
        m_strPrefabId = prefabId;
        m_strMapInfo = strMapInfo;
        
        m_textMyBestRecord.Text = "---";
        m_textMyGotFishDate.Text = string.Empty;
        
        m_textBestUserName.text = string.Empty;
        m_textBestLength.Text = "---";
        m_textBestGotFishDate.Text = string.Empty;
        // The picture's parent stays hidden until the world best user's profile texture arrives.
        m_objBestUserPicture.transform.parent.gameObject.SetActive(false);
        
        SReqTopFishRecord req = new SReqTopFishRecord();
        req.m_strFishID = fishId;
        if (m_isDivisionFish == true)
        {
            m_textBestTitle.LocalizedText = "#TodayBest";
            m_textBestLength.Text = Localization.GetLengthOfFish(m_divisionFishData.m_fFishLen);
			
            _Show(true, bGotBossFish, fFishScale, iRarity);
        }
        else
        {
            // Input stays locked and the loading indicator stays up until the server reply comes
            // back, whether it succeeds or fails.
            PluginManager.Instance.ShowLoading();
            UIManager.SafeLockInput();
            PhpManager.Instance.SendSimple(req, delegate(bool success, SResTopFishRecord res)
            {
                PluginManager.Instance.HideLoading();
                UIManager.SafeUnlockInput();
                if (success == false)
                {
                    PopupCamera.ShowSimpleProtocolErrorMsg(res);
                    // On a failed request the error message is shown and Hide runs, so the popup
                    // never appears.
                    Hide();
                    return;
                }

                //	Length.
                //	Date.
                if (res.m_fMyBestFishLength > 0)
                {
                    m_textMyBestRecord.Text = Localization.GetLengthOfFish(res.m_fMyBestFishLength);
                    m_textMyGotFishDate.Text = Localization.GetShortDate(res.m_dateMyBest);
                    
                    Vector3 pos = m_textMyBestRecord.transform.localPosition;
                    // Places the date right after the record text, 2 units past its width, at a
                    // fixed y of -2.15. For example, a record at x 10 with width 30 puts the date
                    // at x 42.
                    pos.x += m_textMyBestRecord.TotalWidth + 2;
                    pos.y = -2.15f;		// Bottom
                    m_textMyGotFishDate.transform.localPosition = pos;
                }
                else
                {
                    m_textMyBestRecord.Text = "---";
                    m_textMyGotFishDate.Text = string.Empty;
                }
                
                if (res.m_fWorldBestFishLength > 0)
                {
					List<long> ids = new List<long>();
					ids.Add(res.m_nWorldBestHubUID);

					// The world best is filled in only after both the user lookup and the profile
					// picture request succeed. If the lookup fails, the world best stays as its
					// placeholder.
					Hub2Manager.Instance.Request_users(ids, (success2, users2)=>
					{
						if (success2 == false)
                    	{
							return;
						}
                    
                        PictureManager.Instance.RequestProfile(res.m_nWorldBestHubUID,
                            delegate(Texture tex)
                            {
                                // The picture can arrive after the popup has been hidden, because
                                // _Show(false) nulls this field. In that case nothing is updated.
                                if (m_objBestUserPicture != null)
                                {
                                    m_textBestLength.Text = Localization.GetLengthOfFish(res.m_fWorldBestFishLength);
                                    m_textBestGotFishDate.LocalizedText = Localization.GetShortDate(res.m_dateWorldBest);
                                    m_objBestUserPicture.transform.parent.gameObject.SetActive(true);
                                    m_objBestUserPicture.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
									m_textBestUserName.text = Hub2Manager.Instance.GetHub2DisplayName(res.m_nWorldBestHubUID);
                                }
                            }
                        );
                    }
                    );
                }
                
                // The popup opens as soon as the record reply arrives. The world best user's
                // details fill in later, when their requests complete.
                _Show(true, bGotBossFish, fFishScale, iRarity);
            }
			);
        }
    }
	
	/// <summary>
	/// Turns the main light back on before starting the hide path. The arguments after false are
	/// not used when hiding.
	/// </summary>
	public void Hide()
	{
		if (m_objMainLight != null)
		{
			m_objMainLight.SetActive(true);
		}
		_Show(false, false, 40, -1);
	}
	
	private void ShowItemDetail(string strId)
	{
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(strId);
	}
	
	private void _Show(bool show, bool bGotBossFish, float fFishScale, int iRarity)
	{
		// These only log. OnYes, OnNo and HideAfter still call the delegates directly.
		if(m_delegateHide == null && D.L)
			Debug.LogError("link is null");
		if(m_delegateCommand == null && D.L)
			Debug.LogError("link is null");

		if (show == true)
		{
			PopupCameraManager.Push(this, GetType().ToString());
			
			StartCoroutine(ShowAfter(bGotBossFish, fFishScale, iRarity));
		}
		else
		{
			// Destroys the best-user picture on hide, so any late profile callback sees null and
			// skips its update.
			Destroy (m_objBestUserPicture);
			m_objBestUserPicture = null;
			if (m_objFish != null)
			{
				Destroy (m_objFish);
				m_objFish = null;
			}
			PopupCameraManager.Pop(this);

			StartCoroutine(HideAfter());
		}
	}
	
	private IEnumerator ShowAfter(bool bGotBossFish, float fFishScale, int iRarity)
	{
		// Waits one frame before building the view, then removes any fish model left from an
		// earlier show.
		yield return null;
		
		if (m_strPrefabId == null || m_strPrefabId == string.Empty)
		{
			if (D.L) Debug.LogError("fish path error!");
			yield return null;
		}
		
		if (m_objFish){
			Destroy(m_objFish);
			m_objFish = null;
		}
		
		//set stars
		if (GameData.IsNamedFish(m_strFishId)){
			// Named fish show the rainbow star row and other fish show the normal one. Only the
			// active row's stars are set.
			m_tmStars.gameObject.SetActive(false);
			m_tmRainbowStars.gameObject.SetActive(true);
			
			for (int i = 0; i < m_arrRainbowStar.Length; ++i){
				// The first iRarity stars are shown and the rest are hidden. With iRarity 3 and
				// five stars, stars 0 to 2 are visible and 3 and 4 are not.
				if (i < iRarity){
					UnityUtil.SetLayerRecursively(m_arrRainbowStar[i], UnityLayer.Show_NoInput);
				}
				else{
					UnityUtil.SetLayerRecursively(m_arrRainbowStar[i], UnityLayer.Hide);
				}
				m_arrRainbowStar[i].PauseAnim();
			}
		}
		else{
			m_tmStars.gameObject.SetActive(true);
			m_tmRainbowStars.gameObject.SetActive(false);
			
			for (int i = 0; i < m_arrStar.Length; ++i){
				if (i < iRarity){
					UnityUtil.SetLayerRecursively(m_arrStar[i], UnityLayer.Show_NoInput);
				}
				else{
					UnityUtil.SetLayerRecursively(m_arrStar[i], UnityLayer.Hide);
				}
				m_arrStar[i].PauseAnim();
			}
		}
		
		FishData data = GameData.GetFish (m_strFishId);
		// The model loads asynchronously, so the rest of the show (text, backdrop, panel, sound,
		// light) happens only inside this callback.
		FishLoader.LoadFish(data, result =>
		{
			UnityEngine.Object obj = result.go;
			if(obj == null && D.L) Debug.LogWarning("obj error. m_strPrefabId : " + m_strPrefabId);
			
			// Positions the dummy that the fish is parented to at (1, -3, -20) before the model is
			// placed under it.
			TransformUtil.LocalPositionX(m_tmFishPosDummy, 1f);
			TransformUtil.LocalPositionY(m_tmFishPosDummy, -3f);
			TransformUtil.LocalPositionZ(m_tmFishPosDummy, -20f);
			m_objFish = Instantiate(obj) as GameObject;
			m_objFish.transform.parent = m_tmFishPosDummy;
			
			// Set animation and transform.
			Animation anim = null;
			Renderer r = null;
			UnityUtil.SetFishUITransform(data, m_objFish, out anim, out r);
			
			if (anim != null)
			{
				// The swim clip loops at 0.7 speed.
				anim.Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
				anim[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
				anim[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.7f;
			}

			//gray shader
			if (r != null && bGotBossFish == false)
			{
				// A fish the player has not caught has its renderer's shader replaced by the one
				// loaded from Shader/Black.
				r.material.shader = Resources.Load("Shader/Black") as Shader;
			}

			
			m_textMapInfo.LocalizedText = m_strMapInfo;
			m_sclMapInfo.ScrollPosition = 0; // go to top position when popup appears
			
			m_aniBlack.Show(true);
			
			m_panel.BringIn();
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

			// dim the lights
			m_objMainLight = GameObject.Find("MainLight");
			// The light is found by name each time. If it is missing, only an error is logged and
			// Hide has nothing to turn back on.
			if(m_objMainLight != null)
			{
				m_objMainLight.SetActive(false);	
			}
			else
			{
				if(D.L) Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>Not Found!");
			}
		}
		);
	}
	
	/// <summary>
	/// Waits one frame after Pop, dismisses the panel and fades the backdrop, then reports to
	/// m_delegateHide and destroys the whole popup.
	/// </summary>
	private IEnumerator HideAfter()
	{
		yield return null;
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		m_delegateHide(this);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Loads the prefab from Resources and instantiates it. If the load fails or the component is
	/// missing, null is returned; otherwise Init runs before the popup is handed back.
	/// </summary>
	public static PopupFishBookInfoCamera Instantiate()
	{
		UnityEngine.Object res = Resources.Load("UI/PopupPanel/PopupFishBookInfoCamera");
		if (null == res)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupFishBookInfoCamera) fail");
			return null;
		}
		
		GameObject obj = GameObject.Instantiate(res) as GameObject;
		PopupFishBookInfoCamera popup = obj.GetComponent<PopupFishBookInfoCamera>();
		if (null == popup)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupFishBookInfoCamera) -> GetComponent<PopupFishBookInfoCamera>() fail");
			Destroy(obj);
			return null;
		}
		popup.Init();
		return popup;
	}
}

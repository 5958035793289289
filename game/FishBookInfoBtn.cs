/*
 * Drives one fish-book slot button. Init classifies the fish id as a real fish, an empty slot
 * ("0") or a coming-soon slot ("x"), then sets layers, tint and content to match. For a real fish
 * it scans the user's fishing records to choose between the fish name and "???", loads a
 * silhouette asynchronously and, when a record exists, adds a grade mark. A click either opens a
 * notice popup for coming-soon slots or passes the id and the caught flag to the delegate given to
 * Init, so Init must run before any click.
 */
using UnityEngine;
using System;

public class FishBookInfoBtn : MonoBehaviour {
	public UIButton			m_btn;
	public SpriteRoot		m_imgBg;
	public SpriteRoot		m_imgCover;
	public SpriteText		m_textFishName;
	public GameObject		m_objComingSoon;
		
	GameObject				m_objGradeMark;
	
	Vector3					m_vGradePos = new Vector3(10f, 8f, -0.1f);
	bool					m_bGotFish = false;
		
	string					m_strFishId;
	BtnType					m_eBtnType;

	PopupCamera				m_popupComingSoon;
	
	public DelegateRequestFishInfo m_delRequestFishInfo;
	public enum BtnType {
		Fish,
		NoFish,
		ComingSoon,
	}
	
	public delegate void DelegateRequestFishInfo(string strFishId, bool bGotFish);
		
	void Start() {
	}

	void Update() {
	}
	
	public void Init(string strFishId, DelegateRequestFishInfo delRequestFishInfo) {
		m_btn.scriptWithMethodToInvoke = this;
		m_delRequestFishInfo = delRequestFishInfo;
		
		m_strFishId = strFishId;
		// Both compares ignore case, so "X" also yields ComingSoon; any other id is treated as a
		// real fish.
		m_eBtnType = GetButtonType(strFishId);
		
		switch ( m_eBtnType )
		{
		case BtnType.Fish:
			m_btn.controlIsEnabled = true;
			UnityUtil.SetLayerRecursively(m_objComingSoon, GUICamera.CashShopLayer);
			m_imgBg.Color = Color.white;
			
			AddFishIcon(m_strFishId);
			break;
		case BtnType.NoFish:
			m_btn.controlIsEnabled = true;		
			UnityUtil.SetLayerRecursively(gameObject, GUICamera.CashShopLayer);		
			break;
		case BtnType.ComingSoon:			
			m_btn.controlIsEnabled = true;		
			UnityUtil.SetLayerRecursively(m_imgCover.gameObject, GUICamera.CashShopLayer);
			UnityUtil.SetLayerRecursively(m_objComingSoon, GUICamera.UILayer);
			
			// A half-grey tint marks the coming-soon slot; the Fish case sets the background back
			// to white.
			m_imgBg.Color = new Color(0.5f, 0.5f, 0.5f, 1f);
			break;
		}
	}
	
	public void	SetButtonScript() {
		UnityUtil.SetButtonScript(this);
	}
	
	public bool GetGotFishState() {
		return m_bGotFish;
	}
	
	BtnType GetButtonType(string strFishId) {
		if( String.Compare(strFishId, "0", true) == 0 ) {
			return BtnType.NoFish;
		}
		else if( String.Compare(strFishId, "x", true) == 0 ) {
			return BtnType.ComingSoon;
		}
		return BtnType.Fish;
	}
	
	bool AddFishIcon(string strFishId) {
		bool bGotFish = false;
		m_bGotFish = false;
		
		GameObject objFish = null;
		
		Transform tmFish = null;
		
		FishingRecord record = null;
		
		// The name is fetched up front because it fills the label for caught fish and also drives
		// the resize below, even when "???" is shown.
		string strLocalFishName = Localization.Get(strFishId); 
		foreach( FishingRecord f in UserInfo.Data.m_listRecord ) {
			if( String.Compare(f.m_strFishID, strFishId, true) == 0 ) {
				bGotFish = true;
				m_bGotFish = true;
				record = f;
				break;
			}
		}
		m_textFishName.characterSize = 4f;
		m_textFishName.lineSpacing = 1.2f;
		if( m_bGotFish ) {
			m_textFishName.LocalizedText = strLocalFishName;
		}
		else {			
			m_textFishName.LocalizedText = "???";
		}
		
		// When the resize helper returns true, non-Korean text tightens its line spacing from 1.2
		// to 0.9.
		bool bResult = Localization.ResizeMultilineLocalizedText(m_textFishName, strLocalFishName);
		if( bResult ) {
			if( Localization.IsKO == false )  {
				m_textFishName.lineSpacing = 0.9f;
			}
		}
		
		// Cancels any silhouette request still pending for this component before issuing a new
		// one; OnDisable does the same.
		FishLoader.CancelLoadSilhouette(this);		
		
		FishLoader.LoadSilhouette(this, strFishId, delegate(SilhouetteLoadResult result)
		{
			// A missing silhouette falls back to a fixed prefab loaded from Resources.
			if (result.go == null)
			{
				if (D.L) {				
					Debug.LogWarning("o is null! strFish : " + result.id);
				}
				result.go = Resources.Load("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
			}
			
			objFish = GameObject.Instantiate(result.go);
			
			string strShader = string.Empty;
			// m_bGotFish is set before the load starts, so the callback sees the record scan's
			// result: uncaught fish get the silhouette shader.
			if( !m_bGotFish ) {
				strShader = "Custom/FishSilhouette";
			}
			else {
				strShader = "Custom/Transparent";
			}				
			MeshRenderer renderer = objFish.GetComponentInChildren<MeshRenderer>();
			renderer.material.shader = Shader.Find(strShader);			
			
			UnityUtil.SetLayerRecursively(objFish.transform, GUICamera.BackgroundLayer);
			
			tmFish = objFish.transform;		
			tmFish.parent = m_imgBg.transform;		
			tmFish.localPosition = new Vector3(0f, 0f, -0.1f);						
			
			// These two ids keep full scale; every other model is shrunk to 0.8.
			if( result.id == "Fi_0018_01" || result.id == "Fi_0004_01" ) {
				tmFish.localScale = Vector3.one ;
			}
			else {
				tmFish.localScale = new Vector3(0.8f, 0.8f, 0.8f);				
			}
		}, false);	
		
		// record is non-null only when the scan found a match, so uncaught fish get no grade mark.
		if( record != null ) {
			AddGradeMark(record);
		}
		
		return bGotFish;
	}
	
	private void AddGradeMark(FishingRecord record) {
		// This guard stops a second Init on the same button from stacking another grade mark.
		if( m_objGradeMark != null )
		{
			return;
		}
		
		m_objGradeMark = UnityUtil.LoadGradeMark(m_imgBg.transform, m_vGradePos);

		int gradeIndex = GameData.GetFishGrade(record);
		GradeMark gradeMark = m_objGradeMark.GetComponent<GradeMark>();
		
		gradeMark.SetGrade(gradeIndex);
	}
	
	void OnFishInfo() {
		if( PopupFishBookCamera.Instance.m_bBlockSubList ) {
			return;
		}
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		if( m_eBtnType == BtnType.ComingSoon) {
			if( m_popupComingSoon == null ) {
				m_popupComingSoon = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#FishbookComingSoon", null);
			}
		}
		else {
			m_delRequestFishInfo(m_strFishId, m_bGotFish);
		}		
	}

	void OnDisable() {
		FishLoader.CancelLoadSilhouette(this);
	}
}

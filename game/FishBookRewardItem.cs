/*
 * Displays one reward slot of a fish book for a given grade. Init stores the grade and book data,
 * then loads the reward icon, name, count and grade mark asynchronously. SetRewardState switches
 * the slot among disabled, claimable and completed looks by moving parts between layers,
 * recolouring text and tinting the count material. The static Instantiate pulls the prefab from
 * ObjectPool and attaches it under a parent.
 */
using UnityEngine;

public class FishBookRewardItem : MonoBehaviour {	
	public UIButton			m_btnReward;
	
	public GameObject		m_objActiveBtn;
	
	public GameObject		m_objActiveBtnCover;
	
	public GameObject		m_objInactiveBtn;
	
	public UIPanel			m_stampPanel;
	
	public SpriteText		m_textRewardBtnName;
	
	public SpriteText		m_textRewardItemName;
	
	public SpriteText		m_textRewardItemCount;
	
	GameObject				m_objRewardGrade;
	GameObject				m_objRewardIcon;
		
	/// <summary>
	/// This material is captured in the icon-load callback, and SetRewardState writes its colours,
	/// so a state change relies on that callback having run.
	/// </summary>
	Material				m_mtrlItemCountText;
	
	SpriteRoot				m_imgReward;
	GradeMark				m_gradeMarkScript;
	
	FishBookRewardUIState	m_eRewardUIState;
	
	FishBookData 			m_data;
	
	PopupFishBookTipCamera 	popupTip;
		
	int						m_iGrade;
	
	/// <summary>
	/// Shared text colours: brown for active states, dark grey for disabled.
	/// </summary>
	private static Color Color_Brown = new Color(0.29f, 0.16f, 0.02f);
	private static Color Color_Gray = new Color(0.2f, 0.2f, 0.2f); 
	
	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void Init(int grade, FishBookData data) {
		m_iGrade = grade;
		m_data = data;
		
		SetRewardIcon();
	}
	
	public void SetRewardState(FishBookRewardUIState eState) {
		// Only the Disable state sets this, and at the end it selects the grey palette for the
		// count text.
		bool bDisable = false;
		
		m_eRewardUIState = eState;
		
		switch( m_eRewardUIState ) {
			case FishBookRewardUIState.Disable:
				bDisable = true;
				UnityUtil.SetLayerRecursively(m_stampPanel.transform, GUICamera.CashShopLayer);				
				m_textRewardItemName.Color = Color_Gray;
				
				if( m_imgReward != null ) {
					// The icon is tinted only once it has loaded; before that m_imgReward is null
					// and the tint is skipped.
					m_imgReward.Color = new Color(0.45f, 0.45f, 0.45f, 1);			
				}
				
				UnityUtil.SetLayerRecursively(m_textRewardBtnName, GUICamera.CashShopLayer)	;	
				UnityUtil.SetLayerRecursively(m_objInactiveBtn, GUICamera.BackgroundLayer);						
				UnityUtil.SetLayerRecursively(m_objActiveBtn, GUICamera.CashShopLayer)	;	
				UnityUtil.SetLayerRecursively(m_objActiveBtnCover, GUICamera.CashShopLayer)	;
				m_btnReward.transform.localScale = Vector3.one;
				break;
			case FishBookRewardUIState.Enable:
				bDisable = false;
				
				UnityUtil.SetLayerRecursively(m_stampPanel.transform, GUICamera.CashShopLayer);	
				m_textRewardBtnName.LocalizedText = Localization.Get("#QuestGetReward");			
				m_textRewardBtnName.Color = Color_Brown;
				m_textRewardItemName.Color = Color_Brown;		
				UnityUtil.SetLayerRecursively(m_textRewardBtnName, GUICamera.BackgroundLayer);	
				UnityUtil.SetLayerRecursively(m_objActiveBtnCover, GUICamera.BackgroundLayer);
				UnityUtil.SetLayerRecursively(m_objActiveBtn, GUICamera.BackgroundLayer);
				UnityUtil.SetLayerRecursively(m_objInactiveBtn, GUICamera.CashShopLayer);							
				break;
			case FishBookRewardUIState.Complete:
				bDisable = false;
				
				// Complete is the only state that moves the stamp panel to BackgroundLayer; the
				// other two send it to CashShopLayer.
				UnityUtil.SetLayerRecursively(m_stampPanel.transform, GUICamera.BackgroundLayer);
				m_textRewardBtnName.LocalizedText = Localization.Get("#RewardComplete");					
				
				m_textRewardBtnName.Color = Color_Brown;
				m_textRewardItemName.Color = Color_Brown;		
				UnityUtil.SetLayerRecursively(m_objActiveBtn, GUICamera.BackgroundLayer);
				UnityUtil.SetLayerRecursively(m_objInactiveBtn, GUICamera.CashShopLayer);
				UnityUtil.SetLayerRecursively(m_objActiveBtnCover, GUICamera.CashShopLayer)	;
				
				UnityUtil.SetLayerRecursively(m_stampPanel.transform, GUICamera.BackgroundLayer);
				m_btnReward.transform.localScale = Vector3.one;
				break;
		}
		
		if( bDisable ) {					
			m_mtrlItemCountText.SetColor("_Color", new Color(0.847f, 0.847f, 0.847f));
			m_mtrlItemCountText.SetColor("_OutlineColor", new Color(0.368f, 0.368f, 0.368f));				
		}
		else {			
			m_mtrlItemCountText.SetColor("_Color", Color.white);	
			m_mtrlItemCountText.SetColor("_OutlineColor", new Color(0.28f, 0.16f, 0.01f));	
		}
		
		// Refits the button label to a two-line layout after any state has changed its text.
		Localization.ResizeToCustomLineLocalizedText(m_textRewardBtnName, m_textRewardBtnName.Text, 2);
	}
	
	private void SetRewardIcon() {
		Transform tmRewardIcon = null;
		
		Object o = null;
		
		string strItemId = null;
		
		int iItemCnt = 0;
		
		// Looks up the reward item id and count for this book and grade.
		FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iGrade, out strItemId, out iItemCnt);
		
		// Destroys the icon left by an earlier Init so reloading does not put a second icon under
		// the button.
		if( m_objRewardIcon != null ) {			
			UnityUtil.DestroyIcon(m_objRewardIcon);
			m_objRewardIcon = null;					
			m_imgReward = null;
		}
		
		ItemLoader.LoadIcon(this, strItemId, delegate (IconLoadResult result) {
			m_objRewardIcon = result.go;
					
			if( m_objRewardGrade == null ) {			
				if( D.L ) {
					Debug.Log("Load Icon fail. ID=" + strItemId);
				}			
				// The grade mark is created once and then reused. It sits at 47% of the button
				// size, so a 40 by 30 button puts it at (18.8, 14.1).
				m_objRewardGrade = UnityUtil.LoadGradeMark(m_btnReward.transform, 
																new Vector3(m_btnReward.width * 0.47f, m_btnReward.height * 0.47f, -0.2f));

				m_gradeMarkScript = m_objRewardGrade.GetComponent<GradeMark>();
			}			
			
			m_gradeMarkScript.SetGrade(m_iGrade);		
			
			m_imgReward = m_objRewardIcon.GetComponent<SpriteRoot>();
			if( m_imgReward == null && D.L) 
			{
				Debug.LogError("reward icon null");
			}
			
			tmRewardIcon = m_objRewardIcon.transform;
			tmRewardIcon.parent = m_btnReward.transform;		
			tmRewardIcon.localPosition = new Vector3(0, 0.4f, -0.1f);
			tmRewardIcon.localScale = new Vector3(0.8f, 0.8f, 0.8f);				
						
			UnityUtil.ResizeIcon(m_objRewardIcon, 24);
			
			m_textRewardItemName.characterSize = 3.8f;
			m_textRewardItemName.LocalizedText = Localization.Get(strItemId);
			// A count of 3 shows as "x3".
			m_textRewardItemCount.Text = "x" + iItemCnt;
			
			if( m_textRewardItemCount.gameObject) {
				// Renderer.material gives this renderer its own material instance, so later colour
				// changes affect only this item's count text.
				m_mtrlItemCountText = m_textRewardItemCount.gameObject.GetComponent<Renderer>().material;
			}
		
			Localization.ResizeMultilineLocalizedText(m_textRewardItemName, m_textRewardItemName.Text);						
			
			UnityUtil.ScanChildrenOfUIListItem(m_objRewardIcon);
		}, true);
	}
	
	public static FishBookRewardItem Instantiate(string id, Transform tmParent)
	{
		// The pool is asked for the prefab by id and path. A null result yields null, and a prefab
		// without this component is destroyed before null is returned.
		GameObject obj = ObjectPool.Instantiate(id, "UI/FishBookPanel/FishBookRewardItem");
		
		if( obj == null ) {
			if( D.L ) {
				Debug.LogError("Resources.Load(FishBookRewardItem) -> GetComponent<FishBookRewardItem>() fail");
			}
			return null;
		}
		
		FishBookRewardItem script = obj.GetComponent<FishBookRewardItem>();
		if( null == script )
		{
			if( D.L ) {
				Debug.LogError("Resources.Load(FishBookRewardItem) -> GetComponent<FishBookRewardItem>() fail");
			}
			
			Destroy(obj);
			return null;
		}
			
		// Scale and position are reset after parenting so the item sits at the parent's origin at
		// unit scale.
		obj.transform.parent = tmParent;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		return script;
	} // Instantiate
}

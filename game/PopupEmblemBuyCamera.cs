/*
 * Asks the player to confirm buying a list of guild emblem parts. Show registers the popup with
 * PopupCameraManager, stores the list and refreshes the icons and price totals. One frame later it
 * fades in the dim background and brings in the panel. OnYes checks the totals against guild gold
 * and user cash and shows a shortage popup if either is too low; otherwise it builds and sends one
 * purchase request, and a successful response hides the popup. Hide unregisters the popup at once;
 * the next frame it dismisses the panel, fades out, runs m_delegateHide and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEmblemBuyCamera : MonoBehaviour, IPopupCamera
{
	const float EMBLEM_LIST_SIZE = 15.0f;

	public delegate void DelegateHide();
	
	Camera m_Camera = null;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public SpriteText m_textTitle;
	public SpriteText m_textBottomBtn;
	public Transform m_tmEmblemItemsParent;
	public GameObject[] m_arrEmblemBG;
	public SpriteText m_textBuyItem;

	public DelegateHide m_delegateHide = () => {};


	/// <summary>
	/// Filled in Awake with one sprite per m_arrEmblemBG entry, in the same order, so index i of
	/// both lists refers to the same slot.
	/// </summary>
	List<PackedSprite> m_listEmblemSprite = new List<PackedSprite>();
	List<EmblemPartData> m_listPartDataToBuy = new List<EmblemPartData>();

	private long m_nGuildGold = 0;
	private int m_iCash = 0;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public Camera GetCamera()
	{
		if (m_Camera == null)
			m_Camera = GetComponent<Camera>();

		return m_Camera;
	}
	
	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape"); } else { }
		OnClose();
	}

	void OnClose()
	{
		if (D.L) { Debug.Log("OnClose"); } else { }
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	
	/// <summary>
	/// Anitmation BG(Visible -> Normal -> Hide)
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		// Alpha is half the animation value, so the background is at most 50% opaque. BeginShow
		// resizes it to 1.1 times full size before showing it, and EndHide deactivates it.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		if ( TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	

	void Awake()
	{
		foreach ( GameObject go in m_arrEmblemBG )
		{
			Transform tm = UnityUtil.FindTransform(go.transform, "Parts");
			PackedSprite ps = tm.gameObject.AddComponent<PackedSprite>();
			ps.SetSize(EMBLEM_LIST_SIZE, EMBLEM_LIST_SIZE);
			m_listEmblemSprite.Add(ps);
		}
		
		// BG 애니메이션 설정
		m_aniBlack = new TimeAnimation (0.2f, new TimeAnimation.DelegateAni (DelegateAniBlack));
		m_aniBlack.HideJust (); 

		// 텍스트 세팅
		m_textTitle.LocalizedText = "#Guild_Emblem_Buy";
		m_textBottomBtn.LocalizedText = "#ButtonOK";
	}
	
	void Update()
	{
		m_aniBlack.Update ();
	}

	/// <summary>
	/// RefreshUI.
	/// </summary>
	void RefreshUI()
	{
		int dataCount = m_listPartDataToBuy.Count;
		// At most four parts get icons and count toward the totals, which requires at least four
		// background slots.
		if(dataCount > 4)
			dataCount = 4;

		Vector3 pos = m_tmEmblemItemsParent.localPosition;
		// Centers the shown icons, e.g. 1 part gives x = 0 and 4 parts give x = -27.
		pos.x = -9 * (dataCount - 1);
		m_tmEmblemItemsParent.localPosition = pos;
		
		foreach(GameObject emblembg in m_arrEmblemBG)
		{
			emblembg.SetActive(false);
		}
		
		// The totals are reset on every refresh, so repeated calls do not accumulate.
		m_nGuildGold = 0;
		m_iCash = 0;
		
		for(int i=0; i<dataCount; i++)
		{
			EmblemPartData partData = m_listPartDataToBuy[i];
			m_arrEmblemBG[i].SetActive(true);
		
			PackedSprite ps = m_listEmblemSprite[i];
			UnityUtil.AddSubjectOnParentPanel(ps.gameObject);
			EmblemUtil.SetEmblemTexture2(partData.m_strID, ps);
		
			// Open type 2 adds its guild gold price and type 3 adds its cash price; other types
			// add nothing. For example, parts of type 2 (100), type 3 (50) and type 1 give a gold
			// total of 100 and a cash total of 50.
			if(partData.m_iOpenType == 2)
			{
				m_nGuildGold += partData.m_iGuildGoldPrice;
			}
			else if(partData.m_iOpenType == 3)
			{
				m_iCash += partData.m_iCashPrice;
			}
		}

		// The message key depends on which totals are positive. When both are zero, the text is
		// left unchanged.
		if( m_nGuildGold > 0 && m_iCash > 0)
		{
			m_textBuyItem.LocalizedText = Localization.Get ("#Guild_Emblem_Buy_GoldCash", 
				                                           m_listPartDataToBuy.Count, Localization.GetRealCurrency(m_nGuildGold), Localization.GetRealCurrency(m_iCash));
		}
		else if(m_nGuildGold > 0)
		{
			m_textBuyItem.LocalizedText = Localization.Get ("#Guild_Emblem_Buy_Gold", 
				                                           m_listPartDataToBuy.Count, Localization.GetRealCurrency(m_nGuildGold));
		}
		else if(m_iCash > 0)
		{
			m_textBuyItem.LocalizedText = Localization.Get ("#Guild_Emblem_Buy_Cash", 
				                                           m_listPartDataToBuy.Count, Localization.GetRealCurrency(m_iCash));
		}
	}

	/// <summary>
	/// Show.
	/// </summary>
	public void Show(List<EmblemPartData> list)
	{
		PopupCameraManager.Push(this, this.GetType().ToString());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		m_listPartDataToBuy = list;
		RefreshUI();
		
		// The coroutine is started by name, so this string has to match the method name.
		StartCoroutine("ShowAfter");
	}

	/// <summary>
	/// ShowAfter.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;
		m_aniBlack.Show (true);
		m_panel.BringIn ();
		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Dismiss.
	/// </summary>
	public void Hide() {
		PopupCameraManager.Pop(this);
		// The popup is unregistered immediately, while the teardown runs in the coroutine one
		// frame later.
		StartCoroutine("HideAfter");
	}

	/// <summary>
	/// HideAfter.
	/// </summary>
	IEnumerator HideAfter() {
		yield return null;
		m_panel.Dismiss ();
		m_aniBlack.Show (false);
		
		// 완료시 늘 호출하는 함수.
		m_delegateHide();
		
		// The object is destroyed only after the hide delegate has run.
		GameObject.Destroy (gameObject);
	}


	/// <summary>
	/// OnYes.
	/// </summary>
	void OnYes()
	{
		if (D.L) { Debug.Log ("OnYes"); } else { }
		
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		long nGold = 0;
		// Without guild data the available gold counts as zero, so any gold total above zero opens
		// the shortage popup.
		if(GuildInfo.Data != null)
		{
			nGold = GuildInfo.Data.m_nGold;
		}
		if(m_nGuildGold > nGold)
		{
			// Closing the gold shortage notice also closes this popup.
			PopupCamera.InstantiateSimpleTitle("#ErrorGuild_Notenough_GG", "#ErrorMsg_FishingResGuildBuffBuy-3", () => {
				Hide();
			} );
			return;
		}
		if(m_iCash > UserInfo.Data.m_iCash)
		{
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
			// Yes opens the cash shop and keeps this popup open; No closes both.
			popup.m_delegateCommand = delegate( PopupCamera p, bool yes ) {
				popup.Hide();
				if( yes ) {
					GameData.PoupShowInAppCashShop(null);
				} else {
					Hide();
				}
			};
			popup.m_buttonYes.LocalizedText = "#Guild_Buff_Buy_button";
			popup.m_textTitle.LocalizedText = "#ErrorGuild_Notenough_Cash";
			popup.Show();
			return;

		}
		
		FishingReqGuildBuyIcon reqBuyIcon = new FishingReqGuildBuyIcon();

		// The request carries the ID of every part in the list, plus a currency entry only for
		// each nonzero total.
		foreach(EmblemPartData data in m_listPartDataToBuy)
		{
			FishingString fsData = new FishingString();
			fsData.m_str = data.m_strID;
			reqBuyIcon.m_listBuyPartID.Add(fsData);
		}
		if(m_nGuildGold > 0)
		{
			FishingItem fData = new FishingItem();
			
			fData.m_strItemID = "GC_GOLD_01";
			// The guild gold total is passed in m_nItemUID, while the cash total is passed in
			// m_iCount.
			fData.m_nItemUID = m_nGuildGold;
			
			reqBuyIcon.m_listCurrency.Add(fData);
		}
		
		if(m_iCash > 0)
		{
			FishingItem fData = new FishingItem();
			
			fData.m_strItemID = "Ie_9999_01";
			fData.m_iCount = m_iCash;
			
			reqBuyIcon.m_listCurrency.Add(fData);
		}
		
		SendBuyIcon(reqBuyIcon);
	}
	
	/// <summary>
	/// SendBuyIcon.
	/// </summary>
	private void SendBuyIcon( FishingReqGuildBuyIcon req) 
	{
		if( null == req )	{	return;		}

		// The action is built and then invoked right away. A failed response shows the protocol
		// error and keeps the popup open; success plays the buy sound and hides it.
		System.Action actSendBuyReq = () =>
		{
			PhpManager.Instance.SendRequestGuildBuyIcon
				(
					"#Guild_Emblem_Buy",
					null,
					()=> {  return; },
					req,
					delegate( FishingResGuildBuyIcon res )		// 성공
					{
						if( res.IsReturnFail)
						{
							PopupCamera.ShowProtocolErrorMsg(res);
							return;
						}

						SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

						Hide ();
					}
				);
		};
		
		actSendBuyReq();
	}
	
	public static PopupEmblemBuyCamera Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupEmblemBuyCamera");
		GameObject goUI = Instantiate(prefab) as GameObject;
		PopupEmblemBuyCamera ptCamera = goUI.GetComponent<PopupEmblemBuyCamera>();
		// When the prefab lacks this component, the new instance is destroyed and null is
		// returned.
		if (null == ptCamera)
		{
			if( D.L ){ Debug.LogError("Resources.Load(PopupEmblemBuyCamera) -> GetComponent<PopupEmblemBuyCamera>() fail"); } else{}
			Destroy(goUI);
			return null;
		}
		return ptCamera;
	}
}

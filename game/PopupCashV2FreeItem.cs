/*
 * Sets up one shop popup entry. In the cash shop it shows a free button to non-guest users and
 * hides the entry from guests. Elsewhere it recommends the item box with the highest best level
 * the user has reached and loads that box's icon as a child. Init must run before the button is
 * used, because it stores the chosen box ID for GetBestBoxId and the loaded icon for
 * HideLoadedObject.
 */
using UnityEngine;

public class PopupCashV2FreeItem : MonoBehaviour {

	public delegate void DelegateSelectFree(PopupCashV2FreeItem item);

	public SpriteText		m_textFreeTag;
	public SpriteText		m_textMsg;
	public SpriteText		m_textBtnName;

	public Transform		m_btnFreeParent;

	static DelegateSelectFree	s_delSelectFree;
	/// <summary>
	/// The default handler only logs an error, so the owner must assign its own handler before
	/// OnFree can do anything useful.
	/// </summary>
	public DelegateSelectFree m_delSelectFree = delegate(PopupCashV2FreeItem item)
		{
			if(D.L)
			{
				Debug.LogError("Need to delegate" );
			}	
		};

	private GameObject  m_objBox		= null;
	private string		m_strBestBoxID	= null;

	void Start()
	{
		
	}
	void Update()
	{
		
	}

	public void Init()
	{
		UnityUtil.SetButtonScript( this );

		if( Localization.IsKO == false )
		{
			m_textMsg.lineSpacing 		= m_textFreeTag.lineSpacing = 0.8f;
		}
		else
		{
			m_textMsg.lineSpacing		= m_textFreeTag.lineSpacing = 1.1f;
		}
		
		
		if( PopupCashV2Camera.Instance.IsCashShop() )
		{

			if( !Hub2Manager.Instance.IsGuest )
			{
				m_textFreeTag.LocalizedText				= "#Free";
				m_textBtnName.LocalizedText				= "#Free";
				m_textMsg.LocalizedText					= "#CashShop_Free";
		
				
				UnityUtil.SetLayerRecursively( gameObject, UnityLayer.Show_Input );

				m_btnFreeParent.gameObject.SetActive( true );
			}
			else
			{
				// Guests get the hidden layer, and the free button's active state is left as it
				// is.
				UnityUtil.SetLayerRecursively( gameObject, UnityLayer.Hide );
			}
		}
		else
		{
			UnityUtil.SetLayerRecursively( gameObject, UnityLayer.Show_Input );
			m_textFreeTag.LocalizedText				= "#S7_Tab_Feature";
			m_textBtnName.LocalizedText				= "#S7_Tab_Feature";
			m_textMsg.LocalizedText					= "#CashShop_Recommend";

			int m_iUserLevel						= UserInfo.Data.m_iLevel;
			string strIcon							= null;
			
			int iBestLevel							= 0;
			foreach( ItemBoxData data in GameData.GetItemBoxList() )
			{
				if( data.m_iBestLevel == -999 )
				{	// 베스트 일 경우에는 매입 상인이 가지고 있는것으로 체크한다.
					continue;
				}
				string strName	= Localization.Get( data.m_strID );
				
				// Keeps the highest best level that is not above the user's level, and with >= a
				// later entry wins a tie; e.g. levels 5, 10, 10, 20 at user level 12 pick the
				// second 10.
				if( data.m_iBestLevel >= iBestLevel && data.m_iBestLevel <= m_iUserLevel )
				{
					m_strBestBoxID										= data.m_strID;
					strIcon												= data.m_strIcon;
					iBestLevel											= data.m_iBestLevel;
				}
			}

			// With no eligible box the ID stays null and no icon is requested.
			if( m_strBestBoxID == null )
			{
				return;
			}

			// Cancels any icon load still pending for this item before requesting the new one.
			ItemLoader.CancelLoadIcon( this );
			ItemLoader.LoadIcon( this, m_strBestBoxID, delegate( IconLoadResult result )
				{
					m_objBox											= result.go;
					if( m_objBox != null )
					{
						m_objBox.transform.parent						= transform;
						m_objBox.transform.localPosition				= new Vector3( -15.5f, 0.0f, -0.1f );
					
						UnityUtil.AddSubjectOnParentPanel( m_objBox );
					}
				}
			, true );
		}
	}

	public void HideLoadedObject()
	{
		if( m_objBox != null ) m_objBox.SetActive( false );
	}

	public string GetBestBoxId()
	{
		return m_strBestBoxID;
	}

	void OnFree()
	{
		m_delSelectFree( this );

		if(D.L)
		{
			Debug.Log( "OnFree()" );
		}
	}

	void OnDisable()
	{
		// Cancels any icon load still pending for this item when it is disabled.
		ItemLoader.CancelLoadIcon( this );
	}
}

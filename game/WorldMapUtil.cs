/*
 * Refreshes world map pages and handles entering a map that still needs unlocking.
 * ProcEnterException checks, in order, for a map locked by the live service, then for a
 * prerequisite map without a ticket, showing a notice for either; otherwise it opens one unlock
 * popup whose yes answer sends a BUY_TICKET cash purchase. The response reports back through the
 * stored m_delBuyAfter, with false on a failure and true after success hides the unlock popup. The
 * static fields carry this state between the calls.
 */
using UnityEngine;

public class WorldMapUtil
{
	
	public static void RefreshWorldMap( string strMapId )
	{
		WorldMapUI.UpdateWorldMap( UnityScene.GetWorldMapPage( strMapId ) );
	}
	
	public static void RefreshWorldMapAll()
	{
		// Pages 0 through 6 are refreshed by index.
		for( int i=0 ; i<7 ; i++ )
		{
			WorldMapUI.UpdateWorldMap( i );
		}
	}
	
	static PopupCamera m_popup = null;
	static PopupWorldmapUnlockCamera m_popupUnlock = null;
	static MapData m_data;
	static System.Action<bool> m_delBuyAfter;
	
	public static void ProcEnterException( MapData data , System.Action<bool> delBuyAfter )
	{
		// Stored before the null check, so a null call also clears the data and a later yes answer
		// then sends nothing.
		m_data = data;
		
		if( m_data == null )
			return;
		
		// m_popup is cleared when the notice popup hides, so calls return here only while a notice
		// popup is open.
		if( m_popup != null )
			return;
		
		if( LiveServiceInfo.ListMapLock.Contains( m_data.m_strID ) )
		{
			m_popup = PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice" , "#PleaseUpdateForNewMap" );
			m_popup.m_delegateHide = delegate( PopupCamera p ) {
				m_popup = null;
			};
			return;
		}
		
		MapData dataPreOpen = GameData.GetMap( m_data.m_strPreOpenMapID );
		if( dataPreOpen != null && MapInfo.HasTicket( dataPreOpen.m_strID ) == false )
		{
			string strPoyongName = Localization.Get( dataPreOpen.m_strID + "_Name" );
			string contents = Localization.Get( "#BuyMapTicketCannot" , strPoyongName );
			m_popup = PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice" , contents );
			m_popup.m_delegateHide = delegate( PopupCamera p ) {
				m_popup = null;
			};
			return;
		}
		
		// Only one unlock popup at a time; m_delBuyAfter is replaced only when a new one opens.
		if( m_popupUnlock != null )
			return;
		m_delBuyAfter = delBuyAfter;
		
		m_popupUnlock = PopupWorldmapUnlockCamera.Instantiate();
		m_popupUnlock.m_delegateYes = DelegatePopupLvLimitCommand;
		m_popupUnlock.Init( m_data );
		
		m_popupUnlock.Show();
	}
	
	static void DelegatePopupLvLimitCommand( PopupWorldmapUnlockCamera popup )
	{
		if( D.L ){ Debug.Log( "DelegatePopupLvLimitCommand" ); }
		if( m_data == null )
			return;
		
		FishingReqBuyCashItem packet = new FishingReqBuyCashItem();
		packet.m_strItemID = m_data.m_strID;
		packet.m_iCashPrice = m_data.m_iReqCash;
		packet.m_strAction = "BUY_TICKET";
		
		string strWaitTitle = "#PopupTitle_Notice";
		string strWaitContents = null;
		PhpManager.DelegatePacketCancel delCancel = delegate() {
		} ;
		
		PhpManager.Instance.SendRequestBuyCashItem( strWaitTitle , strWaitContents , delCancel , packet , Delegate_ResBuyCashItem );
	}
	
	static void Delegate_ResBuyCashItem(FishingResBuyCashItem res)
	{
		if( D.L ){ Debug.Log( "Delegate_ResBuyCashItem(LvLimit)" ); }
		if( res.IsReturnFail == true )
		{
			// The -2 return opens a popup keyed #BuyMapTicketWait_NotEnoughCash whose yes button
			// opens the in-app cash shop; either answer hides it.
			if( res.IsReturn( -2 ) )
			{
				PopupCamera popup = PopupCamera.Instantiate();
				popup.m_delegateHide = delegate( PopupCamera a ){};
				popup.m_delegateCommand = delegate( PopupCamera popup2 , bool yes )
				{
					popup.Hide();
					
					if( yes == false )
						return;
					
					GameData.PoupShowInAppCashShop( delegate(){} );
				};
				Localization.SetSpriteText( popup.m_textContents , "#BuyMapTicketWait_NotEnoughCash" );
				Localization.SetSpriteText( popup.m_buttonYes , "#BuyMapTicketButtonBuyCash" );
				popup.Show();
			}
			else
			{
				PopupCamera.ShowProtocolErrorMsg( res , "#BuyMapTicketWaitFail" );
			}
			
			// On failure m_popupUnlock is left set, so further entries stop at its check until a
			// purchase succeeds.
			m_delBuyAfter( false );
		}
		else
		{
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );
			
			m_popupUnlock.Hide();
			m_popupUnlock = null;
			
			m_delBuyAfter( true );
		}
	}
}

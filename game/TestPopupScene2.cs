/*
 * Waits for login, shows the top bar, then draws a grid of IMGUI buttons that each open a popup
 * filled with sample values. Update pumps the popup priority manager every frame. The daily-reset
 * popup chains into a second, cash-request popup when its positive button is chosen.
 */
using UnityEngine;
using System.Collections;

public class TestPopupScene2 : MonoBehaviour {

	public GameObject[]		m_objDestroy;

	// Use this for initialization
	void Awake () 
	{
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		// Polls once per frame until login succeeds, so the top bar and the particle test run only
		// after that.
		while(true)
		{
			if( FirstScene.LoginSuccess ) break;

			yield return null;
		}

		TopbarV2UI.Show( true );

		GParticleCamera.Instance.Test();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Called every frame so that queued popups get processed.
		PopupPriorityManager.Update();
	}

	/// <summary>
	/// Maps a column and row to an 80x50 cell counted up from the bottom edge; with a
	/// 600-pixel-high screen R(1,0) gives x=80, y=550, and R(0,1) gives x=0, y=500.
	/// </summary>
	private Rect R( int nWidthIndex , int nHeightIndex )
	{
		float size_y = 50;
		float size_x = 80;
		return new Rect( nWidthIndex * size_x , Screen.height - ( nHeightIndex + 1 ) * size_y , size_x , size_y );
	}

	void OnGUI( )
	{
		// Nothing is drawn unless the first UI camera exists and is named "UI Camera".
		if( UIManager.instance.uiCameras.Length < 1 ) return;
		if( UIManager.instance.uiCameras[0].camera.name != "UI Camera" ) return;

		int indexX = 0;
		int indexY = 0;
		
		if( GUI.Button( R(indexX,indexY) , "Shop\nRodOption" ) )
		{
			PopupRodOptionCamera inst =
				PopupRodOptionCamera.Instantiate( );
			inst.m_delegateEvent = delegate( bool success )
			                                 { 
				if( D.L )
					Debug.Log( "PopupRodOptionCamera: " + success ) ;
			};

			// Show reads these fields, so they are set before the call.
			inst.m_item_id = "Ro_0003_01";
			inst.m_rodoption = GameData.GetRandomRodOption( 5 );
			inst.Show();


		}
		
		indexX++;
		
		if( GUI.Button( R(indexX,indexY) , "Casting\nFail" ) )
		{
			PopupCastingFailCamera inst =
				PopupCastingFailCamera.Instantiate( );
			
			inst.m_rod_fail = true;
			inst.m_reel_fail = true;
			inst.m_line_fail = true;
			inst.m_lure_fail = true;
		}

		indexX++;

		if( GUI.Button( R(indexX,indexY) , "Daily\nReset" ) )
		{

			string strHour = Localization.Get( "#DailyQuestRefresh_02" , 0 , 0 , 0 );
			string strTime = Localization.Get( "#Min_0025" , 1 );

			

			PopupDailyResetCamera inst =
				PopupDailyResetCamera.Instantiate( );

			inst.m_delegateHide = delegate( PopupDailyResetCamera inst_ )
			                      {
			};

			// A positive answer opens a second popup offering more cash, where yes opens the
			// in-app cash shop and no hides only that second popup; a negative answer hides the
			// daily-reset popup.
			inst.m_delegateCommand = delegate( PopupDailyResetCamera inst_ , bool bPositive)
			                         {
				if( bPositive )
				{
					PopupCamera request_cash =
						PopupCamera.Instantiate( );
					request_cash.m_delegateHide = delegate( PopupCamera inst2 )
					                              {
					};
					request_cash.m_delegateCommand = 
						delegate( PopupCamera inst2 , bool bPositive2 )
						{
							if( bPositive2 )
							{
								GameData.PoupShowInAppCashShop( null );
							}
							else
							{
								inst2.Hide();
							}
						};

					Localization.SetSpriteText( request_cash.m_textContents , "#BuyWaitFail_NotEnoughCash" );
					Localization.SetSpriteText( request_cash.m_buttonYes , "#ButtonGetMoreCash" );

					request_cash.Show();
					

				}
				else
				{
					inst_.Hide();
				}
			};

			inst.m_textContents.LocalizedText = strHour + "\n" + strTime;
			inst.m_textTitle.LocalizedText = "#DailyQuestRefreshButton";
			inst.m_buttonYes.LocalizedText = "#DailyQuestRefreshButton";

			inst.m_textReward_notchange.LocalizedText = "#Reward";

			inst.Show();
		}

		// The column resets and the row advances, so GoMain sits in the second row from the
		// bottom.
		indexX = 0;
		indexY++;

		if( GUI.Button( R(indexX,indexY) , "GoMain" ) )
		{
			UnityScene.GoMain();
		}
	}
}

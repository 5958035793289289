/*
 * A MonoBehaviour holding the share image constants for each feed category, plus checks for
 * Facebook feed sharing. The static CheckNowFeeding switches on a SOCIALFEED_CATEGORY and logs an
 * error only for a category it does not list. The instance Check* methods test counts or levels
 * and build "_IT" and "_FW" suffixed keys from an id. GetFaceBookFeedSetting returns 1 when
 * Hub2Manager reports Facebook authentication. Otherwise it returns OptionInfo.bFeedFacebook,
 * first offering an opt-in popup when that value is -1.
 */
using UnityEngine;

public class SocialFeedInfo : MonoBehaviour
{
	#region 소셜 이미지, 링크 데이터 
	
	//Feed Social 7 category text.

	public const string m_str_gachabox		=	"http://203.0.113.10/user_upload_img/4bbz/2u/3139_c7794905fbc096a4126a2cd9b248c7ee.jpg";
	public const string m_str_ranker		=	"http://203.0.113.10/user_upload_img/4bbz/2u/1848_0ecefe72c5f192b67fecbf016441ac37.jpg";
	public const string m_str_boss			=	"http://203.0.113.10/user_upload_img/4bbz/2u/3406_345eccd56a1417d9997e7c6bcb01d4d9.jpg";
	public const string m_str_newRecord		=	"http://203.0.113.10/user_upload_img/4bbz/2u/4887_30f18fc5f8d1ebdfbf9cdf55a2ac71de.jpg";
	public const string m_str_hundred		=	"http://203.0.113.10/user_upload_img/4bbz/2u/1356_79d68f3d56ca931657f932a6c61d4efe.jpg";
	public const string m_str_upgrade		=	"http://203.0.113.10/user_upload_img/4bbz/2u/7063_9ece3a515f85b954565f017a44aa8d9e.jpg";
	public const string m_str_logo			=	"http://203.0.113.10/user_upload_img/4bc0/xg/8416_1f789b8d91b4e122d5e5face27acb5c5.jpg";
	#endregion
	
	#region 소셜 공유 조건 체크 daliy~
	
	public static void CheckNowFeeding(SOCIALFEED_CATEGORY category, int counter)
	{
		switch(category)
		{
			case SOCIALFEED_CATEGORY.BOSS_CATCHING : 
				break;
			case SOCIALFEED_CATEGORY.LANDING_100 :					
				break;
			case SOCIALFEED_CATEGORY.RANKER :			
				break;
			case SOCIALFEED_CATEGORY.FISH_NEWRECORD :
				break;
			case SOCIALFEED_CATEGORY.GACHA_4TH_ROD_GET :			
				break;
			case SOCIALFEED_CATEGORY.GACHA_5TH_ROD_GET :			
				break;
			case SOCIALFEED_CATEGORY.NORMAL_ROD_10TH_UPGRADE :			
				break;
			case SOCIALFEED_CATEGORY.LUXURY_ROD_7TH_UPGRADE : 			
				break;
			default :	
				if (D.L)
				{
					Debug.LogError("NO SUITABLE FEED CATEGORY");
				}
				break;
		}			
	}
	
	private static void Feeding()
	{
		
	}
	
	public static SOCIALFEED_CATEGORY GetSocialCategoryNum(SocialFeed socialfeed_data)
	{
		return SOCIALFEED_CATEGORY.SOCIALFEED_CATEGORY_DEFAULT;
	}

	public void CheckFeedBossCatching(int mapId, string achievement_strId)
	{
		string IT_printScreenUrl = string.Empty;
		string FW_printScreenUrl = string.Empty;
		// Keys are built only for a non-empty id. For example, "abc" gives "abc_IT" and "abc_FW".
		if(achievement_strId != string.Empty)
		{
			IT_printScreenUrl = achievement_strId + "_IT"; 
			FW_printScreenUrl = achievement_strId + "_FW"; 
		}
	}
	
	public void CheckFeed100FishLanding(int count, string str_facebookId)
	{
		// Passes only for a nonzero multiple of 100: 200 passes, while 0 and 150 do not.
		if(count != 0)
		{
			if(count % 100 == 0)
			{
				string IT_printScreenUrl = string.Empty;
				string FW_printScreenUrl = string.Empty;
				if(str_facebookId != string.Empty)
				{	
					IT_printScreenUrl = str_facebookId + "_IT"; 
					FW_printScreenUrl = str_facebookId + "_FW"; 
				}
			}
		}
	}
	
	public void CheckRanker(int count)
	{
		if(count < 100)
		{
		}
	}
	
	public void CheckNewRecord(int i_bool, string str_facebookId)
	{
		string IT_printScreenUrl = string.Empty;
		string FW_printScreenUrl = string.Empty;
		if(str_facebookId != string.Empty)
		{
			IT_printScreenUrl = str_facebookId + "_IT"; 
			FW_printScreenUrl = str_facebookId + "_FW"; 
		}
	}
	
	public void CheckGachaRodGet(int i_grade)
	{
	}
	
	public void CheckNormalRodUpgrede(int i_upgradeLv)
	{
		if(i_upgradeLv == 10)
		{
		}
	}
	
	public void CheckLuxuryRodUpgrede(int i_upgradeLv)
	{
		if(i_upgradeLv >= 7)
		{
		}
	}

	private static void ShowUseFBFeedUsePopup()
	{
		
		// The popup is offered only while the setting is still -1.
		if( OptionInfo.bFeedFacebook == -1 )
		{
			// Once created, m_popupBenefit is not reset in this class, so later calls return here
			// without showing it again.
			if( m_popupBenefit != null )
				return;
			
			m_popupBenefit = PopupBenefitCamera.Instantiate();
			m_popupBenefit.Init();			
			// Only the first benefit block is used for this question, so the second is hidden.
			m_popupBenefit.m_objBenefit2.SetActive(false);
			

			m_popupBenefit.m_textTitle.LocalizedText = "#FB_Share_Title";
			m_popupBenefit.m_textReward1.LocalizedText = "#FB_Share_Title";
			m_popupBenefit.m_textDesc.anchor = SpriteText.Anchor_Pos.Lower_Center;
			m_popupBenefit.m_textDesc.LocalizedText = "#FB_Share_Question";
			m_popupBenefit.m_textBtnLeft.LocalizedText = "#FB_Share_Yes";
			m_popupBenefit.m_textBtnRight.LocalizedText = "#FB_Share_No";
			
			m_popupBenefit.m_delegateCommand = delegate(bool bBtnLeft, bool bBtnRightn) 
			{
				// The left button stores 1 and the right stores 0. Either choice is saved before
				// the popup hides, so a later call no longer sees -1.
				if(bBtnLeft)
				{
					OptionInfo.ChangeUseFacebookFeed(1);
					OptionInfo.SaveOptionData();
					m_popupBenefit.Hide();				
				}
				else
				{
					OptionInfo.ChangeUseFacebookFeed(0);
					OptionInfo.SaveOptionData();
					m_popupBenefit.Hide();				
				}
			};					
			m_popupBenefit.Show();
		}
	}
	
	public static int GetFaceBookFeedSetting()
	{
		if( D.L ) Debug.Log("facebook feedsetting value(int) : "+ OptionInfo.bFeedFacebook); 
		
		// Facebook authentication overrides the stored option and returns 1 without reading it.
		if(Hub2Manager.Instance.IsFacebookAuth)
		{
			return 1;
		}

		if( OptionInfo.bFeedFacebook == -1 )
		{
			ShowUseFBFeedUsePopup();
		}		

		// Read after the popup call returns; the user's choice is written by the popup's callback.
		return OptionInfo.bFeedFacebook;
	}
	#endregion

	private static PopupBenefitCamera m_popupBenefit = null;
}

/*
 * Drives one row of a friend list: it holds a Hub2Friend record, shows the friend's name and a
 * rough time since their last login, and shows one of three energy buttons based on how long ago
 * energy was sent and how long ago the friend logged in. While a send is still in its one-day
 * wait, Update refreshes a countdown every frame. When the countdown passes zero it calls
 * m_delChangeEnergyState(true) and recomputes the buttons. Set has to run first on a friend row,
 * because UpdateUI, RequestImage and OnSendEnergy all read the stored record. Rows set as the
 * add-friend type skip the record and show only a localized label and possibly a quest mark.
 * Button handlers pass control back to the owner through the public delegates.
 */
using UnityEngine;
using System;

public class PopupFriendV2Item : MonoBehaviour
{
	[HideInInspector]
	public Transform m_tm;

	public UIButton m_btnSlideArea;

	public SpriteText m_textName;
	public SpriteText m_textLastConnection;
	public SpriteText m_textEnergyOne;
	public SpriteText m_textEnergyThree;
	public SpriteText m_textRemainTime;

	public SpriteRoot m_imgProfileOutline;

	public GameObject m_picCountry;
	public GameObject m_picProfile;

	public GameObject m_objBtnBlue;
	public GameObject m_objBtnCyan;
	public GameObject m_objBtnGray;

	[HideInInspector]
	public float m_fOldY = -9999.0f;

	private Hub2Friend m_data1;

	private int m_iIdx;
	private bool m_bRequestPic = false;

	private bool m_bAddFriendType = false;

	/// <summary>
	/// True while the send cooldown countdown runs. UpdateUI sets it, GetRemainTime clears it at
	/// expiry, and GetSendEnergyState and the send confirmation both read it.
	/// </summary>
	private bool m_bUpdateRemainTime = false;
	/// <summary>
	/// When the send cooldown ends: the energy send date plus one day.
	/// </summary>
	private DateTime m_nextDate;

	public delegate void DelegateGoAddFriend();
	public DelegateGoAddFriend m_delGoAddFriend;

	public delegate void DelegateDetailInfo( PopupFriendV2Item info );
	public DelegateDetailInfo m_delDetailInfo;

	public delegate void DelegateAddFriend();
	public DelegateAddFriend m_delAddFriend;

	public delegate void DelegateChangeEnergyState( bool bEnable );
	public DelegateChangeEnergyState m_delChangeEnergyState;

	
	public delegate void DelegateOnDeleteFriend( PopupFriendV2Item info );

	/// Misc.
	private GameObject m_objInviteQuestMark;
	/// <summary>
	/// Only takes effect on add-friend rows, and only at the next UpdateQuestMark call.
	/// </summary>
	private bool m_bInviteQuestMark = false;


	private static PopupCamera.DelegateHide s_delHide;

	void Awake()
	{
		// Caches the transform. The flag stays hidden until RequestImage delivers its texture.
		m_tm = transform;

		if( m_picCountry != null )
		{
			m_picCountry.gameObject.SetActive( false );
		}
	}

	void Start()
	{
		UnityUtil.SetButtonScript( this );

		m_textEnergyOne.gameObject.SetActive( true );
		m_textEnergyThree.gameObject.SetActive( true );
		m_textRemainTime.gameObject.SetActive( true );
	}

	void Update()
	{
		// Ticks only while a cooldown is active, so idle rows do no per-frame work.
		if( m_bUpdateRemainTime == true )
		{
			UpdateRemainTime();
		}
	}

	public Hub2Friend GetData()
	{
		return m_data1;
	}

	public void SetIndex( int iNewIdx ) 
	{
		m_iIdx = iNewIdx;
	}

	public int GetIndex()
	{
		return m_iIdx;
	}

	public void ResetUI()
	{
		// Add-friend rows have no record to redraw, so they are left as they are.
		if ( m_bAddFriendType == true )
		{
			return;
		}

		UpdateUI();
	}

	public bool GetSendEnergyState()
	{

		// Before any countdown has started the flag is false, so a row with data reports that it
		// can send.
		if ( m_data1 == null )
		{
			return false;
		}

		return !m_bUpdateRemainTime;
	}

	private void UpdateRemainTime()
	{
		m_textRemainTime.Text = GetRemainTime();

	}

	private string GetRemainTime()
	{
		// Formats the time left until m_nextDate as HH:MM when at least one whole hour remains,
		// otherwise as MM:SS. For example, 1h05m30s gives "01:05" and 4m09s gives "04:09".
		DateTime cur_date = DateTime.Now;
		TimeSpan remaintime = m_nextDate - cur_date;

		string szHours = string.Format( "{0:00}", remaintime.Hours );
		string szMinutes = string.Format( "{0:00}", remaintime.Minutes );
		string szSeconds = string.Format( "{0:00}", remaintime.Seconds );

		//////////////////////////////////////////////////////////////////////////

		string szReturn = string.Empty;

		if (remaintime.Hours > 0)
		{
			szReturn += (szHours + ":" + szMinutes);
		}
		else
		{
			szReturn += (szMinutes + ":" + szSeconds);
		}

		// At expiry the owner is notified only if a countdown was actually running. The flag is
		// cleared after UpdateUI, which stops Update from calling this again.
		if ( remaintime.TotalSeconds < 0.0 )
		{
			if ( m_bUpdateRemainTime == true && m_delChangeEnergyState != null )
			{
				m_delChangeEnergyState(true);
			}

			UpdateUI();

			m_bUpdateRemainTime = false;
		}

		return szReturn;
	}

	/// <summary>
	/// Caps days at 20, so a 45-day gap shows "20d" and 3 days shows "3d". On the same day, under a
	/// minute gives "1" and 5 hours gives "5h". Zero hours with some minutes gives an empty string,
	/// and a login more than a day in the future gives "No Data". Set passes the result into the
	/// #Min_0019 text.
	/// </summary>
	private string GetLastLoginTime()
	{
		if (m_data1 == null)
		{
			if( D.L ){ Debug.LogError("m_data null" ); }
			return string.Empty;
		}

		DateTime cur_date = DateTime.Now;
		TimeSpan goldbar_time = cur_date - m_data1.date_login;

		string result = string.Empty;

		int iDay = goldbar_time.Days;
		int iHour = goldbar_time.Hours;
		int iMinute = goldbar_time.Minutes;

		if( iDay > 20 )
		{
			iDay = 20;
		}

		if( iDay > 0 )
		{
			result += iDay;
			result += "d";
		}
		else if( iDay == 0 )
		{
			if( iHour == 0 && iMinute == 0 )
			{
				result = "1";
			}
			else if( iHour > 0 )
			{
				result += iHour;
				result += "h";
			}
		}
		else
		{
			result = "No Data";
		}

		return result;
	}

	public void UpdateUI()
	{
		if (m_data1 == null)
		{
			if( D.L ){ Debug.LogError("m_data null in UpdateUI" ); }
			return;
		}
		
		// first is the time since energy was sent and second is the time since login. For example,
		// a send 30 hours ago with a login 2 days ago shows blue. A send 30 hours ago with a login
		// 10 days ago shows cyan. A send 3 hours ago shows gray and starts a countdown that ends
		// 21 hours from now.
		DateTime energysend = m_data1.date_energysend;
		DateTime login = m_data1.date_login;
		DateTime now = DateTime.Now;
		
		TimeSpan first = now - energysend;
		TimeSpan second = now - login;
		
		if( first.Days > 0 )
		{
			if( second.Days > 6 )
			{
				m_objBtnBlue.SetActive( false );
				m_objBtnGray.SetActive( false );
				m_objBtnCyan.SetActive( true );
			}
			else
			{
				m_objBtnBlue.SetActive( true );
				m_objBtnGray.SetActive( false );
				m_objBtnCyan.SetActive( false );
			}
		}
		else if( first.Days == 0 )
		{
			// Convert.ToDateTime returns a DateTime argument unchanged, so this is simply the send
			// time plus 24 hours.
			m_nextDate = System.Convert.ToDateTime( m_data1.date_energysend ).AddDays( 1 );
			
			if(m_nextDate > System.DateTime.Now)
			{
				m_bUpdateRemainTime = true;
				m_objBtnBlue.SetActive( false );
				m_objBtnGray.SetActive( true );
				m_objBtnCyan.SetActive( false );
			}
			else
			{
				m_objBtnBlue.SetActive( true );
				m_objBtnGray.SetActive( false );
				m_objBtnCyan.SetActive( false );
			}
		}
		else
		{
			m_objBtnBlue.SetActive( true );
			m_objBtnGray.SetActive( false );
			m_objBtnCyan.SetActive( false );
		}
		 
	}

	public void SetInviteQuest( bool bInviteQuestMark )
	{
		m_bInviteQuestMark = bInviteQuestMark;
	}

	public void Set( int iIdx, Hub2Friend data, bool bAddFriendType )
	{
		// The layer is set before the type check so that both row types are shown and accept
		// input. Add-friend rows return before the record is stored, so the passed data is
		// ignored.
		m_iIdx = iIdx;
		m_bAddFriendType = bAddFriendType;

		UnityUtil.SetLayerRecursively(this, UnityLayer.Show_Input);

		if ( m_bAddFriendType == true )
		{
			m_textName.LocalizedText = "#GoAddFriend";

			UpdateQuestMark();
			return;
		}

		UnityUtil.SetRenderCamera( this );

		m_data1 = data;

		m_textName.removeUnsupportedCharacters = true;
		m_textName.LocalizedText = m_data1.hub_id;

		if( m_textLastConnection == null && D.L )
		{
			Debug.LogError("m_textLastConnection null" );
		}

		// The localized template receives the text from GetLastLoginTime, which can be empty.
		m_textLastConnection.LocalizedText = Localization.Get( "#Min_0019", GetLastLoginTime() );

		UpdateUI();

		UpdateQuestMark();
	}

	public void UpdateQuestMark()
	{
		// Removes any earlier mark first so repeated calls don't stack marks. A new mark is loaded
		// only on add-friend rows that have the flag set.
		if( m_objInviteQuestMark != null )
		{
			Destroy( m_objInviteQuestMark );
		}

		if( m_bInviteQuestMark == true && m_bAddFriendType == true )
		{
			m_objInviteQuestMark = UnityUtil.LoadQuestMark( m_tm, new Vector3( 0.0f, 8.8f, -1.0f ) );
		}
	}

	public void RequestImage()
	{
		if ( m_data1 == null )
		{
			return;
		}

		if ( m_bAddFriendType == true )
		{
			return;
		}

		if ( m_bRequestPic == true )
		{
			return;
		}

		// An empty hub_id hides the flag and makes no picture requests.
		if( m_data1.hub_id.Length <= 0 )
		{
			UnityUtil.SetLayerRecursively( m_picCountry, UnityLayer.Hide );
			return;
		}

		PictureManager.Instance.RequestProfile( m_data1.hub_uid,
		(Texture tex) =>
		{
			if( tex == null ){ return; }
			
			// Unity's overloaded equality reports a destroyed component as null, so a row
			// destroyed before the texture arrives is left untouched.
			if( this == null ){ return; }

			m_picProfile.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );

		} );

		PictureManager.Instance.RequestCountryFlag( m_data1.hub_uid,
		                                            (Texture tex) =>
		{
			if( tex == null ){ return; }
			
			if( this == null ){ return; }

			if( m_picCountry == null ){ return; }

			// The flag starts inactive (see Awake) and is shown only once a texture arrives,
			// placed at the row's origin.
			m_picCountry.gameObject.SetActive(true);
			m_picCountry.transform.localPosition = Vector3.zero;

			m_picCountry.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
			
		} );
	}

	public void HideOutlineText()
	{
		if( m_textEnergyOne != null )
		{
			UnityUtil.SetLayerRecursively(m_textEnergyOne, UnityLayer.Hide );
		}
		
		if( m_textEnergyThree != null )
		{
			UnityUtil.SetLayerRecursively(m_textEnergyThree, UnityLayer.Hide );
		}
		
		if( m_textRemainTime != null )
		{
			UnityUtil.SetLayerRecursively(m_textRemainTime, UnityLayer.Hide );
		}
	}

	/// <summary>
	/// Hides the pictures by moving them to the Hide layer instead of clearing their textures, and
	/// removes any quest mark.
	/// </summary>
	public void DestroyImage()
	{
		if( m_objInviteQuestMark != null )
		{
			Destroy( m_objInviteQuestMark );
		}

		if( m_picProfile != null )
		{
			m_picProfile.gameObject.layer = UnityLayer.Hide;
		} 

		if( m_picCountry != null )
		{
			m_picCountry.gameObject.layer = UnityLayer.Hide;
		}
	}

	void OnGoAddFriend()
	{
		if( m_delGoAddFriend != null )
		{
			m_delGoAddFriend();
		}
	}

	void OnDetailInfo()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if( D.L ){	Debug.Log ("OnDetailInfo in item"); }

		if ( m_delDetailInfo != null )
		{

			if( D.L ){	Debug.Log ("OnDetailInfo in item2"); }

			m_delDetailInfo( this );
		}
	}

	////////////////////////////////////////////////////////////////////////// protocol events

	void OnSendEnergy()
	{
		// Refuses once 30 or more sends have been made today. Otherwise it locks input for half a
		// second and opens a confirmation popup; pressing Yes sends this friend's hub_uid.
		if( UserInfo.DayEnergySendCount >= 30 )
		{
			PopupCamera.InstantiateSimple( "#Error_SendEnergyMax" );
			return;
		}

		PluginManager.LockInputTimer( 0.5f );

		if( D.L ){ Debug.Log ("OnSendEnergy"); }

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_textTitle.LocalizedText = ("#SendEnergyTitle");

		string hube_id = GetData().hub_id;
		
		string desc1 = Localization.Get("#SendEnergyPopupDesc2", hube_id);
		
		popupCamera.m_textContents.LocalizedText = desc1;
		popupCamera.m_buttonYes.LocalizedText = "#Send";
		popupCamera.m_delegateHide = ( PopupCamera a ) =>
		{
		};
		
		popupCamera.m_delegateCommand = ( PopupCamera p, bool yes ) =>
		{
			p.Hide();
			
			if( yes == false )
			{
				return;
			}

			// Checked again at confirm time, since a countdown can start while the popup is open.
			if ( m_bUpdateRemainTime == true )
			{
				return;
			}

			FishingReqFriendV4Send req = new FishingReqFriendV4Send();

			FishingLong hub = new FishingLong();
			hub.m_long = m_data1.hub_uid;
			req.m_listSendFriendHubUID.Add(hub);
			
			PhpManager.Instance.SendRequest(
				req, ( FishingResFriendV4Send res ) =>
				{
					if (res.IsReturnFail == true)
					{
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}

					if( D.L ){ Debug.Log( "FishingReqFriendV4Send success: " + m_data1.hub_uid ); }

					// On success the buttons are recomputed from the record's dates, and the owner
					// is told sending is now disabled.
					UpdateUI();

					if ( m_delChangeEnergyState != null )
					{
						m_delChangeEnergyState(false);
					}
				} );
			
		};
		
		popupCamera.Show();
	}
}

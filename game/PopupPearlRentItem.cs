/*
 * One slot in the rental grid, shown either as a friend's main pearl or as the add-friend button.
 * Show stores the pearl data, looks up the friend by hub UID and lays the slot out, while
 * ShowAddFriend switches to the button layout. The pearl icon is a PopupPearlEquipItem created
 * lazily under m_tmIconParent. Selecting the icon or calling OnSelect forwards a registered pearl
 * to m_delShowPearlInfo and the button to m_delAddFriend.
 */
using UnityEngine;

public class PopupPearlRentItem : MonoBehaviour
{
	public enum Type
	{
		FriendPearl = 0,
		AddFriend,
	}

	public delegate void DelegateShowPearlInfo(FriendMainPearlData data);
	public delegate void DelegateAddFriend();

	public DelegateShowPearlInfo m_delShowPearlInfo = (data) => { };
	public DelegateAddFriend m_delAddFriend = () => { };

	public Transform m_tmIconParent;

	public GameObject m_objFriendWrapper;
    public GameObject m_objAddFriendWrapper;

    public GameObject m_picCountry;
    public SpriteText m_textLevel;
    public SpriteText m_textID;
    

	public GameObject m_objUnregistered;
    public SpriteText m_textUnregistered;

    public GameObject m_objCover;
    public SpriteText m_textAddFriend;

	Type m_type;
	FriendMainPearlData m_data;
    FriendV4Info m_friendInfo;
	bool m_bDim;
	PopupPearlEquipItem m_pearlItemContainer;
	int m_index = -1;



	public Type UIType { get { return m_type; } }
	public FriendMainPearlData Data { get { return m_data; } }

	/// <summary>
	/// Setting bDim also toggles m_objCover, keeping the flag and the cover in step.
	/// </summary>
	bool bDim
	{
		get { return m_bDim; }
		set
		{
			m_bDim = value;
			m_objCover.SetActive(m_bDim);
		}
	}

	/// <summary>
	/// Created on first access from the PopupPearlEquipItem prefab, parented under m_tmIconParent
	/// at zero position and unit scale; later reads return the same instance.
	/// </summary>
	PopupPearlEquipItem PearlItemContainer
	{
		get
		{
			if (m_pearlItemContainer == null)
			{
				Object obj = Resources.Load("UI/PopupPanel/PopupPearlEquipItem");
				GameObject goInst = Instantiate(obj) as GameObject;
				m_pearlItemContainer = goInst.GetComponent<PopupPearlEquipItem>();
				Transform tmInst = goInst.transform;
				tmInst.parent = m_tmIconParent;
				tmInst.localPosition = Vector3.zero;
				tmInst.localScale = Vector3.one;
			}
			return m_pearlItemContainer;
		}
	}

    //--------------------------------------------------------------------------------------------
    //	Unity Events
    //--------------------------------------------------------------------------------------------
	void Awake()
	{
		// Builds the icon and routes its selection to OnSelect. Show(null) then deactivates the
		// slot until data arrives.
		PearlItemContainer.Init(0, null);
		PearlItemContainer.m_delSelect = DelegateSelect;

		m_objUnregistered.SetActive(false);

        Show(null);
    }

    //--------------------------------------------------------------------------------------------
    //	Call
    //--------------------------------------------------------------------------------------------
	
	// 펄 버튼 보여주기
	public void Show(FriendMainPearlData data)
	{
        m_textUnregistered.LocalizedText = "#PopupPearlRent_Unregistered";
        m_textAddFriend.LocalizedText = "#PopupPearlRent_AddFriend";

		// The type is reset on every call, so Show also undoes an earlier ShowAddFriend. With null
		// data, m_friendInfo keeps its old value, but Layout hides the slot before reading it.
		m_type = Type.FriendPearl;
		m_data = data;
        if (m_data != null)
        {
            m_friendInfo = UserInfo.FindFriendInGame(m_data.m_nHubUID);
        }

		Layout();
	}

    // Add friend 보여주기
	public void ShowAddFriend()
	{
		m_type = Type.AddFriend;
		Layout();
	}

    void Layout()
    {
        if (m_type == Type.FriendPearl)
        {
            m_objFriendWrapper.SetActive(true);
            m_objAddFriendWrapper.SetActive(false);

            m_picCountry.SetActive(false);

            // FriendMainPearl Data가 null이란건 친구 목록에 존재가 없을 때.
            if (m_data == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

			// Used pearls are dimmed through the cover.
			bDim = m_data.m_bUsed;

            // Socket UID 0 marks an unregistered slot. It shows an empty icon and the unregistered
            // label, and turns the cover on whatever m_bUsed is.
            if (m_data.m_nSocketItemUID == 0L)
			{
				PearlItemContainer.Init(0, null);
				m_objUnregistered.SetActive(true);
				m_objCover.SetActive(true);
			}
			else
			{
				PearlItemContainer.Init(0, m_data.m_socketData);
				m_objUnregistered.SetActive(false);
			}

            // The flag arrives later by callback. A null texture leaves the flag hidden, as set
            // above.
            PictureManager.Instance.RequestCountryFlag(m_friendInfo.hub_uid, delegate(Texture tex)
            {
                if (tex == null)
                {
                    return;
                }

                // 타이밍에 따라 this가 null이 될수 있다!
                if (this == null)
                {
                    return;
                }
                m_picCountry.SetActive(true);
                m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
            });
            

            m_textLevel.Text = string.Format("Lv{0}", m_friendInfo.level);

            // display_name is treated as a localization key when one exists, and shown as raw text
            // otherwise.
            if(Localization.IsExists(m_friendInfo.display_name) == true)
            {
                m_textID.LocalizedText = m_friendInfo.display_name;
            }
            else
            {
                m_textID.TextSP = m_friendInfo.display_name;
            }
        }
        else if (m_type == Type.AddFriend)
        {
            gameObject.SetActive(true);

            m_objFriendWrapper.SetActive(false);
            m_objAddFriendWrapper.SetActive(true);

            // The add-friend layout clears the icon.
            PearlItemContainer.Init(0, null);
        }
    }

	//--------------------------------------------------------------------------------------------
	//	UI Event
	//--------------------------------------------------------------------------------------------
	void DelegateSelect(int index, EquipSocketItemInfo data)
	{
		OnSelect();
	}

	void OnAddFriend()
	{
        if (D.L) Debug.Log("AddFriend");

		if (m_delAddFriend != null)
		{
			m_delAddFriend();
		}
	}

	public void OnSelect()
    {
		if (m_type == Type.FriendPearl)
		{
			// 등록된 펄만, 이벤트~
			if (m_data.m_nSocketItemUID != 0L && m_delShowPearlInfo != null)
			{
				m_delShowPearlInfo(m_data);
			}
		}
		else if (m_type == Type.AddFriend)
		{
			// 친구 추가 화면...
			if (m_delAddFriend != null)
			{
				m_delAddFriend();
			}
		}
    }
}

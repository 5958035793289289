/*
 * Holds the player's pearl-list sort settings: one set for the main list, a separate "Rent" set,
 * an auto-equip flag and a selected friend's user UID. Clear sets the defaults, and Set and IsSame
 * copy and compare all eight fields. DecodeJson and EncodeJson move the fields to and from a
 * JSONObject under fixed keys. The static Safe_ helpers turn stored integers back into enums,
 * returning only named members, so an unexpected number falls back to a default.
 */
using UnityEngine;


/// <summary>
/// 펄 정렬 옵션 정보.
/// </summary>
public class PearlSortOptionData
{
    /// <summary>
    /// 펄 정렬 타입 : 등급 순, 펄 종류
    /// </summary>
    public eSORT_TYPE m_eSortType;
    /// <summary>
    /// 펄 정렬 순서 : 오름 차순, 내림 차순
    /// </summary>
    public eORDER_TYPE m_eOrderType;
    /// <summary>
    /// 펄 종류 정렬 사용시 장착 우선 정렬
    /// </summary>
    public bool m_bEquipSort;



    /// <summary>
    /// 펄 추가 정렬 타입 : 없음, 즐겨찾기, 장착
    /// </summary>
    public eSORT_TYPE2 m_eSortType2;

    /// <summary>
    /// 펄 정렬 타입 : 등급 순, 펄 종류
    /// </summary>
    public eSORT_TYPE m_eSortTypeRent;
    /// <summary>
    /// 펄 정렬 순서 : 오름 차순, 내림 차순
    /// </summary>
    public eORDER_TYPE m_eOrderTypeRent;
    /// <summary>
    /// 자동 장착 여부
    /// </summary>
    public bool m_bAutoEquip;

    /// <summary>
    /// 선택한 친구 메인 펄의 유저 UID.
    /// </summary>
    public long SelectedFriendMainPearl_UserUID;






    /// <summary>
    /// Calling Clear here gives a new instance the same defaults as a reset one.
    /// </summary>
    public PearlSortOptionData()
    {
        Clear();
    }

    /// <summary>
    /// The two sets start differently: the main list sorts by pearl kind and the Rent list by
    /// grade, both ascending. The friend UID resets to 0.
    /// </summary>
    public void Clear()
    {
        m_eSortType = eSORT_TYPE.PEARL_KIND;
        m_eOrderType = eORDER_TYPE.ASCENDING;
        m_bEquipSort = false;

        m_eSortType2 = eSORT_TYPE2.NONE;

        m_eSortTypeRent = eSORT_TYPE.PEARL_GRADE;
        m_eOrderTypeRent = eORDER_TYPE.ASCENDING;
        m_bAutoEquip = false;

        SelectedFriendMainPearl_UserUID = 0;
    }

    /// <summary>
    /// Copies field by field. A null input throws NullReferenceException before any field changes.
    /// A new field must also be added to IsSame, Clear and both JSON methods.
    /// </summary>
    public void Set(PearlSortOptionData input)
    {
        m_eSortType = input.m_eSortType;
		m_eOrderType = input.m_eOrderType;
        m_bEquipSort = input.m_bEquipSort;

		m_eSortType2 = input.m_eSortType2;

		m_eSortTypeRent = input.m_eSortTypeRent;
        m_eOrderTypeRent = input.m_eOrderTypeRent;
        m_bAutoEquip = input.m_bAutoEquip;

        SelectedFriendMainPearl_UserUID = input.SelectedFriendMainPearl_UserUID;
    }

    /// <summary>
    /// Returns false at the first field that differs, and true only when all eight match.
    /// </summary>
    public bool IsSame(PearlSortOptionData input)
    {
        if (m_eSortType != input.m_eSortType)
        {
            return false;
        }
        if (m_eOrderType != input.m_eOrderType)
        {
            return false;
        }
        if (m_bEquipSort != input.m_bEquipSort)
        {
            return false;
        }

        if (m_eSortType2 != input.m_eSortType2)
        {
            return false;
        }

        if (m_eSortTypeRent != input.m_eSortTypeRent)
        {
            return false;
        }
        if (m_eOrderTypeRent != input.m_eOrderTypeRent)
        {
            return false;
        }
        if (m_bAutoEquip != input.m_bAutoEquip)
        {
            return false;
        }

        if (SelectedFriendMainPearl_UserUID != input.SelectedFriendMainPearl_UserUID)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only 2 maps to PEARL_GRADE. Every other value, such as 0, 1 or -5, yields PEARL_KIND.
    /// </summary>
    public static eSORT_TYPE Safe_eSORT_TYPE(int v)
    {
        if (v == 2)
        {
            return eSORT_TYPE.PEARL_GRADE;
        }
        return eSORT_TYPE.PEARL_KIND;
    }

    public static eORDER_TYPE Safe_eORDER_TYPE(int v)
    {
        if (v == 2)
        {
            return eORDER_TYPE.DESCENDING;
        }
        return eORDER_TYPE.ASCENDING;
    }

    /// <summary>
    /// 1 gives FAVORITE, 2 gives EQUIP, and anything else gives NONE.
    /// </summary>
    public static eSORT_TYPE2 Safe_eSORT_TYPE2(int v)
    {
        if (v == 1)
        {
            return eSORT_TYPE2.FAVORITE;
        }

        if (v == 2)
        {
            return eSORT_TYPE2.EQUIP;
        }

        return eSORT_TYPE2.NONE;
    }

	/// <summary>
	/// Reads each key that EncodeJson writes. The enum fields pass through the Safe_ helpers, so
	/// stored numbers outside the expected ones become defaults.
	/// </summary>
	public void DecodeJson(JSONObject jdata)
	{
        m_eSortType = Safe_eSORT_TYPE(jdata["sort_type"].safeInt);
        m_eOrderType = Safe_eORDER_TYPE(jdata["order_type"].safeInt);
        m_bEquipSort = jdata["equip_sort"].safeBool;

        m_eSortType2 = Safe_eSORT_TYPE2(jdata["sort_type2"].safeInt);

        m_eSortTypeRent = Safe_eSORT_TYPE(jdata["sort_type_rent"].safeInt);
        m_eOrderTypeRent = Safe_eORDER_TYPE(jdata["order_type_rent"].safeInt);
        m_bAutoEquip = jdata["auto_equip"].safeBool;

        SelectedFriendMainPearl_UserUID = jdata["friend_user_uid"].safeLong;

        if (D.L)
        {
            // A plain value dump goes through LogError, so it shows as an error in the Unity
            // console.
            Debug.LogError(
                "m_eSortType=" + m_eSortType +
                "\n m_eOrderType=" + m_eOrderType +
                "\n m_bEquipSort=" + m_bEquipSort +
                "\n m_eSortType2=" + m_eSortType2 +
                "\n m_eSortTypeRent=" + m_eSortTypeRent +
                "\n m_eOrderTypeRent=" + m_eOrderTypeRent +
                "\n m_bAutoEquip=" + m_bAutoEquip +
                "\n SelectedFriendMainPearl_UserUID=" + SelectedFriendMainPearl_UserUID
                );
        }
    }

    /// <summary>
    /// Writes the enums as their int values under the same keys DecodeJson reads. Renaming a key on
    /// one side breaks loading of saved settings.
    /// </summary>
    public JSONObject EncodeJson()
    {
        JSONObject jdata = JSONObject.obj;
        jdata.SetField("sort_type", (int)m_eSortType);
        jdata.SetField("order_type", (int)m_eOrderType);
        jdata.SetField("equip_sort", m_bEquipSort);

        jdata.SetField("sort_type2", (int)m_eSortType2);

        jdata.SetField("sort_type_rent", (int)m_eSortTypeRent);
        jdata.SetField("order_type_rent", (int)m_eOrderTypeRent);
        jdata.SetField("auto_equip", m_bAutoEquip);

        jdata.SetField("friend_user_uid", SelectedFriendMainPearl_UserUID);

        return jdata;
    }
}

/*
 * Carries the reply to an item sale: a return code, the resulting gold and a list of
 * EquipSocketItemInfo entries. Scalars use BCrypt wrappers behind m_ properties, and the list is a
 * read-only BCryptList. Set, SetCrypt, both stream methods and both JSON methods handle the three
 * fields in the same order, with the list at stream tag 3 and JSON key m3.
 */
using UnityEngine;

/// <summary>
/// 장비 판매.
/// </summary>
public class FishingResSellItem : BProtocolBase
{
	public const int ReturnCode_Fail_DB						= -1;

    private BCryptInt __iReturnCode;
    private BCryptInt __iGold;
    private BCryptList<EquipSocketItemInfo> __listSocketItemInfo;

    public FishingResSellItem()
    {
        __iReturnCode = new BCryptInt();
        __iGold = new BCryptInt();
        __listSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
    }

    static public ushort PACKET_ID { get { return 68; } }

    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
    public BCryptList<EquipSocketItemInfo> m_listSocketItemInfo { get { return __listSocketItemInfo; } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

    public override int ReturnCode()
    {
        return m_iReturnCode;
    }


    /// <summary>
    /// Copies the two scalars, hands the list to BCryptList.Set, then calls SetCrypt when IsCrypt
    /// is set.
    /// </summary>
    public void Set(FishingResSellItem v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iGold.val = v.m_iGold;
        __listSocketItemInfo.Set(v.m_listSocketItemInfo);

        if (IsCrypt) {
			SetCrypt ();
		}
    }

    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __iGold.SetCrypt();
        __listSocketItemInfo.SetCrypt();
    }

    /// <summary>
    /// The list goes through WriteArray and ReadArray rather than Write and Read. A false at any
    /// tag returns at once.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (false == s.Write(__iReturnCode, 1)) return false;
        if (false == s.Write(__iGold, 2)) return false;
        if (false == s.WriteArray(m_listSocketItemInfo, 3)) return false;
        return true;
    }
    
    public override bool Read(BProtocolStreamRead s)
    {
        if (false == s.Read(__iReturnCode, 1)) return false;
        if (false == s.Read(__iGold, 2)) return false;
        if (false == s.ReadArray(m_listSocketItemInfo, 3)) return false;
        return true;
    }

	public override void Write (JSONObject json)
	{
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iGold);
        // Each entry writes itself into a new JSON object added to the array, so an empty list is
        // written as an empty array.
        JSONObject listSocketItemInfo = JSONObject.arr;
        foreach (EquipSocketItemInfo v in m_listSocketItemInfo) {
            JSONObject tmp = JSONObject.obj;
            v.Write (tmp);
            listSocketItemInfo.Add (tmp);
		}
        json.SetField("m3", listSocketItemInfo);
    }
		
	public override void Read (JSONObject json)
	{
        m_iReturnCode = json["m1"].i;
        m_iGold = json["m2"].i;
        // Only an array at m3 is read. Non-object entries are skipped and logged when D.L is true.
        // Each valid entry is appended to the existing list, so earlier entries remain.
        if( json["m3"].type == JSONObject.Type.ARRAY ) {
			JSONObject arr = json["m3"];
			foreach( JSONObject js in arr.list ) {
				if( js.type != JSONObject.Type.OBJECT) {
					if(D.L) Debug.LogError("json is not object,"+js.type);
					continue;
				}
				EquipSocketItemInfo val = new EquipSocketItemInfo();
				val.Read(js);
				m_listSocketItemInfo.Add(val);
			}
		}
    }
}

/*
 * Request message for packet ID 208 that carries one list of FishingString entries. Set copies
 * another request's list. The binary Write/Read move the list under tag 1, and the JSON overloads
 * use key "m1", so tag N pairs with key "mN". NewRes builds the matching FishingResGetInAppPrice,
 * and ResFunc is the callback type that receives it.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class FishingReqGetInAppPrice : BProtocolBase
{
    private BCryptList<FishingString> __listPrice;

    public FishingReqGetInAppPrice()
    {
        __listPrice = new BCryptList<FishingString>();
    }

    public static UInt16 PACKET_ID
    {
        get { return (UInt16)208; }
    }

    public FishingResGetInAppPrice NewRes { get { return new FishingResGetInAppPrice(); } }
    public BCryptList<FishingString> m_listPrice { get { return __listPrice; } }

    public override UInt16 PacketID() { return PACKET_ID; }

    public void Set(FishingReqGetInAppPrice v)
    {
        // The copied list goes through SetCrypt too, but only when IsCrypt is true.
        __listPrice.Set(v.m_listPrice);

        if (IsCrypt)
            SetCrypt();
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __listPrice.SetCrypt();
    }

    public override bool Write(BProtocolStreamWrite s)
    {
        if (!s.WriteArray(m_listPrice, 1)) return false;
        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (!s.ReadArray(m_listPrice, 1)) return false;
        return true;
    }

    public override void Write(JSONObject json)
    {
        var listjson1 = JSONObject.arr;
        foreach (var _v in m_listPrice) { JSONObject _j = JSONObject.obj; _v.Write(_j); listjson1.Add(_j); }
        json.SetField("m1", listjson1);
    }

    public override void Read(JSONObject json)
    {
        // Array items that are not JSON objects are skipped, with an error logged when D.L is
        // true. Parsed items are appended to the existing list. A missing or non-array "m1" leaves
        // the list unchanged.
        if (json["m1"].type == JSONObject.Type.ARRAY) { JSONObject _j = json["m1"]; foreach (JSONObject _json in _j.list) { if (_json.type != JSONObject.Type.OBJECT) { if (D.L) Debug.LogError("json is not object," + _json.type); continue; } FishingString _v = new FishingString(); _v.Read(_json); m_listPrice.Add(_v); } }
    }

    public delegate void ResFunc(FishingResGetInAppPrice res);
}

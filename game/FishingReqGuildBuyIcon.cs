/*
 * Request that sends two lists, FishingString part IDs and FishingItem currency entries, plus an
 * achievement ID string. The lists are exposed through getter-only properties, so callers fill
 * them in place, and Set replaces their contents through BCryptList.Set rather than swapping
 * references. The binary encoding writes the lists with WriteArray under tags 1 and 2 and the
 * string under tag 3. The JSON form uses m1 to m3, with each list element written as a nested
 * object.
 */
using System;
using UnityEngine;

public class FishingReqGuildBuyIcon : BProtocolBase
{
  public FishingReqGuildBuyIcon()
  {
    __listBuyPartID = new BCryptList<FishingString>();
    __listCurrency = new BCryptList<FishingItem>();
    __strAchieveID = new BCryptString();
  }

  public FishingResGuildBuyIcon NewRes { get{ return new FishingResGuildBuyIcon(); } }
  public delegate void ResFunc(FishingResGuildBuyIcon res);
  public BCryptList<FishingString> m_listBuyPartID { get { return __listBuyPartID;} }
  public BCryptList<FishingItem> m_listCurrency { get { return __listCurrency;} }
  public string m_strAchieveID { get { return __strAchieveID.val; } set { __strAchieveID.val = value; } }

  public override ushort PacketID()
  {
    return 0;
  }

  public void Set(FishingReqGuildBuyIcon v)
  {
    __listBuyPartID.Set(v.m_listBuyPartID);
    __listCurrency.Set(v.m_listCurrency);
    __strAchieveID.val = v.m_strAchieveID;

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __listBuyPartID.SetCrypt();
    __listCurrency.SetCrypt();
    __strAchieveID.SetCrypt();
  }

  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.WriteArray<FishingString>(m_listBuyPartID, 1)) { return false; }
    // m2
    if (!s.WriteArray<FishingItem>(m_listCurrency, 2)) { return false; }
    // m3
    if (!s.Write(__strAchieveID, 3)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.ReadArray<FishingString>(m_listBuyPartID, 1)) { return false; }
    // m2
    if (!s.ReadArray<FishingItem>(m_listCurrency, 2)) { return false; }
    // m3
    if (!s.Read(__strAchieveID, 3)) { return false; }

    return true;
  }

  /// <summary>
  /// Each list element is written into its own JSON object and added in list order, so an empty
  /// list yields an empty array under its key rather than a missing key.
  /// </summary>
  public override void Write(JSONObject json)
  {
    JSONObject m1_json = JSONObject.arr;
    
    foreach (FishingString i in m_listBuyPartID)
    {
      JSONObject item = JSONObject.obj;
      i.Write(item);
      m1_json.Add(item);
    }
    json.SetField("m1", m1_json);
    JSONObject m2_json = JSONObject.arr;
    
    foreach (FishingItem i in m_listCurrency)
    {
      JSONObject item = JSONObject.obj;
      i.Write(item);
      m2_json.Add(item);
    }
    json.SetField("m2", m2_json);
    json.SetField("m3", m_strAchieveID);
  }

  /// <summary>
  /// List entries are appended to whatever the lists already hold, so reading into a reused
  /// instance adds to its old contents. A key whose value is not an array is ignored. Array entries
  /// that are not objects are skipped, and they are logged only when D.L is true.
  /// </summary>
  public override void Read(JSONObject json)
  {
    
    if (json["m1"].type == JSONObject.Type.ARRAY)
    {
      JSONObject json_list = json["m1"];
      foreach (JSONObject json_item in json_list.list)
      {
	if (json_item.type != JSONObject.Type.OBJECT)
	{
	  if (D.L) Debug.LogError("json is not object," + json_item.type);
	  continue;
	}
	FishingString item = new FishingString();
	item.Read(json_item);
	m_listBuyPartID.Add(item);
      }
    }
    if (json["m2"].type == JSONObject.Type.ARRAY)
    {
      JSONObject json_list = json["m2"];
      foreach (JSONObject json_item in json_list.list)
      {
	if (json_item.type != JSONObject.Type.OBJECT)
	{
	  if (D.L) Debug.LogError("json is not object," + json_item.type);
	  continue;
	}
	FishingItem item = new FishingItem();
	item.Read(json_item);
	m_listCurrency.Add(item);
      }
    }
    m_strAchieveID = json["m3"].str;
  }
  BCryptList<FishingString> __listBuyPartID;
  BCryptList<FishingItem> __listCurrency;
  BCryptString __strAchieveID;
}

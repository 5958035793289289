/*
 * Request that sends a buff ID and a FishingItem currency. The int is wrapped in BCryptInt, and
 * the item is held as a nested object that goes out through WriteClass under tag 2 and as a nested
 * JSON object under m2.
 */
using UnityEngine;

public class FishingReqUserBuffBuy : BProtocolBase
{
  public FishingReqUserBuffBuy()
  {
    __iBuffID = new BCryptInt();
    __currency = new FishingItem();
  }

  public FishingResUserBuffBuy NewRes { get{ return new FishingResUserBuffBuy(); } }
  public delegate void ResFunc(FishingResUserBuffBuy res);
  public int m_iBuffID { get { return __iBuffID.val; } set { __iBuffID.val = value; } }
  /// <summary>
  /// Getter only: __currency is assigned only in the constructor, and its contents change through
  /// m_currency_Set, Set or the Read methods.
  /// </summary>
  public FishingItem m_currency { get { return __currency;} }

  public override ushort PacketID()
  {
    return 0;
  }

  public void Set(FishingReqUserBuffBuy v)
  {
    __iBuffID.val = v.m_iBuffID;
    __currency.Set(v.m_currency);

    if (IsCrypt) {
      SetCrypt();
    }
  }

  public void m_currency_Set(FishingItem v)
  {
    __currency.Set(v);
  }

  public override void SetCrypt()
  {
    base.SetCrypt();
    __iBuffID.SetCrypt();
    __currency.SetCrypt();
  }

  public override bool Write(BProtocolStreamWrite s)
  {
    // m1
    if (!s.Write(__iBuffID, 1)) { return false; }
    // m2
    if (!s.WriteClass<FishingItem>(m_currency, 2)) { return false; }

    return true;
  }

  public override bool Read(BProtocolStreamRead s)
  {
    // m1
    if (!s.Read(__iBuffID, 1)) { return false; }
    // m2
    if (!s.ReadClass<FishingItem>(m_currency, 2)) { return false; }

    return true;
  }

  public override void Write(JSONObject json)
  {
    json.SetField("m1", m_iBuffID);
    JSONObject m2_json = JSONObject.obj;
    m_currency.Write(m2_json);
    json.SetField("m2", m2_json);
  }

  /// <summary>
  /// m2 is passed straight to FishingItem.Read with no type check here, so whatever validation
  /// happens rests with FishingItem.Read.
  /// </summary>
  public override void Read(JSONObject json)
  {
    
    m_iBuffID = json["m1"].i;
    m_currency.Read(json["m2"]);
  }
  BCryptInt __iBuffID;
  FishingItem __currency;
}

/*
 * Response packet with a result code and a list of FishingMail, serialised as binary field 1 plus
 * array field 3, or as JSON keys m1 and m3. ReturnCode returns the result field through the base
 * override. The mail list is exposed only as the live list object, which Read fills in place.
 */
using System;
using UnityEngine;

public class FishingResGetMail : BProtocolBase
{
	public const int FIELD_NUM_COUNT = -1;

	private BCryptInt result;

	private BCryptList<FishingMail> mails;

	public static ushort Id0x48
	{
		get
		{
			return 72;
		}
	}

	public int result0
	{
		get
		{
			return result.val;
		}
		set
		{
			result.val = value;
		}
	}

	public BCryptList<FishingMail> mails0
	{
		get
		{
			return mails;
		}
	}

	public FishingResGetMail()
	{
		result = new BCryptInt();
		mails = new BCryptList<FishingMail>();
	}

	public override ushort PacketID()
	{
		return Id0x48;
	}

	public override int ReturnCode()
	{
		return result0;
	}

	/// <summary>
	/// The mail list is set from the other packet through mails.Set rather than by sharing the
	/// reference; protection is reapplied afterwards when IsCrypt is set.
	/// </summary>
	public void Set(FishingResGetMail packet)
	{
		result.val = packet.result0;
		mails.Set(packet.mails0);
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		result.SetCrypt();
		mails.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite stream)
	{
		if (!stream.Write(result, 1))
		{
			return false;
		}
		if (!stream.WriteArray(mails0, 3))
		{
			return false;
		}
		return true;
	}

	public override bool Read(BProtocolStreamRead stream)
	{
		if (!stream.Read(result, 1))
		{
			return false;
		}
		if (!stream.ReadArray(mails0, 3))
		{
			return false;
		}
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", result0);
		JSONObject jSONObject = JSONObject.arr;
		// Each mail becomes its own JSON object filled by FishingMail.Write, and all of them are
		// collected into one array under m3.
		foreach (FishingMail mail in mails0)
		{
			JSONObject jSONObject2 = JSONObject.obj;
			mail.Write(jSONObject2);
			jSONObject.Add(jSONObject2);
		}
		json.SetField("m3", jSONObject);
	}

	public override void Read(JSONObject json)
	{
		result0 = json["m1"].i;
		// If m3 is not an array the list is left unchanged; Read appends to mails and does not
		// clear it first.
		if (json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jSONObject = json["m3"];
			foreach (JSONObject item in jSONObject.list)
			{
				// Entries that are not objects are logged and skipped, so the list can end up
				// shorter than the JSON array.
				if (item.type != JSONObject.Type.OBJECT)
				{
					Debug.LogError("json is not object," + item.type);
					continue;
				}
				FishingMail fishingMail = new FishingMail();
				fishingMail.Read(item);
				mails0.Add(fishingMail);
			}
		}
	}
}

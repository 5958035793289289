/// <summary>
/// Request packet holding a mail ID and a flag in BCrypt wrappers, written and read either as
/// binary fields 1 and 2 or as JSON keys m1 and m2; the res property builds a new, empty
/// FishingResGetMail on every read.
/// </summary>
public class FishingReqGetMail : BProtocolBase
{
	public delegate void ResFunc(FishingResGetMail res);

	private BCryptInt64 mailId;

	private BCryptInt flag;

	public static ushort Id0x47
	{
		get
		{
			return 71;
		}
	}

	public long mailId0
	{
		get
		{
			return mailId.val;
		}
		set
		{
			mailId.val = value;
		}
	}

	public int flag0
	{
		get
		{
			return flag.val;
		}
		set
		{
			flag.val = value;
		}
	}

	public FishingResGetMail res
	{
		get
		{
			return new FishingResGetMail();
		}
	}

	public FishingReqGetMail()
	{
		mailId = new BCryptInt64();
		flag = new BCryptInt();
	}

	public override ushort PacketID()
	{
		return Id0x47;
	}

	/// <summary>
	/// Copies the other packet's values, then re-applies SetCrypt to them when IsCrypt is set.
	/// </summary>
	public void Set(FishingReqGetMail packet)
	{
		mailId.val = packet.mailId0;
		flag.val = packet.flag0;
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		mailId.SetCrypt();
		flag.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite stream)
	{
		// Write and Read use the same field numbers in the same order, and each returns false at
		// the first field that fails.
		if (!stream.Write(mailId, 1))
		{
			return false;
		}
		if (!stream.Write(flag, 2))
		{
			return false;
		}
		return true;
	}

	public override bool Read(BProtocolStreamRead stream)
	{
		if (!stream.Read(mailId, 1))
		{
			return false;
		}
		if (!stream.Read(flag, 2))
		{
			return false;
		}
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", mailId0);
		json.SetField("m2", flag0);
	}

	public override void Read(JSONObject json)
	{
		mailId0 = json["m1"].i;
		flag0 = json["m2"].i;
	}
}

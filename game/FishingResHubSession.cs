/*
 * Carries the hub session reply: a return code and two URL strings, each in a BCrypt wrapper
 * behind an m_ property. The fields go over the stream with tags 1, 4 and 5 and into JSON under
 * m1, m4 and m5. Tags 2 and 3 are therefore not used by this class.
 */
using UnityEngine;

public class FishingResHubSession : BProtocolBase
{
	/// <summary>
	/// Failure codes are -1 and -3; -2 has no constant in this class.
	/// </summary>
	public const int ReturnCode_Fail_DB									= -1;
	public const int ReturnCode_Fail_AppVersion							= -3;

	private BCryptInt __iReturnCode;
	private BCryptString __strUpdateUrl;
	private BCryptString __strBestVersionUrl;

	public FishingResHubSession ()
    {
		__iReturnCode = new BCryptInt();
		__strUpdateUrl = new BCryptString();
		__strBestVersionUrl = new BCryptString();
    }
	
	static public ushort PACKET_ID { get { return 82; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public string m_strUpdateUrl { get { return __strUpdateUrl.val; } set { __strUpdateUrl.val = value; } }
	public string m_strBestVersionUrl { get { return __strBestVersionUrl.val; } set { __strBestVersionUrl.val = value; } }

	public override ushort PacketID ()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// Copies the three values from v, then calls SetCrypt when IsCrypt is set.
	/// </summary>
	public void Set (FishingResHubSession v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__strUpdateUrl.val = v.m_strUpdateUrl;
		__strBestVersionUrl.val = v.m_strBestVersionUrl;
		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt ()
	{
		base.SetCrypt ();
		__iReturnCode.SetCrypt();
		__strUpdateUrl.SetCrypt();
		__strBestVersionUrl.SetCrypt();
	}

	/// <summary>
	/// The tag numbers are not consecutive, and Read must use the same three values. The JSON keys
	/// copy those numbers.
	/// </summary>
	public override bool Write (BProtocolStreamWrite s)
	{
		if (false == s.Write(__iReturnCode, 1)) return false;
		if (false == s.Write(__strUpdateUrl, 4)) return false;
		if (false == s.Write(__strBestVersionUrl, 5)) return false;
		return true;
	}

	public override bool Read (BProtocolStreamRead s)
	{
		if (false == s.Read(__iReturnCode, 1)) return false;
		if (false == s.Read(__strUpdateUrl, 4)) return false;
		if (false == s.Read(__strBestVersionUrl, 5)) return false;
		return true;
	}

	public override void Write (JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m4", m_strUpdateUrl);
		json.SetField("m5", m_strBestVersionUrl);
	}

	public override void Read (JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_strUpdateUrl = json["m4"].str;
		m_strBestVersionUrl = json["m5"].str;
	}
}

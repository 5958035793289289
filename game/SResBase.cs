/*
 * Keeps a server reply's error_msg, if present, for ServerErrorMsg to return.
 */
using UnityEngine;

public abstract class SResBase
{
	private string m_strErrorMsg;

	public void SetRes(JSONObject jres)
	{
		if (object.ReferenceEquals(jres, null))
		{
			return;
		}
		if (!jres.IsExists("error_msg"))
		{
			return;
		}
		m_strErrorMsg = jres["error_msg"].safeStr;
	}

	public string ServerErrorMsg()
	{
		return m_strErrorMsg;
	}
}

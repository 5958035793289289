using UnityEngine;
using System;

/// <summary>
/// 길드 업데이트 또는 호감도 업데이트에 의해 새로니 업데이트 이벤트를 subscriber 에게 전달하는 역할.
/// </summary>
public class GuildNewEventArgs : System.EventArgs
{
	public enum CMD
	{
		Add,
		Remove,
		Clear,
	}

	public CMD		Command;
	public GuildInfo.eGUILD_NEW_TYPE NewType;

	public bool MultiValue;
	public GuildInfo.eGUILD_NEW_TYPE[] ArrayNewTypes;
	/// <summary>
	/// 구독자에게 New 데이터의 변동을 알림.
	/// </summary>
	public GuildNewEventArgs(CMD cmd, GuildInfo.eGUILD_NEW_TYPE newType)
	{
		Command = cmd;
		NewType = newType;

		// 단일키 호출로 설정.
		MultiValue = false;
		ArrayNewTypes = null;
	}

	/// <summary>
	/// Null or empty arrays are logged and leave NewType and ArrayNewTypes at their defaults.
	/// </summary>
	public GuildNewEventArgs(CMD cmd, GuildInfo.eGUILD_NEW_TYPE[] newTypes)
	{
		Command = cmd;

		if(newTypes == null || newTypes.Length < 1 )
		{
			if(D.L)
			{
				Debug.LogError("GuildNewEventArgs() - Invalid Param newTypes.");
			}
			return;
		}
		NewType = newTypes[0];

		// MultiValue is set only when more than one type is given; a one-element array behaves
		// like the single-type constructor.
		if(newTypes.Length > 1)
		{
			MultiValue = true;
		}
		else
		{
			MultiValue = false;
		}
		ArrayNewTypes = newTypes;
	}
}

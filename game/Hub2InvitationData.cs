/*
 * Holds one received invitation; strings start empty and the date starts at UnityUtil.DefaultDate.
 */
using System;

public class Hub2InvitationData
{
	public bool isAlreadyDownloaded;

	public string facebookUserID = string.Empty;

	public string email = string.Empty;

	public string message = string.Empty;

	public DateTime receivedInviteDateTime = UnityUtil.DefaultDate;
}

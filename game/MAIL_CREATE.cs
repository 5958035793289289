/// <summary>
/// Mail creators beside FishingMail.CreateType_Normal (0) and CreateType_FriendEnergy (1): mail
/// from the operator and reward mail.
/// </summary>
public enum MAIL_CREATE
{
	GALRAREX	= 2,
	REWARD		= 3,
}

/// <summary>
/// Describes one invitation target on either the hub or the Facebook service, and derives its
/// display name, social ID and one-letter service code from the platform field.
/// </summary>
public class FishingInvitationData {

    public enum ServiceType
    {
        HUB = 0,
        FACEBOOK = 1
    }

    public ServiceType platform = ServiceType.HUB;
    
    public long user_uid = 0;
    public long hub_uid = 0;
    public string fb_id = string.Empty;

    /// <summary>
    /// hub_id and name can only be written; their values come back only through display_name and
    /// social_id.
    /// </summary>
    private string _hub_id = string.Empty;
    public string hub_id
    {
        set
        {
            _hub_id = value;
        }
    }

    private string _name = string.Empty;
    public string name
    {
        set
        {
            _name = value;
        }
    }
    
    public string pic = string.Empty;
    public string country = string.Empty;

    /// <summary>
    /// True once this target's hub_uid is a key in UserInfo.MapInvitation3HubUID.
    /// </summary>
    public bool send
    {
        get
        {
            return UserInfo.MapInvitation3HubUID.ContainsKey(hub_uid);
        }
    }

    public string display_name
    {
        get
        {
            if (platform == ServiceType.FACEBOOK)
            {
                return _name;
            }
            else
            {
                return Localization.Get( _hub_id );
            }

        }
    }

    public string social_id
    {
        get
        {
            // Facebook targets are identified by an MD5 of the stored name, and hub targets by
            // hub_uid in decimal, so 42 gives "42".
            if (platform == ServiceType.FACEBOOK)
            {
                return PhpManagerUtil.MakeMD5(_name);
            }
            else
            {
                return hub_uid.ToString();
            }
        }
    }

    public string service_code
    {
        get
        {
            if (platform == ServiceType.FACEBOOK)
            {
                return "F";
            }
            else
            {
                return "H";
            }

        }
    }
}

/*
 * A free-energy entry: Init localizes both labels; OnFree sends guests to the guest-join popup and
 * signed-in players to a new friend-invite popup.
 */
using UnityEngine;

public class PopupEnergyV2FreeItem : MonoBehaviour 
{
	public SpriteText	m_textFreeTag;
	public SpriteText	m_textFreeChance;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}

	public void Init()
	{
		UnityUtil.SetButtonScript(this);
		m_textFreeTag.LocalizedText = "#Free";
		m_textFreeChance.LocalizedText = "#Free";
	}

	private void OnFree()
	{
		if(D.L) Debug.Log("OnFree");

		if(Hub2Manager.Instance.IsGuest) 
		{
			PopupGuestJoinCamera.InstantiateAndShow(3,()=>{});
		}
		else 
		{
			PopupFriendV3InviteCamera camera;
			camera = PopupFriendV3InviteCamera.Instantiate();
			camera.Show ();
		}
	}
}

/*
 * Test screen that sends get-mail and take-mail-item requests through PhpManager and discards the
 * responses.
 */
using UnityEngine;

public class TestMailScene : MonoBehaviour
{
	static FishingReqGetMail2.ResFunc resFunc;
	static FishingReqTakeMailItem.ResFunc resFunc2;
    
    string m_uid = "1";
    string m_itemIdx = "1";

	void Awake()
    {
    }
	
	void OnGUI()
	{
		if( GUI.Button( new Rect( 0f , 0f , 100f , 50f) , "get" ) )
		{
			FishingReqGetMail2 req = new FishingReqGetMail2();
			// The ?? assignment builds each empty handler once and keeps it in a static field
			// shared by all instances, so later presses reuse the same delegate.
			PhpManager.Instance.SendRequest(req, resFunc ?? (resFunc = (FishingResGetMail2 res) => { }));
		}
        
        m_uid = GUI.TextField( new Rect( 100f, 50f, 100f , 50f ), m_uid );
        m_itemIdx = GUI.TextField( new Rect( 200f, 50f, 100f , 50f ), m_itemIdx );
        
		if( GUI.Button( new Rect( 0f , 50f , 100f , 50f) , "take" ) )
		{
			FishingReqTakeMailItem req = new FishingReqTakeMailItem();
			PhpManager.Instance.SendRequest(req, resFunc2 ?? (resFunc2 = (FishingResTakeMailItem res) => { }));
		}
	}
}

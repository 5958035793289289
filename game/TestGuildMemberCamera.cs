/*
 * Test popup that loads its own prefab from Resources. One frame into Start, it instantiates the
 * guild member list and guild info panels under m_panel, then hides the member list. Show locks
 * input for half a second; a frame later it pushes itself onto PopupCameraManager, brings the
 * panel in and plays the popup sound. Escape and close play a confirm sound, then a frame later
 * dismiss the panel, destroy the object and pop it from the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestGuildMemberCamera : MonoBehaviour, IPopupCamera
{
	public static TestGuildMemberCamera Instance;

    public Camera m_cam;
    public UIPanel m_panel;

    private GuildMemberPanel m_guildMemberPanel;
    private GuildInfoPanel m_guildInfoPanel;

    //	인터페이스

    #region IPopupCamera
	public static bool IsExists
	{
		get { return null != Instance;}
	}
	
	public Camera GetCamera()
	{
		return m_cam;
	}
	#endregion
	
	/// <summary>
	/// Returns null if the prefab is absent from Resources; otherwise returns the
	/// TestGuildMemberCamera component on the new instance.
	/// </summary>
	public static TestGuildMemberCamera Instantiate()
	{
        Object objTest = Resources.Load("UI/PopupPanel/TestGuildMemberCamera");

        if (null == objTest)
        {
            if(D.L) Debug.LogError("Resources.Load(TestGuildMemberCamera) -> GetComponent<TestGuildMemberCamera>() fail");
            return null;
        }

        GameObject objTest2 = Instantiate(objTest) as GameObject;

		return objTest2.GetComponent<TestGuildMemberCamera>();
	}

    IEnumerator Start()
    {
        yield return null;

        Object objTest1 = Resources.Load("UI/PopupPanel/GuildMemberListPanel");
        GameObject objTest11 = Instantiate(objTest1) as GameObject;
        // Reparenting keeps the world position, so localPosition is reset afterwards to center
        // each panel on m_panel.
        objTest11.transform.parent = m_panel.transform;
        objTest11.transform.localPosition = Vector3.zero;

        Object objTest2 = Resources.Load("UI/PopupPanel/GuildInfoPanel");
        GameObject objTest22 = Instantiate(objTest2) as GameObject;
        objTest22.transform.parent = m_panel.transform;
        objTest22.transform.localPosition = Vector3.zero;

        m_guildMemberPanel = objTest11.GetComponent<GuildMemberPanel>();
        m_guildInfoPanel = objTest22.GetComponent<GuildInfoPanel>();

        List <FishingGuildMember> m_tempGuildMemberList = new List<FishingGuildMember>();

        GameObject tempObject;
        tempObject = m_guildMemberPanel.gameObject;
        tempObject.SetActive(false);
    }


   	//	처리
    public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");
		OnClose();
	}
	
	
	//	===============================================================================================

	//	닫기
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		Hide();
	}


	//==	=================================================================
	//	Show / Hide
	public void Show()
	{
		//	입력대기
		PluginManager.LockInputTimer(0.5f);

        StartCoroutine(ShowAfter());
	}

    IEnumerator ShowAfter()
    {
        yield return null;

        PopupCameraManager.Push(this, GetType().ToString());

        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        yield return new WaitForSeconds(0.5f);
    }

	public void Hide()
	{
        StartCoroutine(HideAfter());
	}

    IEnumerator HideAfter()
    {
        yield return null;

        m_panel.Dismiss();

        // Destroy takes effect at the end of the frame, so the Pop below still runs with this
        // component intact.
        Destroy(gameObject);

        PopupCameraManager.Pop(this);
    }
}

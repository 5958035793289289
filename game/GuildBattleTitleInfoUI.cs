/*
 * Fills a guild-title info screen. Init wires the header tooltip button, sets the scrolling top
 * description and, while the list is empty, clones the title panel template into the scroll list
 * and then destroys the template. The numbered tooltip handlers build a localization key from
 * their number and show it as a centered tooltip.
 */
using UnityEngine;
using System.Collections;

public class GuildBattleTitleInfoUI : MonoBehaviour
{
	private const string Loc_ToolTip = "#GuildTitleDescToolTip";
	private const string Loc_ToolTipByID = "#Gt_0{0}_Desc";

	public UIScrollList m_sclList;
	public UIButton m_btnToolTip;
	public GameObject m_objTitlePanel;
    public UIScrollText m_sclText;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	private GuildBattleTitleDescPanel m_script;
	public void Init(bool bSimple)
	{
		m_btnToolTip.scriptWithMethodToInvoke = this;
		m_btnToolTip.methodToInvoke = "OnGuildTitleToolTip";

        if( m_sclText.Init() )
        {
            m_sclText.SetText("#GuildTitleInfoTopDesc");
        }

		// An item is added only while the list is empty, so calling Init again does not add a
		// second panel.
		if (m_sclList.Count == 0)
		{
			IUIListObject iObj = m_sclList.CreateItem (m_objTitlePanel);

			m_script = iObj.gameObject.GetComponent<GuildBattleTitleDescPanel>();
			m_script.Init (bSimple);
			StartCoroutine(CreateAfter()); 
		}

		// The template is destroyed even when no item was cloned from it.
		Destroy (m_objTitlePanel);
	}

	private IEnumerator CreateAfter()
	{
		// The list camera is refreshed 0.2 seconds after the item is created, not in the same
		// frame.
		yield return new WaitForSeconds(0.2f);
		m_sclList.UpdateCamera();	
	}

	void OnGuildTitleToolTip()
	{
		if( D.L ) Debug.Log ( "OnGuildTitleToolTip" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );		
		GParticleCamera.ShowToolTip( Loc_ToolTip, null, TextAnchor.MiddleCenter );
	}

	void OnGtToolTip01()
	{
		ShowToolTip(1);			
	}
	void OnGtToolTip02()
	{
		ShowToolTip(2);			
	}
	void OnGtToolTip03()
	{
		ShowToolTip(3);			
	}
	void OnGtToolTip04()
	{
		ShowToolTip(4);			
	}
	void OnGtToolTip05()
	{
		ShowToolTip(5);			
	}
	void OnGtToolTip06()
	{
		ShowToolTip(6);			
	}

	private void ShowToolTip(int idx)
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		// For example, idx 3 gives "#Gt_03_Desc". The 0 is a literal in the format, so an idx of
		// 10 would give "#Gt_010_Desc".
		string strLoc = string.Format(Loc_ToolTipByID, idx);

		GParticleCamera.ShowToolTip( strLoc, null, TextAnchor.MiddleCenter );			
	}

}

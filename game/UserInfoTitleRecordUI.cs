/*
 * Displays one guild title's icon and earned count, and shows that title's description tooltip
 * when its button is pressed.
 */
using UnityEngine;

public class UserInfoTitleRecordUI : MonoBehaviour {

	const		string	Loc_ToolTipByID = "#{0}_Desc";

	public		Transform		m_tmIconParent;		// 아이콘 파렌트
	public		SpriteText		m_textCount;		// 획득횟수
	public		UIButton		m_btn;				// 타이틀 정보

	// 길드 타이틀 데이터
	GuildTitleData	m_data;

	#region primitive

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	#endregion

	public void Init(GuildTitleData data, int iCount)
	{
		// 버튼
		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnGuildTitleInfo";

		m_data = data;

		LoadIcon(m_data.m_strIconID);
		SetCountText(iCount);
	}

	void LoadIcon(string strIconId)
	{
		// The icon loads asynchronously for this owner; OnDestroy cancels pending loads, and a
		// null result is skipped.
		ItemLoader.LoadIcon( this, strIconId, delegate(IconLoadResult result)
		{		
			GameObject goIcon = result.go;
			if ( goIcon == null )
			{
				return;
			}
			
			Transform tm = goIcon.transform;
			
			tm.parent = m_tmIconParent;
			tm.localPosition = Vector3.zero;
			UnityUtil.ResizeIcon( goIcon, 9.6f );
		}, true);
	}

	void SetCountText(int iCount)
	{
		// A zero count shows as dashes instead of 0.
		m_textCount.Text = (iCount == 0) ? "---" : iCount.ToString();
		m_textCount.ResizeByLineCount(1);
	}

	#region button event

	void OnGuildTitleInfo()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

		if(m_data == null) return;

		// Example: a title id of abc gives the tooltip key #abc_Desc.
		string strTooltipId = string.Format(Loc_ToolTipByID, m_data.m_strID);
		GParticleCamera.ShowToolTip(strTooltipId, null, TextAnchor.MiddleCenter);
	}

	#endregion

}

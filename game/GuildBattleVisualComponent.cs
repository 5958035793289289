/*
 * Shows a two-guild battle comparison. SetData stores both guilds, fills emblems and point texts,
 * and splits a bar between them by their share of total map points. It then places the VS and side
 * text panels at the bar edges. InitAnimation registers the bar easing and hides the panels.
 * PlayAnimation starts the bar animation, and its end brings in the side texts through a
 * coroutine. The two buttons open a guild info popup for either guild, and SetFlowText builds a
 * scrolling message once and only retexts it afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildBattleVisualComponent : MonoBehaviour
{
    private const float MIN_RATIO = 0.6f;

    public float CropEdgePosLeft;
    public float CropEdgePosRight;

    public EmblemComponent m_emblemLeft;
    public EmblemComponent m_emblemRight;

    public Transform m_tmBar;
    public ImageCutter m_imgLeftBar;
    public ImageCutter m_imgRightBar;

    public UIButton m_btnMyGuildInfo;
    public UIButton m_btnRivalGuildInfo;

    public UIPanel m_panelVS;
    public UIPanel m_panelLeftText;
    public UIPanel m_panelRightText;

    public SpriteText[] m_arrWinLeft;
    public SpriteText[] m_arrWinRight;
    public SpriteText[] m_arrGuildPoint;

    public GameObject m_objFlowMsg;
    public UIScrollList m_sclFlowText;

    private SpriteText m_textFlowMsg;

    private GuildBattleData.Guild m_dataMyGuild;
    private GuildBattleData.Guild m_dataRivalGuild;

    private float m_fLeftRatio;
    private float m_fRightRatio;

    private TimeAnimation m_aniGraph = TimeAnimation.Empty;

    /// <summary>
    /// Share of bar width split between the guilds on top of each side's MIN_RATIO base, so the two
    /// ratios together always total about 1.6.
    /// </summary>
    private float m_fMoveRange = 0.39999998f;


	private void Start() 
    {
        SetMethodToInvoke(m_btnMyGuildInfo, "OnMyGuildInfo");
        SetMethodToInvoke(m_btnRivalGuildInfo, "OnRivalGuildInfo");
	}

    private void SetTextSP( SpriteText[] arrText, string str )
    {
        foreach( SpriteText text in arrText ) text.TextSP = str;
    }

    private void SetMethodToInvoke( UIButton btn, string strFuncName )
    {
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = strFuncName;
    }

	private void Update () 
    {
        m_aniGraph.Update();
	}

    /// <summary>
    /// Callback of m_aniGraph. Both bars are eased on the same CubicInOut curve toward the targets
    /// computed in SetData, with the left bar cut left-to-right and the right bar cut
    /// right-to-left.
    /// </summary>
    private void DelegateAni( float v, TimeAnimation.Ani ani )
    {
        float left = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CubicInOut, v, m_aniGraph.Max, 0.4f, m_fLeftRatio );
        float right = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CubicInOut, v, m_aniGraph.Max, 0.4f, m_fRightRatio );
        m_imgLeftBar.UpdateImageX( CutDir.LtoR, left );
        m_imgRightBar.UpdateImageX( CutDir.RtoL, right );

        // When the show animation ends, the side texts are brought in a frame later by the
        // coroutine.
        if( ani == TimeAnimation.Ani.EndShow )
        {
            StartCoroutine( PlayAnimationAfter() );
        }
    }

    public void SetData( GuildBattleData.Guild myGuild, GuildBattleData.Guild rivalGuild )
    {
        m_dataMyGuild = myGuild;
        m_dataRivalGuild = rivalGuild;

        SetTextSP( m_arrGuildPoint, "#GuildPoint" );

        SetEmblem( m_emblemLeft, m_dataMyGuild );
        SetEmblem( m_emblemRight, m_dataRivalGuild );

        int myTotalPoint = m_dataMyGuild.m_iTotalMapPoint;
        int rivalTotalPoint = m_dataRivalGuild.m_iTotalMapPoint;
        SetWinText( myTotalPoint.ToString(), rivalTotalPoint.ToString() );

        // Worked example: 30 vs 10 points gives a ratio of 0.75, so the left share is 0.3 and the
        // right share is 0.1, making the ratios 0.9 and 0.7. With 0 total points each side gets
        // half the range, so both ratios are 0.8.
        int totalPoint = myTotalPoint + rivalTotalPoint;
        float fDefaultLeft = m_fMoveRange * 0.5f;
        float fDefaultRight = m_fMoveRange - fDefaultLeft;
        if( totalPoint > 0 )
        {
            float ratio = myTotalPoint / (float) totalPoint;
            fDefaultLeft = m_fMoveRange * ratio;
            fDefaultRight = m_fMoveRange - fDefaultLeft;
        }

        m_fLeftRatio = MIN_RATIO + fDefaultLeft;
        m_fRightRatio = MIN_RATIO + fDefaultRight;

        // A side with no points gets exactly MIN_RATIO, and the other bar is then forced to full
        // width 1.0. For example, 50 vs 0 makes the left ratio 1.0 and leaves the right at 0.6.
        // The second check reads the updated left value.
        m_fLeftRatio = m_fRightRatio == MIN_RATIO ? 1.0f : m_fLeftRatio;
        m_fRightRatio = m_fLeftRatio == MIN_RATIO ? 1.0f : m_fRightRatio;

        m_imgLeftBar.Init();
        m_imgRightBar.Init();
        m_imgLeftBar.UpdateImageX( CutDir.LtoR, m_fLeftRatio );
        m_imgRightBar.UpdateImageX( CutDir.RtoL, m_fRightRatio );

        // The rects are read after cutting to the final ratios, so the panels are placed for the
        // finished bars, not the animated ones.
        Rect leftRect = m_imgLeftBar.GetRect();
        Rect rightRect = m_imgRightBar.GetRect();

        // The VS panel sits 4.1 units inside the left bar's right edge. The side text panels sit
        // 15 units back from where the two bars meet.
        TransformUtil.LocalPositionX( m_panelVS.transform, leftRect.xMax - 4.1f );
        TransformUtil.LocalPositionX( m_panelLeftText.transform, leftRect.xMax - 15.0f );
        TransformUtil.LocalPositionX( m_panelRightText.transform, rightRect.xMin + 15.0f );
    }

    public void SetFlowText( string strMsg )
    {
        // The flow item is built from m_objFlowMsg only on the first call. Later calls just
        // replace its text.
        if( m_textFlowMsg == null )
        {
            m_sclFlowText.ClearList(true);
            m_sclFlowText.InsertTextFlow( m_objFlowMsg );
            m_sclFlowText.TextItemFlowHorizontaly( 7.0f );

            m_textFlowMsg = m_sclFlowText.GetItem( 0 ).gameObject.GetComponent<SpriteText>();
        }

        if( m_textFlowMsg != null )
        {
            m_textFlowMsg.LocalizedText = strMsg;
            m_sclFlowText.UpdateCamera();
        }

        // The source template stays hidden after each call.
        m_objFlowMsg.SetActive( false );
    }

    private void SetEmblem( EmblemComponent emblem, GuildBattleData.Guild data )
    {
        emblem.IsShowLevel = true;
        emblem.SetEmblemID( data.m_strIcon );
        emblem.SetLevel( data.m_iLevel );
        emblem.SetLeague( data.m_iLeague );
    }

    /// <summary>
    /// Call before PlayAnimation. It replaces the empty animation with one bound to DelegateAni and
    /// hides the three panels until PlayAnimation and the animation's end reveal them.
    /// </summary>
    public void InitAnimation()
    {
        m_aniGraph = new TimeAnimation( MIN_RATIO, new TimeAnimation.DelegateAni(DelegateAni) );

        SetActivePanel( m_panelVS, false );
        SetActivePanel( m_panelLeftText, false );
        SetActivePanel( m_panelRightText, false );
    }

    // 그래프가 부드럽게 갱신되면서 패널이 차례대로 등장
    public void PlayAnimation( bool bSoundOn = true )
    {
        // Kept in a field so PlayAnimationAfter, which runs later, also knows whether to play the
        // stamp sound.
        m_bSoundOn = bSoundOn;
        if( m_bSoundOn ) SoundManager.Instance.PlayUISound( UI_SOUND.ResultExp );

        m_aniGraph.Show( true );

        SetActivePanel( m_panelVS, true );
        m_panelVS.BringIn();
    }

    private void SetActivePanel( UIPanel panel, bool bActive )
    {
        panel.gameObject.SetActive( bActive );

        // Hiding also resets the panel's local scale to one.
        if( bActive == false )
        {
            panel.transform.localScale = Vector3.one;
        }
    }

    private bool m_bSoundOn = true;

    /// <summary>
    /// The side texts appear one frame after the bar animation ends, and the stamp sound plays one
    /// frame after that.
    /// </summary>
    private IEnumerator PlayAnimationAfter()
    {
        yield return null;

        SetActivePanel( m_panelLeftText, true );
        SetActivePanel( m_panelRightText, true );

        m_panelLeftText.BringIn();
        m_panelRightText.BringIn();

        yield return null;

        if( m_bSoundOn ) SoundManager.Instance.PlayUISound( UI_SOUND.RecordStamp );
    }

    private void SetWinText( string strLeftWin, string strRightWin )
    {
        SetTextSP( m_arrWinLeft, strLeftWin ); 
        SetTextSP( m_arrWinRight, strRightWin ); 
    }

    private void OnMyGuildInfo()
    {
        // No popup opens without data or a positive guild UID. The popup's answer callback does
        // nothing either way.
        if( m_dataMyGuild == null ) return;
        if( m_dataMyGuild.m_nUID <= 0 ) return;

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        GuildInfo.ShowGuildInfoPopup( PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataMyGuild.m_nUID, 0,
            delegate(bool bYes)
            {
                if( bYes )
                {
                }
            }, null, null );
    }

    private void OnRivalGuildInfo()
    {
        if( m_dataRivalGuild == null ) return;
        if( m_dataRivalGuild.m_nUID <= 0 ) return;

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        GuildInfo.ShowGuildInfoPopup( PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, m_dataRivalGuild.m_nUID, 0,
            delegate(bool bYes)
            {
                if( bYes )
                {
                }
            }, null, null );
    }
}

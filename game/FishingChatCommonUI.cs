/*
 * Shows short event messages on a small chat bar and opens the chat popup when the bar's mini
 * button is tapped. On start it registers itself with the chat UI from FishingMessenger and builds
 * a horizontally flowing text list. Visibility is switched by moving object subtrees between
 * render layers 8, 13 and 14, not by activating or deactivating them. Each NotifyEventMsgInGame
 * call starts its own PlayEventMsgBar coroutine. Running coroutines share m_State, which ranks
 * messages and decides which one keeps the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingChatCommonUI : MonoBehaviour
{
    public UIScrollList m_sclFlowText;
    public CustomTextMesh m_textMesh;
    public SpriteText m_textFlowMsg;
    public Transform m_tmBar;

    public UIButton m_miniBtn;
    public UIStateToggleBtn m_miniAniBtn;

    public UIStateToggleBtn m_miniBarAniToggle;
    public SpriteRoot m_imgNowSpeak;
    public SpriteRoot m_imgReady;

    /// <summary>
    /// Width passed to every SetDynamicText call on m_textMesh.
    /// </summary>
    private const int MaxWidth = 47; 
    
    private const float MsgDeleteTime = 3.0f;

    /// <summary>
    /// Layer for the shown root; 13 is used for the speak icon, the flow list and the animated
    /// toggle, and 14 hides a subtree.
    /// </summary>
    private const int LayerShowUI = 8;
    private const int LayerBottomUI = 13;
    private const int LayerHiddenUI = 14;

    /// <summary>
    /// Declaration order matters: PlayEventMsgBar compares these values, so a later member outranks
    /// an earlier one.
    /// </summary>
    private enum ChatUIAniState
    {
        None,
        Start,
        ForcedStart,
        ForcedStartAniText,
    }

    /// <summary>
    /// SpriteText of each scroll-list item, collected once in InitUI; in the animated path every
    /// item gets the message text.
    /// </summary>
    private List<SpriteText> m_items = new List<SpriteText>();

    /// <summary>
    /// Shared by all running PlayEventMsgBar coroutines; None means no message owns the bar.
    /// </summary>
    private ChatUIAniState m_State = ChatUIAniState.None;

    private FishingChatUI m_ChatUI;
    
    private bool m_bIsPlay = false;

    private bool m_bCoroutineLock = false;

    private bool bInit = false;

    private void Start()
    {
        this.InitUI();
    }

    /// <summary>
    /// Needs FishingMessenger to already hold a chat UI, because AddCommonUI is called on it
    /// without a check.
    /// </summary>
    private void InitUI()
    {
        this.m_ChatUI = FishingMessenger.Instance.GetFishingChatUI();
        this.m_ChatUI.AddCommonUI(this);
        this.m_miniBtn.AddInputDelegate(this.HandleMiniBar);
        
        UnityUtil.SetLayerRecursively(this.m_imgNowSpeak.gameObject, LayerHiddenUI);
        
        UnityUtil.SetLayerRecursively(this.m_miniBarAniToggle.gameObject, LayerBottomUI);

        this.m_miniBarAniToggle.controlIsEnabled = false;

        if (!UnityScene.IsInWorldMap && !UnityScene.IsInMainTitle && !UnityScene.IsInGame)
        {
            this.SetHideAll();
        }
        
        // Puts the root back on layer 8 and hides the bar, so the scene check above does not keep
        // the root hidden.
        this.SetBarOnlyHide();

        // Runs after SetBarOnlyHide, so an unfinished in-game tutorial leaves the whole root
        // hidden.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            this.SetHideAll();
        }
        
        this.m_textMesh.SyncFontSever();
        this.m_textMesh.SetCharacSize(1.8f);
        this.m_textMesh.SetPositionY(0.96f);
        Vector3 pos = this.m_textMesh.transform.localPosition;
        pos.y = 0.25f;
        this.m_textMesh.transform.localPosition = pos;
        
        this.m_textFlowMsg.LocalizedText = " ";
        // The item list is filled from the scroll list only after the flow text is inserted here.
        this.m_sclFlowText.InsertTextFlow(this.m_textFlowMsg.gameObject);
        this.m_sclFlowText.TextItemFlowHorizontaly(7.0f);
        SpriteText actSpriteText = null;
        for(int idx = 0; idx < this.m_sclFlowText.Count; idx += 1)
        {
            actSpriteText = this.m_sclFlowText.GetItem(idx).gameObject.GetComponent<SpriteText>();
            this.m_items.Add(actSpriteText);
        }
    }

    /// <summary>
    /// Ignored until the in-game tutorial ends; calls made while another message is running start a
    /// second coroutine that competes through m_State.
    /// </summary>
    public void NotifyEventMsgInGame(string str, float playTime, bool forceShow, bool ani)
    {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            return;
        }
        
        // 이벤트 메시지 뿌려주기
        base.StartCoroutine(PlayEventMsgBar(str, playTime, forceShow, ani));
    }

    /// <summary>
    /// During play the popup opens only while fishing is Ready.
    /// </summary>
    private void ShowChatWindow()
    {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            return;
        }
        
        if (UnityScene.IsInGame)
        {
            if (Singleton<InGameProc>.Instance.m_eFishingState != FISHING_STATE.Ready)
            {
                return;
            }
        }
        
        // 채팅창 띄우기 누르는 소리
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        var popupChatScroll = PopupChatScrollCamera.Instantiate();
        popupChatScroll.Show();
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Scales with the UI camera's orthographic size and shifts right as the aspect widens; for
    /// example, size 200 and aspect 1.78 give scale 2 and x = (1.78 - 0.66) * 100 + 4 = 116.
    /// </summary>
    public void SetSizeWorldMap()
    {
        Camera cameraUI = UIManager.instance.uiCameras[0].camera;
        float scaleY = cameraUI.orthographicSize / 100f;
        float offsetX = (cameraUI.aspect - 0.66f) * 100f + 4f;
        base.transform.localScale = new Vector3(scaleY, scaleY, scaleY);
        base.transform.localPosition = new Vector3(offsetX, 0f, 0f);
    }

    /// <summary>
    /// Keeps unit scale with a smaller shift; for example, aspect 1.78 gives x = 1.12 * 60 + 5 =
    /// 72.2.
    /// </summary>
    public void SetSizeIngame()
    {
        Camera cameraUI = UIManager.instance.uiCameras[0].camera;
        float offsetX = (cameraUI.aspect - 0.66f) * 60f + 5f;
        base.transform.localScale = Vector3.one;
        base.transform.localPosition = new Vector3(offsetX, 0f, 0f);
    }

    public void SetHideAll()
    {
        UnityUtil.SetLayerRecursively(base.gameObject, LayerHiddenUI);
    }

    /// <summary>
    /// In tutorial mode this only acts during the world-map guide; the speak icon and flow list
    /// stay hidden until SetShowSpeakIcon and the animated message path reveal them.
    /// </summary>
    public void SetShowAll()
    {
        if (InGameInfo.IsTutorialMode)
        {
            if (UserInfo.eBeginnerGuide != UserInfo.BeginnerGuide.WorldMapGuide)
            {
                // 만약 낚시 튜토리얼일 경우에는 보여주지 않는다.
                return;
            }
        }
        
        UnityUtil.SetLayerRecursively(base.gameObject, LayerShowUI);
        UnityUtil.SetLayerRecursively(this.m_imgNowSpeak.gameObject, LayerHiddenUI);
        UnityUtil.SetLayerRecursively(this.m_sclFlowText.gameObject, LayerHiddenUI);
    }

    public void SetShowSpeakIcon()
    {
        if (InGameInfo.IsTutorialMode)
        {
            if (UserInfo.eBeginnerGuide != UserInfo.BeginnerGuide.WorldMapGuide)
            {
                return;
            }
        }
        
        // Swaps the ready image out and the speaking icon in on the bottom layer.
        UnityUtil.SetLayerRecursively(this.m_imgReady.gameObject, LayerHiddenUI);
        UnityUtil.SetLayerRecursively(this.m_imgNowSpeak.gameObject, LayerBottomUI);
    }

    /// <summary>
    /// Leaves the root visible with the speak icon and bar hidden, except in an in-game tutorial
    /// outside the world-map guide, where everything is hidden.
    /// </summary>
    public void SetBarOnlyHide()
    {
        UnityUtil.SetLayerRecursively(base.gameObject, LayerShowUI);
        UnityUtil.SetLayerRecursively(this.m_imgNowSpeak.gameObject, LayerHiddenUI);
        UnityUtil.SetLayerRecursively(this.m_tmBar, LayerHiddenUI);

        if (UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.WorldMapGuide)
        {
            // 월드맵 튜토리얼
            return;
        }
        
        if (InGameInfo.IsTutorialMode)
        {
            // 인게임 낚시 튜토리얼
           this.SetHideAll();
        }
    }

    /// <summary>
    /// Only runs in the world map, main title or game scenes.
    /// </summary>
    private IEnumerator PlayEventMsgBar(string msg, float fPlayTime, bool bForceView = false, bool bAnimation = false)
    {
        if (!UnityScene.IsInWorldMap && !UnityScene.IsInMainTitle && !UnityScene.IsInGame)
        {
            yield break;
        }

        msg = FishingChat.FilteringProhibitedWord(msg);

        float fTime = 0.0f;
        float fOldTime = 0.0f;

        float fTextAlpha = 1.0f;
        // Full alpha by default; the check below halves it when the bar is hidden and fishing is
        // not Ready.
        this.m_miniBarAniToggle.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        ChatUIAniState beforeState = this.m_State;
     
        if (UnityScene.IsInGame)
        {
            if (!this.m_ChatUI.IsBarShow)
            {
                if (Singleton<InGameProc>.Instance.m_eFishingState != FISHING_STATE.Ready)
                {
                    this.m_miniBarAniToggle.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }
            }
            
            // During landing no message is shown at all.
            if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Landing)
            {
                yield break;
            }
            else
            {
                if (!this.m_ChatUI.IsBarShow)
                {
                    // While the bar is hidden, only animated messages can play outside the Ready
                    // state.
                    if (!bAnimation)
                    {
                        if (Singleton<InGameProc>.Instance.m_eFishingState != FISHING_STATE.Ready)
                        {
                            yield break;
                        }
                    }
                    
                }
               
            }
        }


        // Event Msg 권한 시작.
        if (beforeState == ChatUIAniState.None)
        {
            this.SetShowAll();
            this.m_miniAniBtn.SetToggleState(1);
            this.m_miniBarAniToggle.SetToggleState(1);
            this.m_textMesh.SetDynamicText(" ", MaxWidth, false, 1.0f);
        }
        
        if (!bAnimation)
        {
            if (bForceView)
            {
                this.m_State = ChatUIAniState.ForcedStart;
            }
            else
            {
                this.m_State = ChatUIAniState.Start;
            }
        }
        else
        {
             this.m_State = ChatUIAniState.ForcedStartAniText;
        }


        // A message takes over only if its state ranks at least as high as the current one; for
        // example, a plain Start arriving while ForcedStart runs puts ForcedStart back and quits.
        // Clearing m_State for one frame lets an earlier coroutine stop if it checks its loop
        // during that frame.
        if (beforeState <= m_State)
        {
            ChatUIAniState tempState = this.m_State;
            this.m_State = ChatUIAniState.None;
            yield return null;
            this.m_State = tempState;
        }
        else
        {
            // 꼬였을 경우 코드
            this.m_State = beforeState;
            yield break;
        }

        // Animated messages use the scrolling flow list and the speak icon instead of the text
        // mesh.
        if ( this.m_State == ChatUIAniState.ForcedStartAniText )
        {
            SetShowSpeakIcon();
            UnityUtil.SetLayerRecursively(this.m_sclFlowText.gameObject, LayerBottomUI);

            foreach (SpriteText sprite in this.m_items)
            {
                sprite.LocalizedText = msg;
                sprite.color.a = 1.0f;
            }

            this.m_sclFlowText.RepositionItems();
            this.m_sclFlowText.ScrollListTo(0.0f);
            // Flows faster here than the 7.0 set in InitUI.
            this.m_sclFlowText.TextItemFlowHorizontaly(10.0f);
        }

        yield return null;
   
        
        while (this.m_State != ChatUIAniState.None)
        {
            if (UnityScene.IsInGame)
            {
                // Landing hides the bar but does not stop the timer; the message still ends at
                // fPlayTime.
                if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Landing 
                 || Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.PostLanding)
                {
                    this.SetHideAll();
                }
            }

            fTime += Time.deltaTime;
            
            
            // Edge test fires once as fTime crosses 0.25 s; for example, frames at 0.20 and 0.27
            // show the text on the 0.27 frame.
            if (fTime > 0.25f && fOldTime < 0.25f)
            {
                if (this.m_State != ChatUIAniState.ForcedStartAniText)
                {
                    this.m_textMesh.SetDynamicText(msg, MaxWidth, false, fTextAlpha);
                }
            }

            // Fires once on the first frame with fTime at or past fPlayTime; for example,
            // fPlayTime 3 ends the message on the frame that reaches 3 s.
            if (fTime >= fPlayTime && fOldTime < fPlayTime)
            {
                this.m_miniAniBtn.SetToggleState(1);
                this.m_miniBarAniToggle.SetToggleState(3);
                this.m_State = ChatUIAniState.None;
                
                this.m_textMesh.SetDynamicText(" ", MaxWidth, false, 1.0f);
                
                // 메세지가 지워졌을 경우 -> 즉 채팅시스템에서 메세지를 요청하지 않았을 경우 기본 State로 변경
                // 만약 채팅메세지 창이 열려있지 않을경우도 바닥 플레이아이콘만 보여준다 가로줄은 없도록
                this.SetBarOnlyHide();
                
                if (UnityScene.IsInGame)
                {
                    if (Singleton<InGameProc>.Instance.m_eFishingState != FISHING_STATE.Ready)
                    {
                        if (!this.m_ChatUI.IsBarShow)
                        {
                            this.SetHideAll();
                        }
                    }
                }
                
                if (UnityScene.IsInGame)
                {
                    if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Landing || 
                        Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.PostLanding)
                    {
                        this.SetHideAll();
                    }
                }
                
                yield break;
            }

            fOldTime = fTime;
            yield return null;
        }
        
        // Reached when another coroutine set m_State to None; clears the text this one wrote.
        this.m_textMesh.SetDynamicText(" ", MaxWidth, false, 1.0f);

        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            this.SetHideAll();
        }

        yield return null;
    }
    
    private void HidePlay()
    {
    }

    /// <summary>
    /// Only taps open the chat window; other pointer events are ignored.
    /// </summary>
    private void HandleMiniBar(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            this.ShowChatWindow();
        }
    }
}

/*
 * Runs the pearl rental and help-point tutorials as a lazily created singleton. SetState and
 * SetHelpPointTutState store an optional callback and dispatch on the state. Each step handler may
 * place a quick-button arrow and may show a one-time NPC popup, guarded by an event id. The
 * callback fires through CallSetStateAfter or CallSetHelpPointStateAfter, immediately after the
 * arrow step or when a popup closes. PearlTutInfo stores the current rental state; the next state
 * is set from popup close handlers. LoadArrow adds extra arrows, keyed by that state and by index,
 * and HideArrowAll deactivates every arrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PearlRentalTutorial : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////////
    ///
    //////////    인스턴스 및 멤버 변수 선언부    //////////
    ///
    //////////////////////////////////////////////////////////////////////////////
    
    // Static private member variables
    private static PearlRentalTutorial s_instance = null;
    
    // Member variables
    private Dictionary<string, GameObject> m_dicArrows = new Dictionary<string, GameObject>(); // Key값과 화살표 맵핑
    /// <summary>
    /// Holds the single NPC popup; while it is non-null, ShowNpcPopup refuses to open another.
    /// </summary>
    private PopupNpcDialogCamera m_popupNpcDlg = null;
    /// <summary>
    /// One dialog style shared by every popup, built on the first SetState or SetHelpPointTutState
    /// call.
    /// </summary>
    private NpcDialogUISytle m_defaultStyle = null;

    /// <summary>
    /// Callback supplied with the last rental SetState call; cleared by passing the None state.
    /// </summary>
    private DelegateStateAfter m_delStateAfter = null;
    private DelegateHelpPointStateAfter m_delHelpPoinStateAfter = null;
    /// <summary>
    /// Reused rather than recreated; HideArrowAll only deactivates it.
    /// </summary>
    private GameObject m_objQuickBtnArrow = null; // 퀵버튼 화살표 (사용 종료 후 남겨둠)

    
    //Public INSTANCE
    //싱글톤으로 이벤트 관리
    public static PearlRentalTutorial Instance
    {
        get
        {
            if (s_instance == null)
            {
                // No object is created unless rental or help-point tutorial data exists; in that
                // case the getter returns null.
                if (PearlTutInfo.Instance.IsExist() == false
                 && PearlTutInfo.Instance.IsExistPointTut() == false)
                {
                    return s_instance;
                }
                
                GameObject go = new GameObject("@PearlRentalTutorial"); 
                s_instance = go.AddComponent<PearlRentalTutorial>();
            }

            return s_instance;
        }
    }

    //Private
    //게임 펄 정보 관리
    private PearlTutInfo PearlTutoInfo
    {
        get
        {
            return PearlTutInfo.Instance;
        }
    }
    
    // Delegate
    public delegate void DelegateStateAfter(PearlRentalTutState eState);
    public delegate void DelegateHelpPointStateAfter(PearlHelpPointTutState eState);
    
    //////////////////////////////////////////////////////////////////////////////
    ///
    //////////    유니티 오버라이딩 메소드& 조각 함수 선언부    //////////
    ///
    //////////////////////////////////////////////////////////////////////////////
    
    void Start()
    {
    }
    
    void Update()
    {
    }
    
    
    
    //////////////////////////////////////////////////////////////////////////////
    ///
    //////////    Public member 함수 선언부    //////////
    ///
    //////////////////////////////////////////////////////////////////////////////
    
    // [[ Public member 함수 ]]
    public void SetState(PearlRentalTutState eState, params object[] tmParents)
    {
        SetState(eState, null, tmParents);
    }
    
    /// <summary>
    /// Each call replaces the stored callback, so only the most recent caller is notified,
    /// including by popups opened earlier that close afterwards.
    /// </summary>
    public void SetState(PearlRentalTutState eState, DelegateStateAfter delStateAfter, params object[] tmParents)
    {
        if (eState == PearlRentalTutState.None)
        {
            m_delStateAfter = null;
            return;
        }
        
        m_delStateAfter = delStateAfter;
        
        if (m_defaultStyle == null)
        {
            m_defaultStyle = new NpcDialogUISytle(DialogType.Long,
                                                DialogInputType.BlackScreen,
                                                DescAlignment.Left,
                                                NpcType.Camilla,
                                                0.7f);
        }
        
        switch (eState)
        {
            case PearlRentalTutState.ReachRequiredLvCase1:
                SetReachLevelTutorialCase1();
                break;

            case PearlRentalTutState.ReachRequiredLvCase2:
                SetReachLevelTutorialCase2(tmParents);
                break;        

            case PearlRentalTutState.SetMainPearl:
                SetMainPearlTutorial(tmParents);
                break;
            
            case PearlRentalTutState.RentalPearl:
                SetRentalPearlTutorial(tmParents);
                break;

            case PearlRentalTutState.RentalNpcPearl:
                SetRentalNpcPearlTutorial(tmParents);
                break;
            
            case PearlRentalTutState.RentalFriendPearl:
                SetRentalFriendPearlTutorial(tmParents);
                break;
        }
    }

    public void SetHelpPointTutState(PearlHelpPointTutState eState, DelegateHelpPointStateAfter delStateAfter, params object[] tmParents)
    {
        if (eState == PearlHelpPointTutState.None)
        {
            m_delHelpPoinStateAfter = null;
            return;
        }
        
        m_delHelpPoinStateAfter = delStateAfter;
        
        if (m_defaultStyle == null)
        {
            m_defaultStyle = new NpcDialogUISytle(DialogType.Long,
                                                DialogInputType.BlackScreen,
                                                DescAlignment.Left,
                                                NpcType.Camilla,
                                                0.7f);
        }
        
        switch (eState)
        {
            case PearlHelpPointTutState.UseHelpPoint:
                SetUseHelpPointTutorial();
                break;
        }
    }
    
    
    private void SetUseHelpPointTutorial()
    {
        // After the popup closes, the pearl bag flag is set, the shop opens on the accessory
        // category with an empty hide handler, and the help-point callback is told the step ran.
        ShowNpcPopup("#PearlRentTut_GetHelpPoints", new PopupNpcDialogCamera.DelegateClose(() =>
        {
            PearlTutInfo.Instance.m_bOpenPearlBag = true;

            ShopPanel.s_box = Box.Shop;
            ShopPanel.s_category = Category.Acc;
            //상점 가기
            ShopInfo.Instance.m_delegateHide = delegate
            {
            };
            
            ShopInfo.Instance.Show();
            
            
            CallSetHelpPointStateAfter(PearlHelpPointTutState.UseHelpPoint);
        }));
    }


    
    private void SetReachLevelTutorialCase1()
    {
        // The existing event marks this popup as already shown, so it is shown only once.
        if (EventInfo.IsExistEvent("EV_TUT_RENT_LEVEL")==true)
        {
            if (D.L)
            {
                Debug.LogError("EventInfo.IsExistEvent(PearlTutInfo.EV_RENTAL_LEVEL) == true");
            }
            return;
        }
        //도달하자마자 팝업 한번 띄움.
        EventInfo.StartEvent("EV_TUT_RENT_LEVEL", false);
                
        ShowNpcPopup(PearlTutInfo.REACH_LEVEL_KEY, new PopupNpcDialogCamera.DelegateClose(() =>
        {
            // Ends the level event, then picks the next state: main-pearl setup when
            // CheckMainPearlAvailable is true, otherwise the rental step followed by an immediate
            // SelectRentalTutState.
            PearlTutoInfo.SendTutEndEvent("EV_TUT_RENT_LEVEL", true);
            
            if (PearlTutoInfo.CheckMainPearlAvailable())
            {
                //이미 필드낚시에서 성공해서 튜토리얼을 거쳐, 메인 펄이 설정이 가능한 경우
                PearlTutoInfo.SetRentalTutState(PearlRentalTutState.SetMainPearl);
            }
            else
            {
                PearlTutoInfo.SetRentalTutState(PearlRentalTutState.RentalPearl);
                //조건을 거치지 않고 가는 경우. (오직 예외 상황)
                PearlTutoInfo.SelectRentalTutState();
            }
            
            CallSetStateAfter(PearlRentalTutState.ReachRequiredLvCase1);
        }));
    }

    /// <summary>
    /// Shows only the quick-button arrow, then moves the stored state back to Case1 so the level
    /// popup can run on a later call.
    /// </summary>
    private void SetReachLevelTutorialCase2(params object[] tmParents)
    {
        //Quick버튼에 화살표라도.
        LoadQuickBtnArrow(tmParents);
        PearlTutoInfo.SetRentalTutState(PearlRentalTutState.ReachRequiredLvCase1);
    }
    
    
    private void SetMainPearlTutorial(params object[] tmParents)
    {
        LoadQuickBtnArrow(tmParents);
    }

    private void SetRentalPearlTutorial(params object[] tmParents)
    {
        LoadQuickBtnArrow(tmParents);
        
        // When an NPC or friend rental step is pending, only the arrow is shown here and that
        // step's own handler covers the popup.
        if (PearlTutoInfo.IsRentalNpcTut() 
         || PearlTutoInfo.IsRentalFriendTut())
        {
            return;
        }
        
        if (EventInfo.IsExistEvent("EV_TUT_MAIN_PEARL")==true)
        {
            if (D.L)
            {
                Debug.LogError("EventInfo.IsExistEvent(PearlTutInfo.EV_SET_MAIN_PEARL) == true");
            }
            return;
        }
        
        //조건을 달성하거나 상점갔다가 Back도니 경우
        EventInfo.StartEvent("EV_TUT_MAIN_PEARL", false);

        if (D.L)
        {
            Debug.LogError("PearlTutInfo.MAIN_PEARL_AFTER");
        }
        
        ShowNpcPopup("#PearlRentTut_AfterSetMain",  new PopupNpcDialogCamera.DelegateClose(() =>
        {
            // Closing the popup lets PearlTutInfo choose the following rental state.
            PearlTutoInfo.SelectRentalTutState();
        }));
    }
    
    private void SetRentalNpcPearlTutorial(params object[] tmParents)
    {
        LoadQuickBtnArrow(tmParents);
        
        // NPC and friend rentals share this one event id, so only the first of the two ever shows
        // its popup.
        if (EventInfo.IsExistEvent("EV_TUT_RENTAL")==true)
        {
            if (D.L)
            {
                Debug.LogError("EventInfo.IsExistEvent(PearlTutInfo.EV_RENTAL_PEARL) == true");
            }
            return;
        }
        
        //펄대여시 팝업 한번 띄움.
        EventInfo.StartEvent("EV_TUT_RENTAL", false);
        
        // The callback receives RentalNpcPearl only when this popup closes; LoadQuickBtnArrow has
        // already reported SetMainPearl.
        ShowNpcPopup("#PearlRentTut_Exception_LackFriends",  new PopupNpcDialogCamera.DelegateClose(() =>
        {
            CallSetStateAfter(PearlRentalTutState.RentalNpcPearl);
        }));
    }
    
    private void SetRentalFriendPearlTutorial(params object[] tmParents)
    {
        LoadQuickBtnArrow(tmParents);

        if (EventInfo.IsExistEvent("EV_TUT_RENTAL")==true)
        {
            if (D.L)
            {
                Debug.LogError("EventInfo.IsExistEvent(PearlTutInfo.EV_RENTAL_PEARL) == true");
            }
            return;
        }

        //펄대여시 팝업 한번 띄움.
        EventInfo.StartEvent("EV_TUT_RENTAL", false);
        
        ShowNpcPopup("#PearlRentTut_HaveFriends",  new PopupNpcDialogCamera.DelegateClose(() =>
        {
            // Friend case: the callback receives RentalFriendPearl on close, after the
            // SetMainPearl report from the arrow step.
            CallSetStateAfter(PearlRentalTutState.RentalFriendPearl);
        }));
    }
    
    //Quick버튼 화살표 로드
    private void LoadQuickBtnArrow(params object[] tmParents)
    {
        // Even with no parent, the callback still receives SetMainPearl so the caller's flow
        // continues.
        if (tmParents == null || tmParents.Length == 0)
        {
            if (D.L)
            {
                Debug.LogError("tmParents are null or length is 0");
            }
            
            //No Use, 그냥 바로 넘어가기
            CallSetStateAfter(PearlRentalTutState.SetMainPearl);
            return;
        }
        
        
        Quaternion qRot = Quaternion.Euler(new Vector3(0f, 0f, -90f));
        // An existing arrow is only reactivated, so it stays on the first parent it was given.
        if (m_objQuickBtnArrow != null)
        {
            m_objQuickBtnArrow.SetActive(true);
        }
        else
        {
            Transform tmParent = tmParents[0] as Transform;
            SpriteRoot spRoot = tmParent.gameObject.GetComponent<SpriteRoot>();
            
            Vector3 v3LocalPos = Vector3.zero;
            if (spRoot != null)
            {
                // Anchors the arrow at half the button width along x, e.g. a width of 40 puts it
                // at x 20.
                v3LocalPos.x = spRoot.width * 0.5f;
                v3LocalPos.z = -0.1f;
            }
            
            m_objQuickBtnArrow = UnityUtil.LoadArrow(tmParent, v3LocalPos, qRot);
        }
        
        // Every caller of this method reports SetMainPearl here, whatever state it was handling.
        CallSetStateAfter(PearlRentalTutState.SetMainPearl);
    }

    
    /// <summary>
    /// arrRot and arrPos are read at the same index as tmParents, so both need at least as many
    /// entries as there are parents.
    /// </summary>
    public void LoadArrow(float[] arrRot, Vector3[] arrPos, params object[] tmParents)
    {
        Quaternion qRot = Quaternion.identity;
        for (int i = 0; i < tmParents.Length; ++i)
        {
            // The key includes the current rental state, so the same index under another state
            // gets a separate arrow.
            string strKey = GenerateArrowKey(i);
            
            GameObject objArrow = null;
            if (m_dicArrows.ContainsKey(strKey))
            {
                objArrow = m_dicArrows[strKey];
            }
            
            Transform tmParent = tmParents[i] as Transform;
            qRot = Quaternion.Euler(new Vector3(0f, 0f, arrRot[i]));
            
            // A missing or destroyed arrow (Unity's null comparison) is loaded fresh; a live one
            // is reactivated and moved to the new parent, rotation and position.
            if (objArrow == null)
            {
                objArrow = UnityUtil.LoadArrow(tmParent, arrPos[i], qRot);
                m_dicArrows[strKey] = objArrow;
            }
            else
            {
                objArrow.SetActive(true);
                m_dicArrows[strKey].transform.parent = tmParent;
                m_dicArrows[strKey].transform.localRotation = qRot;
                m_dicArrows[strKey].transform.localPosition = arrPos[i];
            }
        }
    }
    
    //현재 모든 화살표 보이지 않게 처리
    public void HideArrowAll()
    {
        if (m_objQuickBtnArrow != null)
        {
            m_objQuickBtnArrow.SetActive(false);
        }
        
        if (m_dicArrows == null)
        {
            return;
        }
        
        foreach (GameObject objArrow in m_dicArrows.Values)
        {
            if (objArrow != null)
            {
                objArrow.SetActive(false);
            }
        }
    }
    
    //현재 튜토리얼 State와 ArrowIndex(0부터 시작)를 데이터로 화살표별 Key 키값 생성
    private string GenerateArrowKey(int idx)
    {
        // Enum name plus index, e.g. state RentalPearl and index 1 give "RentalPearl1".
        string strKey = PearlTutoInfo.GetRentalTutState().ToString() + idx;
        return strKey;
    }

    private void CallSetStateAfter(PearlRentalTutState eState)
    {
        if (m_delStateAfter != null)
        {
            m_delStateAfter(eState);
        }
    }

    private void CallSetHelpPointStateAfter(PearlHelpPointTutState eState)
    {
        if (m_delHelpPoinStateAfter != null)
        {
            m_delHelpPoinStateAfter(eState);
        }
    }
    
    private void ShowNpcPopup(string strBaseKey, PopupNpcDialogCamera.DelegateClose delClose)
    {
        //팝업 중복 방지 처리
        if (m_popupNpcDlg != null) 
        {
            return;
        }
        m_popupNpcDlg = PopupNpcDialogCamera.Instantiate();
        m_popupNpcDlg.m_delegateClose = delClose;
        m_popupNpcDlg.ShowCustomDialog(strBaseKey, m_defaultStyle);
    }
}

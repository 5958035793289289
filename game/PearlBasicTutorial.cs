/*
 * Drives the basic pearl tutorial as a lazily created singleton. SetState gates each request on
 * socket items, completed events, game mode and shop visibility. It then either shows an NPC
 * dialog or calls EquipTutorial to place a guide arrow. Arrows are kept in a dictionary keyed by
 * the state's integer value. A step runs only if the entry for the state whose value is one lower
 * already exists, so the steps must be requested in enum order. ResetState and ResetAll destroy
 * arrows but keep their keys, which still count as earlier steps for this ordering check.
 */
using UnityEngine;
using System.Collections.Generic;

public class PearlBasicTutorial : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////////
    ///
    //////////    인스턴스 및 멤버 변수 선언부    //////////
    ///
    //////////////////////////////////////////////////////////////////////////////
    
    //Static private variables
    private static PearlBasicTutorial s_instance = null;
    
    /// <summary>
    /// Key is the state's integer value; a key stays present after its arrow is destroyed, which is
    /// what the order checks rely on.
    /// </summary>
    private Dictionary<int, GameObject> m_dicTutArrow = new Dictionary<int, GameObject>();
    /// <summary>
    /// One NPC dialog popup, created on first need and reused for later dialogs.
    /// </summary>
    private PopupNpcDialogCamera m_popupNpcDlg = null;
    
    //Public INSTANCE
    //싱글톤으로 이벤트 관리
    public static PearlBasicTutorial Instance
    {
        get
        {
            // Created only while at least one of the two pearl tutorial events is incomplete;
            // otherwise the getter returns null, so callers must check.
            if (s_instance == null)
            {
                if (EventInfo.IsCompletedEvent("EV_TUT_PEARL") == false
                || EventInfo.IsCompletedEvent("EV_TUT_PEARL_UP") == false)
                {    
                    GameObject go = new GameObject("@PearlBasicTutorial");
                    s_instance = go.AddComponent<PearlBasicTutorial>();
                }
            }

            return s_instance;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////////
    ///
    //////////    유니티 오버라이딩 메소드 & 조각 함수 선언부    //////////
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
    
    public void SetState(PearlBasicTutState eState, params object[] tmParents)
    {
        // With no socket items there is nothing to equip a pearl into, so all arrows are cleared.
        if (UserInfo.ListSocketItems.Count <= 0)
        {
            ResetAll();
            return;
        }
        
        NpcDialogUISytle dlgStyle = null;
        
        // The post-evolution dialog bypasses the game-mode and shop checks below and places no
        // arrow.
        if (eState == PearlBasicTutState.EvolutionAfter)
        {
            if (EventInfo.IsCompletedEvent("EV_TUT_PEARL_UP") == true)
            {
                return;
            }
                        
            dlgStyle = new NpcDialogUISytle(DialogType.Long, 
                                                            DialogInputType.BlackScreen,
                                                            DescAlignment.Left, 
                                                            NpcType.Camilla,
                                                            0.7f);

            if (m_popupNpcDlg == null)
            {
                m_popupNpcDlg = PopupNpcDialogCamera.Instantiate();
            }
            
            m_popupNpcDlg.ShowCustomDialog("#PearlEvolutionAfter", dlgStyle);
            
            // Replaces any close handler left from a previous dialog with one that does nothing.
            m_popupNpcDlg.m_delegateClose = delegate()
            {};
        }
        else
        {
            if (EventInfo.IsCompletedEvent("EV_TUT_PEARL") == true)
            {
                ResetAll();
                return;
            }

            // Arrows are shown only in a game scene running default or dungeon mode; elsewhere
            // existing arrows are destroyed.
            if (UnityScene.IsInGame == false
                || (InGameInfo.IsDefaultMode == false && InGameInfo.IsDungeonMode == false) )
            {
                ResetAll();
                return;
            }

            // While the shop popup is open, the request is dropped and existing arrows are left
            // alone.
            if (PopupShopV7Camera.Instance != null
            && PopupShopV7Camera.Instance.IsShow == true)
            {
                return;
            }
            
            EquipTutorial(eState, tmParents);
        }
        
    }
    
    private void EquipTutorial(PearlBasicTutState eState, params object[] tmParents)
    {
        Vector3 v3LocalPos = Vector3.zero;
        Quaternion qLocalRot = Quaternion.Euler(Vector3.zero);
        
        Transform tmHorizontalParent = null;
        NpcDialogUISytle dlgStyle = null;
        
        switch (eState)
        {
            // tmParents[0] is used when the current rod has sockets and tmParents[1] when only the
            // reel has them; with neither, no arrow is made.
            case PearlBasicTutState.InGameQuickSlot:
                if (EquipInfo.currentRod.m_iSocket > 0)
                {
                    tmHorizontalParent = tmParents[0] as Transform;
                }
                else if (EquipInfo.currentReel.m_iSocket > 0)
                {
                    tmHorizontalParent = tmParents[1] as Transform;
                }
                else
                {
                    tmHorizontalParent = null;
                }
                
                //퀵슬롯 버튼 튜토리얼
                if (tmHorizontalParent != null)
                {
                    // Quick-slot arrow is shifted 7 units along x, pulled forward on z and turned
                    // -90° about z.
                    v3LocalPos.x = 7f;
                    v3LocalPos.z = -1f;
                    qLocalRot = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                }
                break;

            case PearlBasicTutState.PearlSlot:
                {
                    // This step and each later one return without action unless the previous
                    // state's key is present.
                    if (m_dicTutArrow.ContainsKey((int)eState-1)==false)
                    {
                        break;
                    }
                    
                    tmHorizontalParent = tmParents[0] as Transform;
                    
                    if (tmHorizontalParent != null)
                    {
                        v3LocalPos.z = -5f;
                        qLocalRot = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    }
                }
                break;

            case PearlBasicTutState.PearlSelect:
                {
                    if (m_dicTutArrow.ContainsKey((int)eState-1)==false)
                    {
                        break;
                    }
                    
                    // If the next step's arrow is already live, the player has moved on, so the
                    // selection arrow is not recreated.
                    if (m_dicTutArrow.ContainsKey((int)eState+1) == true
                     && m_dicTutArrow[(int)eState + 1] != null)
                    {
                        break;
                    }
                    

                    tmHorizontalParent = tmParents[0] as Transform;
                    
                    if (tmHorizontalParent != null)
                    {
                        v3LocalPos.x = -38f;
                        v3LocalPos.y = -5f;
                        v3LocalPos.z = -5f;
                        qLocalRot = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    }
                }
                break;

            case PearlBasicTutState.PearlEquipBtn:
                {
                    if (m_dicTutArrow.ContainsKey((int)eState-1)==false)
                    {
                        break;
                    }
                    //진주 선택창 오꺼
                    if (m_dicTutArrow[(int)eState-1] != null)
                    {
                        // Hides the pearl-selection arrow without destroying it, since the equip
                        // button is now the target.
                        m_dicTutArrow[(int)eState-1].SetActive(false);
                    }
                    
                    tmHorizontalParent = tmParents[0] as Transform;
                    
                    if (tmHorizontalParent != null)
                    {
                        v3LocalPos.z = -5f;
                        qLocalRot = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    }
                }
                break;
             
            case PearlBasicTutState.EquipAfter:
                {
                    // Destroys all arrows first; their keys remain, so the order check just below
                    // can still pass.
                    ResetAll();
                    
                    if (m_dicTutArrow.ContainsKey((int)eState-1)==false)
                    {
                        break;
                    }
                    
                    if (m_popupNpcDlg == null)
                    {
                        m_popupNpcDlg = PopupNpcDialogCamera.Instantiate();
                    }
                    
                    dlgStyle = new NpcDialogUISytle(DialogType.Long, 
                                                    DialogInputType.BlackScreen,
                                                    DescAlignment.Left, 
                                                    NpcType.Camilla,
                                                    0.7f);
                    
                    m_popupNpcDlg.ShowCustomDialog("#PearlEquipNpcDesc", dlgStyle);
                    
                    // Logs on close; no completion event is sent from this handler.
                    m_popupNpcDlg.m_delegateClose = delegate()
                    {
                        if (D.L)
                        {
                            Debug.LogError("Tutorial complete");
                        }
                    };
                }
                break;
        }
        
        // Cases that chose no parent, including EquipAfter and every failed order check, end here
        // without making an arrow.
        if (tmHorizontalParent == null)
        {
            return;
        }
        
        if (m_dicTutArrow.ContainsKey((int)eState) == false)
        {
            // First visit for this state: create and record its arrow.
            m_dicTutArrow.Add((int)eState, UnityUtil.LoadArrow(tmHorizontalParent, v3LocalPos, qLocalRot));
        }
        else
        {
            // A key whose arrow was destroyed compares equal to null in Unity, so the arrow is
            // rebuilt at the new parent and pose; a live arrow is left where it is.
            if (m_dicTutArrow[(int)eState] == null)
            {
                m_dicTutArrow[(int)eState] = UnityUtil.LoadArrow(tmHorizontalParent, v3LocalPos, qLocalRot);
            }
        }
        
        return;
    }
    
    public void ResetState(PearlBasicTutState eState)
    {
        if (m_dicTutArrow.ContainsKey((int)eState) == true)
        {
            Destroy(m_dicTutArrow[(int)eState]);
            // Keeps the key with a null value, so later steps still see this state as reached.
            m_dicTutArrow[(int)eState] = null;
        }
    }
    
    private void ResetAll()
    {
        // Destroys the arrows but leaves both keys and references in place; destroyed entries
        // later compare equal to null and are rebuilt on demand.
        foreach(int iGameObjKey in m_dicTutArrow.Keys)
        {
            if (m_dicTutArrow[iGameObjKey] != null)
            {
                Destroy(m_dicTutArrow[iGameObjKey]);
            }
        }
        
    }
}

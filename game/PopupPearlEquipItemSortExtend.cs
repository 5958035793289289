/*
 * Drives a pearl list's sort bar: a kind button and a grade button with ascending and descending
 * arrows, one checkbox, and an optional extend panel. Init or InitForRent links the nested helper
 * classes to their child objects. Reflash then copies the settings in UserInfo.PearlSortOption
 * onto those helpers. Each click writes the new choice back into that shared option, and sort
 * changes are reported through m_ChangeSortOrderFunc. Normal mode uses the plain option fields,
 * while rent mode uses the Rent fields and m_bAutoEquip. On destroy the option is either restored
 * from a snapshot or sent to the server, and Update runs a short timed effect that ends in a
 * confirmation popup.
 */
using UnityEngine;

public class PopupPearlEquipItemSortExtend : MonoBehaviour
{
    /// <summary>
    /// Receives the sort type, the order and a flag after a change; the flag is m_bEquipSort in
    /// normal mode and m_bAutoEquip in rent mode.
    /// </summary>
    public delegate void DelegateChangeSortOrder( eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort );
    public delegate void DelegateChangeExtend( eEXTEND_TYPE eType );
    public delegate void DelegateExtendEffectEnd();

    /// <summary>
    /// Invoked after each sort button click, and after a checkbox click in normal mode only; while
    /// it is null nobody is notified.
    /// </summary>
    public PopupPearlEquipItemSortExtend.DelegateChangeSortOrder m_ChangeSortOrderFunc = null;
    public PopupPearlEquipItemSortExtend.DelegateChangeExtend m_ChangeChangeExtendFunc = null;

    /// <summary>
    /// OnDestroy writes these back over UserInfo.PearlSortOption when m_bSave is false; the three
    /// Rent values below cover the rent-mode fields the same way.
    /// </summary>
    eSORT_TYPE  m_eOldSortType  = eSORT_TYPE.NONE;
    eORDER_TYPE m_eOldOrderType = eORDER_TYPE.NONE;
    bool        m_bOldEquipSort = false;

    eSORT_TYPE  m_eOldRentSortType  = eSORT_TYPE.NONE;
    eORDER_TYPE m_eOldRentOrderType = eORDER_TYPE.NONE;
    bool        m_bOldAutoEquip     = false;
    
    /// <summary>
    /// True makes OnDestroy send the option to the server; false makes it restore the snapshot
    /// instead. InitForRent always sets it to true.
    /// </summary>
    bool m_bSave = true;
    /// <summary>
    /// Selects which set of option fields Reflash and the click handlers read and write.
    /// </summary>
    bool m_bUseForRent = false;
    bool m_bEnableExtend = false;


    public GameObject   m_objSortBtnPearlKind;
    public GameObject   m_objSortBtmPearlGrade;
    public GameObject   m_objSortEquip;
    public GameObject   m_objExtend;
    
    /// <summary>
    /// Index 0 is the kind button and index 1 the grade button; Init and InitForRent replace both
    /// entries.
    /// </summary>
    public SortButton[] m_SortButton = new SortButton[ 2 ];
    
    public SpriteText   m_textSortBtnPearlKind;
    public SpriteText   m_textSortBtnPearlGrade;
    public SpriteText   m_textSortEquip;
    
    public CheckBox     m_SortCheckBox;
    public ExtendInfo   m_Extend;

    /// <summary>
    /// Wraps one sort button and its arrow children; the current order is shown only by moving
    /// children between UI layers, never by deactivating them.
    /// </summary>
    public class SortButton
    {
        public eORDER_TYPE      m_eOrderType;
        public bool             m_bOutline;
        
        public GameObject       m_objOutline;
        GameObject              m_objBtn;
        public UIButton         m_btnSort;
        /// <summary>
        /// Slot 0 holds the arrow object and slot 1 its "arrow_on" child; ReflashDataUI changes
        /// only slot 1 between layers.
        /// </summary>
        public GameObject[]     m_objArrowUp = new GameObject[ 2 ];
        public GameObject[]     m_objArrowDown = new GameObject[ 2 ];
        
        /// <summary>
        /// Looks up children by fixed names; a name that is not found leaves its slot null, and
        /// ReflashDataUI then throws on that slot, so the button object needs all three children.
        /// </summary>
        public void SetData(GameObject gameObj)
        {
            m_objBtn    = gameObj;
            m_btnSort   = m_objBtn.GetComponent<UIButton>();
            
            Transform objTrans  = m_objBtn.transform.FindChild("01_arrow_down");
            if (objTrans != null)
            {
                m_objArrowDown[0]   = objTrans.gameObject;

                Transform objTransChild = m_objArrowDown[0].transform.FindChild("arrow_on");

                if (objTransChild != null)
                {
                    m_objArrowDown[1]   = objTransChild.gameObject;
                }
            }
            
            objTrans  = m_objBtn.transform.FindChild("02_arrow_up");
            if (objTrans != null)
            {
                m_objArrowUp[0]   = objTrans.gameObject;

                Transform objTransChild = m_objArrowUp[0].transform.FindChild("arrow_on");

                if (objTransChild != null)
                {
                    m_objArrowUp[1]   = objTransChild.gameObject;
                }
            }

            objTrans  = m_objBtn.transform.FindChild("03_outline");
            if (objTrans != null)
            {
                m_objOutline        = objTrans.gameObject;
            }
        }

        public void SetOrderType( eORDER_TYPE eType )
        {
            m_eOrderType    = eType;

            ReflashDataUI();
        }

        /// <summary>
        /// ASCENDING becomes DESCENDING, and anything else, including NONE, becomes ASCENDING. So
        /// the first click on an unselected button sorts ascending, and later clicks alternate.
        /// </summary>
        public void Toggle()
        {
            switch( m_eOrderType)
            {
                case eORDER_TYPE.ASCENDING:     m_eOrderType    = eORDER_TYPE.DESCENDING;       break;

                default:                        m_eOrderType    = eORDER_TYPE.ASCENDING;                   break;
            }
            
            ReflashDataUI();
        }
        
        /// <summary>
        /// Every branch keeps both arrow objects on DEFAULT and chooses which "arrow_on" child goes
        /// to ALPHA: ascending sends the down one there and descending the up one. NONE sends both
        /// there, plus the outline. The button itself is set back to the COLLIDER layer on every
        /// call.
        /// </summary>
        public void ReflashDataUI()
        {
            m_objBtn.layer  = (int)UI.COLLIDER;

            if (m_eOrderType == eORDER_TYPE.ASCENDING)
            {
                m_objOutline.layer          = (int)UI.DEFAULT;

                m_objArrowUp[0].layer       = (int)UI.DEFAULT;
                m_objArrowUp[1].layer       = (int)UI.DEFAULT;
                
                m_objArrowDown[0].layer     = (int)UI.DEFAULT;
                m_objArrowDown[1].layer     = (int)UI.ALPHA;
            }
            else if (m_eOrderType == eORDER_TYPE.DESCENDING)
            {
                m_objOutline.layer          = (int)UI.DEFAULT;

                m_objArrowUp[0].layer       = (int)UI.DEFAULT;
                m_objArrowUp[1].layer       = (int)UI.ALPHA;
                
                m_objArrowDown[0].layer     = (int)UI.DEFAULT;
                m_objArrowDown[1].layer     = (int)UI.DEFAULT;
            }
            else
            {
                m_objOutline.layer          = (int)UI.ALPHA;

                m_objArrowUp[0].layer       = (int)UI.DEFAULT;
                m_objArrowUp[1].layer       = (int)UI.ALPHA;
                
                m_objArrowDown[0].layer     = (int)UI.DEFAULT;
                m_objArrowDown[1].layer     = (int)UI.ALPHA;
            }
        }
    }

    /// <summary>
    /// Tracks one boolean and shows it through the layer of the IMG_CheckBox child: COLLIDER when
    /// checked, ALPHA when not.
    /// </summary>
    public class CheckBox
    {
        public bool             m_bCheck;
        
        GameObject              m_objCheckBox;
        GameObject              m_objChecker;
        public UIButton         m_btnCheck;
        
        /// <summary>
        /// If IMG_CheckBox is not found, m_objChecker stays null and ReflashDataUI throws, so
        /// SetData needs that child.
        /// </summary>
        public void SetData(GameObject gameObj)
        {
            m_objCheckBox   = gameObj;
            m_btnCheck      = m_objCheckBox.GetComponent<UIButton>();

            Transform objTrans  = null;
            
            objTrans            = m_objCheckBox.transform.FindChild("IMG_CheckBox");
            if (objTrans != null)
            {
                m_objChecker    = objTrans.gameObject;
            }
            
        }
        
        public void SetCheck( bool bCheck )
        {
            m_bCheck = bCheck;

            ReflashDataUI();
        }

        public void Toggle()
        {
            if (m_bCheck == true)
            {
                m_bCheck    = false;
            }
            else
            {
                m_bCheck    = true;
            }
            
            ReflashDataUI();
        }
        
        public void ReflashDataUI()
        {
            m_objChecker.layer  = (m_bCheck == true)    ? (int)UI.COLLIDER   : (int)UI.ALPHA;
        }
    }

    /// <summary>
    /// Shows the extend panel for one eEXTEND_TYPE. SetData must run before SetExtendType or
    /// ReflashDataUI, because those read the lock, unlock and text objects that SetData finds under
    /// 00_BG.
    /// </summary>
    public class ExtendInfo
    {
        public eEXTEND_TYPE     m_eExtendType;
        GameObject              m_objExtend;
        GameObject              m_objLock;
        GameObject              m_objUnLock;
        SpriteText              m_sprDesc;
        SpriteText              m_sprDesc2;

        public void SetData(GameObject gameObj)
        {
            m_objExtend    = gameObj;

            Transform objTrans  = null;
            objTrans            = m_objExtend.transform.FindChild( "00_BG/Img_Lock" );
            // Unity's implicit bool test treats a missing or destroyed transform as false, so a
            // missing path leaves the field unset.
            if (objTrans)
            {
                m_objLock       = objTrans.gameObject;
            }

            objTrans            = m_objExtend.transform.FindChild( "00_BG/Img_UnLock" );
            if (objTrans)
            {
                m_objUnLock     = objTrans.gameObject;
            }

            objTrans            = m_objExtend.transform.FindChild( "00_BG/txt_Contents01" );
            if (objTrans)
            {
                m_sprDesc       = objTrans.gameObject.GetComponent< SpriteText >();
            }

            objTrans            = m_objExtend.transform.FindChild( "00_BG/txt_Contents02" );
            if (objTrans)
            {
                m_sprDesc2      = objTrans.gameObject.GetComponent< SpriteText >();
            }

        }
        
        public void SetExtendType( eEXTEND_TYPE eType )
        {
            m_eExtendType   = eType;

            ReflashDataUI();
        }

        /// <summary>
        /// NONE hides the extend area completely. The other types show it and set the lock icon, the
        /// unlock icon and the description lines.
        /// </summary>
        public void ReflashDataUI()
        {
            switch( m_eExtendType )
            {
                case eEXTEND_TYPE.NONE:
                    {
                        m_objExtend.SetActive( false );
                    }
                    break;
                case eEXTEND_TYPE.UPGRADE:
                    {
                        m_objExtend.SetActive( true );

                        m_objLock.layer         = (int)UI.ALPHA;

                        // Compares socket items held with socket slots. With 12 items and 10
                        // slots, the first description goes to DEFAULT and the unlock icon to
                        // ALPHA. With 10 items and 10 slots, or fewer items, the unlock icon goes
                        // to DEFAULT and the description to ALPHA.
                        if (UserInfo.ListSocketItems.Count > UserInfo.Data.m_iSlotSocket)
                        {
                            m_sprDesc.gameObject.layer   = (int)UI.DEFAULT;
                            m_objUnLock.layer            = (int)UI.ALPHA;
                        }
                        else
                        {
                            m_sprDesc.gameObject.layer   = (int)UI.ALPHA;
                            m_objUnLock.layer            = (int)UI.DEFAULT;
                        }
                        m_sprDesc.LocalizedText  = "#PearlCaseExtend_NotEnough";
                        m_sprDesc2.Text          = Localization.Get("#PEARLCASE_UPGRADE", 10, UserInfo.Data.m_iSlotSocket);
                    }
                    break;
                case eEXTEND_TYPE.NO_UPGRADE:
                    {
                        m_objExtend.SetActive( true );

                        m_objLock.layer         = (int)UI.DEFAULT;

                        m_sprDesc.gameObject.layer   = (int)UI.ALPHA;
                        m_objUnLock.layer            = (int)UI.ALPHA;

                        m_sprDesc2.LocalizedText = "#PEARLCASE_NO_UPGRADE";
                    }
                    break;
                case eEXTEND_TYPE.MAX_UPGRADE:
                    {
                        m_objExtend.SetActive( true );

                        m_objLock.layer         = (int)UI.ALPHA;

                        m_sprDesc.gameObject.layer   = (int)UI.DEFAULT;
                        m_objUnLock.layer            = (int)UI.ALPHA;
                        m_sprDesc.LocalizedText  = "#PearlCaseExtend_NotEnough";

                        m_sprDesc2.LocalizedText = "#PearlCaseExtend_Full";
                    }
                    break;
            }

            // This runs for every type, NONE included, so m_sprDesc2 must exist even while the
            // panel is hidden; text that wraps to four or more lines is refit to three.
            if(m_sprDesc2.GetDisplayLineCount() > 3)
            {
                Localization.ResizeToCustomLineLocalizedText(m_sprDesc2, m_sprDesc2.Text, 3);
            }
        }
    }
    
    
    void Awake()
    {
    }

    /// <summary>
    /// Sets up normal mode. The helpers are built before Reflash because Reflash fills only the
    /// entries that are not null. With bExtend false, no ExtendInfo is created and the panel object
    /// is deactivated.
    /// </summary>
    public void Init(bool bExtend, bool bSave = true)
    {
        m_bUseForRent   = false;

        m_bSave         = bSave;

        if (m_bSave == false)
        {
            // These old values are read only when m_bSave is false; with saving on they keep their
            // NONE/false defaults and are never written back.
            m_eOldSortType  = UserInfo.PearlSortOption.m_eSortType;
            m_eOldOrderType = UserInfo.PearlSortOption.m_eOrderType;
            m_bOldEquipSort = UserInfo.PearlSortOption.m_bEquipSort;

            m_eOldRentSortType  = UserInfo.PearlSortOption.m_eSortTypeRent;
            m_eOldRentOrderType = UserInfo.PearlSortOption.m_eOrderTypeRent;
            m_bOldAutoEquip     = UserInfo.PearlSortOption.m_bAutoEquip;
        }
        
        m_bEnableExtend     = bExtend;
        
        m_SortButton[ 0 ]   = new SortButton();
        m_SortButton[ 0 ].SetData( m_objSortBtnPearlKind );

        m_SortButton[ 1 ]   = new SortButton();
        m_SortButton[ 1 ].SetData( m_objSortBtmPearlGrade );

        m_SortCheckBox      = new CheckBox();
        m_SortCheckBox.SetData( m_objSortEquip );

        if (m_bEnableExtend == true)
        {
            m_Extend        = new ExtendInfo();
            m_Extend.SetData( m_objExtend );
        }
        else
        {
            m_objExtend.SetActive( false );
        }
        
        m_textSortBtnPearlKind.LocalizedText        = "#PEARL_SORT_KIND";
        // A label that wraps to more than one line is refit to a single line; the same check
        // follows each of the three labels.
        if (m_textSortBtnPearlKind.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortBtnPearlKind, m_textSortBtnPearlKind.Text);
        }        
        m_textSortBtnPearlGrade.LocalizedText       = "#PEARL_SORT_GRADE";
        if (m_textSortBtnPearlGrade.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortBtnPearlGrade, m_textSortBtnPearlGrade.Text);
        }
        m_textSortEquip.LocalizedText               = "#PEARL_SORT_EQUIP";
        if (m_textSortEquip.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortEquip, m_textSortEquip.Text);
        }

        Reflash();
    }

    /// <summary>
    /// Sets up rent mode with the same helpers. It forces m_bSave to true, so OnDestroy sends the
    /// option, and it takes no snapshot. m_bEnableExtend is not assigned here, so the extend panel
    /// follows its current value, which is false on a fresh component.
    /// </summary>
    public void InitForRent()
    {
        m_bUseForRent   = true;

        m_bSave         = true;

        m_SortButton[ 0 ]   = new SortButton();
        m_SortButton[ 0 ].SetData( m_objSortBtnPearlKind );

        m_SortButton[ 1 ]   = new SortButton();
        m_SortButton[ 1 ].SetData( m_objSortBtmPearlGrade );

        m_SortCheckBox      = new CheckBox();
        m_SortCheckBox.SetData( m_objSortEquip );

        if (m_bEnableExtend == true)
        {
            m_Extend        = new ExtendInfo();
            m_Extend.SetData( m_objExtend );
        }
        else
        {
            m_objExtend.SetActive( false );
        }
        
        m_textSortBtnPearlKind.LocalizedText        = "#PEARL_SORT_KIND";
        if (m_textSortBtnPearlKind.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortBtnPearlKind, m_textSortBtnPearlKind.Text);
        }        
        m_textSortBtnPearlGrade.LocalizedText       = "#PEARL_SORT_GRADE";
        if (m_textSortBtnPearlGrade.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortBtnPearlGrade, m_textSortBtnPearlGrade.Text);
        }        
        // In rent mode the checkbox stands for auto-equip instead of equip sorting, so it gets a
        // different label.
        m_textSortEquip.LocalizedText               = "#PopupPearlRent_AutoEquip";
        if (m_textSortEquip.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textSortEquip, m_textSortEquip.Text);
        }

        Reflash();
    }

    void Start()
    {

    }

    void Update()
    {
        // Advances the extend effect every frame; UpdateEffectUI returns at once while no effect
        // is running.
        UpdateEffectUI();     
    }

    /// <summary>
    /// Only the button matching the stored sort type gets the stored order; the other button gets
    /// NONE. For example, sort type PEARL_GRADE with DESCENDING gives button 0 NONE and button 1
    /// DESCENDING. The extend panel is redrawn with the type it already holds.
    /// </summary>
    void Reflash()
    {
        if (m_bUseForRent == false)
        {
            if (m_SortButton[ 0 ] != null)
            {
                if (UserInfo.PearlSortOption.m_eSortType == eSORT_TYPE.PEARL_KIND)
                {
                    m_SortButton[ 0 ].SetOrderType( UserInfo.PearlSortOption.m_eOrderType );
                }
                else
                {
                    m_SortButton[ 0 ].SetOrderType( eORDER_TYPE.NONE );
                }
            }
            if (m_SortButton[ 1 ] != null)
            {
                if (UserInfo.PearlSortOption.m_eSortType == eSORT_TYPE.PEARL_GRADE)
                {
                    m_SortButton[ 1 ].SetOrderType( UserInfo.PearlSortOption.m_eOrderType );
                }
                else
                {
                    m_SortButton[ 1 ].SetOrderType( eORDER_TYPE.NONE );
                }
            
            }

            if (m_SortCheckBox != null)
            {
                m_SortCheckBox.SetCheck( UserInfo.PearlSortOption.m_bEquipSort );
            }
        }
        else
        {
            // Rent mode repeats the branch above using the Rent sort fields, with m_bAutoEquip for
            // the checkbox.
            if (m_SortButton[ 0 ] != null)
            {
                if (UserInfo.PearlSortOption.m_eSortTypeRent == eSORT_TYPE.PEARL_KIND)
                {
                    m_SortButton[ 0 ].SetOrderType( UserInfo.PearlSortOption.m_eOrderTypeRent );
                }
                else
                {
                    m_SortButton[ 0 ].SetOrderType( eORDER_TYPE.NONE );
                }
            }
            if (m_SortButton[ 1 ] != null)
            {
                if (UserInfo.PearlSortOption.m_eSortTypeRent == eSORT_TYPE.PEARL_GRADE)
                {
                    m_SortButton[ 1 ].SetOrderType( UserInfo.PearlSortOption.m_eOrderTypeRent );
                }
                else
                {
                    m_SortButton[ 1 ].SetOrderType( eORDER_TYPE.NONE );
                }
            
            }

            if (m_SortCheckBox != null)
            {
                m_SortCheckBox.SetCheck( UserInfo.PearlSortOption.m_bAutoEquip );
            }
        }
        
        if (m_Extend != null)
        {
            m_Extend.ReflashDataUI();
        }
    }

    /// <summary>
    /// Toggles the kind button and clears the grade button, so only one button shows an order. It
    /// then stores kind plus the new order for the active mode and passes the stored values to the
    /// callback. The order comes from Toggle, so it is ASCENDING or DESCENDING here, never NONE.
    /// </summary>
    void OnSortPearlKind()
    {
        if (D.L == true)
        {
            Debug.LogError("OnSortPearlKind");
        }
        m_SortButton[ 0 ].Toggle();
        m_SortButton[ 1 ].SetOrderType( eORDER_TYPE.NONE );

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        if (m_bUseForRent == false)
        {
            UserInfo.PearlSortOption.m_eSortType    = eSORT_TYPE.PEARL_KIND;
            UserInfo.PearlSortOption.m_eOrderType   = m_SortButton[ 0 ].m_eOrderType;

            if (m_ChangeSortOrderFunc != null)
            {
                m_ChangeSortOrderFunc ( UserInfo.PearlSortOption.m_eSortType, UserInfo.PearlSortOption.m_eOrderType, UserInfo.PearlSortOption.m_bEquipSort);
            }
        }
        else
        {
            UserInfo.PearlSortOption.m_eSortTypeRent    = eSORT_TYPE.PEARL_KIND;
            UserInfo.PearlSortOption.m_eOrderTypeRent   = m_SortButton[ 0 ].m_eOrderType;

            if (m_ChangeSortOrderFunc != null)
            {
                m_ChangeSortOrderFunc ( UserInfo.PearlSortOption.m_eSortTypeRent, UserInfo.PearlSortOption.m_eOrderTypeRent, UserInfo.PearlSortOption.m_bAutoEquip);
            }
        }
    }

    void OnSortPearlGrade()
    {
        if (D.L == true)
        {
            Debug.LogError("OnSortPearlGrade");
        }
        // Same steps as OnSortPearlKind with the two buttons' roles swapped.
        m_SortButton[ 0 ].SetOrderType( eORDER_TYPE.NONE );
        m_SortButton[ 1 ].Toggle();

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        
        if (m_bUseForRent == false)
        {
            UserInfo.PearlSortOption.m_eSortType    = eSORT_TYPE.PEARL_GRADE;
            UserInfo.PearlSortOption.m_eOrderType   = m_SortButton[ 1 ].m_eOrderType;

            if (m_ChangeSortOrderFunc != null)
            {
                m_ChangeSortOrderFunc(UserInfo.PearlSortOption.m_eSortType, UserInfo.PearlSortOption.m_eOrderType, UserInfo.PearlSortOption.m_bEquipSort);
            }
        }
        else
        {
            UserInfo.PearlSortOption.m_eSortTypeRent    = eSORT_TYPE.PEARL_GRADE;
            UserInfo.PearlSortOption.m_eOrderTypeRent   = m_SortButton[ 1 ].m_eOrderType;

            if (m_ChangeSortOrderFunc != null)
            {
                m_ChangeSortOrderFunc(UserInfo.PearlSortOption.m_eSortTypeRent, UserInfo.PearlSortOption.m_eOrderTypeRent, UserInfo.PearlSortOption.m_bAutoEquip);
            }
        }
    }

    /// <summary>
    /// In rent mode a click only records m_bAutoEquip and calls no callback; in normal mode it
    /// stores m_bEquipSort and reports the full sort state.
    /// </summary>
    void OnCheckBoxSortEquip()
    {
        if (D.L == true)
        {
            Debug.LogError("OnCheckBoxSortEquip");
        }
        m_SortCheckBox.Toggle();

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
        
        if (m_bUseForRent == true)
        {
            UserInfo.PearlSortOption.m_bAutoEquip   = m_SortCheckBox.m_bCheck;
        }
        else
        {
            UserInfo.PearlSortOption.m_bEquipSort   = m_SortCheckBox.m_bCheck;

            if (m_ChangeSortOrderFunc != null)
            {
                m_ChangeSortOrderFunc( UserInfo.PearlSortOption.m_eSortType, UserInfo.PearlSortOption.m_eOrderType, UserInfo.PearlSortOption.m_bEquipSort);
            }
        }
    }

    /// <summary>
    /// Effect state: step 0 is idle, step 1 waits to spawn the effect, and step 2 waits to close
    /// it. m_fRemainTime counts down seconds within a step.
    /// </summary>
    int         m_iEffectStep       = 0;
    GameObject  m_objEffect         = null;
    float       m_fRemainTime       = 0;

    /// <summary>
    /// Setting the remaining time to 0 makes the next Update spawn the effect at once. Input is
    /// locked for 1.9 s, which spans the 1.8 s the effect stays up plus 0.1 s. Calling this again
    /// mid-effect restarts at step 1, which destroys the running effect before spawning a new one.
    /// </summary>
    public void ExtendEffectStart()
    {
        m_iEffectStep   = 1;
        m_fRemainTime   = 0f;

        PluginManager.LockInputTimer(1.9f);
    }

    void UpdateEffectUI()
    {
        if (m_iEffectStep == 0)
            return;

        // The countdown runs before the switch, so a step whose time is already 0 fires on its
        // first frame.
        m_fRemainTime -= Time.deltaTime;

        switch( m_iEffectStep )
        {
            case 1:
                {
                    if (m_fRemainTime <= 0f)
                    {
                        // Step 2 waits this long, in seconds, with the effect on screen.
                        m_fRemainTime   = 1.8f;

						if (m_objEffect != null)
                        {
                            Destroy(m_objEffect);
                            m_objEffect = null;
                        }

                        Vector3 vPos    = new Vector3(0.0f, 0.0f, -5f);
                        m_objEffect     = UnityUtil.LoadPearlcaseExtend(this.gameObject.transform, vPos);
                        SoundManager.Instance.PlayUISound( UI_SOUND.Intro_impact );

                        m_iEffectStep ++;
                    }
                }
                break;
            case 2:
                {
                    if (m_fRemainTime <= 0f)
                    {
                        m_fRemainTime   = 0f;
                        m_iEffectStep   = 0;

						if (m_objEffect != null)
                        {
                            Destroy(m_objEffect);
                            m_objEffect = null;
                        }
                        
                        // Once the effect is removed, a one-button popup reports success; its
                        // command handler only hides it, and its hide handler does nothing.
                        PopupCamera popupOK = PopupCamera.Instantiate();

                        popupOK.m_delegateHide = (PopupCamera popup) => {};
                        popupOK.m_delegateCommand = (PopupCamera popup, bool bResult) =>
                        {
                            popupOK.Hide();
                        };

                        popupOK.m_textContents.LocalizedText  = "#PearlCaseExtend_Success";
                        popupOK.m_buttonYes.LocalizedText     = "#QuestDone_OK";
                        popupOK.Show();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Does nothing when no ExtendInfo was created, because m_Extend is then null.
    /// </summary>
    public void ChangeExtedType(eEXTEND_TYPE eType)
    {
        if (m_Extend != null)
        {
            m_Extend.SetExtendType( eType );
        }
    }

    /// <summary>
    /// Invokes the callback immediately, on the caller's stack; a null func throws.
    /// </summary>
    public void UpgradePearlcase(int iCurPage, int iTotalPage, int iMaxPage, PopupPearlEquipItemSortExtend.DelegateExtendEffectEnd func )
    {
        func();
    }

    /// <summary>
    /// With saving off, the snapshot from Init is written back, so every change made through this
    /// bar is discarded. With saving on, the whole option object is passed to the request's Set and
    /// sent, and the response handler ignores the result.
    /// </summary>
    void    OnDestroy()
    {
        if (m_bSave == false)
        {
            UserInfo.PearlSortOption.m_eSortType    = m_eOldSortType;
            UserInfo.PearlSortOption.m_eOrderType   = m_eOldOrderType;
            UserInfo.PearlSortOption.m_bEquipSort   = m_bOldEquipSort;

            UserInfo.PearlSortOption.m_eSortTypeRent    = m_eOldRentSortType;
            UserInfo.PearlSortOption.m_eOrderTypeRent   = m_eOldRentOrderType;
            UserInfo.PearlSortOption.m_bAutoEquip       = m_bOldAutoEquip;
        }
        else
        {
            SReqSavePearlRentOption req = new SReqSavePearlRentOption();
            req.pearl_sort_option.Set( UserInfo.PearlSortOption );

            PhpManager.Instance.SendSimple
                (
                req,
                (bool bSuccess, SResSavePearlRentOption kPacket ) => {}
                );
        }
    }
}

/*
 * Builds a grid of GachaIcon objects for an item list and animates them into place one by one.
 * Init sizes the grid and creates icons only when the pool in m_allIconList is too small, so icons
 * are reused across calls. Only the first iActiveCount icons go into the working lists, each with
 * a target position. SetItemListData fills those icons, and Play activates the layout and slides
 * the icons from a start point above the grid to their targets. Once all icons have arrived, the
 * background button is enabled; tapping it hides the layout and invokes m_delHide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupItemIconLayout : MonoBehaviour
{
    public delegate void DelegateHide();
    public DelegateHide m_delHide;

    [SerializeField] public UIStateToggleBtn m_stateBtnBg;

    int m_iRows;
    int m_iCols;

    /// <summary>
    /// Keeps the lists from being recreated, so the icon pool survives repeated Init calls.
    /// </summary>
    bool m_Initialized = false;
    const float ICON_SIZE = 21f;

    bool m_bHideInput;

    /// <summary>
    /// These three lists are parallel (index i in each refers to the same icon) and are rebuilt on
    /// every Init; m_allIconList is the pool they draw from.
    /// </summary>
    List<GachaIcon> m_goIconList;
    List<Transform> m_tranIconList;
    List<Vector3> m_vMoveTargetPosList;

    Vector3 m_vInitPos;

    List<GachaIcon> m_allIconList;

    public void Init()
    {
        Init( 2, 5 );
    }

    public void Init( int iCount ) {
        int cols = 5;
        // Rows round up: 12 items give 12 / 5 = 2 with remainder 2, so 3 rows.
        int rows = iCount / cols;
        if( iCount % cols != 0 ) {
            rows++;
        }
        Init( rows, cols, iCount );
    }

    public void Init( int rows, int cols )
    {
        Init( rows, cols, rows * cols );
    }

    public void Init( int rows, int cols, int iActiveCount )
    {
        if( m_Initialized == false ) {
            m_goIconList = new List<GachaIcon>();
            m_tranIconList = new List<Transform>();
            m_vMoveTargetPosList = new List<Vector3>();
            m_allIconList = new List<GachaIcon>();
            m_Initialized = true;
        }
        // Bad sizes return after the lists exist but before they are cleared, so the layout from
        // the previous Init is kept.
        if( rows <= 0 )
        {
            if(D.POPUP_LOG_ON)Debug.LogError("Invalid Argument 'iRows' = " + rows);
            return;
        }
        if( cols <= 0 )
        {
            if(D.POPUP_LOG_ON)Debug.LogError("Invalid Argument 'iCols' = " + cols);
            return;
        }

        int iActiveIconCount = iActiveCount;
        int iAllIconCount = m_allIconList.Count;

        m_iRows = rows;
        m_iCols = cols;

        m_goIconList.Clear();
        m_tranIconList.Clear();
        m_vMoveTargetPosList.Clear();
        
        // Only the missing icons are created, starting at the current pool count; a pool of 6 that
        // needs 8 gains icons 6 and 7. A missing GachaIcon component stops creation early, leaving
        // the pool short.
        if( iActiveIconCount > iAllIconCount ) {
            //	Iconリソースをロードしアイコンを作る
            Object original = Resources.Load("UI/GachaPanel/GachaIcon");
            if(original == null)
            {
                if(D.POPUP_LOG_ON)Debug.LogError("UI/GachaPanel/GachaIcon is null.");
                return;
            }

            for( int i = iAllIconCount; i < iActiveIconCount; ++i )
            {
            	GameObject goNew = GameObject.Instantiate(original) as GameObject;
                goNew.name = string.Format("GachaIcon_{0}", i);
                Transform t = goNew.transform;
                t.parent = this.transform;
                t.localPosition = Vector3.zero;
                GachaIcon gachaIcon = goNew.GetComponent<GachaIcon>();
                if(gachaIcon == null)
                {
                    if(D.POPUP_LOG_ON)Debug.LogError("GetComponent<GachaIcon>() is null.");
                    return;
                }
                m_allIconList.Add( gachaIcon );
            }
        }
        
        // Start point sits above the grid: with 2 rows, y = 2 * 21 / 2 + 21 = 42.
        m_vInitPos = new Vector3( 0f, m_iRows * ICON_SIZE / 2f + ICON_SIZE, 0f );

        for( int i = 0; i < m_allIconList.Count; ++i ) {
            if( i < iActiveIconCount ) {
                GachaIcon gachaIcon = m_allIconList[i];
                m_goIconList.Add(gachaIcon);

                m_tranIconList.Add(gachaIcon.transform);
                gachaIcon.transform.localPosition = m_vInitPos;

                UnityUtil.SetLayerRecursively(gachaIcon, UnityLayer.Hide);

                int rowIndex = i / m_iCols;
                int cloIndex = i % m_iCols;

                // Icons in this row, taken from the pool count and capped at cols, are used to
                // centre the row. With a pool of 5 and 3 columns, row 1 holds 2 icons at x = -10.5
                // and 10.5, and row 0 holds icons at -21, 0 and 21.
                int extraCloNum = m_allIconList.Count - (rowIndex * m_iCols);
                if( extraCloNum > m_iCols ) {
                    extraCloNum = m_iCols;
                }
                Vector3 vDefaultPos = Vector3.zero;

                float initX = cloIndex * ICON_SIZE - (extraCloNum - 1) * ICON_SIZE / 2;
                // Rows are centred vertically: with 2 rows, row 0 is at y = 10.5 and row 1 at y =
                // -10.5.
                float initY = (m_iRows - 1) * ICON_SIZE / 2 - rowIndex * ICON_SIZE;

                vDefaultPos = new Vector3( initX, initY, 0f );

                m_vMoveTargetPosList.Add( vDefaultPos );
            }
            else {
                UnityUtil.SetLayerRecursively( m_allIconList[i], UnityLayer.Hide );
            }
        }
    }

    void Update() {
    }

    public void Hide() {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

        gameObject.SetActive( false );
        // Runs after the layout is deactivated; the popup camera uses this to hide itself.
        if (m_delHide != null) m_delHide();
    }
    
    public void SetItemListData( FishingItem[] items )
    {
        if(D.POPUP_LOG_ON)Debug.Log("SetItemListData" + m_goIconList.Count + " " + items.Length);
        // Indexes items by the active icon count, so an array shorter than that count throws, and
        // extra items are ignored.
        for( int i = 0; i < m_goIconList.Count; ++i )
        {
            m_goIconList[i].Init( items[i] );
        }
    }

    public void Play() {
        this.gameObject.SetActive( true );

        StartAnimation();
    }

    public void StartAnimation() {
        gameObject.layer = UnityLayer.Hide_Input;
        StartCoroutine("MoveKeyObj");
    }

    IEnumerator MoveKeyObj()
    {
        // Background to state 1; it is returned to state 0 on tap.
        m_stateBtnBg.SetToggleState(1);
        yield return null;

        float motionTime = 0f;
        int i = 0;
        m_bHideInput = true;

        //レイヤーをUIに戻す→これをしないとボタンが押せない
        UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Show_Input);
        // Only the first icon is shown at the start; each following icon is shown when the one
        // before it arrives. An empty icon list throws here.
        UnityUtil.SetLayerRecursively(m_tranIconList[i], UnityLayer.Show_Input);

        m_stateBtnBg.controlIsEnabled = false;

        //暗幕・背景がタッチ開始からアイコンが移動するまで処理を進めないようにする
        PluginManager.LockInputTimer(2f);

        while( i < m_goIconList.Count )
        {
            // Slerp's t grows by 5.5 per second, reaching 1 in about 0.18 s. It resets to 0 when
            // an icon comes within 0.01 of its target.
            motionTime += Time.deltaTime * 5.5f;

            if( Vector3.Distance( m_tranIconList[i].localPosition, m_vMoveTargetPosList[i] ) > 0.01f ) {
                Vector3 newPos = Vector3.Slerp( m_tranIconList[i].localPosition, m_vMoveTargetPosList[i], motionTime );
                m_tranIconList[i].localPosition = newPos;
            }
            else {
                motionTime = 0f;
                i++;

                if( i < m_goIconList.Count ) {
                    UnityUtil.SetLayerRecursively( m_tranIconList[i], UnityLayer.Show_Input );
                }
            }
            yield return null;
        }

        // The tap delegate is added only after the last icon has arrived, so the background cannot
        // be tapped during the motion.
        m_stateBtnBg.controlIsEnabled = true;
        m_stateBtnBg.AddInputDelegate(new EZInputDelegate(DelegateBtnInput));
        yield return null;
    }

    void DelegateBtnInput( ref POINTER_INFO ptr )
    {
        if( POINTER_INFO.INPUT_EVENT.TAP == ptr.evt ) {
            //	ボタンタップ
            if(D.POPUP_LOG_ON)Debug.Log("touch black");
            
            m_bHideInput=false;
            m_stateBtnBg.SetToggleState(0);
            UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Hide);
            // Removing the delegate before Hide keeps a second tap from hiding again; the next
            // MoveKeyObj adds it back.
            m_stateBtnBg.RemoveInputDelegate(DelegateBtnInput);
            Hide();
        }
    }
}

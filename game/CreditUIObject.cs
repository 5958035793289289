/*
 * Lays out and scrolls the end credits. At start it fills each CreditData section with a title
 * from m_strTitle and names from the matching m_strName row, stacks the sections from top to
 * bottom, and sizes the dimmed backdrop and back button to the UI camera's world-space screen.
 * Each frame a state switch raises the root transform during Scroll and LastCredit. The WhiteOut
 * state hides every text and the backdrop once, then goes Idle. The back button path and
 * OnSceneEscape both leave for the options scene through OnExit.
 */
using UnityEngine;

public class CreditUIObject : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed.
    /// </summary>
    public static CreditUIObject Instance;

    public PackedSprite	m_spriteBlack;

    public Transform	m_tmBack;
    public Transform    m_tmLastCredit;
    public CreditData[] m_CreditData;

    /// <summary>
    /// This component's own transform, which Init places a quarter screen below centre and
    /// UpdatePosition then raises.
    /// </summary>
    Transform   m_tmCredit;

    /// <summary>
    /// World-space width and height of the UI camera view, filled in Init and used for the backdrop
    /// size, the button corner and the scroll end test.
    /// </summary>
    Vector2     m_vScreenSize;
    CreditProc  m_CreditProc;

    CREDIT_UI_STATE	m_CreditState;

    /// <summary>
    /// Init indexes this by section number, so m_CreditData must not hold more entries than there
    /// are titles here, or the lookup throws.
    /// </summary>
    static readonly string[] m_strTitle = new string[]
    {
        "Fishing Team",
        "Producer",
        "Art Director",
        "Game Designers",
        "Lead Programmer",
        "Programmers",
        "3D Artists",
        "3D Animator",
        "UI Designer",
        "Illustrator",
        "Background Designer",
        "Project Manager",
        "Sound",
        "Localization",
        "Marketing Promotion",
        "Marketing AD",
        "Marketing Design",
        "QA",
        "Additional Development",
        "Special Thanks",
        "Thank you for playing",
    };

    /// <summary>
    /// Row i supplies the names for section i, so a section's textName array must not be longer
    /// than its row.
    /// </summary>
    static readonly string[][] m_strName = new string[][]
    {
        new string[] {"."},
        new string[] {"Alden Ashford"},
        new string[] {"Blake Ashford"},
        new string[] {"Corin Ashford", "Dana Ashford", "Ellis Ashford", "Finley Ashford", "Gray Ashford", "Harper Ashford", },
        new string[] {"Ira Ashford"},
        new string[] {"Jules Ashford", "Kai Ashford", "Lane Ashford", "Morgan Ashford", "Noel Ashford"},
        new string[] {"Oakley Ashford", "Parker Ashford"},
        new string[] {"Quinn Ashford", "Reese Ashford"},
        new string[] {"Sage Ashford"},
        new string[] {"Tatum Ashford"},
        new string[] {"Alden Brooks"},
        new string[] {"Blake Brooks", "Corin Brooks", "Dana Brooks", "Ellis Brooks", "Finley Brooks"},
        new string[] {"Gray Brooks", "Harper Brooks"},
        new string[] {"Ira Brooks", "Jules Brooks", "Kai Brooks", "Lane Brooks", "Morgan Brooks", "Noel Brooks", "Oakley Brooks", "Parker Brooks", "Quinn Brooks", "Reese Brooks", "Sage Brooks", "Tatum Brooks", "Alden Carver", "Blake Carver"},
        new string[] {"Corin Carver", "Dana Carver", "Ellis Carver", "Finley Carver", "Gray Carver", },
        new string[] {"Harper Carver", "Ira Carver", "Jules Carver", "Kai Carver", },
        new string[] {"Lane Carver"},
        new string[] {"Morgan Carver", "Noel Carver", "Oakley Carver", "Parker Carver", "Quinn Carver", "Reese Carver", "Sage Carver", "Tatum Carver", "Alden Dalton", "Blake Dalton"},
        new string[] {"Corin Dalton", "Dana Dalton", "Ellis Dalton", "Finley Dalton", "Gray Dalton", "Harper Dalton", "Ira Dalton", "Jules Dalton", "Kai Dalton", "Lane Dalton", "Morgan Dalton", "Noel Dalton", "Oakley Dalton", "Parker Dalton", "Quinn Dalton", "Reese Dalton", "Sage Dalton"},
        new string[] {"Tatum Dalton", "Alden Everett", "Blake Everett", "Corin Everett", "Dana Everett", "Ellis Everett", "Finley Everett", "Gray Everett", "Harper Everett", "Ira Everett", "Jules Everett", "Kai Everett", "Lane Everett", "Morgan Everett", "Noel Everett", "Oakley Everett", "Parker Everett", "Quinn Everett", "Reese Everett", "GalraRex"},
        new string[] {"User"},
    };

    public void OnSceneEscape()
    {
        if (D.L)
        {
            Debug.Log("OnSceneEscape");
        }

        OnExit();
    }

    private void Awake()
    {
        Instance = this;
        PhpManager phpMgr = PhpManager.Instance;
    }

    private void Start()
    {
        Resources.UnloadUnusedAssets();

        Init();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    void Init()
    {
        m_CreditState = CREDIT_UI_STATE.Scroll;

        // fLastY holds the world y of the lowest element placed so far, and the next section hangs
        // beneath it.
        float fLastY = 0.0f;
        float fPos = 0.0f;
        {
            Vector3 vPos;
            Transform tmTitle;

            int iCount = m_CreditData.Length;
            for (int i = 0; i < iCount; ++i)
            {
                // The first section keeps its scene position and anchors the whole stack.
                if (i > 0)
                {
                    vPos = m_CreditData[i].m_tmParent.position;
                    // Middle sections sit 25 units under the previous lowest element and the final
                    // section sits 75 units under it. For example, a previous lowest y of 100 puts
                    // a middle section at 75 and the last section at 25.
                    if (i != iCount - 1)
                    {
                        vPos.y = fLastY - 25f;
                    }
                    else
                    {
                        vPos.y = fLastY - 75f;
                    }

                    m_CreditData[i].m_tmParent.position = vPos;
                    if (D.L)
                    {
                        Debug.Log(m_strTitle[i] + vPos.ToString());
                    }

                }

                m_CreditData[i].textTitle.Text = m_strTitle[i];
                if (i != 0)
                {
                    m_CreditData[i].textTitle.Color = new Color(0.933f, 0.854f, 0.513f, 1.0f);
                }
                else
                {
                    m_CreditData[i].textTitle.Color = new Color(1f, 0.554f, 0f, 1f);
                }

                int iNameCount = m_CreditData[i].textName.Length;
                // A section with no name slots measures from its title, or from its parent for the
                // first section, so the next section still follows it.
                if (iNameCount <= 0)
                {
                    if (i == 0)
                    {
                        // When the first section has no names, this colour replaces the one set
                        // just above.
                        m_CreditData[i].textTitle.Color = new Color(1f, 0.517f, 0f, 1f);

                        vPos = m_CreditData[i].m_tmParent.position;
                        fLastY = vPos.y;
                    }
                    else
                    {
                        vPos = m_CreditData[i].textTitle.transform.position;
                        fLastY = vPos.y;
                    }

                    continue;
                }

                // Names hang down from local y -14, 8 units apart: j = 0 lands at -14 and j = 2 at
                // -30.
                fPos = -14f;                
                for (int j = 0; j < iNameCount; ++j)
                {
                    m_CreditData[i].textName[j].Text = m_strName[i][j];

                    tmTitle = m_CreditData[i].textName[j].transform;
                    vPos = tmTitle.localPosition;
                    vPos.y = fPos - (j * 8f);
                    tmTitle.localPosition = vPos;

                    // This is read back in world space after the move, because the next section is
                    // placed in world space.
                    fLastY = tmTitle.position.y;
                }
            }
        }

        Camera CameraResolution = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        UnityUtil.GetResolutionWorldSpace(CameraResolution, out m_vScreenSize);

        // The extra 5 units keep the screen edges covered. z 30 places the backdrop further along
        // z than the credit root at 10 and the button at 8.
        m_spriteBlack.SetSize(m_vScreenSize.x + 5f, m_vScreenSize.y + 5f);
        m_spriteBlack.transform.position = new Vector3(0f, 0f, 30f);
        UnityUtil.SetSpriteAlphaRecursive(m_spriteBlack.transform, 0.391f);       

        m_tmCredit = transform;
        // Starting a quarter screen below centre means the first section rises from the lower half
        // of the view.
        m_tmCredit.position = new Vector3(0f, -m_vScreenSize.y * 0.25f, 10f);

        UIButton uiBack = m_tmBack.gameObject.GetComponent<UIButton>();
        float fWidth = uiBack.width;
        float fHeight = uiBack.height;

        // The button calls back into this component when pressed.
        uiBack.scriptWithMethodToInvoke = this;
        // The button is inset from the top-left corner by 0.6 of its own size. On a 320 by 480
        // world screen, a 40 by 40 button lands at (-136, 216).
        m_tmBack.localPosition = new Vector3((-m_vScreenSize.x * 0.5f) + (fWidth * 0.6f), (m_vScreenSize.y * 0.5f) - (fHeight * 0.6f), 8f);

        GameObject MainCamera = GameObject.FindWithTag("MainCamera");
        m_CreditProc = MainCamera.GetComponent<CreditProc>();
    }

    private void Update()
    {
        switch(m_CreditState)
        {
            case CREDIT_UI_STATE.Idle:
                UpdateIdle();
                break;
            case CREDIT_UI_STATE.Scroll:
                UpdateScroll();
                break;
            case CREDIT_UI_STATE.LastCredit:
                UpdateLastCredit();
                break;
            case CREDIT_UI_STATE.WhiteOut:
                UpdateWhiteOut();
                break;
            case CREDIT_UI_STATE.Ending:
                UpdateEnding();
                break;
        }
    }

    /// <summary>
    /// Other objects use this to switch the phase, and it is the only way to reach WhiteOut or
    /// Ending.
    /// </summary>
    public void SetUIObjectState(CREDIT_UI_STATE eState)
    {
        m_CreditState = eState;
    }

    void UpdateIdle()
    {

    }

    void UpdateScroll()
    {
        UpdatePosition();

        // The last credit is on screen once its world y rises above the bottom edge. Changing
        // state makes this test and the distance assignment run only once, while LastCredit keeps
        // scrolling.
        if (m_tmLastCredit.position.y > -m_vScreenSize.y * 0.5f)
        {
            TargetFishInfo.m_fVirtualDist = 10.45f;
            m_CreditState = CREDIT_UI_STATE.LastCredit;
            return;
        }
    }

    void UpdateLastCredit()
    {
        UpdatePosition();
    }

    /// <summary>
    /// Hides every title, name and the backdrop in a single frame, then parks in Idle so this runs
    /// once per request.
    /// </summary>
    void UpdateWhiteOut()
    {
        int iCount = m_CreditData.Length;
        for (int i = 0; i < iCount; ++i)
        {
            m_CreditData[i].textTitle.gameObject.SetActive(false);

            int iNameCount = m_CreditData[i].textName.Length;
            if (iNameCount <= 0)
            {
                continue;
            }

            for (int j = 0; j < iNameCount; ++j)
            {
                m_CreditData[i].textName[j].gameObject.SetActive(false);
            }
        }

        m_spriteBlack.gameObject.SetActive(false);

        m_CreditState = CREDIT_UI_STATE.Idle;
    }

    void UpdateEnding()
    {

    }

    void UpdatePosition()
    {
        Vector3 vPos = m_tmCredit.position;
        // The credits rise 15 world units per second, whatever the frame rate.
        vPos.y += (Time.deltaTime * 15f);
        m_tmCredit.position = vPos;
    }

    void OnExit()
    {
        if (D.L)
        {
            Debug.LogWarning("OnExit");
        }

        // The loading indicator is shown before the scene change starts.
        PluginManager.Instance.ShowLoading();
        UnityScene.GoOption();
    }
}

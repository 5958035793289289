/*
 * Spawns twelve lotus leaves from one Resources prefab: seven physics leaves that can be pushed
 * around on the water plane and five fixed ones that never move. Start fills the home positions
 * first, because LoadLotusLeaf places each leaf at its entry. Every frame, each leaf's colour is
 * copied from the day-night cycle. A state machine then steps the physics leaves. Physics starts
 * when the target fish's virtual distance drops below 9, and leaves that drift too far are frozen
 * and pulled home. Once fishing reaches Ready, every leaf is made kinematic and returned home
 * until Fighting sets the machine back to Idle.
 */
using UnityEngine;

public class LotusLeaf : MonoBehaviour
{
    /// <summary>
    /// States stepped by UpdateMovement; InvalidState is never assigned in this class.
    /// </summary>
    public enum LOTUS_STATE
    {
        InvalidState = -1,

        Idle = 0,
        StartPhysics,
        UpdatePhysics,
        EndPhysics,
    }

    // Physics
    int m_iLotusNum;
    LOTUS_STATE m_eLotusState;
    bool m_bStartPhysics;
    /// <summary>
    /// Per-leaf flag, true while the leaf moves freely under physics; UpdatePhysics clears it once
    /// the leaf drifts too far from home.
    /// </summary>
    bool[] m_bEnablePhysic;
    /// <summary>
    /// Home positions, index-matched to m_tmLotusLeaf; leaves are placed here and later pulled back
    /// here.
    /// </summary>
    Vector3[] m_vLotusPos;
    Transform[] m_tmLotusLeaf;
    Material[] m_mtrlLotusLeaf;

    // Fixed
    int m_iFixedLotusNum;
    Vector3[] m_vFixedLotusPos;
    Transform[] m_tmFixedLotusLeaf;
    Material[] m_mtrlFixedLotusLeaf;

    /// <summary>
    /// Cached in Start; UpdateMaterial reads its day-night lotus colour every frame.
    /// </summary>
    InGameProc m_InGameProc;

    void Start()
    {
        // Must run before LoadLotusLeaf, which sizes its arrays from the counts and reads the
        // positions set here.
        InitLotusPos();
        LoadLotusLeaf();

        m_InGameProc = Singleton<InGameProc>.Instance;
        m_eLotusState = LOTUS_STATE.Idle;
    }


    void Update()
    {
        UpdateMaterial();
        UpdateMovement();
    }


    void InitLotusPos()
    {
        // Physics
        m_iLotusNum = 7;
        // The counts and the number of entries must agree, or LoadLotusLeaf indexes past the end
        // of these arrays.
        m_vLotusPos = new Vector3[m_iLotusNum];

        m_vLotusPos[0] = new Vector3(0.222f, 0.01f, 6.883f);
        m_vLotusPos[1] = new Vector3(0.367f, 0.01f, 5.551f);
        m_vLotusPos[2] = new Vector3(-0.306f, 0.01f, 5.15f);
        m_vLotusPos[3] = new Vector3(-0.308f, 0.01f, 5.955f);
        m_vLotusPos[4] = new Vector3(-0.575f, 0.01f, 6.641f);
        m_vLotusPos[5] = new Vector3(-0.873f, 0.01f, 5.677f);
        m_vLotusPos[6] = new Vector3(0.387f, 0.01f, 6.127f);

        // Fixed
        m_iFixedLotusNum = 5;
        m_vFixedLotusPos = new Vector3[m_iFixedLotusNum];

        m_vFixedLotusPos[0] = new Vector3(-1.465f, 0.01f, 5.075f);
        m_vFixedLotusPos[1] = new Vector3(-2.554f, 0.01f, 4.825f);
        m_vFixedLotusPos[2] = new Vector3(-2.053f, 0.01f, 5.393f);
        m_vFixedLotusPos[3] = new Vector3(1.078f, 0.01f, 5.395f);
        m_vFixedLotusPos[4] = new Vector3(1.759f, 0.01f, 4.949f);
    }

    void LoadLotusLeaf()
    {
        int i = 0;

        //#1. Physics
        if (m_tmLotusLeaf != null)
        {
            int iLength = m_tmLotusLeaf.Length;
            for (i = 0; i < iLength; i++)
            {
                if (m_tmLotusLeaf[i])
                {
                    Destroy(m_tmLotusLeaf[i]);
                }
            }
        }

        float fScale = 0.0f;
        string strPath = "Etc/feb_lotus001";
        // One prefab serves both groups; only the added components differ.
        Object objLotus = Resources.Load(strPath);
        m_bEnablePhysic = new bool[m_iLotusNum];
        m_tmLotusLeaf = new Transform[m_iLotusNum];
        m_mtrlLotusLeaf = new Material[m_iLotusNum];

        GameObject obj;
        for (i = 0; i < m_iLotusNum; i++)
        {
            obj = Instantiate(objLotus) as GameObject;
            obj.name = string.Format("{0} {1}", "PhysicLotus", i);

            fScale = Random.Range(1.0f, 1.3f);
            m_tmLotusLeaf[i] = obj.transform;
            // Random scale in [1.0, 1.3], the same on x and y so the leaf keeps its shape.
            m_tmLotusLeaf[i].localScale = new Vector3(fScale, fScale, 0.0f);
            m_tmLotusLeaf[i].Rotate(new Vector3(0.0f, 0.0f, Random.Range(0.0f, 360.0f)));
            m_tmLotusLeaf[i].position = m_vLotusPos[i];

            m_tmLotusLeaf[i].gameObject.AddComponent<Rigidbody>();
            m_tmLotusLeaf[i].GetComponent<Rigidbody>().useGravity = false;			// 중력 Off
            m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic = false;			// 기본 Off.. Stable 되면 Off 처리
            // With these constraints, collisions can only slide a leaf across the water plane and
            // spin it about Y.
            m_tmLotusLeaf[i].GetComponent<Rigidbody>().constraints =                // 회전, Y 축 이동 제한
                RigidbodyConstraints.FreezeRotationZ |
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezePositionY;

            // Renderer.material gives this renderer its own material instance, so colour changes
            // never touch the shared prefab asset.
            m_mtrlLotusLeaf[i] = m_tmLotusLeaf[i].GetComponent<Renderer>().material;
            m_tmLotusLeaf[i].gameObject.AddComponent<BoxCollider>();
            // Stays false until StartPhysics, so UpdatePhysics leaves it alone before then.
            m_bEnablePhysic[i] = false;
        }

        //#2. Fixed
        i = 0;
        if (m_tmFixedLotusLeaf != null)
        {
            int iLength = m_tmFixedLotusLeaf.Length;
            for (i = 0; i < iLength; i++)
            {
                if (m_tmFixedLotusLeaf[i])
                {
                    Destroy(m_tmFixedLotusLeaf[i]);
                }
            }
        }

        m_tmFixedLotusLeaf = new Transform[m_iFixedLotusNum];
        m_mtrlFixedLotusLeaf = new Material[m_iFixedLotusNum];

        for (i = 0; i < m_iFixedLotusNum; i++)
        {
            obj = Instantiate(objLotus) as GameObject;
            obj.name = string.Format("{0} {1}", "FixedLotus", i);

            fScale = Random.Range(1.0f, 1.3f);
            m_tmFixedLotusLeaf[i] = obj.transform;
            m_tmFixedLotusLeaf[i].localScale = new Vector3(fScale, fScale, 0.0f);
            m_tmFixedLotusLeaf[i].Rotate(new Vector3(0.0f, 0.0f, Random.Range(0.0f, 360.0f)));
            m_tmFixedLotusLeaf[i].position = m_vFixedLotusPos[i];

            // Fixed leaves get no Rigidbody or collider, only a cached material for colouring.
            m_mtrlFixedLotusLeaf[i] = m_tmFixedLotusLeaf[i].GetComponent<Renderer>().material;
        }
    }

    /// <summary>
    /// Runs every frame before UpdateMovement and gives all twelve leaves the same colour.
    /// </summary>
    void UpdateMaterial()
    {
        int i = 0;

        // Physics
        for (i = 0; i < m_iLotusNum; i++)
        {
            m_mtrlLotusLeaf[i].SetColor("_Color", m_InGameProc.m_DayNightCycle.m_clrLotus);
        }

        // Fixed
        for (i = 0; i < m_iFixedLotusNum; i++)
        {
            m_mtrlFixedLotusLeaf[i].SetColor("_Color", m_InGameProc.m_DayNightCycle.m_clrLotus);
        }
    }

    void UpdateMovement()
    {
        switch (m_eLotusState)
        {
            case LOTUS_STATE.Idle:
                {
                    // The only way out of Idle; the distance is checked once per frame.
                    if(TargetFishInfo.m_fVirtualDist < 9.0f)
                    {
                        m_eLotusState = LOTUS_STATE.StartPhysics;
                    }
                }
                break;
            case LOTUS_STATE.StartPhysics:
                {
                    // StartPhysics lasts exactly one frame before UpdatePhysics takes over.
                    StartPhysics();
                    m_eLotusState = LOTUS_STATE.UpdatePhysics;
                }
                break;
            case LOTUS_STATE.UpdatePhysics:
                {
                    UpdatePhysics();

                    if(FishingManager.eFishingState == FISHING_STATE.Ready)
                    {
                        // Makes every physics leaf kinematic, so in EndPhysics all of them qualify
                        // to be pulled home.
                        EnableKinematic(true);
                        m_eLotusState = LOTUS_STATE.EndPhysics;
                    }
                }
                break;
            case LOTUS_STATE.EndPhysics:
                {
                    EndPhysics();

                    // EndPhysics keeps pulling leaves home every frame until fighting begins, then
                    // the cycle can restart from Idle.
                    if(FishingManager.eFishingState == FISHING_STATE.Fighting)
                    {
                        m_eLotusState = LOTUS_STATE.Idle;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sets every physics leaf's Rigidbody to kinematic, which stops the physics engine moving it
    /// so position writes drive it.
    /// </summary>
    void EnableKinematic(bool bEnable)
    {
        for(int i=0; i<m_iLotusNum; i++)
        {
            m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    /// <summary>
    /// Unfreezes every leaf, including ones frozen earlier, and marks them all free.
    /// </summary>
    void StartPhysics()
    {
        for (int i = 0; i < m_iLotusNum; i++)
        {
            m_bEnablePhysic[i] = true;
            m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void UpdatePhysics()
    {
        Vector3 diff = Vector3.zero;
        for(int i = 0; i < m_iLotusNum; i++)
        {
            if(m_bEnablePhysic[i])
            {
                diff = m_tmLotusLeaf[i].position - m_vLotusPos[i];
                // The limit is about 1.38 units. Example: leaf 0 pushed from z 6.883 to 8.3 has a
                // squared offset of about 2.01, which is over 1.9, so it is frozen.
                if (diff.sqrMagnitude > 1.9f)
                {
                    m_bEnablePhysic[i] = false;
                    m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic = true;
                }
            }
            else if(m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic)
            {
                // A frozen leaf within 0.001 of home is left in place; otherwise its position is
                // stepped toward home each frame by SimpleFeedback, using 0.03 and the frame time.
                if (MathUtil.IsVector3ValueEqual(m_tmLotusLeaf[i].position, m_vLotusPos[i], 0.001f))
                {
                    continue;
                }

                m_tmLotusLeaf[i].position = MathUtil.SimpleFeedback(m_tmLotusLeaf[i].position, m_vLotusPos[i], 0.03f, Time.deltaTime);
            }
        }

    }

    /// <summary>
    /// Rigidbodies that Unity reports as asleep are made kinematic, then every kinematic leaf is
    /// stepped toward home as in UpdatePhysics.
    /// </summary>
    void EndPhysics()
    {
        bool bSleeping = false;
        for (int i = 0; i < m_iLotusNum; i++)
        {
            bSleeping = m_tmLotusLeaf[i].GetComponent<Rigidbody>().IsSleeping();
            if(bSleeping)
            {
                m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic = true;
            }
            
            if(m_tmLotusLeaf[i].GetComponent<Rigidbody>().isKinematic)
            {
                if(MathUtil.IsVector3ValueEqual(m_tmLotusLeaf[i].position, m_vLotusPos[i], 0.001f))
                {
                    continue;
                }

                m_tmLotusLeaf[i].position = MathUtil.SimpleFeedback(m_tmLotusLeaf[i].position, m_vLotusPos[i], 0.03f, Time.deltaTime);
            }
        }
    }
}

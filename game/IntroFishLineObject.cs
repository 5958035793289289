/*
 * Simulates and draws an intro fishing line from a rod guide to a lure, plus the segments between
 * the rod's guides. Init builds a chain of fifteen spring-jointed rigidbodies under one parent
 * object. LateUpdate dispatches the current LINE_STATE through a delegate table, then finds where
 * the line crosses y = 0 and moves the particle effects there. The states move themselves on:
 * Ready resets and goes Straight, Curve hands the chain to physics and goes CurveCalc, and
 * CurveToStraight freezes it and lerps back to Straight. OnPostRender draws the vertex arrays as
 * GL line pairs.
 */
using UnityEngine;

public class IntroFishLineObject : MonoBehaviour
{
    /// <summary>
    /// Number of m_vLinePos entries OnPostRender emits: 2 for the single straight segment, 32 (the
    /// array length) once UpdateCurveCalc fills the curve.
    /// </summary>
    private int m_iDrawLineNum;
    /// <summary>
    /// Divisor for spacing the fifteen chain points along start-to-end; at 16 they sit at 1/16
    /// through 15/16, leaving the two ends to the start and end transforms.
    /// </summary>
    private float m_fTotLineNum;
    private bool m_bEmitParticle;
    private bool m_bRenderLine;
    private bool m_bRenderGuideLine;
    private Vector3 m_vIntersectPt;
    /// <summary>
    /// Vertex pairs for GL.LINES: entries 2k and 2k+1 form one segment, so the 32 entries hold 16
    /// segments.
    /// </summary>
    private Vector3[] m_vLinePos;
    /// <summary>
    /// Straight-line target for each chain point during the lerp back to straight, also used to
    /// detect when that lerp is done.
    /// </summary>
    private Vector3[] m_vTargetPos;
    /// <summary>
    /// Five segments between six rod guides, stored as ten pair entries by UpdateGuideLine.
    /// </summary>
    private Vector3[] m_vRodGuidePos;
    private GameObject m_objLandingPt;
    private GameObject[] m_objLinePoint;
    private Transform[] m_tmLinePoint;
    private Transform[] m_tmRodGuidePoint;
    /// <summary>
    /// Start position seen on the previous lerp frame, used to work out how far the start moved
    /// since then.
    /// </summary>
    private Vector3 m_vPrevStart;
    private Transform m_tmStartPt;
    private Transform m_tmEndPt;
    private Transform m_tmLineParticle;
    private Transform m_tmFightingParticle;
    private Material m_mtrlFishLine;
    private IntroMovie m_IntroMovie;
    private LINE_STATE m_eLineState;
    /// <summary>
    /// State saved by Pause and restored by Resume.
    /// </summary>
    private LINE_STATE m_eOldLineState;
    /// <summary>
    /// Indexed by (int)LINE_STATE, so only states with an assigned slot can be dispatched.
    /// </summary>
    private UpdateLineFunc[] m_delUpdateLineFunc;
    /// <summary>
    /// Parent of every chain point object; destroying it in OnDestroy removes the chain with it.
    /// </summary>
    private GameObject m_objParent;
	// Use this for initialization
	void Start () 
    {
        // Start sets InvalidState, so a Ready state from Init only survives if Init is called
        // after Start has run.
        m_bEmitParticle = false;
        m_eLineState = LINE_STATE.InvalidState;
        // Six slots, one per state assigned below; a state value of 6 or more would index past the
        // table in LateUpdate.
        m_delUpdateLineFunc = new UpdateLineFunc[6];
        m_delUpdateLineFunc[(int)LINE_STATE.Ready] = UpdateReady;
        m_delUpdateLineFunc[(int)LINE_STATE.Straight] = UpdateStraight;
        m_delUpdateLineFunc[(int)LINE_STATE.Curve] = UpdateCurve;
        m_delUpdateLineFunc[(int)LINE_STATE.CurveCalc] = UpdateCurveCalc;
        m_delUpdateLineFunc[(int)LINE_STATE.CurveToStraight] = UpdateCurveToStraight;
        m_delUpdateLineFunc[(int)LINE_STATE.LerpCurveToStraight] = UpdateLerpCurveToStraight;
	}

    void LateUpdate()
    {
        // A negative state value skips all per-frame work, including the intersection, particle
        // and twinkle updates.
        if ((int)m_eLineState < 0)
        {
            return;
        }
        // The state function may switch m_eLineState through SetLineState, so UpdateIntersectPt
        // below already sees the new state in the same frame.
        m_delUpdateLineFunc[(int)m_eLineState]();
        UpdateIntersectPt();
        UpdateParticle();
        m_IntroMovie.m_IntroTwinkleObject.UpdateAfterLine();     
    }


    /// <summary>
    /// Calling Pause twice saves InvalidState over the first saved state, and Resume then restores
    /// InvalidState.
    /// </summary>
    public void Pause()
    {
        m_eOldLineState = m_eLineState;
        m_eLineState = LINE_STATE.InvalidState;
    }
    public void Resume()
    {
        m_eLineState = m_eOldLineState;
    }
    #region EveryFrameFunction

    /// <summary>
    /// Unity only calls OnPostRender for components on a camera object, so the line is drawn only
    /// when this component sits on one.
    /// </summary>
    void OnPostRender()
    {
        if (m_mtrlFishLine == null)
            return;
        GL.PushMatrix();
        m_mtrlFishLine.SetPass(0);

        // GL.LINES takes vertices in pairs, which is why both arrays below are laid out as
        // start/end pairs.
        GL.Begin(GL.LINES);

        int i = 0;
        if (m_bRenderLine)
        {
            for (i = 0; i < m_iDrawLineNum; ++i)
            {
                GL.Vertex3(m_vLinePos[i].x,
                           m_vLinePos[i].y,
                           m_vLinePos[i].z);
            }
        }

        if (m_bRenderGuideLine)
        {
            // All ten guide entries are drawn; any not yet written by UpdateGuideLine are still
            // zero vectors.
            int nArrayLen = m_vRodGuidePos.Length;
            for (i = 0; i < nArrayLen; ++i)
            {
                GL.Vertex3(m_vRodGuidePos[i].x,
                           m_vRodGuidePos[i].y,
                           m_vRodGuidePos[i].z);
            }
        }

        GL.End();
        GL.PopMatrix();

    }
    #endregion

    void OnDestroy()
    {
        if(m_objParent != null)
        {
            Destroy(m_objParent);
        }
    }

    #region Init
    public void RenderLine(bool bRender)
    {
        m_bRenderLine = bRender;
    }
    public void RenderGuideLine(bool bRender)
    {
        m_bRenderGuideLine = bRender;
    }
    /// <summary>
    /// Only tmRodGuide[5] is read here, so the array needs at least six entries; the guide
    /// transforms themselves come from the rod object in InitRodGuidePoint.
    /// </summary>
    public void Init(Transform[] tmRodGuide, Transform tmLure)
    {
        // A second Init reuses the existing parent rather than creating another.
        if(m_objParent == null)
        {
            m_objParent     = new GameObject();
            m_objParent.name = "IntroFishLineObject";
            m_objParent.transform.position = new Vector3(0f, 0f, 0f);
        }
       
        // Needs a camera tagged MainCamera carrying IntroMovie; FindWithTag returns null when none
        // exists and the GetComponent call would then throw.
        GameObject objMainCamera = GameObject.FindWithTag("MainCamera");
        m_IntroMovie = objMainCamera.GetComponent<IntroMovie>();
        
        m_bRenderLine       = true;
        m_bRenderGuideLine  = true;
        m_eLineState        = LINE_STATE.Ready;

        m_iDrawLineNum = 2;
        m_fTotLineNum = 16;

        m_tmStartPt = tmRodGuide[5];
        m_tmEndPt = tmLure;

        // Fifteen chain points give 16 segments (start to p0, p0 to p1 through p13 to p14, p14 to
        // end), which is why m_vLinePos holds 32 entries.
        m_vTargetPos = new Vector3[15];
        m_tmLinePoint = new Transform[15];
        m_vLinePos = new Vector3[32];
        m_vRodGuidePos = new Vector3[10];
        m_objLandingPt = new GameObject();
        m_objLandingPt.name = "LandingPoint";

        // 라인용 쉐이더
        Shader shdrFishLine = Resources.Load("Shader/FishLine") as Shader;
        m_mtrlFishLine = new Material(shdrFishLine);

        SetLineColor();
        InitRodGuidePoint();

        // 라인 오브젝트 여유있게 15개 생성 - 기본은 2개 사용함
        // m_vLinePos 는 32개
        InitLinePointObjects();

        // 파티클 트랜스폼 초기화
        m_tmLineParticle = m_IntroMovie.m_objLineParticle.transform;
        m_tmFightingParticle = m_IntroMovie.m_objFightingParticle.transform;
        m_IntroMovie.m_FightingParticleSys.startSize = 6f;
    }

    private void SetLineColor()
    {
        m_mtrlFishLine.color = TackleData.colorLine04;
    }

    public void ChangeFishLine(Transform[] tmRodGuide, Transform tmLure)
    {
        m_tmRodGuidePoint = tmRodGuide;
        Reset(tmRodGuide[5], tmLure);
        SetLineColor();
    }

    public Vector3 GetIntersectPt()
    {
        return m_vIntersectPt;
    }

    /// <summary>
    /// Builds the chain: point 0 springs to the start transform's rigidbody and every later point
    /// to its predecessor. All start inactive at the start position, with the last point moved to
    /// the end.
    /// </summary>
    private void InitLinePointObjects()
    {
        Vector3 vStartPos = m_tmStartPt.position;
        m_objLinePoint = new GameObject[15];

        // 0
        m_objLinePoint[0] = new GameObject();
        m_objLinePoint[0].transform.parent = m_objParent.transform;
        m_objLinePoint[0].name = "LineObject" + 0;

        // Adding a SpringJoint also adds the Rigidbody that the following lines configure through
        // the rigidbody property.
        SpringJoint joint = m_objLinePoint[0].AddComponent<SpringJoint>();
        m_objLinePoint[0].SetActive(false);
        m_objLinePoint[0].transform.position = vStartPos;
        m_objLinePoint[0].rigidbody.detectCollisions = false;
        m_objLinePoint[0].rigidbody.mass = 0.0003f;
        m_objLinePoint[0].rigidbody.drag = 7.9f;

        joint.connectedBody = m_tmStartPt.GetComponent<Rigidbody>();
        joint.spring = 0.3f;
        joint.damper = 0.06f;
        joint.maxDistance = 0.01f;
        m_tmLinePoint[0] = m_objLinePoint[0].transform;

        for (int i = 1; i < 15; ++i)
        {
            m_objLinePoint[i] = new GameObject();
            m_objLinePoint[i].transform.parent = m_objParent.transform;
            m_objLinePoint[i].name = "LineObject" + i;

            joint = m_objLinePoint[i].AddComponent<SpringJoint>();
            m_objLinePoint[i].SetActive(false);
            m_objLinePoint[i].transform.position = vStartPos;
            m_objLinePoint[i].rigidbody.detectCollisions = false;
            m_objLinePoint[i].rigidbody.mass = 0.0003f;
            m_objLinePoint[i].rigidbody.drag = 7.9f;

            joint.connectedBody = m_objLinePoint[i - 1].rigidbody;
            joint.spring = 0.3f;
            joint.damper = 0.06f;
            joint.maxDistance = 0.01f;
            m_tmLinePoint[i] = m_objLinePoint[i].transform;
        }
        m_objLinePoint[14].transform.position = m_tmEndPt.position;
    }

    private void InitRodGuidePoint()
    {
        m_tmRodGuidePoint = m_IntroMovie.m_IntroRodObject.GetGuide();
    }


    /// <summary>
    /// Reapplies the chain setup to the existing objects for a new start and end: every point is
    /// made kinematic, so physics leaves it alone until UpdateCurve, and is activated. Point 0's
    /// joint is reconnected to the new start body.
    /// </summary>
    private void Reset(Transform tmStart, Transform tmEnd)
    {
        m_iDrawLineNum = 2;
        m_tmStartPt = tmStart;
        m_tmEndPt = tmEnd;

        Vector3 vStartPos = m_tmStartPt.position;

        m_objLinePoint[0].transform.rotation = Quaternion.identity;
        m_objLinePoint[0].transform.position = vStartPos;
        m_tmLinePoint[0] = m_objLinePoint[0].transform;
        m_objLinePoint[0].rigidbody.isKinematic = true;
        m_objLinePoint[0].rigidbody.detectCollisions = false;
        m_objLinePoint[0].rigidbody.mass = 0.0003f;
        m_objLinePoint[0].rigidbody.drag = 7.9f;
        m_objLinePoint[0].SetActive(true);
        SpringJoint joint = m_objLinePoint[0].GetComponent<SpringJoint>();
        joint.connectedBody = m_tmStartPt.GetComponent<Rigidbody>();
        joint.spring = 0.3f;
        joint.damper = 0.06f;
        joint.maxDistance = 0.01f;

        for (int i = 1; i < 15; ++i)
        {
            m_objLinePoint[i].transform.rotation = Quaternion.identity;
            m_objLinePoint[i].transform.position = vStartPos;
            m_tmLinePoint[i] = m_objLinePoint[i].transform;
            m_objLinePoint[i].rigidbody.isKinematic = true;
            m_objLinePoint[i].rigidbody.detectCollisions = false;
            m_objLinePoint[i].rigidbody.mass = 0.0003f;
            m_objLinePoint[i].rigidbody.drag = 7.9f;
            m_objLinePoint[i].SetActive(true);
            joint = m_objLinePoint[i].GetComponent<SpringJoint>();
            joint.connectedBody = m_objLinePoint[i - 1].rigidbody;
            joint.spring = 0.3f;
            joint.damper = 0.06f;
            joint.maxDistance = 0.01f;
        }
        m_objLinePoint[14].transform.position = m_tmEndPt.position;
    }

    /// <summary>
    /// Valid indices are 0 to 14.
    /// </summary>
    public GameObject GetLineObject(int nIdx)
    {
        return m_objLinePoint[nIdx];
    }

    /// <summary>
    /// Start becomes the fixed helper object placed at vPos, so later straight and curve updates
    /// measure from that point instead of the rod.
    /// </summary>
    public void SetFishLandingPoint(Vector3 vPos)
    {
        m_tmStartPt = m_objLandingPt.transform;
        m_tmStartPt.position = vPos;
    }

    public void SetStartPoint(Transform tmStartPt)
    {
        m_tmStartPt = tmStartPt;
    }
    public void SetEndPoint(Transform tmEndPt)
    {
        m_tmEndPt = tmEndPt;
    }

    /// <summary>
    /// Moves the end transform itself, so whatever object it belongs to moves too.
    /// </summary>
    public void SetEndPointPosition(Vector3 vPos)
    {
        m_tmEndPt.position = vPos;
    }

    /// <summary>
    /// The plane has normal Vector3.forward through vPos, that is every point with z equal to
    /// vPos.z. The result is zero when the end point is null, when vPos is past the end in z, or
    /// when no curve segment qualifies.
    /// </summary>
    public Vector3 GetIntersection(Vector3 vPos)
    {
        if (m_tmEndPt == null)
        {
            m_IntroMovie.m_IntroTwinkleObject.SetContinueAni(true);
            return new Vector3(0f, 0f, 0f);
        }

        Vector3 vResult = Vector3.zero;
        // When straight, the whole start-to-end line is intersected. Otherwise odd vertices 1, 3,
        // up to 31 are scanned, and the first segment whose end z exceeds vPos.z is used. For
        // example, if vertices 1 and 3 lie at z below vPos.z and vertex 5 above it, the segment
        // from vertex 4 to vertex 5 is intersected.
        Plane WaterPlane = new Plane(Vector3.forward, vPos);

        if (vPos.z > m_tmEndPt.position.z)
            return vResult;

        if (m_eLineState == LINE_STATE.Straight)
        {
            MathUtil.IntersectLinePlane(m_tmStartPt.position, m_tmEndPt.position - m_tmStartPt.position, WaterPlane, out vResult);
        }
        else
        {
            for (int i = 1, nCount = 32; i < nCount; i += 2)
            {
                if (vPos.z < m_vLinePos[i].z)
                {
                    MathUtil.IntersectLinePlane(m_vLinePos[i - 1], m_vLinePos[i] - m_vLinePos[i - 1], WaterPlane, out vResult);
                    break;
                }
            }
        }
        return vResult;
    }

    /// <summary>
    /// Same plane test, but it reports success. The curve scan stops at i = 29, covering segments
    /// up to the one ending at vertex 29, which is also the end checked below.
    /// </summary>
    public bool GetIntersection(Vector3 vPos, out Vector3 vResult)
    {
        Vector3 vPlaneIntersect = Vector3.zero;
        Plane WaterPlane = new Plane(Vector3.forward, vPos);

        // When the depth is past the line's end (the lure when straight, else vertex 29), that end
        // is returned and the result is false.
        Vector3 vLineEnd = (m_eLineState == LINE_STATE.Straight) ? m_tmEndPt.position : m_vLinePos[29];
        if (vPos.z > vLineEnd.z)
        {
            vResult = vLineEnd;
            return false;
        }

        if (m_eLineState == LINE_STATE.Straight)
        {
            MathUtil.IntersectLinePlane(m_tmStartPt.position, m_tmEndPt.position - m_tmStartPt.position, WaterPlane, out vPlaneIntersect);

            vResult = vPlaneIntersect;
            return true;
        }
        else
        {
            // If no segment end lies beyond vPos.z, the loop falls through and the zero vector is
            // returned with false.
            for (int i = 1,nCount = 30; i < nCount; i += 2)
            {
                if (vPos.z < m_vLinePos[i].z)
                {
                    MathUtil.IntersectLinePlane(m_vLinePos[i - 1], m_vLinePos[i] - m_vLinePos[i - 1], WaterPlane, out vPlaneIntersect);
                   
                    vResult = vPlaneIntersect;
                    return true;
                }
            }
        }
        vResult = vPlaneIntersect;
        return false;
    }

    /// <summary>
    /// Gives the lure position while straight (index 1) and m_vLinePos[31], the end transform's
    /// position, in the curve states.
    /// </summary>
    public Vector3 GetEndLinePos()
    {
        return m_vLinePos[m_iDrawLineNum - 1];
    }

    public Vector3 GetLineParticlePos()
    {
        return m_tmLineParticle.position;
    }

    public void EmitParticle()
    {
        EmitParticle(true);
    }
    /// <summary>
    /// m_bEmitParticle only changes when the line particle system is started or stopped. The
    /// fighting particles follow TargetFishInfo.m_bFightingTime on each call, and UpdateStraight
    /// calls this every frame, so they track that flag continuously.
    /// </summary>
    public void EmitParticle(bool bEmit)
    {
        if (bEmit)
        {
            if (!m_IntroMovie.m_LineParticleSys.isPlaying)
            {
                m_bEmitParticle = true;
                m_IntroMovie.m_LineParticleSys.Play();
            }
            if (TargetFishInfo.m_bFightingTime)
            {
                if (!m_IntroMovie.m_FightingParticleSys.isPlaying)
                    m_IntroMovie.m_FightingParticleSys.Play();
            }
            else
            {
                if (m_IntroMovie.m_FightingParticleSys.isPlaying)
                    m_IntroMovie.m_FightingParticleSys.Stop();
            }
        }
        else
        {
            if (m_IntroMovie.m_LineParticleSys.isPlaying)
            {
                m_bEmitParticle = false;
                m_IntroMovie.m_LineParticleSys.Stop();
            }
            if (m_IntroMovie.m_FightingParticleSys.isPlaying)
                m_IntroMovie.m_FightingParticleSys.Stop();
        }
        
    }

    /// <summary>
    /// Pairs guide i with guide i+1 for i from 0 to 4, so it needs six guide transforms. LateUpdate
    /// does not call it, so the guide vertices change only when other code calls it.
    /// </summary>
    public void UpdateGuideLine()
    {
        int nSize = 5;
        for (int i = 0; i < nSize; ++i)
        {
            m_vRodGuidePos[i * 2] = m_tmRodGuidePoint[i].position;
            m_vRodGuidePos[i * 2 + 1] = m_tmRodGuidePoint[i + 1].position;
        }
    }

    /// <summary>
    /// A negative product of two y values means the endpoints lie on opposite sides of y = 0. For
    /// example, start y = 2 and end y = -1 give -2, so the segment crosses. States not handled
    /// below leave the point at zero.
    /// </summary>
    private void UpdateIntersectPt()
    {
        m_vIntersectPt = Vector3.zero;

        if (m_eLineState == LINE_STATE.Straight)
        {
            if (m_tmStartPt.position.y * m_tmEndPt.position.y < 0.0f)
            {
                // A found crossing is lifted to y = 0.01, slightly above the plane.
                if (MathUtil.IntersectLineWaterPlane(m_tmStartPt.position, m_tmEndPt.position - m_tmStartPt.position, out m_vIntersectPt))
                    m_vIntersectPt.y = 0.01f;
            }
        }
        else if (m_eLineState == LINE_STATE.LerpCurveToStraight)
        {
            // Scans the 16 vertex pairs in order, and the first crossing wins.
            for (int i = 0; i < 16; ++i)
            {
                if (m_vLinePos[i * 2].y * m_vLinePos[i * 2 + 1].y < 0.0f)
                {
                    if (MathUtil.IntersectLineWaterPlane(m_vLinePos[i * 2], m_vLinePos[i * 2 + 1] - m_vLinePos[i * 2], out m_vIntersectPt))
                        m_vIntersectPt.y = 0.01f;
                    break;
                }
            }
        }
        else if (m_eLineState == LINE_STATE.CurveCalc)
        {
            // In CurveCalc the crossing is only searched during the Casting and Waiting intro
            // states.
            switch(m_IntroMovie.m_eIntroState)
            {
                case INTRO_STATE.Casting: case INTRO_STATE.Waiting:
                    for (int i = 0; i < 16; ++i)
                    {
                        if (m_vLinePos[i * 2].y * m_vLinePos[i * 2 + 1].y < 0.0f)
                        {
                            if (MathUtil.IntersectLineWaterPlane(m_vLinePos[i * 2], m_vLinePos[i * 2 + 1] - m_vLinePos[i * 2], out m_vIntersectPt))
                                m_vIntersectPt.y = 0.01f;
                            break;
                        }
                    }
                    break;
            }
            
        }
    }

    /// <summary>
    /// Both particle transforms go to the crossing point, which is the zero vector when no crossing
    /// was found this frame.
    /// </summary>
    private void UpdateParticle()
    {
        if (!m_bEmitParticle)
            return;
        UnityEngine.Transform tmLinePart;
        tmLinePart = m_tmLineParticle;
        Vector3 vIntersect = m_vIntersectPt;
        m_tmFightingParticle.position = vIntersect;
        tmLinePart.position = vIntersect;
    }

    /// <summary>
    /// Repeating the current state is ignored, so the twinkle object is only notified on a
    /// transition into InvalidState.
    /// </summary>
    public void SetLineState(LINE_STATE eState)
    {
        if (m_eLineState == eState)
            return;
        m_eLineState = eState;
        if (m_eLineState == LINE_STATE.InvalidState)
        {
            m_IntroMovie.m_IntroTwinkleObject.SetContinueAni(true);
        }
    }
    /// <summary>
    /// Runs for one frame: rebuilds the chain between the rod's end guide and the lure, then
    /// switches to Straight.
    /// </summary>
    private void UpdateReady()
    {
        Transform tmStart = m_IntroMovie.m_IntroRodObject.GetEndGuide();
        Transform tmEnd = m_IntroMovie.m_IntroLureObject.GetTransform();

        Reset(tmStart, tmEnd);

        // 물 착수 전에는 직선으로 상태 셋팅
        SetLineState(LINE_STATE.Straight);
    }

    /// <summary>
    /// Runs every frame while straight, copying the two end positions and keeping the particles on.
    /// </summary>
    private void UpdateStraight()
    {
        m_iDrawLineNum = 2;
        m_vLinePos[0] = m_tmStartPt.position;
        m_vLinePos[1] = m_tmEndPt.position;
        EmitParticle();
    }

    /// <summary>
    /// Runs once: places point i at (i+1)/16 of the way from start to end, then releases it to
    /// physics. With start at x = 0 and end at x = 16, the points land at x = 1 through 15.
    /// </summary>
    private void UpdateCurve()
    {
        int nLineCnt = 15;
        Vector3 vDist = m_tmEndPt.position - m_tmStartPt.position;

        m_tmStartPt.rotation = Quaternion.identity;
        for(int i = 0; i < nLineCnt; ++i)
        {
            m_tmLinePoint[i].rotation = Quaternion.identity;
            m_tmLinePoint[i].position = m_tmStartPt.position + vDist * ((1 + i) / m_fTotLineNum);
            m_tmLinePoint[i].GetComponent<Rigidbody>().isKinematic = false;
            m_objLinePoint[i].SetActive(true);
        }
        Joint EndJoint = m_tmEndPt.GetComponent<Joint>();
        if (EndJoint != null)
        {
            // Hooks the end object's joint, if it has one, to the last chain point, so the end
            // hangs from the chain.
            EndJoint.connectedBody = m_tmLinePoint[nLineCnt - 1].GetComponent<Rigidbody>();
        }
        EmitParticle(false);
        SetLineState(LINE_STATE.CurveCalc);
    }

    /// <summary>
    /// Rebuilds the 16 segments from the current physics positions: start to p0, p(i-1) to p(i) for
    /// i 1 to 14, then p14 to end.
    /// </summary>
    private void UpdateCurveCalc()
    {
        m_iDrawLineNum = m_vLinePos.Length;
        m_vLinePos[0] = m_tmStartPt.position;
        m_vLinePos[1] = m_tmLinePoint[0].position;
        for (int i = 1; i < 15; ++i)
        {
            m_vLinePos[i * 2] = m_tmLinePoint[i - 1].position;
            m_vLinePos[i * 2 + 1] = m_tmLinePoint[i].position;
        }
        m_vLinePos[30] = m_tmLinePoint[14].position;
        m_vLinePos[31] = m_tmEndPt.position;        
    }

    /// <summary>
    /// Runs once: freezes every point, restarts the particles and records the start position as the
    /// baseline for the lerp.
    /// </summary>
    private void UpdateCurveToStraight()
    {
        int nCount = 15;
        for (int i = 0; i < nCount; ++i)
        {
            m_tmLinePoint[i].GetComponent<Rigidbody>().isKinematic = true;
        }
        EmitParticle();
        m_vPrevStart = m_tmStartPt.position;
        // 이후 lerp 해야함
        SetLineState(LINE_STATE.LerpCurveToStraight);
    }

    /// <summary>
    /// Finishes when the middle point (index 6) is within 0.01 on each axis of the target stored on
    /// the previous frame; on the first frame those targets are whatever m_vTargetPos last held.
    /// </summary>
    private void UpdateLerpCurveToStraight()
    {
        if (
            MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.x, m_vTargetPos[6].x, 0.01f)
            && MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.y, m_vTargetPos[6].y, 0.01f)
            && MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.z, m_vTargetPos[6].z, 0.01f)
            )
        {
            SetLineState(LINE_STATE.Straight);
            return;
        }
        int nLineCnt = 15;
        float fLerp;
        float fDt = 1f / m_fTotLineNum;
        Vector3 vPosDiff = m_tmStartPt.position - m_vPrevStart;
        Vector3 vDist = m_tmEndPt.position - m_tmStartPt.position;
                
        // 시작점이 이동하는 양 만큼씩 계산 꼬리쪽부터 반영함
        for (int i = 0; i < nLineCnt; ++i)
        {
            // Each point follows the start's movement scaled by (16 - i)/16: point 0 gets the full
            // shift and point 14 gets 2/16 of it.
            fLerp = (m_fTotLineNum - i) * fDt;
            m_tmLinePoint[i].transform.position = m_tmLinePoint[i].transform.position + vPosDiff * fLerp;
            m_vTargetPos[i] = m_tmStartPt.position + vDist * ((1 + i) * fDt);
            // Each point is then pulled toward its straight-line target at (i+1)/16 of the way
            // from start to end, using rate 3 and this frame's deltaTime.
            m_tmLinePoint[i].transform.position = MathUtil.SimpleFeedback(m_tmLinePoint[i].transform.position, m_vTargetPos[i], 3f, Time.deltaTime);
        }
        m_vPrevStart = m_tmStartPt.position;

        // Refreshes the drawn vertices from the moved points.
        UpdateCurveCalc();
    }

    #endregion


}

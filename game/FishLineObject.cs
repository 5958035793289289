/*
 * Draws the fishing line from the rod to the lure, and the segments between the rod's guides, as
 * GL lines after the camera renders. Each LateUpdate it advances the line through a small state
 * machine: it looks up the current state's update function in a delegate table and calls it.
 * Depending on the state, the line is drawn as a straight two-vertex line, sags as a chain of 15
 * spring-jointed rigidbody points, eases back to straight, or is flung loose when it breaks. After
 * each state step it finds where the line crosses the water plane and moves the line and fighting
 * particles there. Start leaves the state at InvalidState and builds the table; Init fills the
 * transforms and arrays the state functions use and sets Ready. Other code steers it with
 * SetLineState, SetEndPoint and SetFishLandingPoint.
 */
using UnityEngine;

public class FishLineObject : MonoBehaviour
{
    /// <summary>
    /// The line state is stored in a BCryptInt and is read and written only through the
    /// m_eLineState property as an int.
    /// </summary>
    private BCryptInt __eLineState = new BCryptInt(true);
    private LINE_STATE m_eLineState
    {
        get
        {
            return (LINE_STATE)__eLineState.val;
        }
        set
        {
            __eLineState.val = (int)value;
        }
    }

    //
    // NON STATES VARIBLES
    //
    private int m_iDrawLineNum;

    /// <summary>
    /// Number of equal parts the chain divides the line into: 15 points split start-to-end into 16
    /// segments, so point i sits at (i+1)/16 of the way.
    /// </summary>
    private float m_fTotLineNum;

    private bool m_bEmitParticle;
    private bool m_bRenderLine;
    private bool m_bRenderGuideLine;

    private Vector3 m_vIntersectPt;

    /// <summary>
    /// Vertex pairs for GL.LINES: 32 entries hold 16 segments, and m_iDrawLineNum says how many of
    /// them are drawn.
    /// </summary>
    private Vector3[] m_vLinePos;
    private Vector3[] m_vTargetPos;
    /// <summary>
    /// Five guide-to-guide segments as ten vertices, filled by UpdateGuideLine.
    /// </summary>
    private Vector3[] m_vRodGuidePos;

    private GameObject m_objLandingPt;
    private GameObject[] m_objLinePoint;

    private Transform[] m_tmLinePoint;
    private Transform[] m_tmRodGuidePoint;

    private Vector3 m_vPrevStart;

    private Transform m_tmStartPt;
    private Transform m_tmEndPt;
    private Transform m_tmLineParticle;
    private Transform m_tmFightingParticle;

    private Material m_mtrlFishLine;

    private InGameProc m_InGameProc;

    /// <summary>
    /// Indexed by the LINE_STATE value, so every state that can be set needs an entry here or
    /// LateUpdate would call a null delegate.
    /// </summary>
    private UpdateLineFunc[] m_delUpdateLineFunc;

    void Start()
    {
        m_bEmitParticle = false;

        Shader shaderFishLine = Resources.Load("Shader/FishLine") as Shader;
        m_mtrlFishLine = new Material(shaderFishLine);

        m_eLineState = LINE_STATE.InvalidState;

        // Ten slots, one per state function assigned below.
        m_delUpdateLineFunc = new UpdateLineFunc[10];
        m_delUpdateLineFunc[(int)LINE_STATE.Ready] = UpdateReady;
        m_delUpdateLineFunc[(int)LINE_STATE.Straight] = UpdateStraight;
        m_delUpdateLineFunc[(int)LINE_STATE.Curve] = UpdateCurve;
        m_delUpdateLineFunc[(int)LINE_STATE.CurveCalc] = UpdateCurveCalc;
        m_delUpdateLineFunc[(int)LINE_STATE.CurveToStraight] = UpdateCurveToStraight;
        m_delUpdateLineFunc[(int)LINE_STATE.LerpCurveToStraight] = UpdateLerpCurveToStraight;
        m_delUpdateLineFunc[(int)LINE_STATE.LineBreaking] = UpdateLineBreaking;
        m_delUpdateLineFunc[(int)LINE_STATE.PostLineBreaking] = UpdatePostLineBreaking;
        m_delUpdateLineFunc[(int)LINE_STATE.Landing] = UpdateLanding;
        m_delUpdateLineFunc[(int)LINE_STATE.Retry] = UpdateRetry;
    }

    void LateUpdate()
    {
        // A negative state value would be an invalid index into the table, so nothing runs until a
        // real state is set.
        if (m_eLineState < 0)
            return;

        // The state function runs first so the intersection and particle positions below use this
        // frame's line positions.
        m_delUpdateLineFunc[(int)m_eLineState]();

        UpdateIntersectPt();
        UpdateParticle();
        m_InGameProc.m_TwinkleObject.UpdateAfterLine();
    }

    /// <summary>
    /// Unity calls OnPostRender only on scripts attached to a camera, so the line is drawn only if
    /// this component sits on one.
    /// </summary>
    void OnPostRender()
    {
        GL.PushMatrix();
        m_mtrlFishLine.SetPass(0);
        // GL.LINES takes vertices in pairs, which is why every position array here is built as
        // start/end pairs.
        GL.Begin(GL.LINES);

        int i;
        if (m_bRenderLine)
        {
            for (i = 0; i < m_iDrawLineNum; i++)
            {
                GL.Vertex3(m_vLinePos[i].x, m_vLinePos[i].y, m_vLinePos[i].z);
            }
        }

        if (m_bRenderGuideLine)
        {
            // Always draws all ten guide vertices, so UpdateGuideLine must have run at least once
            // for them to hold real positions.
            int guideLinePointCount = m_vRodGuidePos.Length;
            for (i = 0; i < guideLinePointCount; i++)
            {
                GL.Vertex3(m_vRodGuidePos[i].x, m_vRodGuidePos[i].y, m_vRodGuidePos[i].z);
            }
        }

        GL.End();
        GL.PopMatrix();
    }

    public void RenderLine(bool bRender)
    {
        m_bRenderLine = bRender;
    }

    public void RenderGuideLine(bool bRender)
    {
        m_bRenderGuideLine = bRender;
    }

    public void Init(Transform[] tmRodGuide, Transform tmLure)
    {
        m_InGameProc = Singleton<InGameProc>.Instance;

        // Both lines start visible; other code can hide them with RenderLine and RenderGuideLine.
        m_bRenderLine = true;
        m_bRenderGuideLine = true;

        m_eLineState = LINE_STATE.Ready;

        // Two vertices: the single straight segment drawn until the line curves.
        m_iDrawLineNum = 2;

        m_fTotLineNum = 16f;

        // Guide 5 is the rod's last guide, where the line leaves the rod.
        m_tmStartPt = tmRodGuide[5];
        m_tmEndPt = tmLure;

        m_vTargetPos = new Vector3[15];
        m_tmLinePoint = new Transform[15];
        m_vLinePos = new Vector3[32];
        m_vRodGuidePos = new Vector3[10];
        m_objLandingPt = new GameObject();
        m_objLandingPt.name = "LandingPoint";

        // The order matters: InitLinePointObjects reads m_tmStartPt and writes into m_tmLinePoint,
        // so both must be set first.
        SetLineColor();
        InitRodGuidePoint();
        InitLinePointObjects();

        m_tmLineParticle = m_InGameProc.m_objLineParticle.transform;
        m_tmFightingParticle = m_InGameProc.m_objFightingParticle.transform;
        m_InGameProc.m_FightingParticleSys.startSize = 6f;
    }

    private void SetLineColor()
    {
        // Defaults to colour 1 when no line is equipped. An index outside 1 to 5 leaves the
        // material's colour as it was.
        int nIdx = 1;
        if (EquipInfo.currentLine != null)
        {
            nIdx = EquipInfo.currentLine.m_iLineColor;
        }
        switch (nIdx)
        {
            case 1:
                m_mtrlFishLine.color = TackleData.colorLine01;
                break;
            case 2:
                m_mtrlFishLine.color = TackleData.colorLine02;
                break;
            case 3:
                m_mtrlFishLine.color = TackleData.colorLine03;
                break;
            case 4:
                m_mtrlFishLine.color = TackleData.colorLine04;
                break;
            case 5:
                m_mtrlFishLine.color = TackleData.colorLine05;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Swaps in a new rod's guides and rebuilds the chain from its guide 5 to the given lure,
    /// keeping the current state.
    /// </summary>
    public void ChangeFishLine(Transform[] tmRodGuide, Transform tmLure)
    {
        m_tmRodGuidePoint = tmRodGuide;
        // Reset reactivates and repositions the existing point objects instead of creating new
        // ones.
        Reset(tmRodGuide[5], tmLure);

        SetLineColor();
    }

    public Vector3 GetIntersectPt()
    {
        return m_vIntersectPt;
    }

    /// <summary>
    /// Builds 15 inactive points, each hanging on the previous one by a spring joint; point 0 hangs
    /// on the start transform's Rigidbody. Adding a SpringJoint also adds the Rigidbody it
    /// requires, which is why GetComponent&lt;Rigidbody&gt; finds one.
    /// </summary>
    private void InitLinePointObjects()
    {
        Vector3 vStartPos = m_tmStartPt.position;

        m_objLinePoint = new GameObject[15];
        m_objLinePoint[0] = new GameObject();
        m_objLinePoint[0].name = "LineObject" + 0;
        var spring = m_objLinePoint[0].AddComponent<SpringJoint>();
        m_objLinePoint[0].SetActive(false);
        m_objLinePoint[0].transform.position = vStartPos;
        m_objLinePoint[0].GetComponent<Rigidbody>().detectCollisions = false;
        // Very light, heavily damped points so the chain follows its neighbours rather than
        // swinging.
        m_objLinePoint[0].GetComponent<Rigidbody>().mass = 0.0003f;
        m_objLinePoint[0].GetComponent<Rigidbody>().drag = 7.9f;
        spring.connectedBody = m_tmStartPt.GetComponent<Rigidbody>();
        spring.spring = 0.3f;
        spring.damper = 0.060f;
        spring.maxDistance = 0.01f;
        m_tmLinePoint[0] = m_objLinePoint[0].transform;

        for (int i = 1; i < 15; i++)
        {
            m_objLinePoint[i] = new GameObject();
            m_objLinePoint[i].name = "LineObject" + i;
            spring = m_objLinePoint[i].AddComponent<SpringJoint>();
            m_objLinePoint[i].SetActive(false);
            m_objLinePoint[i].transform.position = vStartPos;
            m_objLinePoint[i].GetComponent<Rigidbody>().detectCollisions = false;
            m_objLinePoint[i].GetComponent<Rigidbody>().mass = 0.0003f;
            m_objLinePoint[i].GetComponent<Rigidbody>().drag = 7.9f;
            spring.connectedBody = m_objLinePoint[i - 1].GetComponent<Rigidbody>();
            spring.spring = 0.3f;
            spring.damper = 0.060f;
            spring.maxDistance = 0.01f;
            m_tmLinePoint[i] = m_objLinePoint[i].transform;
        }
        // The last point begins at the lure, so the chain is ready to span start to end once it is
        // spread out.
        m_objLinePoint[14].transform.position = m_tmEndPt.position;
    }

    ///////////////////////////////////////////////////////////////

    private void InitRodGuidePoint()
    {
        m_tmRodGuidePoint = m_InGameProc.m_RodObject.GetGuide();
    }

    /// <summary>
    /// Puts every point back on the start transform as a kinematic, active body and rewires the
    /// joints to the new start. Kinematic means physics does not move the points until UpdateCurve
    /// releases them.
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
        // Kinematic until UpdateCurve lets physics move the chain.
        m_objLinePoint[0].GetComponent<Rigidbody>().isKinematic = true;
        m_objLinePoint[0].GetComponent<Rigidbody>().detectCollisions = false;
        m_objLinePoint[0].GetComponent<Rigidbody>().mass = 0.0003f;
        m_objLinePoint[0].GetComponent<Rigidbody>().drag = 7.9f;
        m_objLinePoint[0].SetActive(true);

        SpringJoint spring = m_objLinePoint[0].GetComponent<SpringJoint>();
        spring.connectedBody = m_tmStartPt.GetComponent<Rigidbody>();
        spring.spring = 0.3f;
        spring.damper = 0.060f;
        spring.maxDistance = 0.01f;

        for (int i = 1; i < 15; i++)
        {
            m_objLinePoint[i].transform.rotation = Quaternion.identity;
            m_objLinePoint[i].transform.position = vStartPos;
            m_tmLinePoint[i] = m_objLinePoint[i].transform;
            m_objLinePoint[i].GetComponent<Rigidbody>().isKinematic = true;
            m_objLinePoint[i].GetComponent<Rigidbody>().detectCollisions = false;
            m_objLinePoint[i].GetComponent<Rigidbody>().mass = 0.0003f;
            m_objLinePoint[i].GetComponent<Rigidbody>().drag = 7.9f;
            m_objLinePoint[i].SetActive(true);

            spring = m_objLinePoint[i].GetComponent<SpringJoint>();
            spring.connectedBody = m_objLinePoint[i - 1].GetComponent<Rigidbody>();
            spring.spring = 0.3f;
            spring.damper = 0.060f;
            spring.maxDistance = 0.01f;
        }

        m_objLinePoint[14].transform.position = m_tmEndPt.position;
    }

    /// <summary>
    /// From now on the line starts from a free object placed at vPos instead of the rod guide.
    /// </summary>
    public void SetFishLandingPoint(Vector3 vPos)
    {
        m_tmStartPt = m_objLandingPt.transform;
        m_tmStartPt.position = vPos;
    }

    public void SetEndPoint(Transform tmEndPt)
    {
        m_tmEndPt = tmEndPt;
    }

    public void SetEndPointPosition(Vector3 vPos)
    {
        // Moves the end transform itself, which may be the lure.
        m_tmEndPt.position = vPos;
    }

    /// <summary>
    /// Returns the line's point in the plane z = vPos.z. It returns zero when vPos lies beyond the
    /// end point in z, or, for a curved line, when no segment reaches past vPos.z.
    /// </summary>
    public Vector3 GetIntersection(Vector3 vPos)
    {
        Vector3 vIntersection = Vector3.zero;

        // Normal along world z, so the plane is the one of constant z through vPos.
        Plane plane = new Plane(Vector3.forward, vPos);
        if (vPos.z > m_tmEndPt.position.z)
        {
            return vIntersection;
        }

        if (m_eLineState == LINE_STATE.Straight)
        {
            MathUtil.IntersectLinePlane(m_tmStartPt.position, m_tmEndPt.position - m_tmStartPt.position, plane, out vIntersection);
        }
        else
        {
            // Walks the 16 segment end vertices (indices 1, 3, ... 31) and picks the first segment
            // whose end is farther in z than vPos. For example, with vPos.z between vertices 2 and
            // 3, it intersects segment 2 to 3.
            int totLineCount = 2 * 16;
            for (int i = 1; i < totLineCount; i += 2)
            {
                if (vPos.z < m_vLinePos[i].z)
                {
                    MathUtil.IntersectLinePlane(m_vLinePos[i - 1], m_vLinePos[i] - m_vLinePos[i - 1], plane, out vIntersection);
                    break;
                }
            }
        }

        return vIntersection;
    }

    public Vector3 GetEndLinePos()
    {
        // The last drawn vertex: the lure end when straight or curved, or the loose end of the
        // chain after a break.
        return m_vLinePos[m_iDrawLineNum - 1];
    }

    public void EmitParticle()
    {
        EmitParticle(true);
    }

    public void EmitParticle(bool bEmit)
    {
        InGameProc inGameProc = Singleton<InGameProc>.Instance;

        if (bEmit)
        {
            // m_bEmitParticle turns on only when the line particles actually start, and
            // UpdateParticle moves the particles only while it is set.
            if (inGameProc.m_LineParticleSys.isPlaying == false)
            {
                m_bEmitParticle = true;
                inGameProc.m_LineParticleSys.Play();
            }

            // The fighting particles run only in the two- and three-step fighting cycles and the
            // two jerk-fail cycles. In any other cycle they are stopped, even while the line
            // particles keep playing.
            switch (TargetFishInfo.m_eCycleState)
            {
                case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
                case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
                case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
                case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
                    {
                        if (inGameProc.m_FightingParticleSys.isPlaying == false)
                        {
                            inGameProc.m_FightingParticleSys.startSize = 6f;
                            inGameProc.m_FightingParticleSys.Play();
                        }
                        break;
                    }
                default:
                    {
                        if (inGameProc.m_FightingParticleSys.isPlaying == true)
                        {
                            inGameProc.m_FightingParticleSys.Stop();
                        }
                        break;
                    }
            }

        }
        else
        {

            if (inGameProc.m_LineParticleSys.isPlaying == true)
            {
                m_bEmitParticle = false;
                inGameProc.m_LineParticleSys.Stop();
            }

            if (inGameProc.m_FightingParticleSys.isPlaying == true)
            {
                inGameProc.m_FightingParticleSys.Stop();
            }
        }
    }

    /// <summary>
    /// Fills ten vertices from six guides: segment i runs from guide i to guide i+1, for i = 0 to
    /// 4.
    /// </summary>
    public void UpdateGuideLine()
    {
        int curPointCount = 5;
        for (int i = 0; i < curPointCount; i++)
        {
            m_vRodGuidePos[i * 2] = m_tmRodGuidePoint[i].position;
            m_vRodGuidePos[i * 2 + 1] = m_tmRodGuidePoint[i + 1].position;
        }
    }

    private void UpdateIntersectPt()
    {
        // Reset every frame, so the particles, and the distortion effect, go to the origin
        // whenever no crossing is found.
        m_vIntersectPt = Vector3.zero;
        if (m_eLineState == LINE_STATE.Straight)
        {
            // The start and end y values have opposite signs only when one end is above the water
            // (y = 0) and the other below.
            if (m_tmStartPt.position.y * m_tmEndPt.position.y < 0f)
            {
                if (MathUtil.IntersectLineWaterPlane(m_tmStartPt.position, m_tmEndPt.position - m_tmStartPt.position, out m_vIntersectPt))
                {
                    // Lifted slightly above the surface so the effects at this point are not
                    // placed exactly at water level.
                    m_vIntersectPt.y = 0.01f;
                }
            }
        }
        else if (m_eLineState == LINE_STATE.LerpCurveToStraight)
        {
            // Only the first of the 16 segments that crosses the water is used.
            for (int i = 0; i < 16; i++)
            {
                if (m_vLinePos[2 * i].y * m_vLinePos[2 * i + 1].y < 0f)
                {
                    if (MathUtil.IntersectLineWaterPlane(m_vLinePos[2 * i], m_vLinePos[2 * i + 1] - m_vLinePos[2 * i], out m_vIntersectPt))
                    {
                        m_vIntersectPt.y = 0.01f;
                    }
                    break;
                }
            }
        }
        else if (m_eLineState == LINE_STATE.CurveCalc)
        {
            // While the chain hangs freely, a crossing is looked for only during casting.
            FISHING_STATE eFishingState = Singleton<InGameProc>.Instance.m_eFishingState;
            switch (eFishingState)
            {
                case FISHING_STATE.Casting:
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            if (m_vLinePos[2 * i].y * m_vLinePos[2 * i + 1].y < 0f)
                            {
                                if (MathUtil.IntersectLineWaterPlane(m_vLinePos[2 * i], m_vLinePos[2 * i + 1] - m_vLinePos[2 * i], out m_vIntersectPt))
                                {
                                    m_vIntersectPt.y = 0.01f;
                                }
                                break;
                            }
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

        }
    }

    private void UpdateParticle()
    {
        if (m_bEmitParticle == false)
            return;

        // Both particle systems share the crossing point.
        m_tmLineParticle.position = m_vIntersectPt;
        m_tmFightingParticle.position = m_vIntersectPt;
    }

    public void SetLineState(LINE_STATE eState)
    {
        // Setting the same state again does nothing.
        if (m_eLineState == eState)
            return;

        m_eLineState = eState;
    }

    /// <summary>
    /// Ready lasts one frame: it rebuilds the chain between the rod's end guide and the lure, then
    /// switches to Straight.
    /// </summary>
    private void UpdateReady()
    {
        Transform tmStart = m_InGameProc.m_RodObject.GetEndGuide();
        Transform tmEnd = m_InGameProc.m_LureObject.GetTransform();
        Reset(tmStart, tmEnd);

        SetLineState(LINE_STATE.Straight);
    }

    private void UpdateStraight()
    {
        // A straight line uses only the first vertex pair and is rebuilt from the transforms each
        // frame.
        m_iDrawLineNum = 2;
        m_vLinePos[0] = m_tmStartPt.position;
        m_vLinePos[1] = m_tmEndPt.position;

        EmitParticle(true);
    }

    /// <summary>
    /// Spreads the 15 points evenly along the line and hands them to physics. With 16 parts, point
    /// 0 sits at 1/16 and point 14 at 15/16 of the way to the end.
    /// </summary>
    private void UpdateCurve()
    {
        int lineCount = 15;
        Vector3 vStartPos = m_tmStartPt.position;
        Vector3 vLenDir = m_tmEndPt.position - vStartPos;

        m_tmStartPt.rotation = Quaternion.identity;

        for (int i = 0; i < lineCount; i++)
        {
            m_tmLinePoint[i].rotation = Quaternion.identity;
            m_tmLinePoint[i].position = vStartPos + vLenDir * ((1 + i) / m_fTotLineNum);
            m_tmLinePoint[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
            m_objLinePoint[i].SetActive(true);
        }
        // The lure's joint is hooked to the last point, so the lure and the chain pull on each
        // other.
        Joint spring = m_tmEndPt.GetComponent<Joint>();
        spring.connectedBody = m_tmLinePoint[14].gameObject.GetComponent<Rigidbody>();

        EmitParticle(false);

        // CurveCalc then only reads the physics positions each frame.
        SetLineState(LINE_STATE.CurveCalc);
    }

    private void UpdateCurveCalc()
    {
        // All 32 vertices are used. The pairs are start to point 0, then point i-1 to point i for
        // i = 1 to 14, and finally point 14 to the end at indices 30 and 31.
        m_iDrawLineNum = m_vLinePos.Length;
        m_vLinePos[0] = m_tmStartPt.position;
        m_vLinePos[1] = m_tmLinePoint[0].position;
        for (int i = 1; i < 15; i++)
        {
            m_vLinePos[i * 2] = m_tmLinePoint[i - 1].position;
            m_vLinePos[i * 2 + 1] = m_tmLinePoint[i].position;
        }
        m_vLinePos[30] = m_tmLinePoint[14].position;
        m_vLinePos[31] = m_tmEndPt.position;
    }

    /// <summary>
    /// Freezes the chain against physics and remembers where the start is, so the next state can
    /// move the points toward a straight line by hand.
    /// </summary>
    private void UpdateCurveToStraight()
    {
        int lineCount = 15;
        for (int i = 0; i < lineCount; i++)
        {
            m_tmLinePoint[i].gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        EmitParticle(true);

        m_vPrevStart = m_tmStartPt.position;
        SetLineState(LINE_STATE.LerpCurveToStraight);
    }

    private void UpdateLerpCurveToStraight()
    {
        // The lerp ends when the middle point (6) is within 0.01 of its target on every axis. This
        // uses targets from the previous frame.
        if (MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.x, m_vTargetPos[6].x, 0.01f) &&
           MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.y, m_vTargetPos[6].y, 0.01f) &&
           MathUtil.IsFloatValueEqual(m_tmLinePoint[6].position.z, m_vTargetPos[6].z, 0.01f))
        {
            SetLineState(LINE_STATE.Straight);
            return;
        }

        int lineCount = 15;
        float fWeight;
        float fWeight2 = 1f / m_fTotLineNum;

        Vector3 startDiffPos = m_tmStartPt.position - m_vPrevStart;
        Vector3 vLenDir = m_tmEndPt.position - m_tmStartPt.position;
        for (int i = 0; i < lineCount; i++)
        {
            // The weight falls from 16/16 for point 0 to 2/16 for point 14, so points near the rod
            // follow the rod's movement almost fully and points near the lure barely follow it.
            fWeight = (m_fTotLineNum - i) * fWeight2;
            m_tmLinePoint[i].position += startDiffPos * fWeight;

            // Each target is the point's even spot on the straight line from start to end, at
            // (i+1)/16 of the way.
            m_vTargetPos[i] = m_tmStartPt.position + vLenDir * ((1 + i) * fWeight2);
            // Moves each point toward its target with MathUtil.SimpleFeedback, using factor 3 and
            // the frame time.
            m_tmLinePoint[i].position = MathUtil.SimpleFeedback(m_tmLinePoint[i].position, m_vTargetPos[i], 3f, Time.deltaTime);
        }

        m_vPrevStart = m_tmStartPt.position;
        // Rebuilds the drawn vertices from the moved points.
        UpdateCurveCalc();
    }

    private void UpdateLineBreaking()
    {
        int lineCount = 15;
        Vector3 vStartPos = m_tmStartPt.position;
        Vector3 vLenDir = m_tmEndPt.position - vStartPos;

        for (int i = 0; i < lineCount; i++)
        {
            // The points restart evenly spaced along the line. Their springs are loosened to 0.1
            // and physics is turned on so the cut line can fly.
            m_tmLinePoint[i].position = vStartPos + vLenDir * ((1 + i) / m_fTotLineNum);
            SpringJoint spring = m_objLinePoint[i].GetComponent<SpringJoint>();
            spring.maxDistance = 0.1f;
            m_tmLinePoint[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
            m_objLinePoint[i].SetActive(true);
        }
        // The loose end is made far heavier than the other points (0.0003) so the push below
        // carries the chain.
        m_tmLinePoint[lineCount - 1].GetComponent<Rigidbody>().mass = 1f;
        SpringJoint spring2 = m_tmEndPt.GetComponent<SpringJoint>();
        // Unhooks the lure, so the line and the lure separate.
        spring2.connectedBody = null;

        Vector3 vStartPos2 = vStartPos;
        vStartPos2.y += 3.5f;
        // The push aims from the end toward a spot 3.5 units above the start, and it grows with
        // that distance (×390). This flings the loose end up toward the rod.
        vLenDir = vStartPos2 - m_tmEndPt.position;

        m_tmLinePoint[lineCount - 1].GetComponent<Rigidbody>().AddForce(vLenDir * 390f);

        EmitParticle(false);
        SetLineState(LINE_STATE.PostLineBreaking);
    }

    private void UpdatePostLineBreaking()
    {
        // Thirty vertices: the last pair, from point 14 to the lure, is dropped, so the broken
        // line ends at the chain's loose end.
        m_iDrawLineNum = m_vLinePos.Length - 2;
        m_vLinePos[0] = m_tmStartPt.position;
        m_vLinePos[1] = m_tmLinePoint[0].position;
        for (int i = 1; i < 15; i++)
        {
            m_vLinePos[i * 2] = m_tmLinePoint[i - 1].position;
            m_vLinePos[i * 2 + 1] = m_tmLinePoint[i].position;
        }
    }

    /// <summary>
    /// Hides the chain and goes back to a straight line, which now starts from whatever start
    /// transform is set, such as the landing point.
    /// </summary>
    private void UpdateLanding()
    {
        int lineCount = 15;
        for (int i = 0; i < lineCount; i++)
        {
            m_objLinePoint[i].SetActive(false);
        }
        SetLineState(LINE_STATE.Straight);
    }

    private void UpdateRetry()
    {
        // Ready rebuilds the chain between the rod and the lure on the next frame.
        SetLineState(LINE_STATE.Ready);
    }

    /// <summary>
    /// A critical hit flashes the distortion effect where the line meets the water. The effect
    /// exists only on devices that can show it.
    /// </summary>
    public void PlayCriticalDistortEffect()
    {
        // m_vIntersectPt is zero when the line does not cross the water this frame, so the effect
        // then appears at the origin.
        GameObject objDistort = m_InGameProc.m_objCriticalDistort;
        if (objDistort == null)
            return;

        objDistort.transform.position = m_vIntersectPt;
        // Switching the object off and on restarts the effect even when it is already showing.
        objDistort.SetActive(false);
        objDistort.SetActive(true);
    }
}

/*
 * Drives a large hooked fish from setup through the hanging and post-landing display, overriding
 * FishObject's per-stage hooks. Init keeps the fish transform and starts a coroutine that spreads
 * setup over several frames. That setup places the fish, finds its animation, tags the mouth
 * dummy, sets layers and fight info, then switches the fishing state to Hooking and measures the
 * model. In the post-landing stage, the fish is scaled by its length and pinned in front of the
 * camera. It spins on its own, or turns and reacts when the player touches it. Timing and touch
 * fields carry state from frame to frame.
 */
using UnityEngine;
using System.Collections;

public class BigFishObject : FishObject
{
    /// <summary>
    /// Set to LIFTING_READY by Init.
    /// </summary>
    protected FISH_LIFTING_TYPE m_eLiftingType;
    private FISH_LIFTING_TYPE m_eGofParticleType;

    /// <summary>
    /// Holds the highest-numbered "Bone_spine" transform found. It stays null when none exists,
    /// which makes the model width 0.
    /// </summary>
    private Transform m_tmTailDummy;

    private Vector3 v_startLiftingFishPos;
    private Vector3 v_startLiftingCamPos;
    private Vector3 v_startLiftingCamRot;

    private float m_startLiftingSpeed;
    private float m_fEasingSpeed;
    private float m_fTime;
    private float m_fUpLimit;

    private float m_fSumRotV;

    private bool m_bFinishEffectFlag;
    private bool m_bMotionBlurEffectFlag;

    public override void Init(Vector3 vLurePos, Transform tmFish) 
    {
        if(D.L)
        {
            Debug.Log(tmFish.gameObject.name);
        }
        m_tmFish = tmFish;

        StartCoroutine(Init(vLurePos));
    }

    /// <summary>
    /// The five yields push each group of steps to a later frame, so ChangeFishingState runs only
    /// after tagging, layering and SetFightingFishInfo are done.
    /// </summary>
    protected override IEnumerator Init(Vector3 vLurePos) 
    {
        yield return 0;

        m_eFishState = FISH_STATE.InvalidState;
        m_eLiftingType = FISH_LIFTING_TYPE.LIFTING_READY;

        // Only the height is replaced; the lure's x and z are kept.
        vLurePos.y = InGameData.fFishJumpDepth;
        m_tmFish.position = vLurePos;

        m_objAniFish = m_tmFish.GetChild(0).gameObject;
            
        yield return 0;

        m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
        // With BasedOnRenderers, Unity stops animating the fish while its renderers are not
        // visible.
        m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;

        yield return 0;

        UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);
        UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Fish);

        yield return 0;

        SetFightingFishInfo();

        yield return 0;

        Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Hooking);

        m_fModelXSize = GetFishModelWidth();

        m_bFinishEffectFlag = false;
        m_bMotionBlurEffectFlag = false;


        if(D.L)
        {
            Debug.Log("fish boundx : " + GetFishModelWidth());
        }
    }

    /// <summary>
    /// Width is the distance from the current fish object's lure dummy to the tail bone. Because
    /// m_tmTailDummy is passed by ref and kept, a later call replaces it only with a
    /// higher-numbered bone.
    /// </summary>
    public float GetFishModelWidth()
    {
        Vector3 vLurePos = m_InGameProc.m_FishObject.GetLureDummyPosition();

        GetLastChildObject(transform, "Bone_spine", ref m_tmTailDummy);

        if(m_tmTailDummy != null)
        {
            return (vLurePos - m_tmTailDummy.position).magnitude;
        }
        else
        {
            return 0f;
        }
    }

    // 마지막 Transform을 불러온다.
    public void GetLastChildObject(Transform tmObj, string strObjName, ref Transform tm_out)
    {
        // Depth-first search that keeps the match with the largest numeric suffix. It drops the
        // first strObjName.Length+1 characters and parses the rest: "Bone_spine_3" gives 3 and
        // beats a current "Bone_spine_2", which gives 2.
        if(tmObj.name.Contains(strObjName))
        {
            string strTail = tmObj.name;
            strTail = strTail.Remove(0, strObjName.Length + 1);

            if(tm_out != null)
            {
                string strOutTail = tm_out.name;
                strOutTail = strOutTail.Remove(0, strObjName.Length + 1);

                // If either suffix fails to parse, the method returns without visiting this node's
                // children.
                try
                {
                    int a = int.Parse(strOutTail);
                    int b = int.Parse(strTail);
                }
                catch(System.Exception)
                {
                    return;
                }

                if(int.Parse(strOutTail) < int.Parse(strTail))
                {
                    tm_out = tmObj;
                }
            }
            else
            {
                // The first match is taken without checking its suffix.
                tm_out = tmObj;
            }
        }

        foreach (Transform tmChild in tmObj)
        {
            GetLastChildObject(tmChild, strObjName, ref tm_out);
        }
    }

    protected override void UpdateWhiteOut()
    {
        // Keeps the lure and the line end on the mouth dummy every frame of the white-out stage.
        m_InGameProc.m_LureObject.SetLurePosition(m_tmLureDummy.position);
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);

        Singleton<InGameProc>.Instance.ShowBigFishEnv();
    }

    protected override void UpdateHanging()
    {
        m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.BigFishLookYaw);
        m_InGameProc.m_objMap.transform.localScale = new Vector3(1, 1, 1);
        m_InGameProc.m_objMap.transform.localPosition = new Vector3(0, 0, 0);

        base.UpdateHanging();

        Vector3 vFishPos = m_InGameProc.m_FishObject.transform.localPosition;
        // Looking at a point 10 units higher points the nose up; the yaw is then forced to 70
        // degrees.
        m_InGameProc.m_FishObject.transform.LookAt(new Vector3(vFishPos.x, vFishPos.y + 10, vFishPos.z));

        Vector3 vFishRot = m_InGameProc.m_FishObject.transform.localEulerAngles;
        vFishRot.y = 70f;
        m_InGameProc.m_FishObject.transform.localEulerAngles = vFishRot;
    }

    protected override void UpdatePostHanging()
    {
        // Skips the frame while more than one popup is stacked or while post-hanging updates are
        // off.
        if (PopupCameraManager.StackSize > 1 || !m_bUpdatePostHanging)
            return;

        m_fAccumTime += Time.deltaTime;
        m_fAccumRotTime += Time.deltaTime;

        StrugglingAfterLanding();

        // Every 3 seconds, Random.Range(0,10) gives 0–4 half the time, and that flips the spin
        // direction.
        if (m_fAccumRotTime > 3f)
        {
            m_fAccumRotTime = 0f;
            int iRot = Random.Range(0, 10);
            if (iRot < 5)
            {
                m_bRotCCW = m_bRotCCW ? false : true;
            }
        }

        float fScale = 1f;
        
        // For a length L of 5 or more, scale is L*(0.15-(L-5)*0.01). For example, L=8 gives 0.96
        // and L=10 gives 1.0, while L=6 gives 0.84 and is clamped to 0.95. Anything shorter than 5
        // gives 1. The clamps below keep the scale within 0.95–1.15.
        if (TargetFishInfo.m_fFishLength >= 5f)
        {
            fScale = TargetFishInfo.m_fFishLength * (0.15f - (TargetFishInfo.m_fFishLength - 5f) * 0.01f); 
        }
        else
        {
            fScale = 1.0f;
        }

        if (fScale > 1.15f)
        {
            fScale = 1.15f;
        }

        if (fScale < 0.95f)
        {
            fScale = 0.95f;
        }

        if (m_InGameProc.m_FishObject == null)
        {
            return;
        }
        m_InGameProc.m_FishObject.transform.localScale = new Vector3(fScale, fScale, fScale);


        // 속도에 따른 랜딩 포인트 조정 
        Vector3 vLandMouthPos;
        // Interpolates from Min at a length of 0.3 up to Max at 1.5 (0.3+1.2); longer fish go past
        // Max.
        if (TargetFishInfo.m_fFishLength <= 0.3f)
        {
            vLandMouthPos = FishDefData.vLandMouthPosMin;
        }
        else
        {
            vLandMouthPos = FishDefData.vLandMouthPosMin + ((FishDefData.vLandMouthPosMax - FishDefData.vLandMouthPosMin) *
                ((TargetFishInfo.m_fFishLength - 0.3f) / 1.2f));
        }
        Vector3 vFishLocPos = m_InGameProc.m_FishObject.transform.position;

        // 1. 떠 있는 상태에서 랜디그 포인트를 맞춤
        Vector3 vLurePos = m_InGameProc.m_FishObject.GetLureDummyPosition();
        Vector3 vGoalPos = vLurePos - vFishLocPos;
        // Height depends on fScale and the Min/Max y gap, z is fixed at 4.1 and x is kept. This is
        // written every frame, which pins the fish in place.
        vFishLocPos.y = 7.5f / fScale * ((FishDefData.vLandMouthPosMax.y - FishDefData.vLandMouthPosMin.y) * -1.55f);
        vFishLocPos.z = 4.1f;
        m_InGameProc.m_FishObject.transform.position = vFishLocPos;



        UpdateFishRotation();

        // With no touch, UpdateFishRotation has just zeroed m_fTouchDeltaX, so the fish spins
        // about world Y at exactly 30 degrees per second.
        if (Input.touchCount == 0)
        {
            if (m_bRotCCW == true)
            {
                m_tmFish.Rotate(0, Time.deltaTime * -30 * (1.0f + m_fTouchDeltaX), 0, Space.World);
            }
            else
            {
                m_tmFish.Rotate(0, Time.deltaTime * 30 * (1.0f + m_fTouchDeltaX), 0, Space.World);
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                // A touch counts as a hit when the ray meets a sphere of radius half the fish
                // length around the fish.
                if (MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmFish.position, TargetFishInfo.m_fFishLength * 0.5f))
                {
                    ResetTouchFish();

                    m_bFishTouch = true;

                    // Vibration is armed only when more than 1.5 s have passed since the last
                    // reset of m_fTouchTime.
                    if (m_fTouchTime > 1.5f)
                    {
                        m_fTouchTime = 0;
                        m_bFishTouchVib = true;
                    }

                    m_vPrevDragPos = Input.GetTouch(0).position;
                    m_fTouchOldDeltaX = Input.GetTouch(0).position.x;

                    // 전갱이 암것도 안해
                    if(string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                    {
                        // For this one fish ID the animation stops instead of playing the struggle
                        // clip.
                        StopAnimation();
                    }
                    else
                    {
                        m_eAniType = FISH_ANI_TYPE.Struggling;
                        // Clip index 3 is cross-faded in at double speed.
                        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[3]].speed = 2;
                        m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[3]);
                    }

                    m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TouchFish);

                    // 던전 모드
                    if (InGameInfo.IsDungeonMode)
                    {
                        m_DungeonParticleSys.Play();
                    }
                }
            }
        }

        m_fTouchTime += Time.deltaTime;

        // Fish touch
        if (m_bFishTouch)
        {
            UpdateTouch();
        }

        SetLandingLineEndPos();

        UpdateFishTouchParticlePosition();
    }

    public void UpdateFishTouchParticlePosition()
    {
        // In dungeon mode, the particle system is pinned to a fixed world position every frame.
        if(InGameInfo.IsDungeonMode && m_DungeonParticleSys != null)
        {
            Transform tmParticle = m_DungeonParticleSys.transform;
            Vector3 vParticlePos = tmParticle.position;
            vParticlePos.x = 0.03f;
            vParticlePos.y = 1.0f;
            vParticlePos.z = 2.26f;
            m_DungeonParticleSys.transform.position = vParticlePos;
        }
    }

    /// <summary>
    /// A drag rolls the fish around local Z by delta*-45*deltaTime degrees. For example, a delta of
    /// 10 at 0.02 s gives -9 degrees, and the stored delta then decays to 10*(1-0.02)=9.8.
    /// </summary>
    protected override void UpdateFishRotation()
    {
        if (Input.touchCount > 0)
        {
            m_fTouchDeltaX = Input.touches[0].deltaPosition.x;
            m_fTouchOldDeltaX = Input.touches[0].deltaPosition.x;
            m_tmFish.Rotate(Vector3.Lerp(Vector3.zero, new Vector3(0, 0, m_fTouchDeltaX * -45f), Time.deltaTime));
        }
        else
        {
            m_fTouchDeltaX = 0;
            m_fTouchOldDeltaX = 0;
        }

        m_fTouchDeltaX = Vector3.Lerp(new Vector3(0, 0, m_fTouchDeltaX), Vector3.zero, Time.deltaTime * 1).z;
        m_fTouchOldDeltaX = m_fTouchDeltaX;

    }

    protected override void UpdateTouch()
    {
        // Vibrates once for 200 and disarms, so the next vibration needs another touch after 1.5
        // s.
        if (m_bFishTouchVib && OptionInfo.bDeviceVib)
        {
            VibrationSingleton.Instance.Vibe(200);
            m_fTouchTime = 0;
            m_bFishTouchVib = false;
        }
    }

    protected override void SetLandingLineEndPos()
    {
        Vector3 vPos = Vector3.zero;
        // The landing point follows the mouth's x and z at a fixed height of 5.
        vPos.x = m_tmLureDummy.position.x;
        vPos.y = 5;
        vPos.z = m_tmLureDummy.position.z;
        
        m_InGameProc.m_FishLineObject.SetFishLandingPoint(vPos);
    }
}

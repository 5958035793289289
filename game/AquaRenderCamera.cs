/*
 * Drives the aquarium camera view: it places one background prefab under the camera, loads fish
 * through FishLoader, sets up each loaded instance's swim behaviour, and turns taps on those fish
 * into sounds and bubble effects. Init or InitMissionMode runs first to set the background and the
 * completion delegate. LoadFishies or LoadMissionFishies then request fish, and their loader
 * callbacks fill m_listLoadFish. Touch handling stays off until two things have happened: the
 * sound setup callback has run, and the two-second delay after a LoadFishies load has ended.
 * Outside a game scene, Update turns the light off while any popup camera is stacked.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class AquaRenderCamera : MonoBehaviour
{
    public delegate void DelegateLoadFishComplete();

    public GameObject m_objLight;
    public GameObject m_objBubble;
    private GameObject m_objAquaBG;
    /// <summary>
    /// Fish entries of the main aquarium. Init replaces this list with that aquarium's own list,
    /// and LoadFishies scans it for the rarest fish.
    /// </summary>
    private BCryptList<FishingAquaFish> m_listFish;
    /// <summary>
    /// Next fixed slot for a mission fish. SetRandomPlacement reads and increments it, and only
    /// InitMissionMode resets it to 0.
    /// </summary>
    private int m_iMissionFishIdx;
    private static DelegateLoadFishComplete s_delLoadFishComplete;

    /// <summary>
    /// Invoked once per LoadFish request, whether the fish loaded or was skipped. It starts as an
    /// empty delegate, so invoking it needs no null check.
    /// </summary>
    private DelegateLoadFishComplete m_delLoadComplete = delegate() { };

    /// <summary>
    /// iQuarium Bubble
    /// </summary>
    private GameObject m_particleBubble;
    
    /// <summary>
    /// iQuarium Twinkle
    /// </summary>
    private GameObject m_particleTwinkle;

    /// <summary>
    /// Fish instances in the order their loader callbacks ran. ShowFish and HideFish indexes refer
    /// to this order, which need not match the request order.
    /// </summary>
    private List<GameObject> m_listLoadFish = new List<GameObject>();
    private SoundObject m_SoundObject;

    /// <summary>
    /// Set to false when the sound object is created and set to true by its Init2 callback,
    /// whatever bResult that callback reports. UpdateTouchEvent needs it true.
    /// </summary>
    private bool m_bLoading;
    /// <summary>
    /// Set true only by LoadFishDelay. Together with m_bLoading it gates UpdateTouchEvent.
    /// </summary>
    private bool m_bLoadFish;

    // Use this for initialization
    void Start()
    {

    }

    private void OnDestroy()
    {
        // Stops pending silhouette loads registered for this component once it is destroyed.
        FishLoader.CancelLoadSilhouette(this);
    }
	
    // Update is called once per frame
    void Update()
    {
        // In a game scene the light is left as it is.
        if (UnityScene.IsInGame)
        {
            return;
        }
        if (PopupCameraManager.StackSize > 0)
        {
            m_objLight.SetActive(false);
        }
        else
        {
            m_objLight.SetActive(true);
        }
    }
    #region Basic function

    private void LoadAquaRes()
    {
        // 放水泡のParticleを取ってくる
        m_particleBubble = GameObject.Find("eff_bubble_fs");
        // Both effects are looked up by scene path, so they must already exist in the scene.
        // UpdateTouchEvent moves and plays them after a successful tap.
        m_particleTwinkle = GameObject.Find("eff_bubble_fs/twinkle_FS");

        //Sound
        if (m_SoundObject == null)
        {
            m_bLoading = false; //ロード中のフラグ
            GameObject SoundObject = new GameObject();
            SoundObject.name = "SoundDummyObject";
            UnityUtil.SetTag(SoundObject.transform, SoundObject.name, "Sound");
            m_SoundObject = SoundObject.AddComponent<SoundObject>();
            m_SoundObject.Init2(SCENE_PROC.iQuarium, delegate(bool bResult) { m_bLoading = true; });
        }
    }

    public void Init()
    {
        // 水槽を初期化する
        m_listFish = new BCryptList<FishingAquaFish>();
        int index = 0;
        // Only the aquarium whose id matches the main aquarium id is used. If none matches,
        // m_listFish stays the empty list and no background is loaded.
        foreach (FishingAquarium item in UserInfo.Data.m_listAquarium)
        {
            if (item.m_strAquariumID == UserInfo.Data.m_strMainAquaID)
            {
                m_listFish = item.m_listAquaFish;
                AquariumData data = GameData.GetAquarium(item.m_strAquariumID);
                LoadMainAquarium(data.m_strAquaBgID);
                break;
            }
            index++;
        }
        // Runs whether or not a main aquarium was found.
        LoadAquaRes();
    }

    public void LoadMissionFishies()
    {
        // Previous fish are destroyed first, so repeated calls do not stack instances.
        for (int idx = 0; idx < m_listLoadFish.Count; idx++)
        {
            GameObject.Destroy(m_listLoadFish[idx]);
        }
        m_listLoadFish.Clear();

        // ミッションの魚をすべて読み込む
        for (int i = 0; i < 3; i++)
        {
            // The second argument is true for a mission fish not yet caught. LoadFish then hides
            // it, gives it the mission shader and puts it in a fixed slot; caught fish get a
            // random position instead.
            LoadFish(MissionInfo.GetFishID(i), (!MissionInfo.GetGotFishState(i)) ? true : false);
        }
    }

    public void LoadFishies()
    {
        // レア度を判別する
        int iRate = -1;
        // iRate starts at -1 so that a fish with rate 0 can still be picked. The strict comparison
        // keeps the first of equally rare fish; for example, rates 2, 5, 5 pick the second entry.
        int iCurRate = 0;
        string strFishID = string.Empty;
        foreach (FishingAquaFish item in m_listFish)
        {
            if (GameData.IsFish(item.m_strFishID) == false)
            {
                continue;
            }
            FishData fish = GameData.GetFish(item.m_strFishID);
            if (fish == null)
            {
                continue;
            }
            iCurRate = fish.m_iRareRate;
            if (iCurRate > iRate)
            {
                iRate = iCurRate;
                strFishID = item.m_strFishID;
            }
        }
        if (GameData.IsFish(strFishID) == false)
        {
            return;
        }
        LoadFish(strFishID);
        // The delegate is replaced after LoadFish returns, so only a completion that runs later
        // starts the two-second delay. An early return inside LoadFish calls the previous delegate
        // instead.
        m_delLoadComplete = delegate()
        {
            StartCoroutine(LoadFishDelay());
        };
    }

    /// <summary>
    /// 少し待ってから魚のロード完了とする
    /// </summary>
    private IEnumerator LoadFishDelay()
    {
        // After the delay, touch handling can start, provided the sound setup has also finished.
        yield return new WaitForSeconds(2f);
        m_bLoadFish = true;
    }

    /// <summary>
    /// ミッションMode初期化
    /// </summary>
    public void InitMissionMode(DelegateLoadFishComplete delLoadComplete)
    {
        // The slot counter restarts so the three mission fish land at x = -2, 0 and 2.
        m_iMissionFishIdx = 0;
        if (m_listLoadFish.Count > 0)
        {
            for (int i = 0; i < m_listLoadFish.Count; i++)
            {
                GameObject.Destroy(m_listLoadFish[i]);
            }
        }
        m_listLoadFish.Clear();

        // LoadFish calls this once for each of the three mission fish, so the caller sees three
        // completions, skipped fish included.
        m_delLoadComplete = delLoadComplete;
        // Has no effect if a background is already loaded, since LoadMainAquarium keeps the first
        // one.
        LoadMainAquarium("feb_aquabg_0002");

        LoadMissionFishies();

        // ミッション用に放水泡等は常時表示
        m_objBubble.SetActive(true);
    }

    public void ShowFish(int idx)
    {
        // Only the upper bound is checked, so idx must be non-negative. Showing a fish also turns
        // the light on.
        if (idx < m_listLoadFish.Count)
        {
            m_objLight.SetActive(true);
            m_listLoadFish[idx].SetActive(true);
        }
    }

    public void HideFish(int idx)
    {
        if (idx < m_listLoadFish.Count)
        {
            m_listLoadFish[idx].SetActive(false);
        }
    }

    public void HideAllFish()
    {
        for (int idx = 0; idx < m_listLoadFish.Count; idx++)
            m_listLoadFish[idx].SetActive(false);
    }

    private void LoadMainAquarium(string strBgID)
    {
        // Only one background is ever created per component; later ids are ignored.
        if (m_objAquaBG != null)
        {
            return;
        }
        if (D.L)
        {
            Debug.Log("LoadMainAquarium: " + strBgID);
        }
        Object objRes = Resources.Load("UI/iQuariumPanel/" + strBgID);
        if (objRes == null && D.L)
            Debug.LogError("Fish/Prefabs/" + strBgID + " load error");
        m_objAquaBG = Instantiate(objRes) as GameObject;
        Transform tm = m_objAquaBG.transform;
        tm.parent = transform;
        if (UnityScene.IsInGame)
        {
            tm.localPosition = new Vector3(0, 3, 20);
            tm.localScale = new Vector3(1.68f, 1.68f, 1.0f);
        }
        else
        {
            tm.localPosition = new Vector3(0, 64, 146);
            tm.localScale = new Vector3(8f, 8f, 1f);
            // Aspect is width over height. A 768x1024 portrait view (0.75) keeps width scale 8,
            // while a square view (1.0) widens it to 9.
            if (GetComponent<Camera>().aspect > 0.75f)
            {
                tm.localScale = new Vector3(9, 8, 1);
            }
        }
    }

    private void LoadFish(string strFishID, bool bUseEnvMap = false)
    {
        // Skipped fish still invoke the completion delegate, so the caller's count of completions
        // advances.
        if (GameData.IsFish(strFishID) == false)
        {
            m_delLoadComplete();
            return;
        }

        FishData fishData = GameData.GetFish(strFishID);
        AquaFishData aquaData = GameData.GetAquaFish(strFishID);
        if (aquaData == null)
        {
            m_delLoadComplete();
            return;
        }

        FishLoader.LoadFish(fishData, delegate(FishLoaderResult result)
        {
            // ロードしたGameObject
            GameObject objRes = Instantiate(result.go);

            // Unity's overloaded null check is true if this component was destroyed while the load
            // was pending. In that case the new instance is destroyed instead of kept.
            if (this == null)
            {
                if (objRes != null)
                {
                    Destroy(objRes);
                }
                return;
            }
            m_listLoadFish.Add(objRes);

            Transform tm = objRes.transform;
            tm.parent = transform;
            // The first child is the fish body. It gets a capsule collider for ray tests and a
            // kinematic, gravity-free rigidbody, so physics forces do not move it.
            Transform tmChild = tm.GetChild(0);
            GameObject go = tmChild.gameObject;
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<Rigidbody>();
            go.GetComponent<Rigidbody>().useGravity = false;
            go.GetComponent<Rigidbody>().isKinematic = true;
            AquaFishObject script = objRes.AddComponent<AquaFishObject>();
            script.Init();

            aquaData.m_fDefaultVelocity = 0.3f;
            aquaData.m_fVelocityMax = 5.0f;
            // The escape ratio starts equal to the maximum velocity, 5, and is capped at 1.5
            // outside a game scene.
            aquaData.m_fEscapeVelocityRatio = aquaData.m_fVelocityMax;

            // 魚の大きさによって遊泳タイプを変更する
            if (aquaData.m_fFishBaseLength < 0.15f)
            {// 小さい魚 1cm ~15cmまで
                aquaData.m_fVelocityMin = 0.8f;
                aquaData.m_eSwimType = (int)FISH_SWIM.Small;
                aquaData.m_fAnimationSpeed = 0.7f;
            }
            else if (aquaData.m_fFishBaseLength < 1)
            {	// 中型の魚	15cm～1m
                aquaData.m_fVelocityMin = 1.0f;
                aquaData.m_eSwimType = (int)FISH_SWIM.Normal;
                aquaData.m_fAnimationSpeed = 0.6f;
            }
            else
            {	// 大型の魚 1m以上
                aquaData.m_fVelocityMin = 1.3f;
                aquaData.m_eSwimType = (int)FISH_SWIM.Big;
                aquaData.m_fAnimationSpeed = 0.5f;
            }
            // The tier comes from base length: below 0.15 is small, below 1 is normal, otherwise
            // big. For example, 0.4 gives minimum velocity 1.0, Normal swim and animation speed
            // 0.6, while exactly 1 is already big.
            script.SwimType = (FISH_SWIM)aquaData.m_eSwimType;

            // fPosZ is also the depth SetRandomPlacement gives the fish, so the swim center and
            // the placement share the same z.
            float fPosZ = 15.0f; // 基準位置
            if (UnityScene.IsInGame)
            {
                fPosZ = 8.0f; // 基準位置
                script.CenterPos = new Vector3(0, 0, fPosZ);
            }
            else
            {
                script.SetCenterPos(new Vector3(0, 3.5f, fPosZ), 9f, 40f);

                // カメラアップしても画面からはみ出さないように速度を調整
                if (aquaData.m_fEscapeVelocityRatio > 1.5f)
                {
                    aquaData.m_fEscapeVelocityRatio = 1.5f;
                }
            }
            script.Range = 2.0f;

            // スクリプトへ水槽の魚のデータを詰め込む
            script.AnimationSpeed = aquaData.m_fAnimationSpeed;
            script.DefaultVelocity = aquaData.m_fDefaultVelocity;
            script.SetVelocityRatio(aquaData.m_fVelocityMin, aquaData.m_fVelocityMax);
            script.SetSpeedDurationTime(aquaData.m_fSpeedDurationTimeMin, aquaData.m_fSpeedDurationTimeMax);
            script.EscapeVelocityRatio = aquaData.m_fEscapeVelocityRatio;
            script.SetActionRadius(aquaData.m_fRightMin, aquaData.m_fRightMax, aquaData.m_fLeftMin, aquaData.m_fLeftMax);
            script.SetNextRotateTime(aquaData.m_fNextRotateTimeMin, aquaData.m_fNextRotateTimeMax);

            // 魚のサイズを設定
            float fScaleFactor = 3f;
            tm.localScale = new Vector3(fScaleFactor, fScaleFactor, fScaleFactor);

            Transform tmBody = tm.GetChild(0).transform;
            // The first clip named in FishAni.strAni must exist on the body's Animation; it loops
            // at the tier's animation speed.
            tmBody.GetComponent<Animation>()[FishAni.strAni[0]].wrapMode = WrapMode.Loop;
            tmBody.GetComponent<Animation>()[FishAni.strAni[0]].speed = aquaData.m_fAnimationSpeed;

            if (bUseEnvMap)
            {
                SetMissionShader(script, false);
                // ポジションを設定
                objRes.SetActive(false);
                SetRandomPlacement(tm, fPosZ, true);
            }
            else
            {
                // ポジションを設定
                SetRandomPlacement(tm, fPosZ, false);
            }
            // Completion is reported only after the fish is fully set up and placed.
            m_delLoadComplete();
        });
        return;
    }

    public void UnloadFish()
    {
        // Unlike the load methods, this leaves the background and the slot counter untouched.
        for (int i = 0; i < m_listLoadFish.Count; i++)
        {
            GameObject.Destroy(m_listLoadFish[i]);
        }
        m_listLoadFish.Clear();
    }

    /// <summary>
    /// 未取得の魚にミッション用のShaderを
    /// 適用する
    /// </summary>
    /// <param name="script"></param>
    /// <param name="bGotFish"></param>
    private void SetMissionShader(AquaFishObject script, bool bGotFish)
    {
        // LoadFish always passes false, so the shader swap runs for every mission fish it loads.
        if (bGotFish)
        {
            return;
        }
        GameObject objRes = script.gameObject;
        Renderer r;
        r = objRes.GetComponentInChildren<Renderer>();
        // Only the first renderer found among the children gets the shader loaded from Resources.
        r.material.shader = Resources.Load("Custom/MissionFish") as Shader;
        script.SetMissionFishShader();
    }
	// Touch Event Update
    public void UpdateTouchEvent()
    {
        // Touch input is ignored until sound setup and the post-load delay have both completed.
        // This component's Update does not call this method, so its owner must call it each frame.
        if (m_bLoadFish == false || m_bLoading == false)
        {
            return;
        }
        // In the editor, releasing the left mouse button stands in for a finished touch. On
        // devices, each touch that ends this frame is tested, so several taps in one frame can
        // each trigger.
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (ActionFishEscape(ray) && m_SoundObject != null)
                {
                    m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.TouchFish);
                    m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.FishStruggling);
                    // The bubble effect is placed 1.3 units in front of the camera under the
                    // tapped point, then both particle systems play.
                    m_particleBubble.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.3f));
                    m_particleBubble.GetComponent<ParticleSystem>().Play();
                    m_particleTwinkle.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        else
        {
            foreach (Touch touch in Input.touches)
            {
                if (D.L)
                {
                    Debug.LogWarning("touch.phase In UpdateTouchEvent : " + touch.phase);
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    if (D.L)
                    {
                        Debug.LogWarning("In UpdateTouchEvent");
                    }

                    Ray ray = GetComponent<Camera>().ScreenPointToRay(touch.position);

                    if (ActionFishEscape(ray) && m_SoundObject != null)
                    {
                        m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.TouchFish);
                        m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.FishStruggling);
                        m_particleBubble.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 1.3f));
                        m_particleBubble.GetComponent<ParticleSystem>().Play();
                        m_particleTwinkle.GetComponent<ParticleSystem>().Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 魚が逃げる行為を起こしてるかの処理
    /// </summary>
    /// <param name="ray">Ray.</param>
    private bool ActionFishEscape(Ray ray)
    {
        // Stops at the first fish that reacts, checking earlier list entries first, so one tap
        // affects at most one fish.
        for (int i = 0; i < m_listLoadFish.Count; i++)
        {
            GameObject FishObject = m_listLoadFish[i];
            AquaFishObject script = FishObject.GetComponent<AquaFishObject>();
            if (script.ActionEscape(ray))
            {
                return true;
            }
        }
        return false;
    }

    private void SetRandomPlacement(Transform m_tmFish, float z, bool bUseDefPos)
    {
        Vector3 v = new Vector3(
            GetComponent<Camera>().pixelWidth,
            GetComponent<Camera>().pixelHeight,
            z);
        Vector3 wh = GetComponent<Camera>().ScreenToWorldPoint(v);

        float deg = 0.0f;
        // Each fish faces a random yaw about the vertical axis.
        deg = Random.Range(0.0f, 360.0f);
        m_tmFish.localRotation = Quaternion.AngleAxis(deg, Vector3.up);

        Vector3 pos = m_tmFish.localPosition;
        if (!bUseDefPos)
        {
            // Integer Random.Range excludes its maximum. So x is one of -2, -1, 0, 1, the y offset
            // is -1 or 0, and y ends up 2.5 or 3.5.
            float fRndX = Random.Range(-2, 2);
            float fRndY = Random.Range(-1, 1);
            pos.x = fRndX;
            pos.y = 3.5f + fRndY;
            pos.z = z;
        }
        else
        {
            // 固定位置に魚をパラパラ配置する
            // 3匹対応
            pos.x = -2 + (m_iMissionFishIdx * 2);
            pos.y = 0;
            pos.z = z;
            // Slots step 2 apart starting from -2: indices 0, 1, 2 give x = -2, 0, 2. A fourth
            // fish before the next InitMissionMode would get x = 4.
            m_iMissionFishIdx++;
        }
        m_tmFish.localPosition = pos;

        if (D.L)
        {
            Debug.Log("SetRandomPlacement = " + pos);
        }
    }
    #endregion
}

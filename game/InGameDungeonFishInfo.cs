/*
 * Drives one slot of a dungeon map that shows a fish silhouette with its rarity grade and name,
 * and can instead show a completion stamp, a clear message or a next-dungeon button. Init records
 * the slot state, sets the stamp and starts an asynchronous silhouette load through FishLoader.
 * The load callback instantiates the model under m_tmFishPos, sets its grade, shader and layer,
 * then runs an optional follow-up. m_strFishID is shared state: ResizeUI and SetFishGrade read it,
 * and ShowClearMessage sets it to null so a later resize hides the grade. A pending load is
 * cancelled before each new load and when the component is destroyed.
 */
using UnityEngine;
using System.Collections;

// 던전맵에서 물고기 실루엣 표시 클래스.
public class InGameDungeonFishInfo : MonoBehaviour
{
    public UIPanel m_panel;
    public UIPanel m_panelComplete;     // 클리어 체크 UI.
    public SpriteRoot m_imgBG;
    public SpriteRoot m_imgCover;
    public UIButton m_btnNextDungeon;   // 다음 던전 보기 버튼.

    public Transform m_tmGradePos;
    public Transform m_tmFishPos;
    public SpriteText m_textFishName;
    public SpriteText m_textEmptySlot;
    public SpriteText m_textClearDesc;  // Clear! 메세지 텍스트.
    public CommonGradeManager m_gradeManager;

    int m_iIdx;
    bool m_bGot;
    string m_strFishID;
    /// <summary>
    /// Instantiated silhouette owned by this slot; it is destroyed before each new load and when
    /// the clear message is shown.
    /// </summary>
    GameObject m_objFish;

    void Start()
    {
        // The button stays hidden until ShowNextMapBtn turns it on.
        m_btnNextDungeon.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Cancels any silhouette load still pending for this component, so its callback is not
        // left running for a destroyed slot.
        FishLoader.CancelLoadSilhouette(this);
    }

    void Update()
    {
    }

    public bool IsGot
    {
        get { return m_bGot; }
    }

    /// <summary>
    /// An acquired fish gets the stamp at once, with no animation. A null id hides the whole panel
    /// instead of loading, and no follow-up callback is passed.
    /// </summary>
    public void Init(int iIdx, string strFishId, bool bGot)
    {
        m_iIdx = iIdx;
        m_bGot = bGot;
        m_strFishID = strFishId;

        if(m_bGot)
        {
            ShowComplete(false);
        }
        else
        {
            HideComplete();
        }

        if(strFishId != null)
        {
            LoadFishSilhouette(m_strFishID, bGot, null);
        }
        else
        {
            HideInfo();
        }
    }

    void SetFishGrade()
    {
        FishData fish = GameData.GetFish(m_strFishID);
        if( fish != null )
        {
            m_gradeManager.SetActive(true);
            m_gradeManager.SetGrade(CommonGradeAnchor.Left, fish.m_iRareRate, false);
        }
        else
        {
            m_gradeManager.SetActive(false);
        }
    }

    /// <summary>
    /// Background and cover take the given height, and the other rows are placed from half of it.
    /// For example, fBGHeight 200 gives fY 100, a grade row at y 90 and a name row at y -75. Level
    /// 0 and level 1 have their own scales, and any other value, including a negative one, uses the
    /// largest scales.
    /// </summary>
    public void ResizeUI(int iUIScaleLevel, float fBGHeight)
    {
        m_imgBG.SetHeight(fBGHeight);
        m_imgCover.SetHeight(fBGHeight);

        float fY = fBGHeight * 0.5f;
        float fGradeY = fY * 0.9f;
        float fFishNameY = -fY * 0.75f;

        // Old grade objects are removed before ScaleFactor changes, and SetFishGrade then sets the
        // grade again at the new scale.
        m_gradeManager.DestroyObjs();

        if(iUIScaleLevel == 0)
        {
            m_panelComplete.transform.localScale = Vector3.one;
            m_gradeManager.ScaleFactor = 0.8f;
            m_tmFishPos.localScale = Vector3.one;
        }
        else if(iUIScaleLevel == 1)
        {
            m_panelComplete.transform.localScale = Vector3.one;
            m_gradeManager.ScaleFactor = 1.1f;
            m_tmFishPos.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            m_panelComplete.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            m_gradeManager.ScaleFactor = 1.2f;
            m_tmFishPos.localScale = new Vector3(1.8f, 1.8f, 1f);
        }

        if(m_strFishID != null)
        {
            SetFishGrade();
            // Offsets the grade by half its area. For example, an area of (60, 20) puts it at x 30
            // and y -10.
            var area = m_gradeManager.GetAreaForEquip();
            SetPosX(m_gradeManager.transform, area.x * 0.5f);
            SetPosY(m_gradeManager.transform, -area.y * 0.5f);

            SetPosY(m_tmGradePos, fGradeY);
        }
        else
        {
            m_gradeManager.SetActive(false);
        }

        SetPosY(m_textFishName.transform, fFishNameY);
    }

    void SetPosX(Transform tm, float fPosX)
    {
        // localPosition returns a Vector3 copy, so the changed copy has to be assigned back to
        // take effect.
        var tmpPos = tm.localPosition;
        tmpPos.x = fPosX;
        tm.localPosition = tmpPos;
    }

    void SetPosY(Transform tm, float fPosY)
    {
        var tmpPos = tm.localPosition;
        tmpPos.y = fPosY;
        tm.localPosition = tmpPos;
    }

    public void HideInfo()
    {
        m_panel.Dismiss();
        m_panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the new target as not yet acquired. Only after the silhouette exists is the panel
    /// reset to unit scale, shown with a pop-up sound and brought in.
    /// </summary>
    public void ChangeTargetInfo(string strFishId)
    {
        m_strFishID = strFishId;

        m_textEmptySlot.TextSP = string.Empty;

		LoadFishSilhouette(strFishId, false, delegate ()
		{
			Transform tmChange = m_panel.transform;
			tmChange.localScale = Vector3.one;

			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

			m_panel.gameObject.SetActive(true);
			
			m_panel.BringIn ();

			HideComplete ();
			
			return;
		});
    }

    public void EmptySlotBringIn()
    {
        var tmChange = m_panel.transform;
        tmChange.localScale = Vector3.one;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        m_panel.gameObject.SetActive(true);
        m_panel.BringIn();		
	}

    public void ShowClearMessage()
    {
        // Clearing the id makes a later ResizeUI hide the grade instead of rebuilding it.
        m_strFishID = null;
        m_panel.gameObject.SetActive(true);

        m_gradeManager.DestroyObjs();
        // A zero scale keeps the grade invisible even if it is set again later.
        m_gradeManager.transform.localScale = Vector3.zero;

        // 물고기 완료 체크 이펙트는 표시하지 않는다.
        HideComplete();

        if (m_objFish != null)
        {
            Object.Destroy(m_objFish);
        }

        m_textClearDesc.characterSize = 4f;
        m_textClearDesc.Color = Color.yellow;
        m_textFishName.LocalizedText = string.Empty;
        m_textClearDesc.LocalizedText = "#DungeonMapClear";
        StartCoroutine(ShowClearMessageAfter());
    }

    IEnumerator ShowClearMessageAfter()
    {
        UnityUtil.SetRenderCamera(this);

        // BringIn 실행하는 시간 확보를 위해 다음 프레임에 실행한다.
        yield return null;

        this.m_panel.BringIn();
    }

    /// <summary>
    /// Hides the parent of the fish position together with its contents and replaces them with the
    /// next-dungeon button.
    /// </summary>
    public void ShowNextMapBtn()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        this.m_panel.gameObject.SetActive(true);
        // 물고기 완료 체크 이펙트는 표시하지 않는다.
        HideComplete();
        m_tmFishPos.parent.gameObject.SetActive(false);
        m_btnNextDungeon.gameObject.SetActive(true);

        m_btnNextDungeon.LocalizedText = "#DungeonNext";
        m_btnNextDungeon.scriptWithMethodToInvoke = this;
        // The button calls the handler by its string name, so this string must match the method
        // name exactly.
        m_btnNextDungeon.methodToInvoke = "OnNextDungeon";

        StartCoroutine(ShowNextMapBtnAfter());
    }

    IEnumerator ShowNextMapBtnAfter()
    {
        UnityUtil.SetRenderCamera(this);

        // BringIn 실행하는 시간 확보를 위해 다음 프레임에 실행한다.
        yield return null;

        this.m_panel.BringIn();
    }

    void OnNextDungeon()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // If the new map id has no map data, control returns to the world scene; otherwise that
        // map is entered.
        MapData mapData = GameData.GetMap(DungeonServerInfo.m_strNewMapId);
        if (mapData == null)
        {
            UnityScene.GoWorld();
        }
        else
        {
            DungeonInfo.NextEnter(DungeonServerInfo.m_strNewMapId);
        }
    }

    /// <summary>
    /// Uses the active state of the stamp panel as the acquired flag. A slot that already shows the
    /// stamp keeps its current shader.
    /// </summary>
    public void SetGotStateUI()
    {
        // 물고기가 미획득 상태인 경우만 획득 그래픽으로 변경.
        if (m_panelComplete.gameObject.IsActiveSelf() == false)
        {
            SetShader(m_objFish, true);
        }
    }

    /// <summary>
    /// Without animation, the stamp appears at once. With animation, it waits fDelay seconds, then
    /// plays the stamp sound and fades in.
    /// </summary>
    public void ShowComplete(bool bPlayAni, float fDelay = 0f)
    {
        // 이미 표시 중이면 그냥 반환.
        if(m_panelComplete.gameObject.IsActiveSelf() == true)
        {
            return;
        }

        if(bPlayAni)
        {
            StartCoroutine(ShowCompleteAfter(fDelay));
        }
        else
        {
            m_panelComplete.gameObject.SetActive(true);
            UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Show_NoInput);
        }
    }

    IEnumerator ShowCompleteAfter(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        m_panelComplete.gameObject.SetActive(true);
        UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Show_NoInput);

        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

        // 서서히 표시되도록 설정한다.
        m_panelComplete.BringIn();
    }

    /// <summary>
    /// Besides dismissing the stamp, this moves it to the Hide layer. ShowComplete later moves it
    /// back to Show_NoInput.
    /// </summary>
    public void HideComplete()
    {
        m_panelComplete.Dismiss();
        m_panelComplete.gameObject.SetActive(false);
        UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Hide);
    }

    void LoadFishSilhouette(string strFishId, bool bGot, DelegateLoadAfter delLoadAfter)
    {
        // 기존에 표시 중인 것이 있다면 제거.
        if (m_objFish != null)
        {
            Object.Destroy(m_objFish);
        }

        Transform tmObj = null;

        FishLoader.CancelLoadSilhouette(this);
        FishLoader.LoadSilhouette(this, strFishId, delegate (SilhouetteLoadResult result)
        {
            // If the load fails, a bundled fallback prefab is used, so a slot always gets a model.
            // The failure is logged only when D.L is set.
            if (result.go == null)
            {
                if (D.L)
                {
                    Debug.LogError("o is null! strFish : " + result.id);
                }
                result.go = Resources.Load ("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
            }

            // 물고기 실루엣 오브젝트 생성.
            m_objFish = GameObject.Instantiate(result.go);

            // 물고기 등급을 표시한다.
            SetFishGrade();

            // For an acquired fish, the stamp is left as the caller set it.
            if (bGot == false)
            {
                // 미획득의 경우 완료 체크 이펙트는 표시하지 않는다.
                HideComplete();
            }

            // 물고기 획득 여부에 따라 테이블 셰이더를 변경.
            SetShader(m_objFish, bGot);

            // 물고기 실루엣 오브젝트 레이어 변경.
            UnityUtil.SetLayerRecursively(m_objFish.transform, UnityLayer.Show_NoInput);

            // 물고기 실루엣 Transform 설정.
            tmObj = m_objFish.transform;
            tmObj.parent = m_tmFishPos;
            tmObj.localPosition = new Vector3(0f, 0f, -0.1f);

            // 물고기 표시 크기를 강제로 수정한다.
            if (result.id == "Fi_0018_01" || result.id == "Fi_0004_01")
            {
                tmObj.localScale = new Vector3(0.9f, 0.9f, 1f);
            }
            else
            {
                tmObj.localScale = new Vector3(0.65f, 0.65f, 1f);
            }

            // 물고기 이름 표시.
            m_textFishName.LocalizedText = strFishId;

            // 종료 텍스트는 값을 비워서 숨긴다.
            m_textClearDesc.LocalizedText = string.Empty;

            // 로드 후 콜백이 있으면 호출한다.
            if (delLoadAfter != null)
            {
                delLoadAfter();
            }
        }, false);
    }

    void EmptySlot()
    {
        // Fills the empty-slot text with three dashes.
        m_textEmptySlot.TextSP = '-' + "" + '-' + "" + '-';
    }

    void SetShader(GameObject obj, bool bGot)
    {
        if (obj == null)
        {
            return;
        }

        string strShaderName = null;
        if (bGot == true)
        {
            strShaderName = "Custom/Transparent";
        }
        else
        {
            strShaderName = "Custom/FishSilhouette";
        }

        // Only the first MeshRenderer found in the children gets the shader. Reading .material
        // gives that renderer its own material instance, so the shared material is left as it was.
        MeshRenderer meshRender = obj.GetComponentInChildren<MeshRenderer>();
        meshRender.material.shader = Shader.Find(strShaderName);
    }

    /// <summary>
    /// Parameterless follow-up that the load callback runs after the silhouette is set up.
    /// </summary>
    public delegate void DelegateLoadAfter();
}

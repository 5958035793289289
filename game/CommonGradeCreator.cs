/*
 * Shows an item grade as a row of star sprites under this object. Init must run first, because it
 * sets the transform and scale factor that every layout and HideObjs use. Each SetGrade hides the
 * object, lets LoadObject create any missing stars from a resource, lays them out left, right or
 * centered, activates only the first grade stars and rescales the object. PrepareForLastStamp and
 * PlayLastStamp then hide the last visible star and animate it back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CommonGradeCreator : MonoBehaviour {

    Transform m_tm = null;
    /// <summary>
    /// Final x and y scale after each layout; if it is left at 0, the stars collapse to nothing.
    /// </summary>
    float m_fScaleFactor = 0.0f;
    
    List<Transform> m_listStar = new List<Transform>();
    CommonGradeAnchor m_eAnchor = CommonGradeAnchor.Center;
    int m_iGrade = 0;

	// Use this for initialization
	void Start () {	}

	// Update is called once per frame
	void Update () {	}

    public void Init( float fScaleFactor )
    {
        m_fScaleFactor = fScaleFactor;
        m_tm = this.transform;
    }

    public void HideObjs(){
        gameObject.SetActive( false );
        UnityUtil.SetLayerRecursively(m_tm, UnityLayer.Hide);
    }

    /// <summary>
    /// Unregisters each star from its panel before destroying it, then empties the list so the next
    /// LoadObject creates every star again.
    /// </summary>
    public void DestroyObjs()
    {
        for( int i=0; i<m_listStar.Count; i++){
            UnityUtil.RemoveSubjectOnParentPanel( m_listStar[i].gameObject );
            UnityEngine.Object.Destroy(m_listStar[i].gameObject);
        }
        m_listStar.Clear();
    }

    /// <summary>
    /// Creates stars until the list holds iNeedCnt. The list never shrinks here, so a lower grade
    /// reuses the extra stars and leaves them for the layout to hide.
    /// </summary>
    void LoadObject( int iNeedCnt, bool isBlackStar = false )
    {
        // 이미 load된 오브젝트가 필요한 갯수보다 많이 있다.
        if (m_listStar.Count >= iNeedCnt)
        {
            // With isBlackStar true, every star is colored black; otherwise every star is white.
            SetStarOn( !isBlackStar );
            return;
        }

        UnityEngine.Object resObj = null;

        resObj = Resources.Load("UI/Common/CommonStar");
        GameObject objItem = null;
        Transform tmItem = null;
        for (int i = m_listStar.Count; i < iNeedCnt; i++)
        {
            objItem = Instantiate(resObj) as GameObject;
            objItem.name = "Star" + i;
            tmItem = objItem.transform;
            tmItem.parent = base.transform;
            tmItem.localScale = Vector3.one;
            tmItem.localPosition = Vector3.zero;

            m_listStar.Add( tmItem );
            // 블랙별의 경우 회색으로
            SetStarOn( !isBlackStar );

            // 스크롤 안의 목록 아이템인지를 확인
            UIListItemContainer itemKind = UnityUtil.GetComponentInParent<UIListItemContainer>(tmItem);

            // 만약 아니라면, 직접 수정
            if (itemKind != null)
            {
                // Inside a scroll list item, the container rescans its children and the list
                // refreshes its camera so the new star is picked up.
                itemKind.ScanChildren();
                UIScrollList scroll = itemKind.GetScrollList();

                if (scroll != null)
                {
                    scroll.UpdateCamera();
                }
            }
            else
            {
                // 별의 경우 별 스프라이트가 UI Panel 상의 하나의 subject 이므로, 직접 추가
                UnityUtil.AddSubjectOnParentPanel( objItem );
            }
        }

        
    }


    public void SetStarOn( bool bOn )
    {
        foreach (Transform the_star in m_listStar)
        {
            SpriteBase sprite = the_star.GetComponent<SpriteBase>();
            if (sprite)
            {
                sprite.Color = bOn ? Color.white : Color.black;
            }
        }
    }
    

    /// <summary>
    /// Pearl items get the centered layout; all other items get the left-anchored horizontal one.
    /// </summary>
    public void SetGrade(string strItemId, int grade)
    {
        m_iGrade = grade;
        // HideObjs deactivates the whole object first; it stays inactive when no star exists, for
        // example at grade 0 on a fresh creator.
        HideObjs();
        LoadObject( grade );

        // 오브젝트가 만들어지지 않았을때는 대비
        if( m_listStar.Count == 0 ){
            return; 
        }

        this.gameObject.SetActive(true);

        if (GameData.IsPearl(strItemId))
        {
            SetGrade_Center(grade);
        }
        else
        {
            SetGrade_Horizontal(grade);
        }
    }



    public void SetGrade( CommonGradeAnchor eType, int grade, bool isBlackStar = false )
    {
        m_iGrade = grade;
        HideObjs();
        LoadObject( grade, isBlackStar );

        // 오브젝트가 만들어지지 않았을때는 대비
        if( m_listStar.Count == 0 ){
            return; 
        }
        
        this.gameObject.SetActive(true);

        if ( eType == CommonGradeAnchor.Left )
        {
            SetGrade_Horizontal(grade);
        }
        else if (eType == CommonGradeAnchor.Right)
        {
            SetGrade_Horizontal(grade, false);
        }
        else if (eType == CommonGradeAnchor.Center)
        {
            SetGrade_Center(grade);
        }
    }

    /// <summary>
    /// Left (mul -1) places the first star at -2*gap and steps right; Right starts at +2*gap and
    /// steps left. Example: gap 2 and grade 5 give x -4, -2, 0, 2, 4 for Left.
    /// </summary>
    void SetGrade_Horizontal(int grade, bool bLeft = true)
    {
        float mul = 1.0f;
        if (bLeft) { mul = -1.0f; }

        m_tm.localScale = Vector3.one;
        float star_width = m_listStar[0].gameObject.GetComponent<SpriteRoot>().width;
        float gap = star_width - 0.601367f;

        Vector3 vCurr = Vector3.zero;
        vCurr.x = gap * 2 * mul;
        // Above five stars the gap shrinks so the first and last visible stars still span four
        // original gaps: gap 2 and grade 9 give a new gap of 8 / 8 = 1, with x from -4 to 4.
        if (grade > 5)
        {
            float upper = Mathf.Abs(vCurr.x) * 2;
            gap = upper / (grade - 1);
        }
        vCurr.z = -0.1f;

        for (int i = 0; i < m_listStar.Count; i++)
        {
            SpriteRoot sprite = m_listStar[i].gameObject.GetComponent<SpriteRoot>();
            Color c = sprite.Color;

            m_listStar[i].localPosition = vCurr;
            vCurr.x -= gap * mul;
            // Each star sits 0.1 lower in z than the one before it.
            vCurr.z -= 0.1f;

            if (i < grade)
            {
                m_listStar[i].gameObject.SetActive(true);
                UnityUtil.SetLayerRecursively(m_listStar[i], UnityLayer.Show_NoInput);
            }
            else
            {
                m_listStar[i].gameObject.SetActive(false);
                UnityUtil.SetLayerRecursively(m_listStar[i], UnityLayer.Hide);
            }

            // Alpha is forced to 1 while the color from SetStarOn is kept, so a star faded by the
            // stamp animation shows fully again.
            c.a = 1.0f;
            sprite.Color = c;
        }

        m_tm.localScale = new Vector3(m_fScaleFactor, m_fScaleFactor, 1.0f);
    }

    /// <summary>
    /// Spreads the stars symmetrically around x 0 with gap 2.6, and above five stars caps the span
    /// at 10.4. Example: grade 3 gives -2.6, 0, 2.6; grade 7 gives a gap of about 1.733 and x from
    /// -5.2 to 5.2.
    /// </summary>
    void SetGrade_Center(int grade)
    {
        m_tm.localScale = Vector3.one;
        float gap = 2.6f;

        Vector3 vCurr = Vector3.zero;
        vCurr.z = -0.1f;
        if (grade > 5)
        {
            float upper = gap * 4;
            gap = upper / (grade - 1);
        }

        float posMin = 0;
        float posMax = 0;

        for (int i = 0; i < m_listStar.Count; i++)
        {
            SpriteRoot sprite = m_listStar[i].gameObject.GetComponent<SpriteRoot>();
            Color c = sprite.Color;

            if (posMin == 0)
            {
                posMin = (-(grade - 1) * gap * 0.5f) + (gap * i);
            }
            vCurr.x = (-(grade - 1) * gap * 0.5f) + (gap * i);
            vCurr.z -= 0.1f;
            posMax = vCurr.x;

            m_listStar[i].localPosition = vCurr;

            if (i < grade)
            {
                m_listStar[i].gameObject.SetActive(true);
                UnityUtil.SetLayerRecursively(m_listStar[i], UnityLayer.Show_NoInput);
            }
            else
            {
                m_listStar[i].gameObject.SetActive(false);
                UnityUtil.SetLayerRecursively(m_listStar[i], UnityLayer.Hide);
            }

            c.a = 1.0f;
            sprite.Color = c;
        }

        m_tm.localScale = new Vector3(m_fScaleFactor, m_fScaleFactor, 1.0f);
    }

    // 가장 중요한 느낌을 주는 출력에 대해서 연출을 해주고 싶다.
    public void PrepareForLastStamp()
    {
        // Hides only the last visible star's layer (index grade - 1) so PlayLastStamp can reveal
        // it; out-of-range grades are ignored.
        if( m_iGrade <= 0 || m_iGrade > m_listStar.Count ){ return; }

        if (D.L) { Debug.Log("PrepareForLastStamp " + m_iGrade); }
        UnityUtil.SetLayerRecursively(m_listStar[m_iGrade - 1], UnityLayer.Hide);
    }

    public void PlayLastStamp( Action delDone )
    {
        StartCoroutine(PlayLastStampAfter( delDone));
    }

    /// <summary>
    /// delDone is called directly on both exits, so it must be non-null. It is not called if the
    /// coroutine stops early, for example when the object is deactivated.
    /// </summary>
    IEnumerator PlayLastStampAfter( Action delDone )
    {
        if (D.L) { Debug.Log("PlayLastStampAfter " + m_iGrade); }
        if (m_iGrade <= 0 || m_iGrade > m_listStar.Count)
        {
            delDone();
            yield break;
        }

        yield return null;

        TimeHolder timer = new TimeHolder(0.3f);
        Transform tmStar = m_listStar[m_iGrade - 1];
        SpriteRoot sprStar = tmStar.GetComponent(typeof(SpriteRoot)) as SpriteRoot;
        Vector3 pos = tmStar.localPosition;
        // The star is pulled to z -20 for the animation and returned to its original position
        // afterward.
        tmStar.localPosition = new Vector3(pos.x, pos.y, -20.0f);
        UnityUtil.SetLayerRecursively(tmStar, UnityLayer.Show_NoInput);
        Color c = sprStar.Color;
        c.a = 0f;
        sprStar.Color = c;

        yield return null;

        do
        {
            timer.Update();

            float ratio = 1.0f - timer.Ratio;

            // Over the timer's ratio, the scale eases from 40 down to 1 and y eases from 28 above
            // the star's spot down to it. Alpha climbs linearly to full by the halfway point; for
            // example, ratio 0.25 gives alpha 0.5.
            float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1.0f, 40.0f, 1.0f);
            if (timer.Ratio < 0.5f)
            {
                c.a = 0f + timer.Ratio * 2f;
            }
            else
            {
                c.a = 1f;
            }
            float posY = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1.0f, pos.y + 28.0f, pos.y);
            tmStar.localPosition = new Vector3(pos.x, posY, -20.0f);
            tmStar.localScale = Vector3.one * scale;
            sprStar.Color = c;

            yield return null;

        } while (timer.IsLive);

        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

        tmStar.localPosition = pos;
        tmStar.localScale = Vector3.one;
        c.a = 1.0f;
        sprStar.Color = c;

        delDone();
    }
}

/*
 * One material slot in the pearl upgrade panel. It shows a dim "black star" pattern for the grade
 * it accepts, and filled stars and an icon for the material it holds. Awake spawns two hidden
 * particle effects under the slot. Init sets the slot index, the enabled look and the unselect
 * callback. SetInfo and OnUnselect fill and clear the slot, playing the equip or unequip effect
 * with a sound. The slot's state is only m_data: IsExistData, MaterialUID and
 * MaterialSocketItemInfo all read it, and the owning panel uses them to count, validate and send
 * materials.
 */
using UnityEngine;

public class PopupPearlMaterialItem : MonoBehaviour
{

    public SpriteRoot m_imgBG;
    public Transform m_tmStar;
    public GameObject[] m_objStars;
    public Transform m_tmBlackStar;
    public Transform[] m_arrBlackStars;

    int m_index = -1;
    EquipSocketItemInfo m_data = null;
    GameObject m_objIcon = null;

    [HideInInspector]
    public delegate void DelegateUnselect(int idx, EquipSocketItemInfo data);
    public DelegateUnselect m_delUnselect = null;

    ParticleEffect m_fxPearlEquip = null;
    ParticleEffect m_fxPearlUnEquip = null;

    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this); 
    }

    /// <summary>
    /// The equip effect is placed 3 below and 3 behind the slot in world space. The same position
    /// with y restored is used for the unequip effect. Both start inactive until played.
    /// </summary>
    void Awake()
    {
        Object objRes = Resources.Load("Effect/Prefabs/feb_ulight001");
        GameObject objIns = Instantiate(objRes) as GameObject;
        Vector3 pos = transform.position;
        pos.y -= 3.0f;
        pos.z -= 3.0f;
        objIns.transform.parent = transform;
        objIns.transform.position = pos;
        m_fxPearlEquip = objIns.GetComponent<ParticleEffect>();
        objIns.SetActive(false);

        objRes = Resources.Load("Effect/Prefabs/feb_flight003");
        objIns = Instantiate(objRes) as GameObject;
        pos.y += 3.0f;
        objIns.transform.parent = transform;
        objIns.transform.position = pos;
        m_fxPearlUnEquip = objIns.GetComponent<ParticleEffect>();
        objIns.SetActive(false);
    }

    /// <summary>
    /// An enabled slot lays out the black star pattern for iMatGrade. A disabled slot hides that
    /// pattern and gets a grey background. In both cases all filled stars are hidden, because the
    /// slot starts empty.
    /// </summary>
    public void Init(int index, int iMatGrade, bool bEnable, DelegateUnselect delUnselect)
    {
        UnityUtil.SetButtonScript(this);
        m_delUnselect = delUnselect;
        m_index = index;
        if (bEnable == true)
        {
            SetBlackStarByGrade(iMatGrade);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_tmBlackStar, UnityLayer.Hide);
        }
        SetStarByGrade(0);

        if (bEnable == true)
            m_imgBG.Color = Color.white;
        else
            m_imgBG.Color = Color.gray;
    }

    public bool IsExistData { get { return m_data == null ? false : true; } }

    /// <summary>
    /// Returns an empty string for an empty slot, which the owner's comma-joined UID list relies
    /// on.
    /// </summary>
    public string MaterialUID { get { return m_data != null ? m_data.m_nSocketItemUID.ToString() : string.Empty; } }

    public EquipSocketItemInfo MaterialSocketItemInfo { get { return m_data != null ? m_data : null; } }

    /// <summary>
    /// Replaces any existing icon before loading the new one. The stars follow the data's own
    /// grade, and no enabled or grade check happens here, so the caller has to do that.
    /// </summary>
    public void SetInfo(EquipSocketItemInfo data)
    {
        if (m_objIcon != null)
        {
            Destroy(m_objIcon);
            m_objIcon = null;
        }
        m_data = data;
        SetStarByGrade(data.m_iGrade);
        CreateIcon(data.m_strItemID);

        SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);
        m_fxPearlEquip.Play();
    }

    /// <summary>
    /// Finds children named "1_Star" to "5_Star" under m_tmStar and centres the first `grade` of
    /// them with a 4.4 spacing; grade 2 gives x = -2.2 and 2.2. All five children must exist, or
    /// FindChild returns null and .gameObject throws.
    /// </summary>
    void SetStarByGrade(int grade)
    {
        float gap = 4.4f;
        for (int i = 0; i < 5; ++i)
        {
            int index = i + 1;
            GameObject star = m_tmStar.FindChild(index + "_Star").gameObject;
            if (i < grade)
            {
                star.SetActive(true);
                star.transform.localPosition = new Vector3((-gap * 0.5f * (grade - 1)) + (gap * i), 0.0f, -0.1f);
            }
            else
            {
                star.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the whole pattern first, then places the first `grade` black stars. The spacing comes
    /// from the first star sprite's width w and height h. Grades outside 1 to 5 leave every black
    /// star hidden, and m_arrBlackStars must hold at least `grade` entries.
    /// </summary>
    void SetBlackStarByGrade(int grade)
    {
        UnityUtil.SetLayerRecursively(m_tmBlackStar, UnityLayer.Hide);
        Vector3 localPos;
        Vector2 externGap;
        externGap.x = m_arrBlackStars[0].gameObject.GetComponent<SpriteRoot>().width;
        externGap.y = m_arrBlackStars[0].gameObject.GetComponent<SpriteRoot>().height;
        Vector2 pos1Pos;
        pos1Pos.x = externGap.x * 0.5f;
        pos1Pos.y = externGap.y * 0.5f;

        int calcIdx = 0;
        switch (grade)
        {
            case 1:
                {
                    UnityUtil.SetLayerRecursively(m_arrBlackStars[0], UnityLayer.Show_NoInput);
                    localPos = m_arrBlackStars[0].localPosition;
                    localPos.x = 0.0f;
                    m_arrBlackStars[0].localPosition = localPos;
                }
                break;
            // Two stars sit side by side, centred: with w = 4 they land at x = -2 and 2.
            case 2:
                {
                    for (int i = 0; i < grade; ++i)
                    {
                        UnityUtil.SetLayerRecursively(m_arrBlackStars[i], UnityLayer.Show_NoInput);
                        localPos = m_arrBlackStars[i].localPosition;
                        localPos.x = -(pos1Pos.x) + (i * externGap.x);
                        m_arrBlackStars[i].localPosition = localPos;
                    }
                }
                break;
            // A triangle: one star on top at y = h/2 + 1, then two below it one h lower, spaced w
            // + 1 apart. With w = h = 4 the stars land at (0, 3), (-2.5, -1) and (2.5, -1).
            case 3:
                {
                    calcIdx = 0;
                    localPos = Vector3.zero;
                    localPos.y = pos1Pos.y + 1.0f;
                    float gapX = externGap.x + 1.0f;
                    for (int col = 0; col < 2; ++col)
                    {
                        for (int row = 0; row < col + 1; ++row)
                        {
                            UnityUtil.SetLayerRecursively(m_arrBlackStars[calcIdx], UnityLayer.Show_NoInput);
                            localPos.x = (-col * (gapX * 0.5f)) + (row * gapX);
                            m_arrBlackStars[calcIdx].localPosition = localPos;
                            ++calcIdx;
                        }
                        localPos.y -= (externGap.y);
                    }
                }
                break;
            // A 2x2 grid centred on the origin, with extra gaps of w/2 - 1 and h/2 - 0.5. With w =
            // h = 4 the gaps are 1 and 1.5, which puts the stars at x = ±2.5 and y = ±2.75.
            case 4:
                {
                    calcIdx = 0;
                    localPos = Vector3.zero;
                    float gapX = pos1Pos.x - 1.0f;
                    float gapY = pos1Pos.y - 0.5f;
                    localPos.y = 0;
                    for (int col = 0; col < 2; ++col)
                    {
                        localPos.y = (col * (externGap.y + gapY));
                        localPos.y -= pos1Pos.y + (gapY * 0.5f);
                        for (int row = 0; row < 2; ++row)
                        {
                            UnityUtil.SetLayerRecursively(m_arrBlackStars[calcIdx], UnityLayer.Show_NoInput);
                            localPos.x = (row * (externGap.x + gapX));
                            localPos.x -= pos1Pos.x + (gapX * 0.5f);
                            m_arrBlackStars[calcIdx].localPosition = localPos;
                            ++calcIdx;
                        }
                    }
                }
                break;
            // The same 2x2 grid as grade 4 but with wider gaps of w/2 and h/2 (±3 for w = h = 4).
            // The fifth star is then placed at the centre.
            case 5:
                {
                    calcIdx = 0;
                    localPos = Vector3.zero;
                    float gapX = pos1Pos.x;
                    float gapY = pos1Pos.y;
                    localPos.y = 0;
                    for (int col = 0; col < 2; ++col)
                    {
                        localPos.y = (col * (externGap.y + gapY));
                        localPos.y -= pos1Pos.y + (gapY * 0.5f);
                        for (int row = 0; row < 2; ++row)
                        {
                            UnityUtil.SetLayerRecursively(m_arrBlackStars[calcIdx], UnityLayer.Show_NoInput);
                            localPos.x = (row * (externGap.x + gapX));
                            localPos.x -= pos1Pos.x + (gapX * 0.5f);
                            m_arrBlackStars[calcIdx].localPosition = localPos;
                            ++calcIdx;
                        }
                    }

                    UnityUtil.SetLayerRecursively(m_arrBlackStars[calcIdx], UnityLayer.Show_NoInput);
                    localPos = Vector3.zero;
                    m_arrBlackStars[calcIdx].localPosition = localPos;
                }
                break;
        }
    }

    /// <summary>
    /// The icon is parented to the slot itself at z -1.1 and, if it has a PackedSprite, sized to 10
    /// by 10.
    /// </summary>
    void CreateIcon(string strItemID)
    {
        ItemLoader.LoadIcon(this, strItemID, (result) =>
        {
            if (result.go == null)
            {
                if (D.L) Debug.LogError("Icon Load Failed. " + strItemID); 
                return;
            }

            m_objIcon = result.go;
            m_objIcon.transform.parent = transform;
            m_objIcon.transform.localPosition = new Vector3(0.0f, 0.0f, -1.1f);
            m_objIcon.transform.localScale = Vector3.one;

            PackedSprite iconSprite = m_objIcon.GetComponent<PackedSprite>();
            if (iconSprite != null)
            {
                iconSprite.SetSize(10.0f, 10.0f);
            }
        }, true);
    }

    /// <summary>
    /// Does nothing on an empty slot. The callback receives the index and the data before m_data is
    /// cleared, so the owner can still see which item was removed.
    /// </summary>
    public void OnUnselect()
    {
        if (m_data == null)
            return;
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        if (m_objIcon != null)
        {
            Destroy(m_objIcon);
            m_objIcon = null;
        }
        SetStarByGrade(0);
        m_delUnselect(m_index, m_data);
        m_data = null;

        SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);
        m_fxPearlUnEquip.Play();
    }

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }
}

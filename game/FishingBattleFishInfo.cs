/*
 * Shows one fish to pick for a fishing battle: its localized name, a silhouette model and an
 * optional guide arrow. Init sets the name, cancels this object's pending silhouette load and
 * starts a new one that replaces any earlier model. A missing silhouette falls back to a fixed
 * prefab. Selecting the fish stores its id in BattleInfo and opens the detail popup. Destroying
 * the object cancels any pending load.
 */
using UnityEngine;

public class FishingBattleFishInfo : MonoBehaviour
{
    public SpriteText m_textFishName = null;

    public Transform m_tmFishPos = null;

    private string m_strFishId = null;

    private GameObject m_objFish = null;

    private GameObject m_objArrow = null;
    private Quaternion m_qtArrow = Quaternion.Euler(new Vector3(0, 0, 0));
    /// <summary>
    /// Local position of the guide arrow, above and in front of this object.
    /// </summary>
    private Vector3 m_vGuideArrowPos = new Vector3(0, 7, -2);

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(string strFishId)
    {
        UnityUtil.SetButtonScript(this);

        m_strFishId = strFishId;

        string strFishName = Localization.Get(strFishId);

        m_textFishName.characterSize = 4f;
        m_textFishName.LocalizedText = strFishName;

        bool bLineBreak = Localization.ResizeMultilineLocalizedText(m_textFishName, strFishName);
        // Tightens the line spacing of a wrapped name, except when Localization.IsKO is set.
        if (bLineBreak && !Localization.IsKO)
        {
            m_textFishName.lineSpacing = .9f;
        }

        // Stops an earlier pending load so its callback cannot replace the model for this fish.
        FishLoader.CancelLoadSilhouette(this);

        FishLoader.LoadSilhouette(this, strFishId,
            (SilhouetteLoadResult result) =>
            {
                if (result.go == null)
                {
                    if (D.L) Debug.LogError("result.go is null!  : FishSilhouette-"+result.id);
                    result.go = Resources.Load("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
                }

                if (m_objFish != null)
                {
                    Destroy(m_objFish);
                    m_objFish = null;
                }

                m_objFish = Instantiate(result.go);

                UnityUtil.SetLayerRecursively(m_objFish.transform, UnityLayer.Show_NoInput);

                Transform transform = m_objFish.transform;

                transform.parent = m_tmFishPos;
                transform.localPosition = new Vector3(0, 0, -0.1f);

                // These two fish keep full size; all others are drawn at 0.8.
                if (strFishId == "Fi_0018_01" || strFishId == "Fi_0004_01")
                    transform.localScale = Vector3.one;
                else
                    transform.localScale = new Vector3(.8f, .8f, .8f);
            },false);
    }

    /// <summary>
    /// Removes any old arrow and adds a new one only while BattleInfo.IsFirstEnter is true.
    /// </summary>
    public void UpdateGuideArrow()
    {
        if (m_objArrow != null)
        {
            Destroy(m_objArrow);
            m_objArrow = null;
        }

        if (BattleInfo.IsFirstEnter == true)
        {
            m_objArrow = UnityUtil.LoadArrow(transform, m_vGuideArrowPos, m_qtArrow);
        }
    }

    private void OnSelectFish()
    {
        // Blocks input for half a second before the popup opens.
        PluginManager.LockInputTimer(.5f);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) Debug.Log("OnSelectFish(). m_strFishId=" + m_strFishId);

        BattleInfo.Instance.SetFirstBattleInfo(m_strFishId);

        PopupFishingBattleDetailCamera detailPopup = PopupFishingBattleDetailCamera.Instantiate();
        detailPopup.Init();
        detailPopup.Show();
    }

    private void OnDestroy()
    {
        FishLoader.CancelLoadSilhouette(this);
    }
}

/*
 * Reveals a list of received items one at a time in detail popups, then lays them out as an icon
 * grid, and separately runs a timed model-and-flash animation on the shop camera's objects.
 * Instantiate loads the prefab and runs Init, which attaches a PopupItemIconLayout child.
 * SetItemListData must be called next and before Show, because the first reveal reads both
 * m_aryItem and that layout. Each detail popup's close callback advances the shared m_iItemIndex
 * and opens the next popup, and the last close plays the layout. Tapping the layout hides it,
 * which calls Hide here; Hide pops the camera manager and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquipResolveV2Camera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateHide();
    /// <summary>
    /// Invoked in HideAfter one frame after the camera is popped, just before this GameObject is
    /// destroyed.
    /// </summary>
    public DelegateHide m_delHide;

    [SerializeField] public Camera m_camera;
    [SerializeField] public SpriteRoot m_imgBlack;
    [SerializeField] public SpriteRoot m_imgWhite;
    [SerializeField] public UIStateToggleBtn m_btnBlackBg;

    /// <summary>
    /// Created in Init, so it is null until Instantiate has run Init.
    /// </summary>
    PopupItemIconLayout m_iconListLayout;
    FishingItem[] m_aryItem;
    /// <summary>
    /// Position in m_aryItem of the item whose popup is open; both close callbacks in ShowItemInfo
    /// read and advance it.
    /// </summary>
    int m_iItemIndex;

    /// <summary>
    /// Read only by PlayAfter: when GameData.IsRod is true for it the rod model moves, otherwise
    /// the reel model moves.
    /// </summary>
    public string fishId;

    public Camera GetCamera() {
        return m_camera;
    }

    public void OnEscape() {
        // The escape action takes the same path as closing: OnClose, then Hide.
        OnClose();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Init()
    {
        Object original = Resources.Load("UI/PopupPanel/PopupItemIconLayout");
        GameObject obj = GameObject.Instantiate(original) as GameObject;
        obj.transform.parent = transform;
        // The layout is parented under this popup so that it is destroyed together with it in
        // HideAfter.
        obj.transform.localPosition = new Vector3(0f, 0f, 99f);
        m_iconListLayout = obj.GetComponent<PopupItemIconLayout>();
        // Starts the background toggle at state 0; PlayRewardWhiteFlash later switches it to
        // states 2 and 3.
        m_btnBlackBg.SetToggleState(0);
    }

    public void SetItemListData(FishingItem[] items)
    {
        m_aryItem = items;
        // Fixed 2 rows by 3 columns with one active icon per item, e.g. 5 items place icons 0 to 2
        // in the first row and 3 to 4 in the second.
        m_iconListLayout.Init( 2, 3, items.Length );
        m_iconListLayout.SetItemListData(items);
        // When the user taps the layout's background it hides itself and then, through this
        // lambda, hides the whole popup.
        m_iconListLayout.m_delHide = () => {
            Hide();
        };
    }

    public void Show()
    {
        // Registered under the type name; the matching Pop is in Hide, so each Show should be
        // followed by exactly one Hide.
        PopupCameraManager.Push(this, GetType().ToString());
        StartCoroutine(ShowAfter());
    }

    IEnumerator ShowAfter()
    {
        // Waits one frame and then 0.3 s after the pop-up sound before the first item appears.
        yield return null;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        yield return new WaitForSeconds(0.3f);

        ShowItemListInfo();
    }

    public void Hide()
    {
        PopupCameraManager.Pop(this);
        StartCoroutine(HideAfter());
    }

    IEnumerator HideAfter()
    {
        // Waiting one frame lets the code running in the frame of the Hide call finish before
        // DestroyImmediate removes the object.
        yield return null;

        if (m_delHide != null) m_delHide();
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// 隠す命令.
    /// </summary>
    private void OnClose()
    {
        Hide();
    }

    /// <summary>
    /// 複数個アイテムを表示する時.
    /// </summary>
    private void ShowItemListInfo() {
        m_iItemIndex = 0;
        // An empty item array throws here, and so does a missing SetItemListData call, because
        // m_aryItem is then null.
        FishingItem item = m_aryItem[m_iItemIndex];

        // The first item locks input for 1.75 s; each later item locks it for 0.5 s inside the
        // close callbacks.
        PluginManager.LockInputTimer(1.75f);

        StartCoroutine("PlayRewardWhiteFlash");

        ShowItemInfo(item.m_strItemID, item.m_iCount, item.m_iUpgrade, item.m_strAttr);
    }

    /// <summary>
    /// アイテム一個を表示する
    /// </summary>
    /// <param name="item_id">アイテムID</param>
    /// <param name="item_num">アイテム数</param>
    /// <param name="rodoption">ロッドのオプション</param>
    private void ShowItemInfo(string item_id, int item_num, int iUp, string rodoption)
    {
        // Rods, reels and pearls with an upgrade above 0 open the rod-option popup in Gacha mode.
        // Everything else, including a pearl with upgrade 0, opens the item detail popup.
        if (GameData.IsRod(item_id) || GameData.IsReel(item_id) || (GameData.IsPearl(item_id) && iUp > 0))
        {
            var popuprod = PopupRodOptionCamera.Instantiate();
            // The close callback chains the reveal: with 3 items, closing item 0 shows item 1,
            // closing item 1 shows item 2, and closing item 2 plays the icon layout. isCancel is
            // ignored, so cancelling also advances.
            popuprod.m_delegateEvent =
                            (//!< 閉じた時
                                (bool isCancel) =>
                            {
                                PluginManager.LockInputTimer(0.5f);

                                QuestInfo.CheckQuestCompleteAndShow();
                                // True while a next item exists; index Length - 1 is the last one.
                                if (m_iItemIndex < m_aryItem.Length - 1)
                                {
                                    StartCoroutine("PlayRewardWhiteFlash");

                                    m_iItemIndex++;
                                    FishingItem item = m_aryItem[m_iItemIndex];
                                    ShowItemInfo( item.m_strItemID, item.m_iCount, item.m_iUpgrade, item.m_strAttr );
                                }
                                else {
                                    m_iconListLayout.Play();
                                }
                            });

            popuprod.m_uitype = PopupRodOptionCamera.UIType.Gacha;
            popuprod.m_item_id = item_id;
            popuprod.m_rodoption = rodoption;
            popuprod.m_iUpgrade = iUp;
            popuprod.Show();
        }
        else
        {
            var popup = PopupItemDetailCamera.Instantiate();
            // Same chaining as the rod branch, so both popup kinds advance the same shared index.
            popup.m_delHide = 
                (//!< 閉じた時
                    (PopupItemDetailCamera p) =>
                {
                    PluginManager.LockInputTimer(0.5f);

                    QuestInfo.CheckQuestCompleteAndShow();
                    if (m_iItemIndex < m_aryItem.Length - 1)
                    {
                        StartCoroutine("PlayRewardWhiteFlash");

                        m_iItemIndex++;
                        FishingItem item = m_aryItem[m_iItemIndex];
                        ShowItemInfo(item.m_strItemID, item.m_iCount, item.m_iUpgrade, item.m_strAttr);
                    }
                    else
                    {
                        m_iconListLayout.Play();
                    }
                });
            // item_num is passed only in this branch; the rod-option popup never receives the
            // count.
            popup.Show(item_id, item_num, -1, iUp, rodoption, Box.MyKit);
        }
    }

    /// <summary>
    /// プレハブから作る
    /// </summary>
    public static PopupEquipResolveV2Camera Instantiate()
    {
        Object original = Resources.Load("UI/PopupPanel/PopupEquipResolveV2Camera");
        GameObject obj = GameObject.Instantiate(original) as GameObject;
        PopupEquipResolveV2Camera instance = obj.GetComponent<PopupEquipResolveV2Camera>();

        // If the prefab lacks this component, the object is destroyed and null is returned, so
        // callers must check the result. The error is logged only when D.POPUP_LOG_ON is set.
        if (instance == null)
        {
            if (D.POPUP_LOG_ON)
            {
                Debug.LogError("Resources.Load(PopupEquipResolveV2Camera) -> GetComponent<PopupEquipResolveV2Camera>() fail");
            }
            Destroy(obj);
            return null;
        }
        // Init runs here, so SetItemListData can safely be called on any non-null result.
        instance.Init();

        return instance;
    }

    /// <summary>
    /// アイテム詳細を閉じる時.
    /// アイテムを白く光らせる.
    /// </summary>
    private IEnumerator PlayRewardWhiteFlash()
    {
        // Switches the background to state 2 for 0.1 s, then to state 3.
        m_btnBlackBg.SetToggleState(2);
        yield return new WaitForSeconds(0.1f);

        m_btnBlackBg.SetToggleState(3);
        yield return null;
    }

    /// <summary>
    /// Depends on PopupShopV7Camera.m_instance and its model, image and particle fields being set.
    /// callback runs once, partway through.
    /// </summary>
    public void Play( DelegatePlay callback )
    {
        StartCoroutine(PlayAfter( callback ) );
    }

    IEnumerator PlayAfter( DelegatePlay callback )
    {
        // Input stays locked until about 1.5 s into the second phase, just before callback runs.
        UIManager.instance.LockInput();

        Transform lureTrans = PopupShopV7Camera.m_instance.m_goShopModelLure.transform;
        Transform lineTrans = PopupShopV7Camera.m_instance.m_goShopModelLine.transform;
        Transform reelTrans = PopupShopV7Camera.m_instance.m_goShopModelReel.transform;
        Transform rodTrans = PopupShopV7Camera.m_instance.m_goShopModelRod.transform;

        // Local position captured once; its z is later set to 10 while the animation runs and to
        // 20 when it ends.
        Vector3 blackBottomPos = PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.transform.localPosition;
 
        Vector3 originPos = reelTrans.position;
        Vector3 originRodPos = rodTrans.position;
        Vector3 targetReelPos = PopupShopV7Camera.m_instance.m_tmShopModelUpgradeReelCenter.position;
        Vector3 targetRodPos = originRodPos;
        // The rod's target is 2 units up and 0.5 units along z from its start, in world space.
        targetRodPos.y += 2f;
        targetRodPos.z += 0.5f;

        Vector3 initPos = lureTrans.position;
        // Lure and line are lowered by 3 units and raised by 3 in the second phase. If the
        // coroutine stops earlier, for example because this object is destroyed, they stay
        // lowered.
        initPos.y -= 3f;
        lureTrans.position = initPos;
        initPos = lineTrans.position;
        initPos.y -= 3f;
        lineTrans.position = initPos;

        float motionTime = 0f;
        
        PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.gameObject.SetActive(true);
        Color blackColor = PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.Color;
        // The bottom black image is shown at half alpha for the whole animation and faded out at
        // the end.
        blackColor.a = 0.5f;

        PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.Color = blackColor;
        blackBottomPos.z = 10f;
        PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.transform.localPosition = blackBottomPos;

        ParticleSystem[] effects = PopupShopV7Camera.m_instance.m_particleDisassemble;
        for( int i = 0; i < effects.Length; ++i ) {
            ParticleSystem effect = effects[i];
            effect.Play();
        }

        motionTime = 0f;
        
        // The variable named blackColor is reused from here on for the white image's colour, which
        // starts at alpha 0.
        blackColor = this.m_imgWhite.Color;
        blackColor.a = 0f;
        this.m_imgWhite.Color = blackColor;
        
        this.m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;

        // This is the same particle array that was started above; only its layer changes, to
        // ShopModel.
        ParticleSystem[] shinyEffects = PopupShopV7Camera.m_instance.m_particleDisassemble;
        for( int i = 0; i < shinyEffects.Length; ++i ) {
            ParticleSystem effect = shinyEffects[i];
            effect.gameObject.layer = UnityLayer.ShopModel;
        }

        // First phase, about 1 s long. The eased ratio scales the offset from the start position
        // to the target for the chosen model. The white image fades in over the first 0.5 s and
        // out over the next, so alpha is 0.5 at both t = 0.25 and t = 0.75.
        while( motionTime < 1.0f ) {
            motionTime += Time.deltaTime;

            float ratio = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.BackOut, motionTime, 1f, 0f, 1f );
            if( GameData.IsRod( fishId ) ) {
                rodTrans.position = originRodPos + (targetRodPos - originRodPos) * ratio;
            }
            else {
                reelTrans.position = originPos + (targetReelPos - originPos) * ratio;
            }

            if( motionTime > 0f && motionTime < 0.5f ) {
                blackColor = Color.Lerp( new Color( 1f, 1f, 1f, 0f ), new Color( 1f, 1f, 1f, 1f ), motionTime * 2f );
            }
            if( motionTime > 0.5f ) {
                blackColor = Color.Lerp( new Color( 1f, 1f, 1f, 1f ), new Color( 1f, 1f, 1f, 0f ), (motionTime - 0.5f) * 2f );
            }
            this.m_imgWhite.Color = blackColor;

            yield return null;
        }
        
        // Second phase, 2.5 s long. From 1.0 to 1.5 s the white fades in with t = motionTime - 1,
        // so it reaches only about alpha 0.5. After 1.5 s it starts again from alpha 1 and reaches
        // 0 at 2.5 s.
        motionTime = 0f;
        blackColor = this.m_imgWhite.Color;
        blackColor.a = 0f;
        this.m_imgWhite.Color = blackColor;
        
        bool isShowRod = false;
        float fFlashStart = 2.5f;
        float fLightStart = 1.0f;
        float fLightTerm = 0.5f;
        while( motionTime < fFlashStart ) {
            motionTime += Time.deltaTime;

            if( motionTime > fLightStart && motionTime < fLightStart + fLightTerm ) {
                blackColor = Color.Lerp( new Color( 1f, 1f, 1f, 0f ), new Color( 1f, 1f, 1f, 1f ), motionTime - fLightStart );
            }
            if( motionTime > fLightStart + fLightTerm ) {
                // This block runs once. It unlocks input, puts the lure, line and moved model back
                // where they started, hides and stops the particles, and then calls callback.
                if( !isShowRod ) {
                    UIManager.instance.UnlockInput();

                    initPos = lureTrans.position;
                    initPos.y += 3f;
                    lureTrans.position = initPos;
                    initPos = lineTrans.position;
                    initPos.y += 3f;
                    lineTrans.position = initPos;

                    if( GameData.IsRod( fishId ) ) {
                        rodTrans.position = originRodPos;
                    }
                    else {
                        reelTrans.position = originPos;
                    }

                    ParticleSystem[] stopEffects = PopupShopV7Camera.m_instance.m_particleDisassemble;
                    for( int i = 0; i < stopEffects.Length; ++i ) {
                        ParticleSystem effect = stopEffects[i];
                        effect.gameObject.layer = UnityLayer.Hide;
                        effect.Stop();
                    }

                    // A null callback throws here, after the models have already been restored.
                    callback();
                    isShowRod = true;
                }
                blackColor = Color.Lerp( new Color( 1f, 1f, 1f, 1f ), new Color( 1f, 1f, 1f, 0f ), motionTime - fLightStart - fLightTerm );
            }
            this.m_imgWhite.Color = blackColor;

            yield return null;
        }
        yield return null;

        motionTime = 0f;
        Color startBack = PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.Color;
        
        // Third phase: time advances 5 times faster, so the bottom black image fades to alpha 0 in
        // about 0.2 s. It is then pushed to z 20 and deactivated.
        while( motionTime < 1f ) {
            motionTime += Time.deltaTime * 5;

            blackColor = Color.Lerp( startBack, new Color( startBack.r, startBack.g, startBack.b, 0f ), motionTime );

            PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.Color = blackColor;

            yield return null;
        }

        motionTime = 0f;
        blackBottomPos.z = 20f;
        PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.transform.localPosition = blackBottomPos;
        PopupShopV7Camera.m_instance.m_imgBlackUpgradeBottom.gameObject.SetActive(false);

        yield return null;
    }
}

/*
 * Keeps one scene object alive to react to Unity application lifecycle events, and creates it on
 * demand from a Resources prefab. When the app goes to the background it calls the Update variants
 * of the two local-push methods. When it returns it calls the Reset variants, may ask the store
 * plugin to restore items, saves user data and sends a live-check request. Quit and destroy run
 * their own save and cleanup sequences. The static s_instance links everything: On must run before
 * the static popup helper does anything, and OnDestroy clears it so On can build a fresh object.
 */
using System;
using UnityEngine;
using System.Collections;

public class AppQuitCheckObject : MonoBehaviour
{
    /// <summary>
    /// Set by On and cleared in OnDestroy; while it is null, On creates the object and
    /// CheckClosePopupFriendV3InviteCamera does nothing.
    /// </summary>
    static AppQuitCheckObject s_instance;
    /// <summary>
    /// Set before the live-check request and cleared in its callback, so a resume during a pending
    /// check sends nothing new.
    /// </summary>
    bool send_check;
    /// <summary>
    /// Set to true once OnApplicationQuit has run.
    /// </summary>
    bool is_quit;

    #region エントリポイント

    /// <summary>
    /// Does the prefab load and both push resets only when no instance exists, so repeated calls
    /// add nothing.
    /// </summary>
    public static void On()
    {
        // 既にある場合は何もしない。オブジェクトが破棄された場合に再度作成される(はずです)
        if (null != s_instance)
            return;

        // リソースから作成する(インスタンス化するだけなのでActiveはtrue/falseどちらでも)
        UnityEngine.Object prefab = Resources.Load("Etc/AppQuitCheckObject");
        var go = Instantiate(prefab) as GameObject;

        // 名前変更(わかりやすくするためだけ)
        go.name = "@AppQuitCheckObject";

        // コンポーネント取得
        s_instance = go.GetComponent<AppQuitCheckObject>();

        PluginManager.Instance.ResetFullEnergyLocalPush();
        PluginManager.Instance.ResetContestLocalPush();
    }

    #endregion エントリポイント

    #region Start/Update

    DateTime m_last = DateTime.Now;
    /// <summary>
    /// Unity passes true when the app moves to the background and false when it comes back.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        // The early return skips everything for this event, including push updates, saving and the
        // live check.
        if (Hub2Manager.Instance.IsFacebookWorking)
        {
            if(D.L)
            {
                Debug.Log("AppQuitCheckObject: OnApplicationPause(isPause=" + isPause + ") skip, IsFacebookWorking");
            }
            return;
        }

        // Background calls the Update variants and foreground calls the Reset variants, the same
        // pairing used by OnApplicationQuit and On.
        if (isPause)
        {
            PluginManager.Instance.UpdateFullEnergyLocalPush();
            PluginManager.Instance.UpdateContestLocalPush();
        }
        else
        {
            PluginManager.Instance.ResetFullEnergyLocalPush();
            PluginManager.Instance.ResetContestLocalPush();

            // MEMO : 購入ボタンを押した後に一旦タスクキルし、 bind missingの場合にレシーブしに行く
            if (!InAppCallBack.IsLebi && InAppCallBack.IsStoreInit)
            {
                if(D.L)
                {
                    Debug.Log("iapRestoreItem call");
                }
                PluginManager.Instance.InAppPlugIn.iapRestoreItem(UserInfo.HubUID.ToString());
            }
        }

        // Runs on both pause and resume whenever a hub ID is present.
        if (UserInfo.HubID != null)
            UserInfo.SaveNowIfNeed();

        // Sent only on resume, only after login succeeded, and only when no earlier check is still
        // pending.
        if (!isPause && FirstScene.LoginSuccess && !send_check)
        {
            send_check = true;
            var op = new SReqCheckLive();
            PhpManager.Instance.SendSimple(op,
                (bool success, SResCheckLive res) =>
                {
                    // Cleared before anything else, whatever the outcome, so the next resume can
                    // check again.
                    send_check = false;
                    // When the server asks for it, a follow-up request with action "resume" is
                    // sent; a failed reply shows the protocol error popup.
                    if (res.need_check)
                    {
                        var check = new FishingReqCheck();
                        check.m_strAction = "resume";
                        PhpManager.Instance.SendRequest(check,
                            (FishingResCheck resCheck) =>
                            {
                                if (resCheck.IsReturnFail)
                                {
                                    PopupCamera.ShowProtocolErrorMsg(resCheck);
                                }
                            });
                    }
                });
        }
    }
    #endregion Start/Update

    #region OnApplicationQuit

    void OnApplicationQuit()
    {
        if(D.L)
        {
            Debug.Log("OnApplicationQuit");
        }

        // フィッシングログ保存
        if (TargetFishInfo.m_LastFightingLog.m_strFishID.Length > 0)
        {
            // Runs only when the last fight log holds a non-empty fish ID.
            TargetFishInfo.SaveLastFightingLog(true);
        }
        is_quit = true;

        if (UserInfo.HubID != null)
            UserInfo.SaveNowIfNeed();

        // The store is ended only when the plugin exists and its items have loaded.
        if (PluginManager.Instance.InAppPlugIn != null)
        {
            if (PluginManager.Instance.InAppItemLoaded)
                PluginManager.Instance.InAppPlugIn.iapStoreEnd();
        }

        PluginManager.Instance.UpdateFullEnergyLocalPush();
        PluginManager.Instance.UpdateContestLocalPush();

        OptionInfo.SaveOptionData();
    }

    #endregion OnApplicationQuit

    #region OnDestroy

    /// <summary>
    /// 破棄時
    /// </summary>
    void OnDestroy()
    {
        // Cleared first so a later On call can recreate the object.
        s_instance = null;

        // Unlike the pause path, this save needs both a hub ID and the IsSave flag, and it calls
        // SaveNow directly.
        if (UserInfo.HubID != null && UserInfo.IsSave)
        {
            if (D.L)
            {
                Debug.Log("AppQuitCheckObject: OnDestroy Save");
            }
            UserInfo.SaveNow();
        }

        AssetBundleManager.UnloadAssetBundlesExceptAlwaysPriority();
        OptionInfo.SaveOptionData();
        PopupCameraManager.CheckStack();
        LiveServiceInfo.Swap();

        // ヴェルデの結果画面でページ番号が保持されないようにリセットする
        PopupItemEvolutionCamera.ResetPageNumber();
    }

    #endregion OnDestroy

    #region unknown

    // 何かの処理を実行する前に呼び出す
    public static void CheckClosePopupFriendV3InviteCamera(PopupDelegateAction func)
    {
        // With no instance, func is dropped and never called.
        if (null == s_instance)
            return;

        s_instance._CheckClosePopupFriendV3InviteCamera(func);
    }

    void _CheckClosePopupFriendV3InviteCamera(PopupDelegateAction func)
    {
        // The coroutine belongs to this object, so if the object is destroyed before the popup
        // closes, func is never called.
        StartCoroutine(CheckClosePopupFriendV3InviteCameraAfter(func));
    }

    IEnumerator CheckClosePopupFriendV3InviteCameraAfter(PopupDelegateAction func)
    {
        // Checks once per frame. If the popup is already gone, func runs at once, inside the
        // StartCoroutine call.
        while (PopupFriendV3InviteCamera.IsExists)
            yield return null;
        func();
    }

    #endregion unknown
}

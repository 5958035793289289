/*
 * Sends the guild battle reward claim for a battle uid and result id, letting SetUserItemListAfter
 * work on the body before sending. On a successful return it applies the common reward, updates
 * the mail flag and plays gold and cash effects, following the shared send, retry, EndWeb2,
 * CheckReturn, ProcWaitingAfter and ProcResponseAfter order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
    private IEnumerator SendAfter(FishingReqGuildBattleRewardTake req, FishingReqGuildBattleRewardTake.ResFunc func)
    {
        // Captured before the first yield, so the effects at the end start from the input position
        // at the moment of the request.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        yield return null;

        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("guildbattle_uid", req.m_nBattleUID);
        jreq.SetField("result_id", req.m_nResultID);
        jreq.SetField("is_member_reward", req.m_bMemberReward);
        // Awaited so that any changes SetUserItemListAfter makes to jreq are in place before the
        // body is sent.
        yield return StartCoroutine( SetUserItemListAfter(jreq) );

        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
            , (webres1) => { webres = webres1; snding = false; }
            , null));
        while (snding) yield return null;
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResGuildBattleRewardTake res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleRewardTake res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
            PhpManagerProc.ProcCommonReward(jres);
            res.m_bNewMail = jres["new_mail"].safeBool;
            // The mail flag is only ever raised here: an existing true value is kept even when
            // new_mail is false.
            if (!UserInfo.IsMailExists)
            {
                UserInfo.IsMailExists = res.m_bNewMail;
            }
        }

        yield return StartCoroutine( ProcResponseAfter(res, jres,
            () => {
                func( res );
            }
        ));

        // Runs only after ProcResponseAfter has finished. For example, add_gold 500 and add_cash 0
        // call PlayGold with 500 and PlayCash with 0 at gp_pos.
        if (!res.IsReturnFail)
        {
            int iAddGold = jres["add_gold"].safeInt;
            int iAddCash = jres["add_cash"].safeInt;
            GParticleCamera.PlayGold(iAddGold, gp_pos);
            GParticleCamera.PlayCash(iAddCash, gp_pos);
        }
    }
}

/*
 * Sends two guild membership requests: a bulk accept or reject for a list of hub users, and the
 * cancellation of one invitation. Both use the shared PhpManager flow without locking input or
 * showing loading. Only the cancel path changes local state, pruning GuildInfo.ListInvitedUser
 * after a successful return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
    public void SendRequest(FishingReqGuildJoinAll req, FishingReqGuildJoinAll.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildJoinAll req, FishingReqGuildJoinAll.ResFunc func)
    {
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        // The whole list string goes under member_hub_uid, and the accept flag goes under allow.
        jreq.SetField("member_hub_uid", req.m_strUserIDList);
        jreq.SetField("allow", req.m_bAccept);
        
        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
                                    , (webres1) => { webres = webres1; snding = false; }
        , null));
        while (snding) yield return null;
        // Neither request here calls func when the retry check trips; CheckRetryFailAfter is
        // started instead.
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            // EndWeb2 returning false yields a fresh response with return code 200, and
            // CheckReturn and ProcWaitingAfter are skipped.
            FishingResGuildJoinAll res_err = req.NewRes;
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
        
        // The response carries only the common fields and the code; nothing else in the reply is
        // read for this request.
        FishingResGuildJoinAll res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqGuildInviteCancel req, FishingReqGuildInviteCancel.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    
    private IEnumerator SendAfter(FishingReqGuildInviteCancel req, FishingReqGuildInviteCancel.ResFunc func)
    {
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("cancel_user_uid", req.m_nCancelUserUID);
        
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
            FishingResGuildInviteCancel res_err = req.NewRes;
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
        
        FishingResGuildInviteCancel res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
            // Removes the first invited user whose user UID matches the cancelled one. The break
            // matters because Remove shifts the list under the running index. If no user matches,
            // the list is left unchanged.
            for (int i = 0; i < GuildInfo.ListInvitedUser.Count; ++i)
            {
                FishingHubUser user = GuildInfo.ListInvitedUser[i];
                if (user.m_nUserUID == req.m_nCancelUserUID)
                {
                    GuildInfo.ListInvitedUser.Remove(user);
                    break;
                }
            }
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }
}

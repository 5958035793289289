using UnityEngine;
using System.Collections;

partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Sends one game request to the gateway and hands the reply text ({"result":..,"res":..}) to
	/// func, or null when the reply cannot be opened. Requests go out one at a time, so their seq
	/// numbers arrive in order; m_seq advances after each reply. InputTextAfter seals the request
	/// and asks the server to seal its reply with key_dec, which OutputTextAfter checks. When the
	/// gateway cannot be reached, a popup asks whether to send again; giving up calls delCancel if
	/// the caller gave one, else marks the retry as failed for CheckRetryFail, and func gets null.
	/// </summary>
	private IEnumerator SendSeqAfter(JSONObject jreq, DelegateSendSeqAfter func, DelegatePacketCancel delCancel = null)
	{
		while (m_sending)
			yield return null;
		m_sending = true;
		m_retry_fail = false;

		string api = jreq["api"].safeStr;
		int key_dec = UnityEngine.Random.Range(10, 100);
		string post_text = null;
		yield return StartCoroutine(InputTextAfter(jreq, key_dec, (text) => { post_text = text; }));
		byte[] post = PhpManagerUtil.StringToBytes(post_text);

		string webres = null;
		while (true)
		{
			WWW web = new WWW(m_gateway4_url, post);
			yield return StartCoroutine(SendSeqPopupRetryAfter(api, web, 30f, () => { }));
			if (web.isDone && web.error == null)
			{
				yield return StartCoroutine(OutputTextAfter(web.text, key_dec, (text) => { webres = text; }));
				if (webres != null)
					m_seq++;
				break;
			}
			if (D.L) Debug.LogError("SendSeqAfter fail: api=" + api + ", err=" + web.error);

			// The popup must take input, so the caller's loading and input locks are lifted while
			// it shows and put back afterwards.
			int loading_count = PluginManager.Instance.GetLoadingCount();
			int ui_lock_count = UIManager.GetLockInputCount();
			for (int i = 0; i < loading_count; i++)
				PluginManager.Instance.HideLoading();
			for (int i = 0; i < ui_lock_count; i++)
				UIManager.SafeUnlockInput();
			int answer = 0;
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_textContents.LocalizedText = "#Error_ResFail";
			popup.m_delegateCommand = (PopupCamera p, bool yes) =>
			{
				p.Hide();
				answer = yes ? 1 : 2;
			};
			popup.Show();
			while (answer == 0)
				yield return null;
			for (int i = 0; i < loading_count; i++)
				PluginManager.Instance.ShowLoading();
			for (int i = 0; i < ui_lock_count; i++)
				UIManager.SafeLockInput();
			if (answer == 2)
			{
				if (delCancel != null)
					delCancel();
				else
					m_retry_fail = true;
				break;
			}
		}
		m_sending = false;
		func(webres);
	}

	/// <summary>
	/// True when the player gave up resending the last request.
	/// </summary>
	private bool CheckRetryFail()
	{
		return m_retry_fail;
	}

	/// <summary>
	/// After a given-up request the client state can no longer be trusted, so the game goes back
	/// to the first scene.
	/// </summary>
	private IEnumerator CheckRetryFailAfter()
	{
		m_retry_fail = false;
		yield return null;
		ResFailAndGoFirst();
	}

	/// <summary>
	/// The server's "lifetime": after that many seconds the session ends and the game goes back to
	/// the first scene. Only one wait runs at a time.
	/// </summary>
	private IEnumerator DoLifeTimeAfter(double time)
	{
		if (bLifeTime)
			yield break;
		bLifeTime = true;
		yield return new WaitForSeconds((float)time);
		bLifeTime = false;
		ResFailAndGoFirst();
	}

	/// <summary>
	/// Asks the server to add to the guild battle update its result ("result_info") and the map
	/// records ("map_record_list").
	/// </summary>
	private void SetGuildBattleUpdateFlag(JSONObject jreq, bool bResult, bool bMapRecord)
	{
		jreq.SetField("use_guildbattle_result", bResult);
		jreq.SetField("use_guildbattle_map_record", bMapRecord);
	}
}

/*
 * Applies a server response to the local player state and runs the client side of the gateway
 * exchange. ProcResponseAfter merges a parsed response into UserInfo, GuildInfo and
 * TargetFishInfo, shows any server notices and runs server commands. For session and timeout codes
 * it shows a popup and sends the game back to the first scene; otherwise it calls the
 * continuation. SendSimpleRequestAfter frames and transforms a request with PacketV4_Encrypt,
 * posts it, then reverses the reply with PacketV4_Decrypt and checks its MD5 before passing on the
 * "data" object. SendSimple first probes two gateways through CheckAllURLAfter, which picks the
 * URL to use.
 */
using System;
using System.Collections;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Runs as a coroutine. The state updates inside the IsReturnFail check apply only to
	/// successful responses, but buff lists and server commands below are processed either way.
	/// func is always called once on every path: at once, or after the error popup is dismissed.
	/// </summary>
	private IEnumerator ProcResponseAfter<T>(T res, JSONObject jres, PopupDelegateAction func) where T : BProtocolBase
	{
		if (!res.IsReturnFail)
		{
			// Each entry creates the item if its uid is unknown, or else overwrites id, count,
			// attr and upgrade on the existing item. Entries with uid 0 are only logged and
			// skipped.
			foreach (JSONObject jitem in safeList(jres["reward_item_list"]))
			{
				long uid = jitem["uid"].safeLong;
				if (uid == 0L)
				{
					if (D.L)
					{
						Debug.LogError("reward_item: " + jitem.ToString());
					}
				}
				else
				{
					string id = jitem["id"].safeStr;
					int count = jitem["count"].safeInt;
					string attr = jitem["attr"].safeStr;
					int upgrade = jitem["upgrade"].safeInt;
					FishingItem item = UserInfo.Instance.GetItem(uid);
					if (item == null)
					{
						item = new FishingItem();
						item.m_nItemUID = uid;
						item.m_strItemID = id;
						item.m_iCount = count;
						item.m_strAttr = attr;
						item.m_iUpgrade = upgrade;
						UserInfo.Instance.AddItem(item);
					}
					else
					{
						item.m_strItemID = id;
						item.m_iCount = count;
						item.m_strAttr = attr;
						item.m_iUpgrade = upgrade;
					}
				}
			}
			if (jres.IsExists("user_status_value"))
			{
				JSONObject juser_status_value = jres["user_status_value"];
				TargetFishInfo.m_statusUser = new Season2StatusUser
				{
					m_fCriticalChance = juser_status_value["critical_chance"].safeFloat,
					m_fCriticalDamage = juser_status_value["critical_damage"].safeFloat,
					m_fHitRate = juser_status_value["hit_rate"].safeFloat,
					m_fStamina = juser_status_value["stamina"].safeFloat
				};
			}
			if (jres.IsExists("fish_status_value"))
			{
				JSONObject jfish_status_value = jres["fish_status_value"];
				TargetFishInfo.m_statusFish = new Season2StatusFish
				{
					m_fAttack = jfish_status_value["attack"].safeFloat,
					m_fCriticalDodge = jfish_status_value["critical_dodge"].safeFloat,
					m_fDefense = jfish_status_value["defense"].safeFloat,
					m_fDodge = jfish_status_value["dodge"].safeFloat
				};
			}
			if (jres.IsExists("user_booster_value"))
			{
				JSONObject juser_booster_value = jres["user_booster_value"];
				TargetFishInfo.m_statusBooster = new Season2StatusBooster
				{
					m_fDamage = juser_booster_value["dmg"].safeFloat,
					m_fStun = juser_booster_value["stun"].safeFloat,
					m_fStunDamage = juser_booster_value["stun_dmg"].safeFloat,
					m_fNamedDamage = juser_booster_value["named"].safeFloat,
					m_fFixedDamage = juser_booster_value["fixed_dmg"].safeFloat,
					m_fCriticalChance = juser_booster_value["critical_chance"].safeFloat,
					m_fCriticalDamage = juser_booster_value["critical_damage"].safeFloat,
					m_fHitRate = juser_booster_value["hit_rate"].safeFloat,
					m_fStamina = juser_booster_value["stamina"].safeFloat
				};
			}
			// The "action" field picks the case. "update" creates a missing item, removes an
			// existing one whose count is 0 or less, or else updates it. "delete" removes the item
			// only if it exists. Any other action is ignored.
			foreach (JSONObject jitem in safeList(jres["update_item_list"]))
			{
				long uid = jitem["uid"].safeLong;
				if (uid == 0L)
				{
					if (D.L)
					{
						Debug.LogError("reward_item: " + jitem.ToString());
					}
				}
				else
				{
					string id = jitem["id"].safeStr;
					int count = jitem["count"].safeInt;
					string attr = jitem["attr"].safeStr;
					int upgrade = jitem["upgrade"].safeInt;
					string action = jitem["action"].safeStr;
					FishingItem item = UserInfo.Instance.GetItem(uid);
					if (action == "update")
					{
						if (item == null)
						{
							if (D.L)
							{
								Debug.LogError("item null. uid=" + uid);
							}
							item = new FishingItem();
							item.m_nItemUID = uid;
							item.m_strItemID = id;
							item.m_iCount = count;
							item.m_strAttr = attr;
							item.m_iUpgrade = upgrade;
							UserInfo.Instance.AddItem(item);
						}
						else
						{
							if (D.L)
							{
								Debug.LogError("item !null uid=" + uid + ",id=" + id + ", count=" + count);
							}
							if (count <= 0)
							{
								UserInfo.Instance.RemoveItem(uid);
							}
							else
							{
								item.m_strItemID = id;
								item.m_iCount = count;
								item.m_strAttr = attr;
								item.m_iUpgrade = upgrade;
								UserInfo.Instance.UpdateItem(item);
							}
						}
					}
					else if (action == "delete" && item != null)
					{
						UserInfo.Instance.RemoveItem(uid);
					}
				}
			}
			// A single instance is refilled with each socket entry before it is handed to
			// ChangeUserPearlItem.
			EquipSocketItemInfo equipSocketItem = new EquipSocketItemInfo();
			foreach (JSONObject jreupgrade in safeList(jres["updated_socket_list"]))
			{
				foreach (JSONObject jitem in safeList(jreupgrade["socket_item_data"]))
				{
					equipSocketItem.m_nTargetItemUID = jitem["target_item_uid"].safeLong;
					equipSocketItem.m_nSocketItemUID = jitem["socket_item_uid"].safeLong;
					equipSocketItem.m_strItemID = jitem["item_id"].safeStr;
					equipSocketItem.m_strAttr = jitem["attribute"].safeStr;
					equipSocketItem.m_iCount = jitem["count"].safeInt;
					equipSocketItem.m_iGrade = jitem["grade"].safeInt;
					equipSocketItem.m_iExp = jitem["exp"].safeInt;
					UserInfo.ChangeUserPearlItem(equipSocketItem);
				}
			}
			// This runs after the reward and update lists, so items they just added can already be
			// found here. Extras for uids that are still unknown are only logged.
			if (jres.IsExists("item_extra_list"))
			{
				foreach (JSONObject jitem in safeList(jres["item_extra_list"]))
				{
					long item_uid = jitem["item_uid"].safeLong;
					FishingItem item = UserInfo.Instance.GetItem(item_uid);
					if (item == null)
					{
						if (D.L)
						{
							Debug.LogError("There's no item. UID=" + item_uid);
						}
					}
					else
					{
						item.m_bLock = jitem["lock"].safeBool;
						item.m_iEvoGrade = jitem["evo_grade"].safeInt;
						item.m_iFailCount = jitem["fail_count"].safeInt;
					}
				}
			}
			foreach (JSONObject jitem in safeList(jres["append_event_list"]))
			{
				string event_id = jitem["id"].safeStr;
				string event_val = jitem["val"].safeStr;
				UserInfo.Instance.AppendEvent(event_id, event_val);
			}
			foreach (JSONObject jitem in safeList(jres["update_mercury_event_list"]))
			{
				string category = jitem["category"].safeStr;
				UserInfo.AddMercuryEvent(category);
			}
			if (jres.IsExists("common_data"))
			{
				JSONObject jcommon = jres["common_data"];
				if (jcommon.IsExists("notice"))
				{
					JSONObject jnotice = jcommon["notice"];
					string title = jnotice["title"].safeStr;
					string msg = jnotice["msg"].safeStr;
					string btn = jnotice["btn"].safeStr;
					// An empty button label falls back to a localization key.
					if (btn == string.Empty)
					{
						btn = "#Error_Done";
					}
					PopupCamera popup = PopupCamera.Instantiate();
					popup.m_textContents.LocalizedText = msg;
					popup.m_buttonYes.LocalizedText = btn;
					// With no title, the whole head section is hidden rather than shown empty. The
					// No button is always hidden, leaving a single confirm button that just closes
					// the popup.
					if (title.Length > 0)
					{
						popup.m_textTitle.LocalizedText = title;
					}
					else
					{
						UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
					}
					UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
					popup.m_delegateHide = new PopupCamera.DelegateHide(sender => { });
					popup.m_delegateCommand = new PopupCamera.DelegateCommand((sender, yes) =>
					{
						popup.Hide();
					});
					popup.Show();
				}
				if (jcommon.IsExists("notice_ttf"))
				{
					JSONObject jnotice = jcommon["notice_ttf"];
					string title = jnotice["title"].safeStr;
					string msg = jnotice["msg"].safeStr;
					string btn = jnotice["btn"].safeStr;
					if (btn == string.Empty)
					{
						btn = "#Error_Done";
					}
					PopupTTFCamera.Show(title, msg, btn, new PopupDelegateReturnBool(ok => { }));
				}
				if (jcommon.IsExists("notice_img"))
				{
					JSONObject jnotice = jcommon["notice_img"];
					string title = jnotice["title"].safeStr;
					string url = jnotice["url"].safeStr;
					string btn = jnotice["btn"].safeStr;
					if (btn == string.Empty)
					{
						btn = "#Error_Done";
					}
					PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
					popup.m_delegateCommand = new PopupNoticeCamera.DelegateCommand((sender, yes) =>
					{
						popup.Hide();
					});
					popup.m_delegateCheckBox = new PopupNoticeCamera.DelegateCheckBox((sender, check) => { });
					popup.m_textContents.Text = string.Empty;
					if (title.Length > 0)
					{
						popup.m_textTitle.LocalizedText = title;
					}
					else
					{
						UnityUtil.SetLayerRecursively(popup.m_textTitle.transform.parent, UnityLayer.Hide);
					}
					// The checkbox row is hidden, and the Yes button gets a local x of 0 so it
					// sits on the center line.
					UnityUtil.SetLayerRecursively(popup.m_objCheckBox.transform.parent, UnityLayer.Hide);
					popup.m_buttonYes.LocalizedText = btn;
					Vector3 pos = popup.m_buttonYes.transform.localPosition;
					pos.x = 0f;
					popup.m_buttonYes.transform.localPosition = pos;
					popup.Show(url);
				}
				if (jcommon.IsExists("lifetime"))
				{
					JSONObject jlifetime = jcommon["lifetime"];
					double time = jlifetime.safeDouble;
					StartCoroutine(DoLifeTimeAfter(time));
				}
				if (jcommon.IsExists("mail_exists"))
				{
					UserInfo.IsMailExists = jcommon["mail_exists"].safeBool;
				}
			}
			if (jres.IsExists("guild_point"))
			{
				UserInfo.Data.m_iGuildPoint = jres["guild_point"].safeInt;
			}
			if (jres.IsExists("guild_update_tick"))
			{
				GuildInfo.ServerUpdateTick = jres["guild_update_tick"].safeLong;
			}
			if (jres.IsExists("normal_evo_drug"))
			{
				UserInfo.Data.m_iEvoDrugNormal = jres["normal_evo_drug"].safeInt;
			}
			if (jres.IsExists("premium_evo_drug"))
			{
				UserInfo.Data.m_iEvoDrugPremium = jres["premium_evo_drug"].safeInt;
			}
			if (jres.IsExists("icon_bought") && GuildInfo.Data != null)
			{
				GuildInfo.Data.m_listIconBought.Clear();
				foreach (JSONObject jIcon in safeList(jres["icon_bought"]))
				{
					FishingString str = new FishingString();
					str.m_str = jIcon.safeStr;
					GuildInfo.Data.m_listIconBought.Add(str);
				}
			}
		}
		// Buff list and server commands are applied even when the response failed. cmd_list is
		// read through .list directly, not through safeList. After all commands run, the TTF
		// notice step is called with 1f.
		if (jres.IsExists("user_buff_list"))
		{
			UserInfo.SetUserBuffList(jres["user_buff_list"]);
		}
		if (jres.IsExists("cmd_list"))
		{
			foreach (JSONObject jcommand in jres["cmd_list"].list)
			{
				ProcServerCommand(jcommand);
			}
			ProcServerCommandNoticeTTF(1f);
		}
		// In the first scene no error popup is shown; the caller continues straight away.
		if (UnityScene.IsInFirst)
		{
			func();
			yield break;
		}
		string error_key = null;
		// Only these five codes lead to the popup-and-restart path; both 250 and 251 use the
		// timeout message. Any other code continues normally.
		int code = res.ReturnCode();
		if (code == 240)
		{
			error_key = "#FirstScene_Notice_DuplicateLogin";
		}
		else if (code == 241)
		{
			error_key = "#FirstScene_Notice_SessionExpire";
		}
		else if (code == 250)
		{
			error_key = "#FirstScene_Notice_TimeOut";
		}
		else if (code == 251)
		{
			error_key = "#FirstScene_Notice_TimeOut";
		}
		else if (code == 201)
		{
			error_key = "#ErrorMsg_201";
		}
		else
		{
			func();
			yield break;
		}
		if (D.L)
		{
			Debug.LogError("code=" + code + ", error=" + error_key);
		}
		// The loading indicator and input locks are nested counters. They are wound fully down so
		// the popup can be seen and tapped, then wound back up by the same counts in the popup
		// callback. This keeps later paired Hide and Unlock calls balanced.
		int loading_count = PluginManager.Instance.GetLoadingCount();
		int ui_lock_count = UIManager.GetLockInputCount();
		if (D.L)
		{
			Debug.LogError("ProcResponseAfter fail, code=" + code + ", key=" + error_key + ", loading_count=" + loading_count + ", ui_lock_count=" + ui_lock_count);
		}
		for (int i = 0; i < loading_count; i++)
		{
			PluginManager.Instance.HideLoading();
		}
		for (int i = 0; i < ui_lock_count; i++)
		{
			UIManager.SafeUnlockInput();
		}
		PopupCamera.ShowHighPriority(error_key, new PopupDelegateAction(() =>
		{
			for (int n = 0; n < loading_count; n++)
			{
				PluginManager.Instance.ShowLoading();
			}
			for (int n = 0; n < ui_lock_count; n++)
			{
				UIManager.SafeLockInput();
			}
			// ResFailAndGoFirst only starts a coroutine that waits three frames, so func runs
			// before the scene change.
			ResFailAndGoFirst();
			func();
		}));
	}

	private void ResFailAndGoFirst()
	{
		if (D.L)
		{
			Debug.LogError("ResFailAndGoFirst");
		}
		StartCoroutine(ResFailAndGoFirstAfter());
	}

	/// <summary>
	/// Waits three frames before calling UnityScene.GoFirst, so work already queued in this frame
	/// and the next ones can finish first.
	/// </summary>
	private IEnumerator ResFailAndGoFirstAfter()
	{
		if (D.L)
		{
			Debug.LogError("ResFailAndGoFirstAfter");
		}
		yield return null;
		yield return null;
		yield return null;
		UnityScene.GoFirst();
	}

	public void CacheClearAfterLogin()
	{
	}

	/// <summary>
	/// Holds the response back for "waiting_delay" seconds. It uses realtimeSinceStartup, so
	/// Time.timeScale does not affect the wait. A missing, zero or negative delay ends at once.
	/// </summary>
	private IEnumerator ProcWaitingAfter(JSONObject jres)
	{
		float delay = jres["waiting_delay"].safeFloat;
		if (delay > 0f)
		{
			float now = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - now < delay)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// XORs bin in place with enc repeated as a key: with bin length 5 and enc length 2, the key
	/// indices are 0,1,0,1,0. When b is true it first waits one frame. An empty key is logged and
	/// bin is left unchanged.
	/// </summary>
	private IEnumerator ByteXOR(byte[] bin, byte[] enc, bool b)
	{
		if (b)
		{
			yield return null;
		}
		if (enc.Length <= 0)
		{
			if (D.L)
			{
				Debug.LogError("enc len fail, len=" + enc.Length);
			}
			yield break;
		}
		for (int i = 0; i < bin.Length; i++)
		{
			int enc_i = i % enc.Length;
			bin[i] = (byte)(bin[i] ^ enc[enc_i]);
		}
	}

	/// <summary>
	/// Even source positions fill dest from the front and odd ones from the back. For example,
	/// [a,b,c,d,e] becomes [a,c,e,d,b]. dest must be at least as long as src.
	/// </summary>
	private IEnumerator ByteShuffleEncode(byte[] dest, byte[] src, bool b)
	{
		if (b)
		{
			yield return null;
		}
		int dest_i = 0;
		int dest_i_inv = src.Length - 1;
		for (int i = 0; i < src.Length; i++)
		{
			if (i % 2 == 0)
			{
				dest[dest_i] = src[i];
				dest_i++;
			}
			else
			{
				dest[dest_i_inv] = src[i];
				dest_i_inv--;
			}
		}
	}

	/// <summary>
	/// Inverse of ByteShuffleEncode. Even output positions read src from the front and odd ones
	/// from the back, so [a,c,e,d,b] gives back [a,b,c,d,e].
	/// </summary>
	private IEnumerator ByteShuffleDecode(byte[] dest, byte[] src, bool b)
	{
		if (b)
		{
			yield return null;
		}
		int dest_i = 0;
		int dest_i_inv = src.Length - 1;
		for (int i = 0; i < src.Length; i++)
		{
			if (i % 2 == 0)
			{
				dest[i] = src[dest_i];
				dest_i++;
			}
			else
			{
				dest[i] = src[dest_i_inv];
				dest_i_inv--;
			}
		}
	}

	/// <summary>
	/// Has no bounds check: dest must have room for dest_start + src.Length bytes, or the write
	/// throws.
	/// </summary>
	private void ByteCopy(byte[] dest, int dest_start, byte[] src)
	{
		int dest_i = dest_start;
		for (int src_i = 0; src_i < src.Length; src_i++)
		{
			dest[dest_i] = src[src_i];
			dest_i++;
		}
	}

	/// <summary>
	/// Returns an empty array instead of throwing when the range does not fit. For example, with
	/// length 10, start 8 and size 4 the end would be 12, so the result is empty.
	/// </summary>
	private byte[] ByteSplit(byte[] src, int start, int size)
	{
		if (src.Length <= start)
		{
			if (D.L)
			{
				Debug.LogError("ByteSplit start over #1, len=" + src.Length + ", start=" + start);
			}
			return new byte[0];
		}
		int max_size = start + size;
		if (src.Length < start + size)
		{
			if (D.L)
			{
				Debug.LogError("ByteSplit start over #2, len=" + src.Length + ", max_sizee=" + max_size);
			}
			return new byte[0];
		}
		byte[] result = new byte[size];
		for (int i = 0; i < size; i++)
		{
			result[i] = src[start + i];
		}
		return result;
	}

	private IEnumerator SendSimpleRequestAfter(JSONObject jreq, DelegateResponseSimple func)
	{
		// Drops the last five characters and lowercases the rest, so a scene named "TitleScene" is
		// sent as "title". Names of five characters or fewer are not sent.
		if (UnityScene.CurrentSceneName != null && UnityScene.CurrentSceneName.Length > 5)
		{
			string scene = UnityScene.CurrentSceneName;
			scene = scene.Substring(0, scene.Length - 5).ToLower();
			jreq.SetField("scene", scene);
		}
		// The "first_data" api switches the header tag in PacketV4_Encrypt; it is also passed on
		// to PacketV4_Decrypt.
		bool is_first = jreq["api"].safeStr == "first_data";
		bool is_simple = true;
		int rand_val = RandVal(is_simple);
		string url = m_gateway4_url;
		string jreq_text = jreq.ToString();
		byte[] bin_req = PhpManagerUtil.StringToBytes(jreq_text);
		byte[] post = null;
		yield return StartCoroutine(PacketV4_Encrypt(bin_req, rand_val, is_simple, is_first, null, new PhpDelegateBin(ret =>
		{
			post = ret;
		})));
		WWW web = new WWW(url, post);
		yield return web;
		// A transport error ends the request with func(null). The same happens below for any code
		// other than 100.
		if (web.error != null)
		{
			if (D.L)
			{
				string api = jreq["api"].safeStr;
				if (D.L)
				{
					Debug.LogError("SendSimpleFail: " + api + "\nerr=" + web.error + "\nreq=" + MakeShortLog(jreq_text) + "\n\n");
				}
			}
			func(null);
			yield break;
		}
		int res_code = -1;
		string res_text = string.Empty;
		// The callback sets res_text only when the reply has a header line "code,md5" and a body
		// line whose MD5 matches. On any check failure res_text stays empty.
		yield return StartCoroutine(PacketV4_Decrypt(web.text, rand_val, true, is_first, null, new PhpDelegateBin(ret =>
		{
			string text = PhpManagerUtil.BytesToStringSafe(ret);
			string[] lines = text.Split(new char[] { '\n' });
			if (lines.Length < 2)
			{
				if (D.L)
				{
					Debug.LogError("GATEWAY4 dcrypt (simple) fail #1, len=" + text.Length + ", text=" + MakeShortLog(text));
				}
				return;
			}
			string[] header = lines[0].Split(new char[] { ',' });
			if (header.Length < 1)
			{
				if (D.L)
				{
					Debug.LogError("GATEWAY4 dcrypt (simple) fail #1, text==" + lines[0]);
				}
				return;
			}
			int.TryParse(header[0], out res_code);
			string md5 = PhpManagerUtil.MakeMD5(lines[1]);
			if (header.Length < 2)
			{
				if (D.L)
				{
					Debug.LogError("GATEWAY4 dcrypt (game) fail #3, header=" + lines[0]);
				}
				return;
			}
			if (header[1] != md5)
			{
				if (D.L)
				{
					Debug.LogError("GATEWAY4 dcrypt (game) fail #4, header=" + header[1] + " != " + md5);
				}
				return;
			}
			res_text = lines[1];
		})));
		// Only the "data" object is handed on, after the optional waiting delay from
		// ProcWaitingAfter.
		JSONObject jres = new JSONObject(res_text);
		int code = jres["code"].safeInt;
		if (code != 100)
		{
			if (D.L)
			{
				string api = jreq["api"].safeStr;
				string msg = jres["message"].safeStr;
				if (D.L)
				{
					Debug.LogError("SendSimpleFail: " + api + "\nerr=(" + code + ")" + msg + "\nreq=" + MakeShortLog(jreq_text) + "\n\n");
				}
			}
			func(null);
			yield break;
		}
		if (D.L)
		{
			Debug.Log("req=" + MakeShortLog(jreq_text) + "\n\nres=" + MakeShortLog(res_text) + "\n\n");
		}
		jres = jres["data"];
		yield return StartCoroutine(ProcWaitingAfter(jres));
		func(jres);
	}

	/// <summary>
	/// Transforms bin in place, so the caller's array is changed. The MD5 is taken from the
	/// plaintext before the loop, so the header carries the hash of the unchanged request. Each
	/// output byte feeds the table index of the next. For example, if the output at i=0 is 7 and
	/// rand_val is 5, then index 1 uses (1+7+5) % TABLE.Length.
	/// </summary>
	private IEnumerator PacketV4_Encrypt(byte[] bin, int rand_val, bool is_simple, bool is_first, byte[] dynamic_enc_table, PhpDelegateBin func)
	{
		yield return null;
		byte[] TABLE = null;
		if (is_simple)
		{
			TABLE = new byte[] { 0x00 };
		}
		else
		{
			TABLE = dynamic_enc_table;
		}
		string md5 = PhpManagerUtil.MakeMD5(bin);
		int prev_val = 0;
		for (int i = 0; i < bin.Length; i++)
		{
			prev_val = bin[i] ^ TABLE[(i + prev_val + rand_val) % TABLE.Length];
			bin[i] = (byte)prev_val;
		}
		yield return null;
		// The header is one line holding rand_val, then one comma-separated line. That line is a
		// tag and the MD5 in simple mode, DUID and the MD5 for a first request, or USER_UID,
		// USER_DID and the MD5 otherwise. The header stays untransformed, and the whole packet is
		// Base64 text.
		string header = string.Empty + rand_val + "\n";
		if (is_simple)
		{
			if (is_first)
			{
				header = header + "A," + md5 + "\n";
			}
			else
			{
				header = header + "B," + md5 + "\n";
			}
		}
		else
		{
			if (is_first)
			{
				header = header + DUID + "," + md5 + "\n";
			}
			else
			{
				header = header + USER_UID + "," + USER_DID + "," + md5 + "\n";
			}
		}
		byte[] bin_header = PhpManagerUtil.StringToBytes(header);
		byte[] bin_2 = new byte[bin_header.Length + bin.Length];
		int p = 0;
		for (int i = 0; i < bin_header.Length; i++)
		{
			bin_2[p++] = bin_header[i];
		}
		for (int i = 0; i < bin.Length; i++)
		{
			bin_2[p++] = bin[i];
		}
		string base64_str = PhpManagerUtil.BytesToBase64(bin_2);
		byte[] bin_3 = PhpManagerUtil.StringToBytes(base64_str);
		func(bin_3);
	}

	/// <summary>
	/// Bytes up to and including the first line feed are left as they are. The rest is reversed
	/// with the same chain as PacketV4_Encrypt. If there is no line feed, nothing is transformed.
	/// The whole buffer, header included, is passed to func.
	/// </summary>
	private IEnumerator PacketV4_Decrypt(string res_text, int rand_val, bool is_simple, bool is_first, byte[] dynamic_enc_table, PhpDelegateBin func)
	{
		yield return null;
		byte[] TABLE = null;
		if (is_simple)
		{
			TABLE = new byte[] { 0x00 };
		}
		else
		{
			TABLE = dynamic_enc_table;
		}
		byte[] bin = PhpManagerUtil.Base64ToByte(res_text);
		int pos_begin_res = -1;
		for (int i = 0; i < bin.Length; i++)
		{
			if (bin[i] != CHAR_LINE_FEED)
			{
				continue;
			}
			pos_begin_res = i + 1;
			break;
		}
		if (pos_begin_res < 0)
		{
			pos_begin_res = bin.Length;
		}
		int pos_res_len = bin.Length - pos_begin_res;
		int prev_val = 0;
		for (int i = 0; i < pos_res_len; i++)
		{
			int real_val = bin[i + pos_begin_res] ^ TABLE[(i + prev_val + rand_val) % TABLE.Length];
			// prev_val must take the received byte before it is overwritten. This matches the
			// encrypt side, which chains on output bytes.
			prev_val = bin[i + pos_begin_res];
			bin[i + pos_begin_res] = (byte)real_val;
		}
		func(bin);
	}

	private void CheckURL(PopupDelegateAction func)
	{
		StartCoroutine(CheckAllURLAfter(func));
	}

	/// <summary>
	/// Probes both gateways at once and waits until both callbacks have fired. Because url_1 is
	/// checked last, it wins when both succeed; url_2 is used only when url_1 fails. If both fail,
	/// url_1 is still chosen and both errors are recorded in the result.
	/// </summary>
	private IEnumerator CheckAllURLAfter(PopupDelegateAction func)
	{
		bool wait_1 = true;
		bool wait_2 = true;
		string url_1 = null;
		string url_2 = null;
		string err_1 = null;
		string err_2 = null;
		float delay_1 = 0f;
		float delay_2 = 0f;
		url_1 = GatewaySetting("http://gateway1.example/fs_html/gateway.php");
		StartCoroutine(CheckURLAfter(url_1, new DelegateCheckUrl((err, delay) =>
		{
			wait_1 = false;
			err_1 = err;
			delay_1 = delay;
		})));
		url_2 = GatewaySetting("http://gateway2.example/fs_html/gateway.php");
		StartCoroutine(CheckURLAfter(url_2, new DelegateCheckUrl((err, delay) =>
		{
			wait_2 = false;
			err_2 = err;
			delay_2 = delay;
		})));
		while (wait_1 || wait_2)
		{
			yield return null;
		}
		WebConnectionCheckResult result = new WebConnectionCheckResult();
		result.success_url = url_1;
		result.delay_2 = delay_2;
		if (err_2 == null)
		{
			result.success_url = url_2;
		}
		else
		{
			result.fail_url_2 = url_2;
			result.fail_err_2 = err_2;
		}
		result.delay_1 = delay_1;
		if (err_1 == null)
		{
			result.success_url = url_1;
		}
		else
		{
			result.fail_url_1 = url_1;
			result.fail_err_1 = err_1;
		}
		SetGatewayURL(result.success_url);
		m_web_conn_check_result = result;
		func();
	}

	/// <summary>
	/// Requests check.php on the HTTPS form of the gateway URL. It ends on completion, on an error,
	/// or after more than 30 seconds. delay is updated only while the request is pending, so a
	/// request finishing on the first frame reports 0.
	/// </summary>
	private IEnumerator CheckURLAfter(string url, DelegateCheckUrl func)
	{
		string err = null;
		float delay = 0f;
		string url_2 = MakeHttps(url).Replace("gateway.php", "check.php");
		WWW web = new WWW(url_2);
		float start = Time.realtimeSinceStartup;
		while (true)
		{
			yield return null;
			if (web.isDone)
			{
				if (web.error == null)
				{
					err = null;
					break;
				}
				err = "error1=" + web.error;
				break;
			}
			if (web.error != null)
			{
				err = "error2=" + web.error;
				break;
			}
			delay = Time.realtimeSinceStartup - start;
			if (delay > 30f)
			{
				err = "timeout";
				break;
			}
		}
		func(err, delay);
	}

	public void AppQuit()
	{
		if (D.L)
		{
			Debug.LogError("AppQuit");
		}
		StartCoroutine(AppQuitAfter());
	}

	/// <summary>
	/// Waits one second before Application.Quit. If the app is still running a second later, as in
	/// the Unity Editor where Quit is ignored, it returns to the first scene.
	/// </summary>
	private IEnumerator AppQuitAfter()
	{
		yield return new WaitForSeconds(1f);
		if (D.L)
		{
			Debug.LogError("AppQuitAfter 1");
		}
		Application.Quit();
		yield return new WaitForSeconds(1f);
		if (D.L)
		{
			Debug.LogError("AppQuitAfter 3");
		}
		UnityScene.GoFirst();
	}

	/// <summary>
	/// Clears the dynamic table and the stored identifiers before the first-data request. The
	/// request is sent only after CheckURL has chosen a gateway.
	/// </summary>
	public void SendSimple(SReqFirstData req, SReqFirstData.ResFunc func)
	{
		DYNAMIC_ENC_TABLE = null;
		DUID = null;
		USER_UID = null;
		USER_DID = null;
		CheckURL(new PopupDelegateAction(() =>
		{
			StartCoroutine(SendSReqFirstDataAfter(req, func));
		}));
	}
}

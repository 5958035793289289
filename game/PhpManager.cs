/*
 * Keeps one persistent PhpManager game object that prepares request text and checks response text
 * for the game server. Outgoing JSON gets shared session fields, a language code and a key number
 * before it is encrypted and handed to a callback. Incoming text or bytes are XOR-decoded, and the
 * result is accepted only if its MD5 matches the digest that came with it and, for text, only if
 * it echoes the request's key number. The coroutines yield between stages to spread work across
 * frames, and every failure path reports null or an empty string through the same callback.
 * Smaller helpers handle URLs, a client ID file, compressed file decoding and packing user state
 * and quests into requests.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

partial class PhpManager : MonoBehaviour
{

    /// <summary>
    /// Prefix for ADBLOON_URL. While it is empty, that URL is just the bare file name.
    /// </summary>
    public static    string                     ImageUrl         = string.Empty;
    public const     bool                       USE_ATS          = false;
    private const    int                        CHAR_LINE_FEED   = 10;
    public static    string                     TermsCancelUrl   = MakeHttps("http://terms.portal.example/terms/policy/view/M30");
    public static    string                     HiveMainUrl      = MakeHttps("http://m.portal.example/game/desc/346");
    static           PearlSortOptionData        LastPearlSortOptionData = new PearlSortOptionData();
    /// <summary>
    /// Set only by the Instance getter and cleared only in OnDestroy of the object it created.
    /// </summary>
    private static   PhpManager                 instance         = null;
    /// <summary>
    /// True only on the component the Instance getter created. Start uses it to destroy any other
    /// PhpManager component, such as one placed in a scene.
    /// </summary>
    private          bool                       m_is_instance    = false;
    private          int                        m_init_id        = 0;
    private          int                        m_signature      = 0;
    private          int                        m_seq            = 0;
    /// <summary>
    /// While this is empty, InputTextAfter leaves out the anti-cheat plugin fields.
    /// </summary>
    private          string                     m_seed           = string.Empty;
    private          DateTime                   m_begin_date     = DateTime.Now;
    /// <summary>
    /// Holds the gateway URL with "gateway.php" replaced by "gateway4.php". SetGatewayURL sets it
    /// on the singleton.
    /// </summary>
    private          string                     m_gateway4_url   = null;
    private          byte[]                     DYNAMIC_ENC_TABLE = null;
    private          string                     DUID             = null;
    private          string                     USER_UID         = null;
    private          string                     USER_DID         = null;
    /// <summary>
    /// Digest of the last quest list attached to a request. It starts empty, so the first
    /// SetUserQuestAfter call always attaches the list.
    /// </summary>
    private          string                     m_send_last_quest_md5 = string.Empty;
    public static    FishingResGetMail2         LastResGetMail2  = null;
    private          WebConnectionCheckResult   m_web_conn_check_result = null;
    private          PopupCamera                m_popupConfirm       = null;
    private          string                     m_performance_api = string.Empty;
    private          int                        m_performance_delay  = 0;
    private          bool                       m_retry_fail         = false;
    private          bool                       m_sending            = false;
    private          static   bool               bLifeTime            = false;
    private          Dictionary<string, DelegateServerCommand>  m_dicProcServerCommand = new Dictionary<string, DelegateServerCommand>();
    private          List<JSONObject>            m_listNototiceTTF       = null;

    /// <summary>
    /// Lazily creates the manager on a hidden-layer object that survives scene loads, so every
    /// caller shares one instance and one gateway URL.
    /// </summary>
    public static    PhpManager                 Instance {
        get
        {
            if (instance == null) {
                GameObject go = new GameObject("@PhpManager");
                go.layer = UnityLayer.Hide;
                instance = go.AddComponent<PhpManager>();
                instance.m_is_instance = true;
                // Runs after instance is assigned because SetGatewayURL writes through the static
                // instance rather than this.
                instance.SetGatewayURL(GatewaySetting("http://gateway.game.example/fs_html/gateway.php"));
                DontDestroyOnLoad(go);   
            }
            return instance;
        }
    }
    // The environment variable GAME_GATEWAY_URL points the gateway at another server (this
    // machine's stand-in); without it the code's own address is used.
    private static string GatewaySetting(string url)
    {
        string setting = Environment.GetEnvironmentVariable("GAME_GATEWAY_URL");
        return string.IsNullOrEmpty(setting) ? url : setting;
    }
    /// <summary>
    /// Returns its argument unchanged, so each URL passed through it keeps the scheme it was
    /// written with.
    /// </summary>
    public static string MakeHttps(string url)
    {
        return url;
    }
    public static string GetDomainOnly(string url)
    {
        if (ReferenceEquals(url, null)) {
            return string.Empty;
        }
        int s = url.IndexOf("//");
        if (s < 0) {
            return url;
        }
        s = s + 2;
        int e = url.IndexOf("/", s);
        if (e < 0) {
            return url;
        }
        if (e <= s) {
            return url;
        }
        return url.Substring(s, e-s);
    }
    /// <summary>
    /// Picks the localized banner file name. Any language not listed here falls back to the English
    /// file.
    /// </summary>
    public static string    ADBLOON_FILE  {
        get {
            string net_file = "tex_adballoon_en.jpg";
            if (Localization.IsKO) {
                net_file = "tex_adballoon_ko.jpg";
            } else if (Localization.IsEN) {
                net_file = "tex_adballoon_en.jpg";
            } else if (Localization.IsJP) {
                net_file = "tex_adballoon_jp.jpg";
            } else if (Localization.IsDE) {
                net_file = "tex_adballoon_de.jpg";
            } else if (Localization.IsFR) {
                net_file = "tex_adballoon_fr.jpg";
            } else if (Localization.IsZhHans) {
                net_file = "tex_adballoon_hans.jpg";
            } else if (Localization.IsZhHant) {
                net_file = "tex_adballoon_hant.jpg";
            } else if (Localization.IsRU) {
                net_file = "tex_adballoon_ru.jpg";
            } else if (Localization.IsES) {
                net_file = "tex_adballoon_es.jpg";
            } else if (Localization.IsPR) {
                net_file = "tex_adballoon_pr.jpg";
            } else if (Localization.IsMY) {
                net_file = "tex_adballoon_my.jpg";
            } else if (Localization.IsID) {
                net_file = "tex_adballoon_id.jpg";
            } else if (Localization.IsVN) {
                net_file = "tex_adballoon_vn.jpg";
            } else if (Localization.IsTH) {
                net_file = "tex_adballoon_th.jpg";
            }
            return net_file;
        }
    }
    public static string    ADBLOON_URL  {
        get{
            return ImageUrl + ADBLOON_FILE;
        }
    }
    /// <summary>
    /// Puts the digit "1" (simple) or "2" in front of a random number from 0 to 9999998 and parses
    /// the result. For example, 12345 becomes 112345 or 212345, and the largest result, 29999998,
    /// still fits in an int. The number is not zero-padded, so the prefix digit's place value
    /// varies.
    /// </summary>
    private int RandVal(bool is_simple)
    {
        int rand_val = UnityEngine.Random.Range(0, 9999999);
        string randstr = is_simple ? "1" : "2";
        randstr += rand_val.ToString();
        int.TryParse(randstr, out rand_val);
        return rand_val;
    }
    private string DeviceUID()
    {
        string duid = SystemInfo.deviceUniqueIdentifier;
        return duid;
    }
    public static FishingReqBuyCashItem NewFishingReqBuyCashItem
    {
        get{
            return new FishingReqBuyCashItem();
        }
    }
    public static FishingReqGuildShopBuy NewFishingReqBuyGuildItem
    {
        get {
            return new FishingReqGuildShopBuy();
        }
    }
    /// <summary>
    /// Only the singleton clears the static reference, so destroying a duplicate leaves the live
    /// instance in place.
    /// </summary>
    void OnDestroy()
    {
        if (!m_is_instance) {
            return;
        }
        instance = null;
    }
    void Start()
    {
        if (!m_is_instance) {
            Destroy(gameObject);
            return;
        }
    }
    void Update()
    {
        // Escape closes the top popup when any popup is open and otherwise goes to the scene's own
        // escape handling.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (D.L) Debug.Log("Update: Escape, count=" + PopupCameraManager.StackSize);
            if (PopupCameraManager.StackSize > 0) {
                PopupCameraManager.Escape();
            } else {
                UnityScene.Escape();
            }
        }
    }
    public void Nothing()
    {
    }
    /// <summary>
    /// Goes through Instance, so the manager is created first if it does not exist yet.
    /// </summary>
    public static void CheckMemory()
    {
        Instance.ResFailAndGoFirst();
    }
    /// <summary>
    /// Reads the client ID from cuid.txt in the save directory. When that file is missing, the
    /// older clientuid.txt in the persistent data path is copied there once. Any read error, or
    /// content that is not an int, leads to a new ID being written.
    /// </summary>
    public string GetClientUID()
    {
        string cuid = string.Empty;
        string dir  = UserInfo.MakeSaveDir();
        string pathExistMulti = dir + "/cuid.txt";
        string pathExist      = Application.persistentDataPath + "/clientuid.txt";
        try {
            if (!File.Exists(pathExistMulti)) {
                if (File.Exists(pathExist)) {
                    File.Copy(pathExist, pathExistMulti);
                } else {
                    if (D.L) Debug.LogError("GetClientUID, not exists path_old");
                }
            } else {
                if (D.L) Debug.Log("GetClientUID, exists path_new");
            }
            cuid = File.ReadAllText(pathExistMulti).Trim();
            int test = 0;
            // The ID is returned only when its trimmed text parses as an int. Other text is logged
            // and replaced.
            if (int.TryParse(cuid, out test)) {
                return cuid;
            } else {
                if (D.L) Debug.LogError("cuid parse fail: source=" + cuid);
            }
        } catch (Exception e) {
            if (D.L) Debug.LogError("cuid read fail: " + e.Message);
        }
        try {
            // "10" plus day, second, minute and hour makes ten digits. For example, day 31, second
            // 59, minute 59, hour 23 gives 1031595923, which stays under int.MaxValue and passes
            // the parse check on the next read. If the write fails, this value is still returned
            // but is not stored.
            cuid = "10" + DateTime.Now.ToString("ddssmmHH");
            File.WriteAllText(pathExistMulti, cuid);
            if (D.L) Debug.LogError("cuid write success: " + cuid);
        } catch (Exception e) {
            if (D.L) Debug.LogError("cuid write fail: " + e.Message);
        }
        return cuid;
    }
    public static List<JSONObject> safeList(JSONObject jarr)
    {
        return jarr.list;
    }
    /// <summary>
    /// Reads base64 text from the file and decodes it in a coroutine. If the read fails, func gets
    /// an empty string at once.
    /// </summary>
    public void SimpleDecFile(string path, PopupDelegateString func)
    {
        try {
            if (D.L) Debug.Log("SimpleDecFile: " + path);
            string b64_text = File.ReadAllText(path);
            StartCoroutine(SimpleDecTextAfter(b64_text, func));
        } catch (Exception e) {
            if (D.L) Debug.LogError("SimpleDecFile fail read fail, path=" + path + ", e=" + e.Message);
            func.Invoke(string.Empty);
        }
    }
    private IEnumerator SimpleDecTextAfter(string b64_text, PopupDelegateString func)
    {
        byte[] bin      = null;
        byte[] bin_comp = null;
        int    len      = 0;
        try {
            bin = PhpManagerUtil.Base64ToByte(b64_text);
            if (bin.Length < 4) {
                if (D.L) Debug.Log("SimpleDecTextAfter fail, too short, bin.Length=" + bin.Length);
                func.Invoke(string.Empty);
                yield break;
            }
            // The first four bytes hold the decompressed length in the platform's byte order. The
            // remaining bytes are LZF data.
            len = BitConverter.ToInt32(bin, 0);
            if (len < 5) {
                if (D.L) Debug.LogError("SimpleDecTextAfter fail, too short, len=" + len) ;
                func.Invoke(string.Empty);
                yield break;
            }
            // Rejects a declared length more than ten times the total byte count. For example, 100
            // bytes allow at most 1000.
            if (len > (bin.Length * 10)) {
                if (D.L) Debug.LogError("SimpleDecTextAfter fail, too long, len=" + len + ", bin.Length=" + bin.Length);
                func.Invoke(string.Empty);
                yield break;
            }
            // Copies everything after the four-byte length header into the buffer given to the
            // decompressor.
            bin_comp = new byte[bin.Length-4];
            for(int i_orig = 4; i_orig < bin.Length; ++i_orig) {
                bin_comp[i_orig-4] = bin[i_orig];
            }
        } catch (Exception e) {
            if (D.L) Debug.LogError("LoadChatProhibitedWord fail, b64_text.Lengh=" + b64_text.Length + ", e=" + e.Message);
            func.Invoke(string.Empty);
            yield break;
        }
        // Runs outside the try block, because a coroutine cannot yield return inside a try that
        // has a catch clause.
        bin = PhpManagerUtil.LZFDecompress(bin_comp, len);
        yield return null;
        string text = PhpManagerUtil.BytesToString(bin);
        func.Invoke(text);
    }
    /// <summary>
    /// Adds the shared session fields, then encrypts the JSON text and passes the result to func.
    /// key_dec is stored in the payload so that OutputTextAfter can require the response to echo
    /// it.
    /// </summary>
    private IEnumerator InputTextAfter(JSONObject jreq, int key_dec, PhpDelegateText func)
    {
        // Uses the device's local time, not server time.
        jreq.SetField("date",     DateTime.Now.ToString("yyyyMMddHHmmss"));
        jreq.SetField("seq",      m_seq);
        jreq.SetField("sid",      Hub2Manager.Instance.did);
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("signature",m_signature);
        jreq.SetField("pmv",      20140715);
        try {
            // Anti-cheat plugin values are added only once a seed exists. Any exception from the
            // plugin is logged and the request goes on without them.
            if (m_seed == string.Empty) {
            }else  {
                jreq.SetField("xigncode",  PluginManager.Instance.Xigncode_get());
                jreq.SetField("xigncode2", PluginManager.Instance.Xigncode_get2(m_seed));
            }
        }
        catch(Exception e) {
            if (D.L) Debug.LogError("SendSeqAfter: XIGNCODE fail, " + e.Message);
        }
        yield return null;

        // This list maps fewer languages than ADBLOON_FILE. Languages such as Malay, Indonesian,
        // Vietnamese and Thai fall into the last branch, which logs an error and sends "EN".
        if (Localization.IsKO) {
            jreq.SetField("language", "KO");
        } else if (Localization.IsEN) {
            jreq.SetField("language", "EN");
        } else if (Localization.IsJP) {
            jreq.SetField("language", "JPN");
        } else if (Localization.IsDE) {
            jreq.SetField("language", "GRE");
        } else if (Localization.IsFR) {
            jreq.SetField("language", "FRA");
        } else if (Localization.IsZhHans) {
            jreq.SetField("language", "ZHS");
        } else if (Localization.IsZhHant) {
            jreq.SetField("language", "ZHT");
        } else if (Localization.IsRU) {
            jreq.SetField("language", "UR");
        } else if (Localization.IsES) {
            jreq.SetField("language", "ES");
        } else if (Localization.IsPR) {
            jreq.SetField("language", "PT");
        } else {
            if (D.L) Debug.LogError("PhpManager.BeginWeb: unknown lang=" + Localization.currentLanguage);
            jreq.SetField("language", "EN");
        }

        jreq.SetField("key_dec", key_dec);

        string json     = jreq.ToString();
        string output   = PhpManagerUtil.EncryptTextStr(json);
        func(output);
        yield return null;
    }

    public void WaitDecBin(byte[] bin_enc, DelegateDecBin func)
    {
        StartCoroutine(DecBin(bin_enc, func));
    }
    /// <summary>
    /// Expects a 16-byte MD5 followed by the encoded payload. The minimum of 20 bytes leaves at
    /// least 4 payload bytes. Each path ends with one call to func: null on failure, the decoded
    /// payload on success.
    /// </summary>
    private IEnumerator DecBin(byte[] bin_enc, DelegateDecBin func)
    {
        yield return null;
        if (bin_enc.Length < 20) {
            if (D.L) Debug.LogError("DecBin: bin_enc.Length, " + bin_enc.Length);
            func(null);
            yield break;
        }

        byte[] bin_md5        = new byte[16];
        byte[] bin            = new byte[bin_enc.Length-16];
        byte[] TABLE          = new byte[256]; // placeholder for the secret decode table

        int i = 0, j = 0;
        // Splits the input without changing it. The first 16 bytes go to bin_md5 and the rest go
        // to bin.
        for(j = 0; j < bin_md5.Length; ++j) {
            bin_md5[j] = bin_enc[i];
            i++;
        }
        for(j = 0; j < bin.Length; ++j) {
            bin[j] = bin_enc[i];
            i++;
        }

        yield return null;
        int key_enc = 37;
        j = 0;
        // The table index advances by i plus 37 each step, wrapping at 256: 37, then 75, then 114.
        // The payload is decoded in place.
        for(i = 0; i < bin.Length; ++i) {
            j = (j + i + key_enc) % 256;
            int key = TABLE[j];
            int data= bin[i];
            int ret = data ^ key;
            bin[i] = (byte)ret;
        }

        yield return null;
        // The MD5 is computed over the decoded bytes, so a wrong table or key shows up here as a
        // mismatch.
        byte[] bin_md5_res    = PhpManagerUtil.MakeMD5Bin(bin);
        if (!PhpManagerUtil.CompareBin(bin_md5, bin_md5_res)) {
            if (D.L) Debug.LogError("DecBin: bin_md5 != bin_md5_res, req=" + PhpManagerUtil.BytesToHex(bin_md5) + ", res=" + PhpManagerUtil.BytesToHex(bin_md5_res));
            func(null);
            yield break;
        }

        yield return null;
        func(bin);
    }
    /// <summary>
    /// If the URL does not contain "gateway.php", it is stored unchanged.
    /// </summary>
    private void SetGatewayURL(string url)
    {
        url = MakeHttps(url);
        instance.m_gateway4_url = url.Replace("gateway.php", "gateway4.php");
        if (D.L) Debug.LogError("set url=" + instance.m_gateway4_url);
    }
    /// <summary>
    /// Decodes a response string and passes its JSON text to func, or null if any check fails.
    /// </summary>
    private IEnumerator OutputTextAfter(string web_text, int key_dec, PhpDelegateText func)
    {
        yield return null;

        string json_text;
        // Only the text before the first comma is used. Any later parts are ignored.
        string[] text_raw_list = web_text.Split(',');

        if (text_raw_list.Length < 1) {
            if (D.L) Debug.LogError("DecryptText fail: text_raw_list.Length fail, Length=" + text_raw_list.Length);
            func(null);
            yield break;
        }

        string recv_text = text_raw_list[0];

        // 34 characters is the minimum: 32 for the hex MD5 plus at least two base64 characters.
        if (recv_text.Length < 34) {
            if (D.L) Debug.LogError("DecryptText fail: recv_text.Length fail, Length=" + recv_text.Length);
            func(null);
            yield break;
        }

        string  key_md5  = recv_text.Substring(0, 32);
        string  data64   = recv_text.Substring(32);

        byte[]  bin      = PhpManagerUtil.Base64ToByte(data64);

        int j = 0;
        // Uses the same running-index scheme as DecBin, but the step comes from the request's
        // key_dec and the bytes come from EncryptTable.
        for(int i = 0; i < bin.Length; ++i) {
            j = (j + i + key_dec) % 256;
            int enc = PhpManagerUtil.EncryptTable[j];
            int data= bin[i];
            int ret = data ^ enc;
            bin[i] = (byte)ret;
        }

        string md5      = PhpManagerUtil.MakeMD5(bin);

        // This is an exact string comparison, so the server's digest must use the same letter case
        // as MakeMD5.
        if (!String.Equals(md5, key_md5)) {
            if (D.L) Debug.LogError("DecryptText fail: md5 fail:\n " + key_md5 + " <- server\n " + md5 + " <- local");
            func(null);
            yield break;
        }

        json_text = PhpManagerUtil.BytesToString(bin);

        // For key_dec 37, the decoded text must contain "key_dec":37 with no space after the
        // colon. This rejects a response that does not echo the request's key.
        string key = string.Format("\"key_dec\":{0}", key_dec);
        if (json_text.IndexOf(key) < 0) {
            if (D.L) Debug.LogError("DecryptText fail: not found key="+key+", text=" + json_text);
            func(null);
            yield break;
        }

        func(json_text);
    }
    /// <summary>
    /// Returns the UTF-8-style bytes of the base64-encoded JSON. No encryption is applied here.
    /// </summary>
    private byte[] MakePostData(JSONObject jreq)
    {
        string json     = jreq.ToString();

        if (D.L) {
            Debug.Log(string.Format("{{ \"web_req\" : \"{0:n0}\", \"data\" : {1} }}\n\n", 
                json.Length,
                json));
        }

        string b64      = PhpManagerUtil.StringToBase64(json);

        byte[] bin      = PhpManagerUtil.StringToBytes(b64);

        return bin;
    }
    /// <summary>
    /// Returns false with an empty string when there is no response. Otherwise it passes the text
    /// through unchanged and logs a shortened copy.
    /// </summary>
    private bool EndWeb2(string webres, out string webtext)
    {
        if (webres == null) {
            webtext = string.Empty;
            if (D.L) Debug.LogError("EndWeb2: webres = null\n");
            return false;
        }

        webtext = webres;

        if (D.L) Debug.Log("webres=(" + webtext.Length + ")" + MakeShortLog(webtext));

        return true;
    }
    private void CheckReturn(BProtocolBase req, int code, string msg)
    {

    }

    /// <summary>
    /// Writes the raw equipment UIDs even when an item is not in the inventory, unlike the filtered
    /// equip2 block.
    /// </summary>
    private void SetUserPlayData(JSONObject jreq)
    {
        jreq.SetField("ask_buy_rod_count",   UserInfo.Data.m_iAskBuyRodCnt);
        jreq.SetField("ask_buy_lure_count",  UserInfo.Data.m_iAskBuyLureCnt);
        jreq.SetField("ask_buy_line_count",  UserInfo.Data.m_iAskBuyLineCnt);

        jreq.SetField("equip_rod_uid",       UserInfo.Data.m_equipment.m_nRodUID);
        jreq.SetField("equip_reel_uid",      UserInfo.Data.m_equipment.m_nReelUID);
        jreq.SetField("equip_line_uid",      UserInfo.Data.m_equipment.m_nLineUID);
        jreq.SetField("equip_lure_uid",      UserInfo.Data.m_equipment.m_nLureUID);

        jreq.SetField("equip_booster1_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_1);
        jreq.SetField("equip_booster2_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_2);
        jreq.SetField("equip_booster3_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_3);
        jreq.SetField("equip_booster4_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_4);
        jreq.SetField("equip_booster5_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_5);
        jreq.SetField("equip_booster6_uid",  UserInfo.Data.m_equipment.m_nBoosterUID_6);

        // The total play time is truncated, not rounded, so 125.9 is sent as 125.
        jreq.SetField("play_time",           (int)UserInfo.PlayData.m_fTotalPlayTime);
        jreq.SetField("casting_count",       UserInfo.PlayData.m_iCastingCount);
        jreq.SetField("catch_count",         UserInfo.PlayData.m_iCatchCount);
        jreq.SetField("achieve_9cycle",      UserInfo.PlayData.m_iAchieve9CycleX100);
        jreq.SetField("achieve_15cycle",     UserInfo.PlayData.m_iAchieve15CycleX1000);
        jreq.SetField("achieve_setnameditem",   UserInfo.PlayData.m_bAchieveSetNamedItem);
        jreq.SetField("achieve_setspecialitem", UserInfo.PlayData.m_bAchieveSetSpecialItem);
        jreq.SetField("achieve_setlegenditem",  UserInfo.PlayData.m_bAchieveSetLegendItem);
        jreq.SetField("achieve_powerskill",     UserInfo.PlayData.m_iAchieveActivePowerSkillX1000);
        jreq.SetField("achieve_jerk",           UserInfo.PlayData.m_iAchieveActiveJerkX1000);
        jreq.SetField("achieve_putfishaquarium",UserInfo.PlayData.m_iAchievePutFishAquariumX1000);
        jreq.SetField("achieve_landingfish",    UserInfo.PlayData.m_iAchieveLandingFishX10000);
        jreq.SetField("achieve_landinglv4fish", UserInfo.PlayData.m_iAchieveLandingLv4FishX5000);
        jreq.SetField("achieve_million_g",      UserInfo.PlayData.m_iAchieveMillionG);
    }
    /// <summary>
    /// Attaches quest progress only when its digest differs from the last one attached. Unchanged
    /// progress adds nothing to the request.
    /// </summary>
    private IEnumerator SetUserQuestAfter(JSONObject jreq)
    {
        if (ReferenceEquals(jreq, null)) {
            yield break;
        }

        JSONObject jlist = JSONObject.arr;
        foreach(FishingQuestParam data in UserInfo.Data.m_listQuestParam) {
            // Main quests whose parameter is "c" or empty are left out. Daily quests below are
            // always included.
            if (data.m_strParam == "c")         continue;
            if (data.m_strParam == string.Empty)continue;

            JSONObject jquest = JSONObject.obj;
            jquest.SetField("id", data.m_strQuestID);
            jquest.SetField("param", data.m_strParam);
            jlist.Add(jquest);
        }

        foreach(FishingQuestParam data in UserInfo.Data.m_listQuestDailyParam) {
            JSONObject jquest = JSONObject.obj;
            jquest.SetField("id", data.m_strQuestID);
            jquest.SetField("param", data.m_strParam);
            jlist.Add(jquest);
        }

        // The digest covers the serialized list, so changing the order of entries also counts as a
        // change.
        string md5 = PhpManagerUtil.MakeMD5(jlist.ToString());

        // The stored digest is updated as soon as the block is attached to jreq.
        if (md5 != m_send_last_quest_md5) {
            m_send_last_quest_md5 = md5;
            JSONObject jquest_data_list = JSONObject.arr;
            jquest_data_list.SetField("date", UnityUtil.GetLeftTimeDateStr(0));
            jquest_data_list.SetField("list", jlist);
            jreq.SetField("last_quest_data", jquest_data_list);
        }
    }
}

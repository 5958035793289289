/*
 * Maps a LANGUAGE_OPTION to the names of its patch-font files and checks those files on disk
 * before a font patch is used. NuFontFileNumber gives each language a font number, which builds
 * the json, chatword and data file names. BitmapFileName gives each language a bitmap base name,
 * and several languages share one. MakeMustExistsNuPatchFontFile collects the required files under
 * persistentDataPath/patch_font/. MustExistsNuPatchFontFile then compares each of them with the
 * size and MD5 recorded in hash.txt in that same folder. All members are static, and the only
 * state is a lazily built empty JSON value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageOptionHelper
{
    /// <summary>
    /// 빈 json
    /// </summary>
    private static Json.Value _dummy = null;
    /// <summary>
    /// Built on the first read and kept in _dummy, so every later read returns that same instance.
    /// </summary>
    private static Json.Value dummy_json
    {
        get
        {
            if (_dummy != null)
            {
                return _dummy;
            }
            _dummy = new Json.Value( JSONObject.obj );
            return _dummy;
        }
    }

    /// <summary>
    /// 패치폰트 다운을 위해서 반드시 패치파일이 있어야하는 lang에 대한 파일 정보를 만든다
    /// </summary>
    /// <returns>key=filename (no path), value=fullpath</returns>
    public static Dictionary<string, string> MakeMustExistsNuPatchFontFile(LANGUAGE_OPTION lang, LANGUAGE_OPTION extra_chatword_lang)
    {
        string json_name = LanguageOptionHelper.NuFontJsonFileName(lang);
        // The out argument overwrites lang. A listed language keeps its value and an unknown one
        // becomes EN_US, so the chatword name below can use a different number from json_name. For
        // EN_FR this gives font8.txt, bm_en and chatword8.txt.
        string bm_out = LanguageOptionHelper.BitmapFileName(lang, out lang);
        string chat_name = LanguageOptionHelper.NuFontChatwordFileName(lang);

        string dir = Application.persistentDataPath + "/patch_font/";
        Dictionary<string, string> must = new Dictionary<string, string>();
        // Keys are bare file names so they can be looked up in the hash list. If
        // extra_chatword_lang equals lang, its entry overwrites the same key, so the result holds
        // four or five files.
        must[json_name] = dir + json_name;
        must[chat_name] = dir + chat_name;

        if (extra_chatword_lang != LANGUAGE_OPTION.null_language)
        {
            string extra_cw = LanguageOptionHelper.NuFontChatwordFileName(extra_chatword_lang);
            must[extra_cw] = dir + extra_cw;
        }

        // The bitmap font needs both its text descriptor and its alpha data; for EN_FR these are
        // bm_en.txt and bm_en.txt_0.alpha.
        must[bm_out + ".txt"] = dir + bm_out + ".txt";
        must[bm_out + ".txt_0.alpha"] = dir + bm_out + ".txt_0.alpha";
        return must;
    }

    /// <summary>
    /// 패치폰트 다운을 위해서 반드시 패치파일이 있어야하는지 체크한다
    /// </summary>
    public static bool MustExistsNuPatchFontFile(LANGUAGE_OPTION lang, LANGUAGE_OPTION extra_chatword_lang)
    {
        bool ret = true;

        Dictionary<string, string> must = MakeMustExistsNuPatchFontFile(lang, extra_chatword_lang);

        try
        {
            // 이 시점에서 패치폰트에 대한 hash.txt는 반드시 있어야 함
            string dir = Application.persistentDataPath + "/patch_font/";
            string hash_text = System.IO.File.ReadAllText(dir + "hash.txt");
            var hash_map = NuPatchInfo.Parse(hash_text);

            // A required file that is absent from hash.txt is only logged and skipped, so it does
            // not make the result false. A listed file that is absent on disk makes ReadAllBytes
            // throw, and the catch below turns that into false.
            foreach (var e in must)
            {
                string filename = e.Key;
                if (!hash_map.ContainsKey(filename))
                {
                    if (D.L) Debug.LogError("MustExistsNuPatchFontFile file is not exists in hash_list, " + filename);
                    continue;
                }

                NuPatchInfo std = hash_map[filename];

                byte[] fileb = System.IO.File.ReadAllBytes(dir + filename);
                // Both digests are lower-cased, so hex case does not matter. The size is compared
                // first, so an MD5 mismatch is reported only when the lengths already agree.
                string cur_md5 = PhpManagerUtil.MakeMD5(fileb).ToLower();
                string std_md5 = std.md5.ToLower();

                if (std.size != fileb.Length)
                {
                    ret = false;
                    if (D.L) Debug.LogError("MustExistsNuPatchFontFile size fail,  " + filename + ", s=" + std.size + ", c=" + fileb.Length);
                }
                else if (std_md5 != cur_md5)
                {
                    ret = false;
                    if (D.L) Debug.LogError("MustExistsNuPatchFontFile md5 fail,  " + filename + ", s=" + std_md5 + ", c=" + cur_md5);
                }
                else
                {
                    // size, md5 모두 같음. 정상임
                }
            }
        }
        catch (System.Exception e)
        {
            // Any exception, such as a missing hash.txt, ends the whole check with false, even if
            // earlier files passed.
            if (D.L) Debug.LogError("MustExistsNuPatchFontFile exception, e=" + e.Message);
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// The numbers do not follow the enum order: EN_RU is 7 and EN_ES is 10. An unlisted language
    /// is logged and yields 0, so its names become font0.txt and chatword0.txt.
    /// </summary>
    private static int NuFontFileNumber(LANGUAGE_OPTION lang)
    {
        int i = 0;
        if (lang == LANGUAGE_OPTION.EN_KO) i = 2;
        else if (lang == LANGUAGE_OPTION.EN_US) i = 3;
        else if (lang == LANGUAGE_OPTION.EN_ZH_Hant) i = 4;
        else if (lang == LANGUAGE_OPTION.EN_ZH_Hans) i = 5;
        else if (lang == LANGUAGE_OPTION.EN_JP) i = 6;
        else if (lang == LANGUAGE_OPTION.EN_ES) i = 10;
        else if (lang == LANGUAGE_OPTION.EN_FR) i = 8;
        else if (lang == LANGUAGE_OPTION.EN_DE) i = 9;
        else if (lang == LANGUAGE_OPTION.EN_RU) i = 7;
        else if (lang == LANGUAGE_OPTION.EN_PR) i = 11;
        else if (lang == LANGUAGE_OPTION.EN_ID) i = 12;
        else if (lang == LANGUAGE_OPTION.EN_MY) i = 13;
        else if (lang == LANGUAGE_OPTION.EN_VN) i = 14;
        else if (lang == LANGUAGE_OPTION.EN_TH) i = 15;
        else if (D.L) Debug.LogError("NuFontJsonFileName: unknown language=" + lang);

        return i;
    }

    public static string NuFontJsonFileName(LANGUAGE_OPTION lang)
    {
        int i = NuFontFileNumber(lang);
        return "font" + i + ".txt";
    }

    /// <summary>
    /// Data patch file of a key in a language: "key_N.txt", N the language's font number.
    /// </summary>
    public static string NuDataFileName(LANGUAGE_OPTION lang, string key)
    {
        // For EN_JP and key "item" this returns "item_6.txt".
        return key + "_" + NuFontFileNumber(lang) + ".txt";
    }

    /// <summary>
    /// A data patch file of the language needs that language's font patch.
    /// </summary>
    public static bool NeedsFontPatch(LANGUAGE_OPTION lang, string path)
    {
        // Matches on the underscore plus the number. For EN_KO (2), "map_2.txt" is true while
        // "map_12.txt" is false, and a null path is false.
        return path != null && path.EndsWith("_" + NuFontFileNumber(lang) + ".txt");
    }

    public static string NuFontChatwordFileName(LANGUAGE_OPTION lang)
    {
        int i = NuFontFileNumber(lang);
        return "chatword" + i + ".txt";
    }
    
    /// <summary>
    /// 폰트 bitmap 파일명을 반환
    /// </summary>
    public static string BitmapFileName(LANGUAGE_OPTION lang, out LANGUAGE_OPTION out_lang)
    {
        // FR, DE, RU, PR, ID, MY, VN and US all share the bm_en bitmap. out_lang is the input for
        // every listed language and EN_US for any other, so callers can load the language the
        // bitmap was picked for.
        string f;
        if (lang == LANGUAGE_OPTION.EN_KO) f = "bm_ko";
        else if (lang == LANGUAGE_OPTION.EN_US) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_FR) f = "bm_en";      // 프랑스어는 그냥 영어로..
        else if (lang == LANGUAGE_OPTION.EN_DE) f = "bm_en";      // 독일어도 그냥 영어로..
        else if (lang == LANGUAGE_OPTION.EN_ES) f = "bm_es";
        else if (lang == LANGUAGE_OPTION.EN_JP) f = "bm_jp";
        else if (lang == LANGUAGE_OPTION.EN_ZH_Hant) f = "bm_ch_hant";
        else if (lang == LANGUAGE_OPTION.EN_ZH_Hans) f = "bm_ch_hans";
        else if (lang == LANGUAGE_OPTION.EN_RU) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_PR) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_ID) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_MY) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_VN) f = "bm_en";
        else if (lang == LANGUAGE_OPTION.EN_TH) f = "bm_th";
        else
        {
            lang = LANGUAGE_OPTION.EN_US;
            f = "bm_en";
            if (D.L) Debug.LogError("ToBitmapFileName: unknown language=" + lang);
        }

        out_lang = lang;
        return f;
    }
}

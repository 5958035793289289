/*
 * Static front end for game text: it records the current language, turns it into server language
 * codes and display units, and forwards text lookups to LocalizationInEditorMode.
 * LoadFontFromPatchNu fills that lookup. It reads the patched key/value JSON and the bitmap font
 * files, builds the font texture and material, and sets the language that the Is* properties, code
 * getters and unit formatters read. Until it runs, the language stays null_language, so those
 * readers take their fallbacks: code "EN", metres and centimetres. The remaining members format
 * SpriteText sizes, dates, times, currency, guild buffs and group labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
/// <summary>
/// 로컬라이징 관리 클래스
/// </summary>
public class Localization
{
    public const string TEXT_NO_RANK = "---";

    public const char KRW_SS = '￦';
    public const char KRW = '₩';
    public const char JPY = '￥';
    /// <summary>
    /// Reads OptionInfo.eLanguage, not the language field that the Is* properties below use.
    /// </summary>
    public static char POINT { get { return OptionInfo.eLanguage == LANGUAGE_OPTION.EN_TH ? '>' : '·'; } }

    /// <summary>
    /// 폰트 색깔
    /// </summary>
    public const string COLOR_TAG_NORMAL = "[#ffffff]";             // 일반
    public const string COLOR_TAG_RARE = "[#6fe8ff]";             // 레어
    public const string COLOR_TAG_SBLUE = "[#6fe8ff]";
    public const string COLOR_TAG_SP = "[#d751fe]";             // S+
    public const string COLOR_TAG_NAMED = "[#fcfe4a]";             // 네임드
    public const string COLOR_TAG_LEGEND = "[#fe9a1a]";             // 용
    public const string COLOR_TAG_GOLD = "[#fefdb8]";
    public const string COLOR_TAG_CASH = "[#b4fece]";
    public const string COLOR_TAG_PLUS = "[#00ff00]";             // 플러스
    public const string COLOR_TAG_MINUS = "[#ff0000]";             // 마이너스

    public const string COLOR_TAG_GREEN = "[#7eff83]";
    public const string COLOR_TAG_BLUE = "[#acd4ff]";
    public const string COLOR_TAG_RED = "[#f20000]";
    public const string COLOR_TAG_FAIL = "[#ff5400]";

    /// <summary>
    /// Current language. In this class only LoadFontFromPatchNu assigns it, and it starts as
    /// null_language, which none of the Is* checks match.
    /// </summary>
    static LANGUAGE_OPTION language = LANGUAGE_OPTION.null_language;

    /// <summary>
    /// Letters in the alphabet used by the group-label helpers, so values 1 to 26 map to 'A' to
    /// 'Z'.
    /// </summary>
    const int ALPHABET_MAX = 26;


    public delegate void DelegateLoad(bool result);
    public static LANGUAGE_OPTION currentLanguage { get { return language; } }
    public static bool IsKO { get { return language == LANGUAGE_OPTION.EN_KO; } }
    public static bool IsEN
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_US;
        }
    }
    public static bool IsZhHant { get { return language == LANGUAGE_OPTION.EN_ZH_Hant; } }
    public static bool IsZhHans { get { return language == LANGUAGE_OPTION.EN_ZH_Hans; } }
    public static bool IsJP
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_JP;
        }
    }
    public static bool IsFR
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_FR;
        }
    }
    public static bool IsDE
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_DE;
        }
    }
    public static bool IsRU
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_RU;
        }
    }
    public static bool IsES
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_ES;
        }
    }
    public static bool IsPR
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_PR;
        }
    }
    public static bool IsID
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_ID;
        }
    }
    public static bool IsMY
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_MY;
        }
    }
    public static bool IsVN
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_VN;
        }
    }
    public static bool IsTH
    {
        get
        {
            return language == LANGUAGE_OPTION.EN_TH;
        }
    }

    #region 포탈 처리 (용도 바뀜)
    /// <summary>
    /// 게임내 서버로 쓰이는 언어 코드
    /// </summary>
    public static string LanguageCodeForGame
    {
        get
        {
            // Every language that has an Is* property gets its own code, and null_language or any
            // other value falls through to the final "EN".
            if (IsKO)
            {
                return "KO";
            }
            else if (IsEN)
            {
                return "EN";
            }
            else if (IsJP)
            {
                return "JPN";
            }
            else if (IsDE)
            {
                return "GRE";
            }
            else if (IsFR)
            {
                return "FRA";
            }
            else if (IsZhHans)
            {
                return "ZHS";
            }
            else if (IsZhHant)
            {
                return "ZHT";
            }
            else if (IsRU)
            {
                return "UR";
            }
            else if (IsES)
            {
                return "ES";
            }
            else if (IsPR)
            {
                return "PT";
            }
            else if (IsID)
            {
                return "ID";
            }
            else if (IsMY)
            {
                return "MY";
            }
            else if (IsVN)
            {
                return "VN";
            }
            else if (IsTH)
            {
                return "TH";
            }
            // 예외는 영어로
            return "EN";
        }
    }

    /// <summary>
    /// 머큐리 이벤트 서버에서 쓰이는 언어코드
    /// </summary>
    public static string LanguageCodeForMercury
    {
        get
        {
            // Only Korean, Japanese and the two Chinese scripts have their own code here; every
            // other language, null_language included, maps to "EN".
            if (IsKO)
            {
                return "KO";
            }
            else if (IsJP)
            {
                return "JPN";
            }
            else if (IsZhHans)
            {
                return "ZHS";
            }
            else if (IsZhHant)
            {
                return "ZHT";
            }
            // 예외는 영어로
            return "EN";
        }
    }
    #endregion //포탈 처리

    /// <summary>
    /// 패치폰트로 초기화
    /// </summary>
    public static void LoadFontFromPatchNu(LANGUAGE_OPTION lang, string json_text)
    {
        // For a language that BitmapFileName does not list, lang becomes EN_US here, so the
        // language stored below and passed to SetDictionary is EN_US.
        string bitmap_filename = LanguageOptionHelper.BitmapFileName(lang, out lang);   // bitmap 이름으로 lang가 바뀔 수 있다

        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The JSON is read as an array of objects holding "k" and "v", and a key that appears
        // twice keeps its last value.
        JSONObject json_root = new JSONObject(json_text);
        foreach (var obj in json_root.list)
        {
            string k = obj["k"].safeStr;
            string v = obj["v"].safeStr;
            dic[k] = v;
        }

        // The language is set before the bitmap files are read. If either read throws, language
        // already holds the new value while the text dictionary has not been replaced.
        language = lang;

        string patch_dir = Application.persistentDataPath + "/patch_font/";
        string bmtxt_fullpath = patch_dir + bitmap_filename + ".txt";
        string bmalpha_fullpath = patch_dir + bitmap_filename + ".txt_0.alpha";

        string bmtxt = System.IO.File.ReadAllText(bmtxt_fullpath);
        SpriteFont kFont = new SpriteFont(bmtxt);
        BMFontInfo bmf = BMFontInfo.Parse(bmtxt);
        byte[] alpha = System.IO.File.ReadAllBytes(bmalpha_fullpath);

        // Each alpha byte becomes a white pixel with that alpha, so the Alpha8 texture carries
        // only glyph coverage. The texture size comes from the bitmap descriptor, not from the
        // byte count.
        Color32[] colors = new Color32[alpha.Length];
        for (int i = 0; i < alpha.Length; ++i)
        {
            colors[i].a = alpha[i];
            colors[i].r = 255;
            colors[i].g = 255;
            colors[i].b = 255;
        }

        Texture2D texture = new Texture2D(bmf.tex_width, bmf.tex_height, TextureFormat.Alpha8, false);
        texture.SetPixels32(colors);
        texture.Apply();

        // The texture is paired with the AlphaOnly shader loaded from Resources, and the resulting
        // material goes to SetDictionary together with the SpriteFont.
        Shader shader = Resources.Load("Shader/AlphaOnly") as Shader;
        Material kMaterial = new Material(shader);
        kMaterial.mainTexture = texture;

        // 로딩페이지 치환 정보는 인앱에서 관리중임
        Dictionary<string, string> replace_info = UserInfo.MapReplaceInfo;
        LocalizationInEditorMode.SetReplaceInfo(replace_info);

        LocalizationInEditorMode.SetDictionary(dic, kFont, kMaterial, lang);
    }

    public static void SetSpriteText(SpriteText spr, string key, params object[] args)
    {
        // A null target is logged and skipped rather than passed on; the UIButton overload below
        // also checks the button's spriteText.
        if (spr == null)
        {
            if (D.L) Debug.LogError("SetSpriteText fail, sprite_text is null, key=" + key);
            return;
        }
        LocalizationInEditorMode.SetSpriteText(spr, key, args);
        return;
    }

    public static void SetSpriteText(UIButton btn, string key, params object[] args)
    {
        if (btn == null)
        {
            if (D.L) Debug.LogError("SetSpriteText fail, btn is null, key=" + key);
            return;
        }

        if (btn.spriteText == null)
        {
            if (D.L) Debug.LogError("SetSpriteText fail, (btn.spriteText is null, btn=" + btn.name + ", key=" + key);
            return;
        }

        LocalizationInEditorMode.SetSpriteText(btn.spriteText, key, args);
        return;
    }

    public static void SetSpriteTextSP(SpriteText spr, string key, params object[] args)
    {
        LocalizationInEditorMode.SetSpriteTextSP(spr, key, args);
    }

    public static void SetSpriteTextSP(UIButton btn, string key, params object[] args)
    {
        LocalizationInEditorMode.SetSpriteTextSP(btn.spriteText, key, args);
    }

    /// <summary>
    /// 2줄 이상 텍스트이면 폰트를 줄인다.
    /// </summary>
    public static bool ResizeMultilineLocalizedText(SpriteText text, string str)
    {
        // Uses a fixed ratio of 0.9 for a single shrink step.
        return ResizeMultilineLocalizedText(text, str, 0.9f);
    }

    public static bool ResizeMultilineLocalizedText(SpriteText[] text)
    {
        return ResizeMultilineLocalizedText(text, 0.9f);
    }

    /// <summary>
    /// 배열로 줄이기. 더 유연하게 사이즈 조절해보기 위해서 한줄이면 멈추는게 아닌 강제로라도 최대한 줄이도록.
    /// </summary>
    public static bool ResizeMultilineLocalizedText(SpriteText[] text, float fRatio)
    {
        // The first pass only asks whether any text spans more than one line. If none does,
        // nothing is resized and false is returned.
        bool breturn = false;
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i].GetDisplayLineCount() > 1)
            {
                breturn = true;
            }
        }

        if (!breturn)
            return false;

        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i].GetDisplayLineCount() > 1)
            {
                breturn = true;
            }

            // Every text in the array shrinks by fRatio once, single-line ones included, so they
            // keep a common scale. For example, two texts of size 20, one of them wrapping, both
            // become 18 at ratio 0.9.
            text[i].SetCharacterSize(text[i].characterSize * fRatio);
        }

        return true;
    }

    /// <summary>
    /// 2줄 이상 텍스트이면 폰트를 줄인다.
    /// </summary>
    public static bool ResizeMultilineLocalizedText(SpriteText text, string str, float fRatio)
    {
        // One call shrinks only once, so a text that still wraps after the shrink stays wrapped;
        // the result only says whether a shrink happened.
        if (text.GetDisplayLineCount() > 1)
        {
            text.SetCharacterSize(text.characterSize * fRatio);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 1줄로 표시되도록 비율조절 한다. (넓이 꽉차는 경우 클리핑 된다.)
    /// 비율이 다른 텍스트가 있을 경우, 일정한 비율로 줄어들거나 커지도록 맞추어 준다.
    /// </summary>
    public static float ResizeToSinglelineLocalizeText(SpriteText[] arrText, float fDefaultTextSize)
    {
        // Each text is reset to the default size and fitted on its own; all of them then take the
        // smallest positive ratio found. Ratios 1.0 and 0.7 give all texts 0.7 * default.
        float fResult = 1.0f;
        float minRatio = 1.0f;
        foreach (SpriteText txt in arrText)
        {
            txt.SetCharacterSize(fDefaultTextSize);
            fResult = ResizeToSinglelineLocalizeText(txt, txt.Text);
            // A ratio of zero or below marks a text that never fit on one line, and it is left
            // out. If every text fails, minRatio stays 1.0 and all texts end at the default size.
            minRatio = (fResult > 0f && fResult < minRatio) ? fResult : minRatio;

        }

        float resultFontSize = 1.0f;
        foreach (SpriteText txt in arrText)
        {
            resultFontSize = fDefaultTextSize * minRatio;
            txt.SetCharacterSize(resultFontSize);
        }

        return minRatio;
    }

    /// <summary>
    /// 순수하게 문자만
    /// </summary>
    public static float ResizeToSinglelineText(SpriteText text, string str)
    {
        return ResizeToSingleline(text, str, false);
    }

    /// <summary>
    /// 폰트가 로컬라이징 되있을 경우.
    /// </summary>
    public static float ResizeToSinglelineLocalizeText(SpriteText text, string str)
    {
        return ResizeToSingleline(text, str, true);
    }

    /// <summary>
    /// Tries ratios 1.0, 0.9, 0.8 and so on, each applied to the size the text had on entry rather
    /// than compounded, and stops at the first that shows one line. From size 30, if 0.8 is the
    /// first to fit, the size becomes 24 and about 0.8 is returned.
    /// </summary>
    private static float ResizeToSingleline(SpriteText text, string str, bool isLocalizedText)
    {
        float fSize = text.characterSize;

        float fRatio = 1.0f;
        bool isUpdate = false;

        // The text is rewritten on each pass only when it differs from str, and isLocalizedText
        // picks between LocalizedText and Text.
        if (text.Text != str)
        {
            isUpdate = true;
        }

        for (; fRatio >= 0f; fRatio -= 0.1f)
        {
            if (isUpdate)
            {
                if (isLocalizedText)
                {
                    text.LocalizedText = str;
                }
                else
                {
                    text.Text = str;
                }
            }

            text.SetCharacterSize(fSize * fRatio);
            if (text.GetDisplayLineCount() == 1)
            {
                break;
            }
        }
        // The loop only ends without a break once the ratio drops below zero. In that case the
        // text keeps the smallest size tried and the returned ratio is not positive.
        if (fRatio <= 0.0f && D.L)
        {
            Debug.LogWarning("make singleline fail. " + str + ", fRatio : " + fRatio);
        }

        return fRatio;
    }

    public static float GetFontLengthRatio(SpriteText text)
    {
        // Compares the width of the current text with twice maxWidth: a width of 150 against a
        // maxWidth of 100 gives 0.75.
        float textWidth = text.GetWidth( text.Text );

        float maxWidth = text.maxWidth * 2.0f;

        return textWidth / maxWidth;
    }

    /// <summary>
    /// 원하는 줄 수로 표시되도록 폰트 크기를 조절한다.
    /// </summary>
    public static bool ResizeToCustomLineLocalizedText(SpriteText text, string str, int lineCnt)
    {
        float fSize = text.characterSize;
        // The ratio starts at 0.9 and drops by 0.1 per pass, always applied to the size at entry.
        // A text already within lineCnt lines is left untouched and gives true.
        float fRatio = 0.9f;

        while (text.GetDisplayLineCount() > lineCnt && fRatio > 0f)
        {
            text.SetCharacterSize(fSize * fRatio);
            fRatio -= 0.1f;

            if (fRatio == 0f) // 끝까지 줄였는데 원하는 줄수가 안나오면.. 실패.
            {
                return false;
            }
        }

        return true;
    }

    #region Localization Method
    /// <summary>
    /// 해당 키값의 텍스트를 가져온다.
    /// </summary>
    public static string Get(string key, params object[] args)
    {
        // Forwards to LocalizationInEditorMode, which received the dictionary from
        // LoadFontFromPatchNu; args are passed through unchanged.
        return LocalizationInEditorMode.Get(key, args);
    }

    /// <summary>
    /// 해당 키값의 텍스트가 존재하는지 확인한다.
    /// </summary>
    public static bool IsExists(string key)
    {
        return LocalizationInEditorMode.IsExists(key);
    }
    #endregion

    #region Options Method
    /// <summary>
    /// 거리 미터단위
    /// </summary>
    public static string GetLengthOfLineDistance(float fDist)
    {
        return GetLengthOfLineDistance(fDist, true);
    }

    /// <summary>
    /// 거리 미터단위
    /// </summary>
    public static string GetLengthOfLineDistance(float fDist, bool unit)
    {
        string str = string.Empty;
        // EN_US and EN_TH show feet, converted at 3.28084 ft per metre, and all others keep
        // metres. The format gives one decimal and the current culture's group separators, so 100
        // shows "328.1ft" and 1234.5 in metres shows "1,234.5m".
        if (language == LANGUAGE_OPTION.EN_US ||
            LANGUAGE_OPTION.EN_TH == language)
        {
            fDist *= 3.28084f;
            if (unit) str = string.Format("{0:###,##0.0}ft", fDist);
            else
                str = string.Format("{0:###,##0.0}", fDist);
        }
        else
        {

            if (unit) str = string.Format("{0:###,##0.0}m", fDist);
            else
                str = string.Format("{0:###,##0.0}", fDist);
        }

        return str;
    }

    /// <summary>
    /// 거리 미터단위
    /// </summary>
    public static string GetLengthOfLineDistanceForSkill(float fDist)
    {
        return GetLengthOfLineDistanceForSkill(fDist, true);
    }

    /// <summary>
    /// 거리 미터단위
    /// </summary>
    public static string GetLengthOfLineDistanceForSkill(float fDist, bool unit)
    {
        string str = string.Empty;
        if (language == LANGUAGE_OPTION.EN_US ||
            LANGUAGE_OPTION.EN_TH == language)
        {
            fDist *= 3.28084f;
            // The subtraction makes the two-decimal output fall to the lower hundredth instead of
            // rounding: 0.308 becomes 0.303001 and shows "0.30", where plain rounding gives
            // "0.31". Zero and negative values are formatted without it.
            if( fDist > 0.0f )
                fDist -= 0.004999f; // 1ft = 0.3048m 인데, 0.01m 단위로 스킬길이가 구성되어있다. 이에 따라서 +0.004999f의 음수 보정치를 이용해서 0.3048f정도가 빼져서 0.30이 되도록 유도한다.
            if (unit) str = string.Format("{0:###,##0.00}ft", fDist);
            else
                str = string.Format("{0:###,##0.00}", fDist);
        }
        else
        {
            if (fDist > 0.0f)
                fDist -= 0.004999f; // 1ft = 0.3048m 인데, 0.01m 단위로 스킬길이가 구성되어있다. 이에 따라서 +0.004999f의 음수 보정치를 이용해서 0.3048f정도가 빼져서 0.30이 되도록 유도한다.
            if (unit) str = string.Format("{0:###,##0.00}m", fDist);
            else
                str = string.Format("{0:###,##0.00}", fDist);
        }

        return str;
    }

    /// <summary>
    /// 거리 미터 단위 INT
    /// </summary>
    public static string GetLengthOfLineDistanceInt(float fDist, bool unit = true)
    {
        string str = string.Empty;
        // No decimals are shown and the format rounds, so 10 m for EN_US is 32.8084 ft and shows
        // "33ft".
        if (language == LANGUAGE_OPTION.EN_US || LANGUAGE_OPTION.EN_TH == language)
        {
            fDist *= 3.28084f;
            if (unit) str = string.Format("{0:###,##0}ft", fDist);
            else
                str = string.Format("{0:###,##0}", fDist);
        }
        else
        {
            if (unit) str = string.Format("{0:###,##0}m", fDist);
            else
                str = string.Format("{0:###,##0}", fDist);
        }

        return str;
    }

    /// <summary>
    /// 거리 미터 단위 INT
    /// 인게임에서 쓰일 거리 관련 Int값
    /// </summary>
    public static int GetIntLengthOfLineDistanceInt(float fDist)
    {
        int fret = 0;
        // The cast truncates toward zero, so 10 m gives 32 for EN_US. Only EN_US converts here, so
        // EN_TH gets metres from this method while the string versions give it feet.
        if( language == LANGUAGE_OPTION.EN_US )
        {
            fDist *= 3.28084f;
            fret = (int)fDist;
        }

        else            
        {
            fret = (int)fDist;
        }

        return fret;
    }

    public static string GetLengthOfFishUnit(float length)
    {
        // Picks the unit that GetLengthOfFish prints for a length in metres. Korean, Japanese and
        // Chinese get centimetres. EN_US and EN_TH get feet above 0.3 m and inches otherwise.
        // Every other language gets centimetres.
        switch (language)
        {
            case LANGUAGE_OPTION.EN_KO:
            case LANGUAGE_OPTION.EN_ZH_Hant:
            case LANGUAGE_OPTION.EN_ZH_Hans:
            case LANGUAGE_OPTION.EN_JP:
                return "cm";
            case LANGUAGE_OPTION.EN_US:
            case LANGUAGE_OPTION.EN_TH:
                if (length > 0.3f)
                {
                    return "ft";
                }
                else
                {
                    return "in";
                }
        }

        // 기본은 cm
        return "cm";
    }

    /// <summary>
    /// 물고기의 길이 단위
    /// </summary>
    public static string GetLengthOfFish(float length, bool unit)
    {
        // length is in metres. 0.5 gives "50.00 cm" in the cm languages and "1.64 ft" for EN_US,
        // and 0.25 gives 25 / 2.54, shown as "9.8 in". Exactly 0.3 still uses inches.
        switch (language)
        {
            case LANGUAGE_OPTION.EN_KO:
            case LANGUAGE_OPTION.EN_ZH_Hant:
            case LANGUAGE_OPTION.EN_ZH_Hans:
            case LANGUAGE_OPTION.EN_JP:
                if (unit)
                    return string.Format("{0:0.00} cm", length * 100.0f);
                else
                    return string.Format("{0:0.00}", length * 100.0f);
            case LANGUAGE_OPTION.EN_US:
            case LANGUAGE_OPTION.EN_TH:
                if (length > 0.3f)
                {
                    float ft = length * 3.28084f;   // 1m >= 3.28084ft
                    if (unit)
                        return string.Format("{0:0.00} ft", ft);
                    else
                        return string.Format("{0:0.00}", ft);
                }
                else
                {
                    float inch = (length / 0.01f) / 2.54f; // 1cm >= 0.393700inch
                    if (unit)
                        return string.Format("{0:0.0} in", inch);
                    else
                        return string.Format("{0:0.0}", inch);
                }
        }

        if (unit)
            return string.Format("{0:0.00} cm", length * 100.0f);
        else
            return string.Format("{0:0.00}", length * 100.0f);
    }

    /// <summary>
    /// 물고기의 길이 단위
    /// </summary>
    public static string GetLengthOfFish(float length)
    {
        return GetLengthOfFish(length, true);
    }

    /// <summary>
    /// 퍼센트로 표시.
    /// </summary>
    public static string GetPercentInt(int percent)
    {
        // The '#' placeholders print no digit for zero and no group separator, so 45 gives "45%",
        // 0 gives "%" and 1234 gives "1234%".
        return string.Format("{0:###}%", percent);
    }

    /// <summary>
    /// 메일 날짜(시분초는 빼고 연월일만). DateTime 클래스 버전
    /// </summary>
    public static string GetShortDate(DateTime date)
    {
        // Zero-padded year, month and day, e.g. "2013/07/24".
        return string.Format("{0:0000}/{1:00}/{2:00}",
            date.Year, date.Month, date.Day);
    }

    /// <summary>
    /// 메일 날짜 (시분초는 빼고 연월일만)
    /// php에서 리턴해주는 날짜 포멧 스트링 ("20130724142324" 이런 형식)을 처리하기 위해서 아예 새로 만듬. 위의 메소드의 또 다른 버전
    /// </summary>
    public static string GetShortDate(string date)
    {
        if (date == null)
        {
            if (D.L) Debug.LogError("GetShortDate: date is null");
            return string.Empty;
        }

        // An 8- or 14-character string is taken as yyyyMMdd or yyyyMMddHHmmss without any checks, and its parts are
        // strings, so the numeric padding has no effect on them.
        if (date.Length == 8 || date.Length == 14)
        {
            // yyyyMMdd
            string year = date.Substring(0, 4);
            string month = date.Substring(4, 2);
            string day = date.Substring(6, 2);

            return string.Format("{0:0000}/{1:00}/{2:00}", year, month, day);
        }

        // Strings of any other length go through DateTime.TryParse under the current culture, and
        // a failed parse is logged and gives an empty string.
        DateTime d = new DateTime(0);
        if (false == DateTime.TryParse(date, out d))
        {
            if (D.L) Debug.LogError("GetShortDate: parse fail, date=" + date);
            return string.Empty;
        }

        return string.Format("{0:0000}/{1:00}/{2:00}", d.Year, d.Month, d.Day);
    }

    /// <summary>
    /// 오늘의 날짜를 스트링으로
    /// </summary>
    public static string GetDateNow()
    {
        DateTime kDate = DateTime.Today;

        return string.Format("{0:0000}/{1:00}/{2:00}", kDate.Year, kDate.Month, kDate.Day);
    }

    /// <summary>
    /// str ex) 2012-11-29T23:30:13.080Z -> 2012/11/29
    ///         2012-11-26 09:03:16 -> 2012/11/26
    /// </summary>
    public static string GetDate(string str)
    {
        DateTime date = UnityUtil.SafeDateParse(str);

        return GetDate(date);
    }

    /// <summary>
    /// ex) 2012/11/29
    /// </summary>
    public static string GetDate(DateTime d)
    {
        return string.Format("{0:0000}/{1:00}/{2:00}", d.Year, d.Month, d.Day);
    }

    /// <summary>
    /// ex) 58m 06s
    /// </summary>
    public static string GetTime(float time)
    {
        // The fraction is cut off before splitting, so 3486.7 gives "58m 06s". Under a minute only
        // seconds show, so 5 gives "05s".
        int sec = (int)time;

        int minute = sec / 60;
        int second = sec % 60;

        if (minute > 0)
            return string.Format("{0}m {1:00}s", minute, second);

        return string.Format("{0:00}s", second);
    }
    #endregion

    #region Currency
    /// <returns>
    /// 1000000 -> 1,000,000
    /// </returns>
    public static string GetRealCurrency(int currency)
    {
        // n0 adds the current culture's group separators and no decimals. The float overload
        // rounds to a whole number, so 1234.6 gives "1,235".
        return string.Format("{0:n0}", currency);
    }

    /// <returns>
    /// 1000000 -> 1,000,000
    /// </returns>
    public static string GetRealCurrency(float currency)
    {
        return string.Format("{0:n0}", currency);
    }

    public static string GetRealCurrency(long currency)
    {
        return string.Format("{0:n0}", currency);
    }
    #endregion

    /// <summary>
    /// 지역 이름 가져오기
    /// </summary>
    public static string GetMapName(MapData data)
    {
        // Map names live under the map ID plus "_Name"; ID 12 uses the key "12_Name".
        string strKey = data.m_strID + "_Name";
        return Get(strKey);
    }

    public static string GetMapName(string strMapID)
    {
        string strKey = strMapID + "_Name";
        return Get(strKey);
    }

    public static void ShowButton(UIButton btn, LANGUAGE_OPTION lan)
    {
        // A button sits on the input layer only when the loaded language equals lan, and on the
        // hidden layer otherwise. Show below does the same for any component, using the no-input
        // layer.
        btn.gameObject.layer = language == lan ? UnityLayer.Show_Input : UnityLayer.Hide;
    }

    public static void Show(Component com, LANGUAGE_OPTION lan)
    {
        com.gameObject.layer = language == lan ? UnityLayer.Show_NoInput : UnityLayer.Hide;
    }

    /// <summary>
    /// 기록을 문자열로
    /// </summary>
    public static string ContestRecord(string strRuleID, float fValue)
    {
        // Rule "1" shows a whole count and rule "3" a whole point value, both truncated from
        // fValue. Rule "2" treats fValue as a fish length in metres, and any other rule gives
        // TEXT_NO_RANK.
        if (strRuleID == "1")
        {
            return Get("#ContestRecordRuleCount", (int)fValue);
        }
        if (strRuleID == "2")
        {
            return GetLengthOfFish(fValue);
        }
        if (strRuleID == "3")
        {
            return Get("#ContestRecordRulePoint", (int)fValue);
        }

        return TEXT_NO_RANK;
    }

    /// <summary>
    /// 길드 버프 이름 가져오기(패시브패치 1차 : 아이템 버프 제거)
    /// </summary>    
    public static string GetGuildBuffName(GuildBuffData buffData)
    {
        if (buffData == null)
        {
            return "Invalid Data";
        }

        // Type 1 shows the option percentage as a whole number from the fraction m_fOptionPercent
        // (0.2 gives 20). Type 2 needs a matching special-data entry. A missing entry, any other
        // type or null data all give "Invalid Data".
        if (buffData.m_iType == 1)
        {
            return Get("#Guild_Option_" + buffData.m_strOptionID, (int)(buffData.m_fOptionPercent * 100.0f));
        }
        else if (buffData.m_iType == 2)
        {
            GuildBuffSpecialData specialData = GameData.GetGuildBuffSpecialData(buffData.m_strOptionID);
            if (specialData != null)
            {
                return Get("#Guild_" + buffData.m_strOptionID, specialData.m_iCount);
            }
        }

        return "Invalid Data";
    }

    /// <summary>
    /// 길드 버프 설명 가져오기(패시브패치 1차 : 아이템 버프 제거)
    /// </summary>
    public static string GetGuildBuffDesc(GuildBuffData buffData)
    {
        if (buffData == null)
        {
            return "Invalid Data";
        }

        if (buffData.m_iType == 1)
        {
            // Minutes become whole hours by integer division, so 90 shows as 1 and 30 as 0.
            return Get("#Guild_OptionDESC_" + buffData.m_strOptionID, (int)(buffData.m_fOptionPercent * 100.0f), buffData.m_iOptionLiveMinute / 60);
        }
        else if (buffData.m_iType == 2)
        {
            GuildBuffSpecialData specialData = GameData.GetGuildBuffSpecialData(buffData.m_strOptionID);
            if (specialData != null)
            {
                return Get("#Guild_DESC_" + buffData.m_strOptionID, specialData.m_iCount, buffData.m_iOptionWaitMinute / 60);
            }
        }

        return "Invalid Data";       
    }

    /// <summary>
    /// 유저가 적용중인 길드 버프 설명 가져오기(개인 1회 버프 패시브 추가에 따른 추가)
    /// </summary>
    public static string GetUserBuffDesc(GuildBuffData buffData)
    {
        if (buffData == null) // 현재로서는 액티브 타입 버프에 대해서는 발생하지 않는 상황. (유저에게는 1회 버프가 사라진 상태로 관리하기 때문)
        {
            return "Invalid Data";
        }

        // Only type 1 is described here, using m_iOptionLiveMinuteUser instead of the guild-wide
        // minutes; every other type gives "Invalid Data".
        if (buffData.m_iType == 1)
        {
            return Get("#Guild_OptionDESC_" + buffData.m_strOptionID, (int)(buffData.m_fOptionPercent * 100.0f), buffData.m_iOptionLiveMinuteUser / 60);
        }

        return "Invalid Data";
    }

    /// <summary>
    /// 그룹 번호를 알파벳화 해서 비교하기 쉽게끔 만든다.
    /// </summary>
    public static string GetGuildBattleGroupStr(int iGroup)
    {
        if (iGroup <= 0) // 아무 그룹에도 소속 되어있지 않으면, 아무일도 안한다. (27보다 작아지는 경우는 일어나지 않는다.)
            return "--";

        // The lowest letter comes from mod, and then at least one more letter is always added in
        // front. Letters count 1 to 26 ('A' to 'Z'), so 27 gives "AA", 52 "AZ" and 53 "BA"; below
        // 27 the front letter is 'A', so 1 gives "AA" and 26 "AZ".
        int div = (iGroup - 1) / ALPHABET_MAX;
        int mod = (iGroup - 1) % ALPHABET_MAX + 1;     
        
        string name = GetIntToAlphabet(mod).ToString();
            
        // Each pass takes the next letter from the quotient, shifted by one so that there is no
        // zero digit. 702 gives div 26 and mod 26, and one pass yields "ZZ". 703 gives div 27 and
        // mod 1, and two passes yield "AAA".
        do
        {
            int newMod = (div - 1) % ALPHABET_MAX + 1;
            div = (div - 1) / ALPHABET_MAX;

            name = GetIntToAlphabet(newMod).ToString() + name;
        } while (div > 0);

        return name;
    }

    public static char GetIntToAlphabet(int i)
    {
        // Out-of-range values are clamped instead of failing: below 1 gives 'A' and above 26 gives
        // 'Z'.
        if (i < 1)
            return 'A';
        else if (i > ALPHABET_MAX)
            return 'Z';

        return (char)('A' + (i - 1));
    }
}

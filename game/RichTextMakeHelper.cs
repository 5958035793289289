/*
 * Builds Unity rich-text strings for guild news and chat logs by wrapping localized text in
 * <color=...>...</color> tags. Most builders fetch a string with Localization.Get and wrap it in
 * one color constant. MakeGuildBufChatLog also reads guild buff data and passes its text through
 * FindColorTagAndChange, which turns the first bracketed code into an opening tag and then calls
 * FindColorTagAndClose to turn the next bracket pair into a closing tag.
 */
using UnityEngine;

public class RichTextMakeHelper
{
    public static string COLOR_NORMAL = "#eceff1";//하양
    public static string COLOR_GUILD = "#63EC8A";//초록
    public static string COLOR_GUILD_BUFF = "#FFBB45";//오렌지
    public static string COLOR_NOTICE = "#fdd835";//노랑
    public static string COLOR_INFO = "#1e88e5";//파랑
    public static string COLOR_INFO_LINK = "#f9a825";//주황
    public static string COLOR_SYSTEM = "#e91e63";
    public static string COLOR_USERID = "#a3f8ff";//ID파랑

    private static string C_Tag_CLOSE = "</color>";
    /// <summary>
    /// Maximum number of ID characters kept when WrapID is asked for single-line output.
    /// </summary>
    private static int LEN_ID_SINGLE_LINE = 8;

    private static string C_Tag(string color) {
        return string.Format("<color={0}>", color);
    }

    private static string WrapID(bool bSingleLine, string userId)
    {
        // For example, "abcdefghij" in single-line mode becomes "[abcdefgh...]"; IDs of eight
        // characters or fewer are kept whole.
        if( bSingleLine && userId.Length > LEN_ID_SINGLE_LINE) 
            return C_Tag(COLOR_NORMAL)+"[" + userId.Substring(0, LEN_ID_SINGLE_LINE) +"...]" + C_Tag_CLOSE;
        else
            return C_Tag(COLOR_NORMAL)+ "[" + userId + "]" + C_Tag_CLOSE;
    }

    public static string MakeGuildShopOpenLog(int i_step)
    {
        return C_Tag(COLOR_INFO) + Localization.Get("#GUILD_News_01", i_step) + C_Tag_CLOSE;
    }
    /// <summary>
    /// "[color]...[x]" -> <color=color>...</color>
    /// </summary>
    public static string FindColorTagAndChange(string str)
    {
        string start = "[";

        // Only the first bracket pair is read here, and string.Replace then swaps every identical
        // copy of that pair.
        int startIndex = str.IndexOf(start);
        if (startIndex == -1)
            return str;

        int endIndex = str.IndexOf("]", startIndex);
        if (endIndex == -1 || startIndex >= endIndex)
            return str;

        // For "[#ff0000]hot[x]", colorCode is "#ff0000", giving "<color=#ff0000>hot[x]"; the close
        // pass then finds "[x]" as the next bracket pair.
        string colorCode = str.Substring(startIndex + 1, endIndex - (startIndex + 1));
        string tag = str.Substring(startIndex, endIndex + 1 - startIndex);
        str = str.Replace(tag, C_Tag(colorCode));

        str = FindColorTagAndClose(str);
        return str;
    }
    public static string FindColorTagAndClose(string str)
    {
        string start = "[";

        int startIndex = str.IndexOf(start);
        if (startIndex == -1)
            return str;

        int endIndex = str.IndexOf("]", startIndex);
        if (endIndex == -1)
            return str;

        string tag = str.Substring(startIndex, endIndex +1  - startIndex);

        // Every copy of the found pair becomes "</color>", so several "[x]" markers all close
        // tags.
        str = str.Replace(tag, C_Tag_CLOSE);
       
        return str;
    }

    public static string MakeGuildBufChatLog(int bufIdx, bool bChattingLog = true)
    {
        GuildBuffData data = GameData.GetGuildBuffData(bufIdx);
        // Callers receive null when no buff data exists for the index.
        if (data == null)
            return null;


        string op = data.m_strOptionID;
        float minute = 0f;
        if (data.m_iOptionWaitMinute > 0)
        {
            // The wait value is divided by 60 and later truncated to int, so 90 gives 1.5 and then
            // 1.
            minute = data.m_iOptionWaitMinute / 60f;
        }

        // Underscores are removed from the option ID, so "A_B" gives the key
        // "#Guild_Option_Chat_AB".
        string locaKey = "#Guild_Option_Chat_" + op.Replace("_", string.Empty);
        string bestColor = COLOR_GUILD_BUFF;

    

        if (!bChattingLog) {
            bestColor = COLOR_INFO;
        }

        // A percent of 0.155 becomes the integer 15 through truncation.
        string ret = C_Tag(bestColor) + Localization.Get(locaKey, (int)(data.m_fOptionPercent * 100f), (int)minute) + C_Tag_CLOSE;
        
        ret = FindColorTagAndChange(ret);
        
        if (data.m_iType == 2) {
            GuildBuffSpecialData specail = GameData.GetGuildBuffSpecialData(data.m_strOptionID);
            if (specail != null)
            {
                // This rebuilt string does not go through FindColorTagAndChange, so its brackets
                // stay as written.
                ret = C_Tag(bestColor) + Localization.Get(locaKey, specail.m_iCount, (int)minute) + C_Tag_CLOSE;
            }
        }

        return ret;
    }

    public static string ChangeColor(string msg, string colorCode) {
        return C_Tag(colorCode)+msg +  C_Tag_CLOSE;
    }


    public static string MakeGuildBufLog(int i_step, int bufEffectPercentage)
    {
        return C_Tag(COLOR_INFO) + Localization.Get("#GUILD_News_02", i_step, bufEffectPercentage) + C_Tag_CLOSE;
    }
    public static string MakeGuildNoticeLog(string str_notice)
    {
        return C_Tag(COLOR_GUILD) + Localization.Get(str_notice) + C_Tag_CLOSE;
    }
    public static string MakeGuildLevelUpLog(int preLevel , int nowLevel)
    {
        return C_Tag(COLOR_INFO) + Localization.Get("#GUILD_News_03", preLevel, nowLevel) + C_Tag_CLOSE;
    }
    public static string MakeGuildGoldGiveLog(string userName, int goldMount)
    {
        // The name and amount get their own nested color tags inside the outer info color.
        return C_Tag(COLOR_INFO) + Localization.Get("#GUILD_News_04", C_Tag(COLOR_USERID) + userName + C_Tag_CLOSE, C_Tag(COLOR_NOTICE) + goldMount + C_Tag_CLOSE) + C_Tag_CLOSE;
    }
}

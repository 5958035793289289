/*
 * Builds strings through one shared, lazily created StringBuilder, which each public method clears
 * before use. Format and StringCopy return a copy of the builder's text. On an exception, Format
 * returns null, while String and StringCopy log the error and return an empty string.
 */
using System;
using System.Text;
using UnityEngine;

public class StringUtil
{
    private static StringBuilder m_strBuilder;
    private static StringBuilder Builder
    {
        get
        {
            if (null == m_strBuilder)
            {
                // The builder starts with room for 1024 characters and grows past that as needed.
                m_strBuilder = new StringBuilder(1024);
            }
            return m_strBuilder;
        }
    }

    private static void Clear()
    {
        // Removing the whole length resets the contents but keeps the allocated capacity for the
        // next call.
        Builder.Remove(0, Builder.Length);
    }

    public static string Format(string strFormat, params object[] objs)
    {
        string strRet = null;
        try
        {
            Clear();
            Builder.AppendFormat(strFormat, objs);
            strRet = string.Copy(Builder.ToString());
        }
        catch (Exception)
        {
            strRet = null;
        }
        return strRet;
    }

    public static string String(params object[] objs)
    {
        string strRet = string.Empty;
        try
        {
            Clear();

            foreach (object obj in objs)
            {
                // Each argument's text is appended with no separator, so ("a", 1) gives "a1"; a
                // null element adds nothing.
                Builder.Append(obj);
            }

            strRet = Builder.ToString();
        }
        catch (Exception ex)
        {
            if(D.L) Debug.LogError(ex);
        }
        return strRet;
    }

    public static string StringCopy(params object[] objs)
    {
        string strRet = string.Empty;
        try
        {
            Clear();

            foreach (object obj in objs)
            {
                Builder.Append(obj);
            }

            //	copy로 얻은 스트링은 GC대상이기 때문에 [new string()]불필요
            strRet = string.Copy(Builder.ToString());
        }
        catch (Exception ex)
        {
            if(D.L) Debug.LogError(ex);
        }
        return strRet;
    }

}

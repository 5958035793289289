/*
 * Replaces every UTF-16 surrogate code unit with '?', so a character outside the Basic
 * Multilingual Plane becomes "??" while all other characters pass through; a null text throws.
 */
using System.Text;


public class CharRangeLimiter
{
    const char msAlternativeChar = '?';


    public static string LimitCharRange(string text)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < text.Length; i++)
        {
            //　サロゲートは？に置き換え
            if (char.IsSurrogate(text[i]))
                builder.Append(msAlternativeChar);
            else
                builder.Append(text[i]);
        }

        return builder.ToString();
    }
}

/*
 * Converts Unity colors to and from vectors, and between RGB and the hue-chroma-value and
 * hue-saturation-lightness forms, with every component in 0..1, hue included. ToHSLColor packs H,
 * S and L into a Color's r, g and b and keeps the original alpha.
 */
using UnityEngine;


public static class ColorUtil
{
    public static Color ToColor(this Vector3 v)
    {
        return new Color(v.x, v.y, v.z);
    }
    public static Color ToColor(this Vector4 v)
    {
        return new Color(v.x, v.y, v.z, v.w);
    }

    public static Color ToHSLColor(this Color c)
    {
        Color d = ToColor(RGBToHSL(c));
        d.a = c.a;
        return d;
    }

    public static Vector3 ToVector3(this Color c)
    {
        return new Vector3(c.r, c.g, c.b);
    }
    public static Vector4 ToVector4(this Color c)
    {
        return new Vector4(c.r, c.g, c.b, c.a);
    }

    /// <summary>
    /// RGB から HCV(Hue(Hue色相)-Chroma(彩度)-Value(ブライトネス))形式への変換 
    /// </summary>
    public static Vector3 RGBToHCV(Color c)
    {
        // Branch-free channel ordering: q.x ends up as the largest channel, q.z as the hue offset,
        // and q.y and q.w as the other two channels. Pure red (1,0,0) gives p=(0,0,0,-1/3) and
        // q=(1,0,0,0), hence chroma 1 and hue 0.
        Vector4 p = (c.g < c.b) ? new Vector4(c.b, c.g, -1.0f, 2.0f / 3.0f) : new Vector4(c.g, c.b, 0.0f, -1.0f / 3.0f);
        Vector4 q = (c.r < p.x) ? new Vector4(p.x, p.y, p.w, c.r) : new Vector4(c.r, p.y, p.z, p.x);
        float c2 = q.x - Mathf.Min(q.w, q.y);
        // The tiny term keeps a grey input (chroma 0) from dividing by zero; hue then reduces to
        // |q.z|.
        float h = Mathf.Abs((q.w - q.y) / (6 * c2 + 0.0000000001f) + q.z);
        return new Vector3(h, c2, q.x);
    }
    /// <summary>
    /// RGB から HSL(Hue(色相)-Saturation(彩度)-Lightness(ライトネス))形式への変換 
    /// </summary>
    public static Vector3 RGBToHSL(Color c)
    {
        Vector3 hcv = RGBToHCV(c);
        // For pure red, l = 1 - 0.5 = 0.5 and s = 1 / (1 - 0) = 1, giving (0, 1, 0.5). The epsilon
        // covers lightness exactly 0 or 1.
        float l = hcv.z - hcv.y * 0.5f;
        float s = hcv.y / (1 - Mathf.Abs(l * 2 - 1) + 0.0000000001f);
        return new Vector3(hcv.x, s, l);
    }


    /// <summary>
    /// HSL (Hue(色相)-Saturation(彩度)-Lightness(ライトネス)) から色情報への変換
    /// </summary>
    public static Color ColorWithHSL(Vector3 hsl)
    {
        Vector3 rgb = HueToRGB(hsl.x);
        // Chroma comes from lightness and saturation. The pure hue is centred on 0.5, scaled by
        // chroma and shifted by lightness, so (0,1,0.5) gives hue (1,0,0), c=1, and back (1,0,0).
        float c = (1.0f - Mathf.Abs(2.0f * hsl.z - 1.0f)) * hsl.y;
        rgb = (rgb - Vector3.one * 0.5f) * c + Vector3.one * hsl.z;
        return ToColor(rgb);
    }


    /// <summary>
    /// HSL (Hue(色相)-Saturation(彩度)-Lightness(ライトネス)) の 彩度と輝度を除外したHueから色情報への変換 
    /// </summary>
    public static Vector3 HueToRGB(float hue)
    {
        float R = Mathf.Clamp01(Mathf.Abs(hue * 6.0f - 3.0f) - 1.0f);
        float G = Mathf.Clamp01(2.0f - Mathf.Abs(hue * 6.0f - 2.0f));
        float B = Mathf.Clamp01(2.0f - Mathf.Abs(hue * 6.0f - 4.0f));
        return new Vector3(R, G, B);
    }
} 

/*
 * String and object helpers: invariant-culture parsing that logs an error and gives 0 on bad
 * input, integer powers, version padding, trimmed splitting, #RRGGBB colours (white on failure)
 * and recursive layer setting.
 */
using System.Globalization;
using UnityEngine;

public static class Extensions
{
    public static int ToInt(this string s, string info)
    {
        int result;
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            return result;
        Debug.LogError("Cannot read \"" + s + "\" as an integer: " + info);
        return 0;
    }

    public static float ToFloat(this string s, string info)
    {
        float result;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return result;
        Debug.LogError("Cannot read \"" + s + "\" as a number: " + info);
        return 0;
    }

    public static int ToPowerOf(this int x, int n)
    {
        int result = 1;
        // Repeated multiplication: 10.ToPowerOf(3) is 1000, and any n of 0 or less gives 1.
        for (int i = 0; i < n; i++)
            result *= x;
        return result;
    }

    /// <summary>"1.2" as "001002000": the first three parts, each padded to three digits.</summary>
    public static string ToVersionDigits(this string s)
    {
        string[] parts = (s + ".0.0").Split('.');
        return parts[0].PadLeft(3, '0') + parts[1].PadLeft(3, '0') + parts[2].PadLeft(3, '0');
    }

    public static string[] TrimSplit(this string s, char c)
    {
        string[] parts = s.Split(c);
        for (int i = 0; i < parts.Length; i++)
            parts[i] = parts[i].Trim();
        return parts;
    }

    public static Color ToColor(this string s)
    {
        int rgb;
        // Only # plus six hex digits: "#FF8000" gives rgb 0xFF8000, so red 255/255 = 1, green
        // 128/255 ≈ 0.502 and blue 0.
        if (s.Length == 7 && s[0] == '#' && int.TryParse(s.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgb))
            return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        Debug.LogError("Cannot read \"" + s + "\" as a colour");
        return Color.white;
    }

    public static void SetLayer(this GameObject go, string name)
    {
        // Recurses through every descendant, depth first.
        go.layer = LayerMask.NameToLayer(name);
        for (int i = 0; i < go.transform.childCount; i++)
            go.transform.GetChild(i).gameObject.SetLayer(name);
    }
}

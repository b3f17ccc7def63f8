/*
 * Holds helpers that turn hex strings into colors and back, plus number parsers that return 0
 * instead of throwing.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Parse
{
    public static Color parseColor(String hexstring)
    {
        // Null input, or input of the wrong length once any prefix is removed, gives opaque white.
        if (hexstring == null)
        {
            return new Color(1, 1, 1, 1);
        }
        if (hexstring.StartsWith("#"))
        {
            hexstring = hexstring.Substring(1);
        }
        if (hexstring.StartsWith("0x"))
        {
            hexstring = hexstring.Substring(2);
        }
        if (hexstring.Length != 6 && hexstring.Length != 8)
        {
            return new Color(1, 1, 1, 1);
        }
        // Each pair of digits is one channel. For example, "#FF8000" gives r 255, g 128, b 0 and a
        // 255. Characters that are not hex make Byte.Parse throw.
        Byte r = Byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
        Byte g = Byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
        Byte b = Byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);
        Byte a = (hexstring.Length == 8)
            ? Byte.Parse(hexstring.Substring(6, 2), NumberStyles.HexNumber)
            : (byte)255;

        return new Color32(r, g, b, a);
    }

    public static String ColorToString(Color c)
    {
        Color32 c32 = c;
        // Alpha is written only when it is below 1, so the output has 6 or 8 digits with no
        // prefix, which parseColor reads back.
        return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2") + (c.a < 1 ? c32.a.ToString("X2") : "");
    }

    public static int parseInt(String str)
    {
        int result = 0;
        // TryParse sets result to 0 on failure, so bad or null input yields 0. The float and
        // double versions use the current culture.
        int.TryParse(str, out result);
        return result;
    }
    public static long parseLong(String str)
    {
        long result = 0;
        long.TryParse(str, out result);
        return result;
    }
    public static float parseFloat(String str)
    {
        float result = 0;
        float.TryParse(str, out result);
        return result;
    }
    public static double parseDouble(String str)
    {
        double result = 0;
        double.TryParse(str, out result);
        return result;
    }

}

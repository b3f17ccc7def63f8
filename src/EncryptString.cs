using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Keeps saved numbers (coins, diamonds) from being read or edited as plain text: each byte is
/// mixed with a fixed key and the result written as Base64. SimpleDecrypt undoes SimpleEncrypt.
/// </summary>
public static class EncryptString
{
    static readonly byte[] key = Encoding.UTF8.GetBytes("saved coin store");

    public static string SimpleEncrypt(string text)
    {
        return Convert.ToBase64String(mix(Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// Text that SimpleEncrypt did not make (not Base64) gives an empty string, which the parse
    /// functions read as 0.
    /// </summary>
    public static string SimpleDecrypt(string text)
    {
        try
        {
            return Encoding.UTF8.GetString(mix(Convert.FromBase64String(text)));
        }
        catch (FormatException)
        {
            return string.Empty;
        }
    }

    static byte[] mix(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] ^= key[i % key.Length];
        }
        return data;
    }

    /// <summary>
    /// Empty or unreadable text gives 0.
    /// </summary>
    public static long parseLong(string text)
    {
        long value;
        return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>
    /// Empty or unreadable text gives 0.
    /// </summary>
    public static int parseInteger(string text)
    {
        int value;
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }
}

/*
 * String helpers; DecodeBase64Text produces the dialogs' labels, while the other members return
 * constants or have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelsaRo;

internal class LookupCache
{
    static internal Dictionary<string, int> Entries;
}

internal class StringDecoder
{
    internal static void SetEnabled(bool enabled)
    {

    }

    /// <summary>
    /// Each character becomes 255 minus its low byte, e.g. 'A' (65) becomes 190; applying it twice
    /// restores characters below 256.
    /// </summary>
    internal static string InvertCharCodes(string text)
    {
        string result = "";
        for (int index = 0; index < text.Length; index += 1)
        {
            result += (char)(255 - (byte)text[index]);
        }
        return result;
    }

    /// <summary>
    /// Reads the bytes as UTF-16 little-endian; bad Base64 throws FormatException.
    /// </summary>
    internal static string DecodeBase64Text(string text)
    {
        var bytes = Convert.FromBase64String(text);
        string decoded = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return decoded;
    }

    internal static int GetDefaultCount()
    {
        return 0;
    }

    internal static object GetDefaultValue()
    {
        return null;
    }


    internal static void Reset()
    {
    }
}

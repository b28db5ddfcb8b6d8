/*
 * Parsing helpers on strings: hex text to a Unity Color, text to int, long, float or bool, joining
 * a list of strings with a separator, and cutting text before the first marker or after the last
 * one.
 */
using System;
using System.Collections.Generic;

public static class StringExt
{
    public static UnityEngine.Color ToColor(this string In)
    {
        // Six hex digits are read as RRGGBB with alpha 1. Any other length is read as RRGGBBAA, so
        // "FF000080" is red at alpha 128/255, about 0.5.
        if (In.Length == 6)
        {
            int rgb = int.Parse(In, System.Globalization.NumberStyles.HexNumber);
            byte R = System.Convert.ToByte(rgb >> 16 & 255);
            byte G = System.Convert.ToByte(rgb >> 8 & 255);
            byte B = System.Convert.ToByte(rgb & 255);
            return new UnityEngine.Color((R) / 255f, (G) / 255f, (B) / 255f);
        }
        else
        {
            // Eight digits with a top digit of 8 or more parse as a negative int. Masking each
            // shifted value with 255 still yields the right byte.
            int rgb = int.Parse(In, System.Globalization.NumberStyles.HexNumber);
            byte R = System.Convert.ToByte(rgb >> 24 & 255);
            byte G = System.Convert.ToByte(rgb >> 16 & 255);
            byte B = System.Convert.ToByte(rgb >> 8 & 255);
            byte A = System.Convert.ToByte(rgb & 255);
            return new UnityEngine.Color((R) / 255f, (G) / 255f, (B) / 255f, (A) / 255f);
        }
    }
    public static long ToLong(this string In)
    {
        return long.Parse(In);
    }
    public static float ToFloat(this string In)
    {
        return float.Parse(In);
    }
    public static int ToInt(this string In)
    {
        // Empty text, such as a label that shows nothing yet, reads as 0; other text must be a
        // whole number.
        if (string.IsNullOrEmpty(In))
        {
            return 0;
        }
        return int.Parse(In);
    }
    public static bool ToBool(this string In)
    {
        // "True", "true", "False" and "false" are all read, as the game writes both cases; empty
        // text reads as false.
        if (string.IsNullOrEmpty(In))
        {
            return false;
        }
        return bool.Parse(In);
    }
    public static string ToString(this List<string> In, char separator)
    {
        // ["1", "0", "3"] with '|' gives "1|0|3", the form that Split('|') reads back.
        return string.Join(separator.ToString(), In);
    }

    public static string TrimLeft(this string s, string left)
    {
        // Drops everything up to and including the first occurrence, so "a[b]c" with "[" gives
        // "b]c". The text is returned unchanged when the marker is absent.
        int length = s.IndexOf(left);
        if (length == -1)
        {
            return s;
        }
        return s.Substring(length + left.Length);
    }
    public static string TrimRight(this string s, string right)
    {
        // Cuts from the last occurrence onward, so "[x]y" with "]" gives "[x". TrimBoth with "<"
        // and ">" turns "<a>" into "a".
        int length = s.LastIndexOf(right);
        if (length == -1)
        {
            return s;
        }
        return s.Substring(0, length);
    }
    public static string TrimBoth(this string s, string left, string right)
    {
        s = TrimLeft(s, left);
        s = TrimRight(s, right);
        return s;
    }
}

using System;

/// <summary>String slicing around a separator.</summary>
public static class StringHelper
{
    /// <summary>The part before the first separator (all of it when there is none).</summary>
    public static string GetFirstStr(string str, string separator)
    {
        int index = str.IndexOf(separator, StringComparison.Ordinal);
        return index < 0 ? str : str.Substring(0, index);
    }

    /// <summary>The part after the last separator ("" when there is none).</summary>
    public static string GetLastStr(string str, string separator)
    {
        int index = str.LastIndexOf(separator, StringComparison.Ordinal);
        return index < 0 ? "" : str.Substring(index + separator.Length);
    }

    /// <summary>
    /// The text between the first start and the next end after it (to the end of the string when no
    /// end follows; "" when there is no start).
    /// </summary>
    public static string GetTwoMiddleLastStr(string str, string start, string end)
    {
        int from = str.IndexOf(start, StringComparison.Ordinal);
        if (from < 0)
        {
            return "";
        }
        from += start.Length;
        int to = str.IndexOf(end, from, StringComparison.Ordinal);
        return to < 0 ? str.Substring(from) : str.Substring(from, to - from);
    }
}

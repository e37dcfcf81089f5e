/*
 * Builds Unity rich-text strings. The message is wrapped in bold and/or color tags first, and the
 * wrapped text is then used as the format string for args. Braces in the message are therefore
 * placeholders that must match args.
 */
using UnityEngine;

public static class Format
{
    public static string Print(string message, bool bold, params object[] args)
    {
        string tag = bold == true ? string.Format("<b>{0}</b>", message) : message;
        // Formatting happens after wrapping, so the tags also surround any inserted arguments.
        return string.Format(tag, args);
    }

    public static string Print(string message, Color color, params object[] args)
    {
        string tag = string.Format("<color={0}>{1}</color>", ColorToHex(color), message);
        return string.Format(tag, args);
    }

    public static string Print(string message, bool bold, Color color, params object[] args)
    {
        string tag = bold ? string.Format("<b>{0}</b>", message) : message;
        tag = string.Format("<color={0}>{1}</color>", ColorToHex(color), tag);
        return string.Format(tag, args);
    }

    /// <summary>
    /// Color converts implicitly to Color32 with channels from 0 to 255; for example, (1,0,0) gives
    /// #FF0000. Alpha is dropped.
    /// </summary>
    private static string ColorToHex(Color32 color)
    {
        string red = color.r.ToString ("X2");
        string green = color.g.ToString("X2");
        string blue = color.b.ToString("X2");
        string hex = red + green + blue;
        return string.Format("#{0}", hex);
    }
}

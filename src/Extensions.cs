/*
 * String and delegate helpers used as extension methods.
 */
using System;
using System.Text.RegularExpressions;

public static class Extensions
{
    /// <summary>
    /// Turns "[name]" into a TextMeshPro sprite tag.
    /// </summary>
    public static string ReplacePicBrackets(this string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        // e.g. "Take [coin]" becomes "Take <sprite name="coin">"; text with brackets inside the
        // brackets is not matched as a whole.
        return Regex.Replace(text, @"\[([^\[\]]+)\]", "<sprite name=\"$1\">");
    }

    public static void SafeInvoke<T>(this Action<T> action, T arg)
    {
        if (action != null)
            action(arg);
    }
}

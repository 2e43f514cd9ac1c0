using System;
using System.Data;
using System.Text.RegularExpressions;

/// <summary>
/// Replaces each "{expression}" (numbers, + - * / and parentheses, "players" = number of players)
/// with its integer value, rounded down.
/// </summary>
public static class RegexCalculation
{
    private static readonly Regex calcPattern = new Regex(@"\{((?:[\d\s+\-*/().]|players)+)\}");

    public static string UpdateTextWithCalc(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        return calcPattern.Replace(text, delegate (Match m)
        {
            string expression = m.Groups[1].Value.Replace("players", PlayerController.instance.players.Count.ToString());
            object value = new DataTable().Compute(expression, null);
            return ((int)Math.Floor(Convert.ToDouble(value))).ToString();
        });
    }
}

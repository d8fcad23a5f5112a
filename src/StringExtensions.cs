/*
 * Wraps strings in rich-text tags. The calls can be chained, so "Hi".Color("red").Bold() gives
 * "<b><color=red>Hi</color></b>".
 */
using UnityEngine;
using UnityEngine.UI;

public static class StringExtensions
{
    public static string Color(this string str, string color)
    {
        return $"<color={color}>" + str + "</color>";
    }

    public static string Size(this string str, int size)
    {
        return string.Format("<size={0}>{1}</size>", size, str);
    }

    public static string Bold(this string str)
    {
        return "<b>" + str + "</b>";
    }

    public static string Italic(this string str)
    {
        return "<i>" + str + "</i>";
    }
}

/*
 * Number helpers for rounding, conversion and range checks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class NumberExtensions
{
    public static int Millisecond(this float second)
    {
        return Mathf.FloorToInt(second * 1000);
    }

    public static int Round(this int a, int b)
    {
        // Divides as floats and then rounds half to even. So 7.Round(2) gives 4, and 5.Round(2)
        // gives 2.
        return Mathf.Round(1f * a / b).Int();
    }

    public static int Int(this float x)
    {
        return Mathf.RoundToInt(x);
    }

    public static int Int(this TextMeshProUGUI text)
    {
        // float.Parse throws if the text is not a number.
        return float.Parse(text.text).Int();
    }

    public static int Percent(this float x)
    {
        // 0.256 gives 25.6, which rounds to 26.
        return (100 * x).Int();
    }

    public static bool InRange(this int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    public static bool InRange(this float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    public static bool Equal(this float a, float b, float tolerance = 0.01f)
    {
        return Mathf.Abs(a - b) <= tolerance;
    }
}

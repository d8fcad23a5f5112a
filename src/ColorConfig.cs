/*
 * Holds seven fixed colours. GetRandomColor picks one at random, because the int Random.Range
 * never returns Colors.Length.
 */
using UnityEngine;

public static class ColorConfig
{
    public static Color[] Colors = new Color[]
    {
        Color.cyan,
        Color.magenta,
        Color.red,
        Color.green,
        Color.blue,
        Color.yellow,
        Color.white
    };

    public static Color GetRandomColor() => Colors[Random.Range(0, Colors.Length)];
}

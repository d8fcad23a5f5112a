using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RandomExtensions
{
    /// <summary>
    /// Both bounds are inclusive: Rand(1, 3) returns 1, 2 or 3.
    /// </summary>
    public static int Rand(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    public static float Rand(float min, float max)
    {
        // The float overload of Random.Range can return max itself.
        return Random.Range(min, max);
    }

    /// <summary>
    /// Draws again until the result differs from currentValue, where the list holds such an entry.
    /// With the default argument, entries equal to default(T) are then never returned.
    /// </summary>
    public static T Rand<T>(this IList<T> list, T currentValue = default)
    {
        if (list.Count == 0)
            Debug.LogError($"<color=red> IList is empty </color>");

        T value;
        do
        {
            value = list[Random.Range(0, list.Count)];
        } while (value.Equals(currentValue) && list.Any(item => !Equals(item, currentValue)));

        return value;
    }

    public static T Rand<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
}

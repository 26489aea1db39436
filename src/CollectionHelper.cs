using System;

public static class CollectionHelper
{
    /// <summary>
    /// The first element that matches, or the default value when none does.
    /// </summary>
    public static T Find<T>(T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    public static bool Exists<T>(this T[] array, Predicate<T> match)
    {
        return Array.Exists(array, match);
    }
}

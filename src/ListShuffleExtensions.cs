using System.Collections.Generic;
using UnityEngine;

public static class ListShuffleExtensions
{
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates), every order being equally likely.
    /// </summary>
    public static void RandomShuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T value = list[i];
            list[i] = list[j];
            list[j] = value;
        }
    }
}

/*
 * Extension methods that give Dictionary the List-style Sort, Find, FindAll and RemoveAll
 * operations. Each copies the pairs into a List and works on the copy; the mutating ones then
 * clear the dictionary and re-add the pairs in the list's order.
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
    public static void Sort<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Comparison<KeyValuePair<TKey, TValue>> comparison)
    {
        // The sort only fixes the order in which pairs are re-added; the order seen afterwards is
        // whatever order Dictionary enumerates its entries in.
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        list.Sort(comparison);
        dictionary.Clear();
        foreach (var current in list)
        {
            dictionary.Add(current.Key, current.Value);
        }
    }

    public static void Sort<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IComparer<KeyValuePair<TKey, TValue>> comparer)
    {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        list.Sort(comparer);
        dictionary.Clear();
        foreach (var current in list)
        {
            dictionary.Add(current.Key, current.Value);
        }
    }

    /// <summary>
    /// index and count select a slice of the copied list; pairs outside it keep their enumerated
    /// order.
    /// </summary>
    public static void Sort<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, int index, int count, IComparer<KeyValuePair<TKey, TValue>> comparer)
    {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        list.Sort(index, count, comparer);
        dictionary.Clear();
        foreach (var current in list)
        {
            dictionary.Add(current.Key, current.Value);
        }
    }

    public static KeyValuePair<TKey, TValue> Find<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Predicate<KeyValuePair<TKey, TValue>> match)
    {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        // When no pair matches, this returns default(KeyValuePair), whose key and value are their
        // types' defaults.
        return list.Find(match);
    }

    public static List<TKey> FindAll<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Predicate<KeyValuePair<TKey, TValue>> match)
    {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        // Only the keys of matching pairs are returned, in enumeration order.
        list = list.FindAll(match);
        var dicKey = new List<TKey>();
        foreach (var keyValuePair in list)
        {
            dicKey.Add(keyValuePair.Key);
        }
        return dicKey;
    }

    public static void RemoveAll<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Predicate<KeyValuePair<TKey, TValue>> match)
    {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        list.RemoveAll(match);
        dictionary.Clear();
        foreach (var current in list)
        {
            dictionary.Add(current.Key, current.Value);
        }
    }
}

/*
 * Adds an extension that stores a value under a key, adding a new entry when the key is absent and
 * overwriting the existing value otherwise.
 */
using System.Collections.Generic;
using UnityEngine;


public static class DictionaryExtensions
{
    public static void AddIfNotExists<TKey, TValue>(
        this Dictionary<TKey, TValue> self, TKey key, TValue value)
    {
        TValue existingVal;
        if (!self.TryGetValue(key, out existingVal))
        {
            self.Add(key, value);
        }
        else
        {
            self[key] = value;
        }
    }
}

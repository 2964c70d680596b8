/*
 * Range helpers on System.Random, so seeded generation can be repeated exactly. Int ranges exclude
 * max, float ranges run from min up to below max, and each vector axis is drawn independently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class RandomExtensions
{
    /// <summary>
    /// Example: Range(3, 5) computes (int)(NextDouble() × 2) + 3, which is 3 or 4. If max equals
    /// min, the result is min.
    /// </summary>
    public static int Range(this System.Random rand, int min, int max) {
        int range = max - min;
        return (int)(rand.NextDouble() * range) + min;
    }

    public static float Range(this System.Random rand, float min, float max) {
        float range = max - min;
        return (float)(rand.NextDouble() * range) + min;
    }

    public static int Range(this System.Random rand, Vector2Int range) {
        int numRange = range.y - range.x;
        return (int)(rand.NextDouble() * numRange) + range.x;
    }

    public static Vector2 Range(this System.Random rand, Vector2 min, Vector2 max) {
        float rangeX = rand.Range(min.x, max.x);
        float rangeY = rand.Range(min.y, max.y);

        return new Vector2(rangeX, rangeY);
    }

    public static Vector3 Range(this System.Random rand, Vector3 min, Vector3 max) {
        float rangeX = rand.Range(min.x, max.x);
        float rangeY = rand.Range(min.y, max.y);
        float rangeZ = rand.Range(min.z, max.z);

        return new Vector3(rangeX, rangeY, rangeZ);
    }

    /// <summary>
    /// True with probability chance: a chance of 0 is never true, and 1 or more is always true.
    /// </summary>
    public static bool Chance(this System.Random rand, float chance) {
        return rand.NextDouble() < chance;
    }

    /// <summary>
    /// Uniform pick from the list. An empty list gives index 0, and a List indexer then throws.
    /// </summary>
    public static T Draw<T>(this System.Random rand, IList<T> list) {
        int index = rand.Range(0, list.Count);
        return list[index];
    }
}

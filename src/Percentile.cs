/*
 * Holds a percentage chance and rolls against it. Result rolls anew on every read, while
 * CachedResult rolls once and reuses that roll.
 */
using System;
using UnityEngine;

[Serializable]
public struct Percentile
{
    private static readonly System.Random random = new System.Random();
    public int value;
    private int cachedRandom;

    public static Percentile Never
    {
        get
        {
            return new Percentile(0);
        }
    }

    public static Percentile Half
    {
        get
        {
            return new Percentile(50);
        }
    }

    public static Percentile Always
    {
        get
        {
            return new Percentile(100);
        }
    }

    public Percentile(int value = 0)
    {
        this.value = value;
        this.cachedRandom = Percentile.Random();
    }

    public bool Result
    {
        get
        {
            return Percentile.Random() <= this.value;
        }
    }

    public bool CachedResult
    {
        get
        {
            // Random never returns 0, so 0 means no roll has been made yet, as in
            // default(Percentile) or deserialized data.
            if (this.cachedRandom == 0)
            {
                this.cachedRandom = Percentile.Random();
            }
            return this.cachedRandom <= this.value;
        }
    }

    private static int Random()
    {
        // The upper bound is exclusive, so rolls run from 1 to 100: value 0 never passes, 100
        // always does, and 50 passes on half of the outcomes.
        return Percentile.random.Next(1, 101);
    }
}

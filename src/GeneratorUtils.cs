/*
 * Clamps a value into a range; for example, Range(5, 15, 17) gives 15.
 */
using System;
using UnityEngine;

public class GeneratorUtils
{
    public static float Range(float min, float max, float value)
    {
        return Mathf.Min(max, Mathf.Max(min, value));
    }
}

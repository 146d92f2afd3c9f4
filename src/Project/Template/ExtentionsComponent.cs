/*
 * Adds a component of the original's runtime type to destination and copies the public fields
 * returned by GetFields; properties and non-public fields keep the values the new component starts
 * with.
 */
using System.Reflection;
using UnityEngine;

namespace Project.Template
{
    public static class ExtentionsComponent
    {
        public static T CopyComponent<T>(this T original, GameObject destination) where T : Component
        {
            var type = original.GetType();
            var dst = destination.AddComponent(type) as T;
            var fields = type.GetFields();

            foreach (var field in fields)
            {
                field.SetValue(dst, field.GetValue(original));
            }

            return dst;
        }
    }
}

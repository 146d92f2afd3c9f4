/*
 * Return a copy of a Vector2 with one component replaced; the struct is passed by value, so
 * callers must use the result.
 */
using UnityEngine;

namespace Project.Template
{
    public static class ExtentionsVector2
    {
        public static Vector2 SetX(this Vector2 v, float x)
        {
            v.x = x;
            return v;
        }

        public static Vector2 SetY(this Vector2 v, float y)
        {
            v.y = y;
            return v;
        }
    }
}

/*
 * Draws a debug plus sign of two lines, each 2 × length long, crossing at point and kept visible
 * for one second.
 */
using UnityEngine;

class DrawUtils
{
    public static void DrawPlus(Vector2 point, Color color, float length)
    {
        var p1 = point - (Vector2.right * length);
        var p2 = point + (Vector2.right * length);
        var p3 = point - (Vector2.up * length);
        var p4 = point + (Vector2.up * length);
        Debug.DrawLine(p1, p2, color, 1);
        Debug.DrawLine(p3, p4, color, 1);
    }
}

// Stand-in for Ultimate Mobile's native sharing (UM_ShareUtility): not the real plugin. Nothing is shared; each
// call prints one line.
using System;
using UnityEngine;

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Console.WriteLine("[UltimateMobile] ShareMedia caption=" + caption + " message=" + message + (texture != null ? " with image" : string.Empty));
    }

    public static void TwitterShare(string status, Texture2D texture)
    {
        Console.WriteLine("[UltimateMobile] TwitterShare " + status + (texture != null ? " with image" : string.Empty));
    }
}

/*
 * Tests whether a layer is in a LayerMask.
 */
using UnityEngine;

namespace Project.Template
{
    public static class ExtentionsLayerMask
    {
        public static bool CheckLayermask(this LayerMask layerMask, GameObject other)
        {
            return CheckLayermask(layerMask, other.layer);
        }

        public static bool CheckLayermask(this LayerMask layerMask, int layer)
        {
            // Setting a layer's bit changes nothing only when that bit is already set: mask 5 with
            // layer 2 gives 5|4=5, which is true.
            return (layerMask == (layerMask | (1 << layer)));
        }
    }
}

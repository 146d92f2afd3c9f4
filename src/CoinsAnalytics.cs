/*
 * MonoBehaviour with an empty Start, so it does nothing at runtime.
 */
using UnityEngine;

public class CoinsAnalytics : MonoBehaviour
{
    private void Start()
    {
        
    }
}

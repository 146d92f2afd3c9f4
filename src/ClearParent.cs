/*
 * On Awake, can detach the object to the scene root and pass a position to an attached ProCamera2D
 * parallax component as its root.
 */
using UnityEngine;

public class ClearParent : MonoBehaviour
{
    public bool cleanOffset;
    public bool cleanParallax = true;

    void Awake()
    {
        var rootPosition = transform.position;
        if (cleanOffset)
        {
            if (transform.parent)
            {
                // The offset is the world position minus the parent's position: world (5,2) under
                // a parent at (3,0) gives (2,2).
                rootPosition -= transform.parent.position;
            }
            transform.SetParent(null);
        }
        if (cleanParallax)
        {
            var parallax = GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DParallax>();
            if (parallax)
            {
                parallax.RootPosition = rootPosition;
            }
        }
    }
}

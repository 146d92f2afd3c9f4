/*
 * Forwards each 2D collision on this object to the onCollisionEnter delegate, so other scripts can
 * react without their own collision callbacks.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    public delegate void OnCollisionEnter(Collision2D coll);
    public OnCollisionEnter onCollisionEnter;

    void OnCollisionEnter2D(Collision2D coll)
    {
        // With no subscribers the delegate is null, and the collision is ignored.
        if (onCollisionEnter != null)
            onCollisionEnter(coll);
    }
}

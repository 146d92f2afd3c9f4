/*
 * Gives a unit up direction pointing from bottomTarget to this object, with depth dropped, or
 * world up when no target is set. Example: this at (0,2) and a target at (0,0) give (0,1).
 */
using UnityEngine;

public class Stooponator : MonoBehaviour
{

    public Transform bottomTarget;

    public Vector2 Up()
    {
        if (bottomTarget)
        {
            return ((Vector2)(transform.position - bottomTarget.position)).normalized;
        }
        return Vector2.up;
    }

    public void SetTarget(Transform value)
    {
        bottomTarget = value;
    }
}

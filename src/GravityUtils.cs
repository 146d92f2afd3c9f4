/*
 * Overrides global 2D gravity every frame with either the gravity found at Awake or customGravity,
 * flipped when gravityInvert is set, and restores the Awake value when destroyed.
 */
using UnityEngine;

public class GravityUtils : MonoBehaviour
{
    public bool gravityInvert;
    public Vector3 customGravity = Vector3.zero; // If this is zero, mean gravity not used

    Vector3 startGravity;

    void Awake()
    {
        startGravity = Physics2D.gravity;
    }

    void OnDestroy()
    {
        Physics2D.gravity = startGravity;
    }

    void Update()
    {
        if (customGravity == Vector3.zero)
            Physics2D.gravity = gravityInvert ? startGravity * -1 : startGravity;
        else
            Physics2D.gravity = gravityInvert ? customGravity * -1 : customGravity;
    }

    public void SetGravityInvert(bool value)
    {
        gravityInvert = value;
    }
}

/*
 * Sets this body's gravityScale every frame from the Start value or from customGravity, negated
 * when gravityInvert is set, so any other write to gravityScale is overwritten.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GravityUtilsComponent : MonoBehaviour
{
    public bool gravityInvert;
    public float customGravity = 0f; // If this is zero, mean gravity not used

    float startGravity;
    Rigidbody2D rigidbody;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        startGravity = rigidbody.gravityScale;
    }

    void Update()
    {
        // Example: customGravity 2 with gravityInvert gives -2, and customGravity 0 falls back to
        // the Start value.
        if (customGravity == 0)
            rigidbody.gravityScale = gravityInvert ? startGravity * -1 : startGravity;
        else
            rigidbody.gravityScale = gravityInvert ? customGravity * -1 : customGravity;
    }

    public void SetGravityInvert(bool value)
    {
        gravityInvert = value;
    }
}

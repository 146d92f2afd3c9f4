/*
 * A plain data holder for an input vector, sensitivity, max speed and a jump vector.
 */
using UnityEngine;

public class CustomInput : MonoBehaviour
{

    public Vector2 input = Vector2.zero;
    public float sensetive;
    public float maxSpeed;
    public Vector2 jump = Vector2.zero;

}

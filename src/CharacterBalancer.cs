/*
 * Applies torque that turns a 2D rigidbody back toward a set angle, but only after delay seconds
 * pass with no collision starting, staying or ending.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CharacterBalancer : MonoBehaviour
{

    private float lastDetectTime;
    public float delay = 0.3f;
    public float smooth = 1f;
    [Range(0, 360)]
    public float offset = 180f;

    Rigidbody2D rigidbody2D;
    float angle;
    bool negativeAngle;

    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (Time.time > (lastDetectTime + delay))
        {
            // The z angle plus offset, taken mod 360 and shifted above 180, falls in (-180,180].
            // Example: z 10 with offset 180 gives 190, then -170, so the torque is +170/smooth
            // scaled by the step.
            angle = transform.rotation.eulerAngles.z;
            angle += offset;
            angle %= 360;
            if (angle > 180)
            {
                angle -= 360;
            }
            rigidbody2D.AddTorque((-angle / smooth) * Time.fixedDeltaTime);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        lastDetectTime = Time.time;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        lastDetectTime = Time.time;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        lastDetectTime = Time.time;
    }

}

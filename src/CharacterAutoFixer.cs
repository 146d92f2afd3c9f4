/*
 * On start, also in edit mode, sets the suspension angle of every listed wheel joint.
 * JointSuspension2D is a struct, so it is copied, changed and assigned back.
 */
using UnityEngine;
using HeavyDutyInspector;

[ExecuteInEditMode]
public class CharacterAutoFixer : MonoBehaviour
{
    [ReorderableArray]
    public WheelJoint2D[] joints;

    public float suspenstionAngle = 90;

    void Start()
    {
        foreach (var wheel in joints)
        {
            JointSuspension2D js = wheel.suspension;
            js.angle = suspenstionAngle;
            wheel.suspension = js;
        }
    }
}
